using UnityEngine;

/// <summary>
/// Mixer channel pad: a press starts or stops its loop, and the arrows step through the clips of the
/// SoundBase on its parent.
/// </summary>
public class ButtonEngine : MonoBehaviour {

	int clipNumber;

	void Start () {
		GetComponent<AudioSource>().clip = transform.parent.GetComponent<SoundBase>().clips[clipNumber];
	}

	public void OnPress(bool pressed) {
		if (pressed) {
			if (GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Stop();
			} else {
				GetComponent<AudioSource>().loop = true;
				GetComponent<AudioSource>().Play();
			}
			transform.FindChild("led").GetComponent<UISprite>().spriteName = (GetComponent<AudioSource>().isPlaying ? "btn_play_selected" : "btn_play_normal") + SkinSuffix();
		}
	}

	public void NextLoop() {
		ChangeLoop(1);
	}

	public void PreviousLoop() {
		ChangeLoop(-1);
	}

	// Wraps round both ways; a playing pad goes on at once with the new clip.
	void ChangeLoop(int step) {
		AudioClip[] clips = transform.parent.GetComponent<SoundBase>().clips;
		clipNumber = (clipNumber + step + clips.Length) % clips.Length;
		bool playing = GetComponent<AudioSource>().isPlaying;
		GetComponent<AudioSource>().clip = clips[clipNumber];
		if (playing) {
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// The sprite suffix of the current skin, as SkinChanger names them: none, "_2" or "_3".
	/// </summary>
	public static string SkinSuffix() {
		if (GlobalSkinScr.choosedSkin == 2) return "_2";
		if (GlobalSkinScr.choosedSkin == 3) return "_3";
		return "";
	}
}
