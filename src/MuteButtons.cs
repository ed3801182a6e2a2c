using UnityEngine;

/// <summary>
/// Mutes and unmutes its channel on each press, as long as no solo of another channel holds it muted.
/// </summary>
public class MuteButtons : MonoBehaviour {

	public GameObject chanel;
	public bool muteButtonPressed;

	void OnPress(bool pressed) {
		if (pressed) {
			muteButtonPressed = !muteButtonPressed;
			SoloButton.ApplySoloAndMute();
			GetComponent<UISprite>().spriteName = (muteButtonPressed ? "btn_mute_selected" : "btn_mute_normal") + ButtonEngine.SkinSuffix();
		}
	}
}
