/*
 * Each press-down flips a shared flag and shows the matching LED sprite.
 */
using UnityEngine;

public class ChangeRecLed : MonoBehaviour {
	public GameObject Led;

	public Sprite LedOn;
	public Sprite LedOff;
	public GameObject chanel4;
	/// <summary>
	/// Static, so all instances share one flag.
	/// </summary>
	public static bool BlockArrows;
	void Start () {
	}
	
	void Update () {
	}

	void OnPress(bool pressed) {
		if (pressed) {
			BlockArrows = !BlockArrows;
			// UISprite takes a sprite name, so the assigned Sprites' names are used.
			Led.GetComponent<UISprite>().spriteName = BlockArrows ? LedOn.name : LedOff.name;
		}
	}
}
