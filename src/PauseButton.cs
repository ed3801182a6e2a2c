/*
 * Stops sequence playback by returning the PlayButton on "Play" to its first element and clearing
 * startPlay and TimerLenght.startTimer. While held, the button texture dims to 30% alpha, and it
 * returns to opaque on release.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

	Color ghost;
	Color white;
	PlayButton playButtonObject;

	// Use this for initialization
	void Start () {

		ghost.a = 0.3f;
		ghost.b = 1f;
		ghost.r = 1f;
		ghost.g = 1f;
		white.a = 1f;
		white.b = 1f;
		white.r = 1f;
		white.g = 1f;
		playButtonObject = GameObject.Find ("Play").GetComponent<PlayButton> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool pressed)
	{
		if(pressed) 
		{
			GetComponent<UITexture>().color = ghost;
			playButtonObject.elementNumber = 0;
			playButtonObject.stepTime = 0;
			playButtonObject.startPlay = false;
			TimerLenght.startTimer = false;
		}
		else
		{
			GetComponent<UITexture>().color = white;
		}
	}
}
