using UnityEngine;

/// <summary>
/// Starts the shadow tween and switches to the "Mixer" scene once its alpha reaches exactly 1.
/// </summary>
public class PlayB : MonoBehaviour {

	bool AllowChangeLevel = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Exact comparison relies on the tween ending precisely at 1.
		if (AllowChangeLevel && GameObject.Find ("StartShadow").GetComponent<UISprite>().alpha == 1)
		{
			Application.LoadLevel("Mixer");
		}
	}

	void OnPress(bool pressed)
	{
		if(pressed) 
		{
			GameObject.Find ("StartShadow").GetComponent<TweenAlpha>().PlayReverse();
			AllowChangeLevel = true;
		}
	}
}
