using UnityEngine;

/// <summary>
/// While on, every other channel tagged "Chanels" is muted; off unmutes them.
/// </summary>
public class SoloButton : MonoBehaviour {

	public GameObject chanel;
	public bool soloButtonPressed;

	void OnPress(bool pressed) {
		if (pressed) {
			soloButtonPressed = !soloButtonPressed;
			GameObject[] allChanels = GameObject.FindGameObjectsWithTag("Chanels");
			for (int i = 0; i < allChanels.Length; i++) {
				if (allChanels[i] != chanel) {
					allChanels[i].GetComponent<AudioSource>().mute = soloButtonPressed;
				}
			}
			GetComponent<UISprite>().spriteName = (soloButtonPressed ? "btn_solo_selected" : "btn_solo_normal") + ButtonEngine.SkinSuffix();
		}
	}
}
