using System.Linq;
using UnityEngine;

/// <summary>
/// While on, every channel tagged "Chanels" without a solo on is muted; mutes hold as well.
/// </summary>
public class SoloButton : MonoBehaviour {

	public GameObject chanel;
	public bool soloButtonPressed;

	void OnPress(bool pressed) {
		if (pressed) {
			soloButtonPressed = !soloButtonPressed;
			ApplySoloAndMute();
			GetComponent<UISprite>().spriteName = (soloButtonPressed ? "btn_solo_selected" : "btn_solo_normal") + ButtonEngine.SkinSuffix();
		}
	}

	/// <summary>A channel is muted when its own mute is on, or when some solo is on and its own is off.</summary>
	public static void ApplySoloAndMute() {
		SoloButton[] solos = FindObjectsOfType(typeof(SoloButton)).Cast<SoloButton>().ToArray();
		MuteButtons[] mutes = FindObjectsOfType(typeof(MuteButtons)).Cast<MuteButtons>().ToArray();
		bool anySolo = solos.Any(s => s.soloButtonPressed);
		foreach (GameObject c in GameObject.FindGameObjectsWithTag("Chanels")) {
			c.GetComponent<AudioSource>().mute = mutes.Any(m => m.chanel == c && m.muteButtonPressed)
				|| (anySolo && !solos.Any(s => s.chanel == c && s.soloButtonPressed));
		}
	}
}
