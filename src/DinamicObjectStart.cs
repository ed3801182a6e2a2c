using UnityEngine;

/// <summary>
/// A recorded note: its length is the time since the previous note, and it lights up while sung.
/// </summary>
public class DinamicObjectStart : MonoBehaviour {

	public Color colorTemp;
	public bool singNotePet;
	public float lenghtNote;

	void Start () {
		// Takes the time since the previous note (0 for the first) and restarts the shared timer.
		lenghtNote = TimerLenght.timeToNextNote;
		TimerLenght.timeToNextNote = 0;
		TimerLenght.startTimer = true;
	}

	void Update () {
		if (singNotePet) {
			GetComponent<UIWidget>().color = colorTemp;
			colorTemp.a -= 0.01f;
			if (colorTemp.a <= 0) {
				singNotePet = false;
			}
		}
	}
}
