using UnityEngine;

/// <summary>
/// Mutes and unmutes its channel on each press.
/// </summary>
public class MuteButtons : MonoBehaviour {

	public GameObject chanel;
	public bool muteButtonPressed;

	void OnPress(bool pressed) {
		if (pressed) {
			muteButtonPressed = !muteButtonPressed;
			chanel.GetComponent<AudioSource>().mute = muteButtonPressed;
			GetComponent<UISprite>().spriteName = (muteButtonPressed ? "btn_mute_selected" : "btn_mute_normal") + ButtonEngine.SkinSuffix();
		}
	}
}
