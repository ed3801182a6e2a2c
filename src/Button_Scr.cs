using UnityEngine;

public class Button_Scr : MonoBehaviour {

	public AudioClip a_clip;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress (bool pressed) {
		if (pressed) {
			GetComponent<UISprite>().spriteName = "btn_shot_pressed";
			GetComponent<AudioSource>().Play();
		} else {
			GetComponent<UISprite>().spriteName = "btn_shot_normal";
			// The clip is reassigned on release, so the next press plays a_clip.
			GetComponent<AudioSource>().clip = a_clip;

		}
	}
}
