using UnityEngine;

public class InputHandlerLight : MonoBehaviour {
	public KeyCode[] hotkeys;
	public GameObject[] keysTargets;
	// Update is called once per frame
	void Update () {
		// Checked every frame while Escape is held.
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
