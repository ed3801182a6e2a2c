/*
 * Greys out this button while the shared Collection list is empty, and clears that list on a press
 * while it holds items.
 */
using UnityEngine;
using System.Collections;

public class ClearButton : MonoBehaviour {
	private bool buttonActive;
	private ArrayList GOcolletion;
	private Color grey;
	private Color white;


	void Start () {
		grey.a = 1f;
		grey.b = 0.5f;
		grey.r = 0.5f;
		grey.g = 0.5f;

		white.a = 1f;
		white.b = 1f;
		white.r = 1f;
		white.g = 1f;

		buttonActive = false;
		// This is the same ArrayList object the Collection component holds, so clearing it here
		// empties it for every script using it.
		GOcolletion = GameObject.Find("Collection").GetComponent<Collection>().arr;
	}

	void Update () {
		if (GOcolletion.Count > 0) {
			buttonActive =  true;
		} else {
			buttonActive = false;
		}
		if (buttonActive) {GetComponent<UITexture> ().color = white;}  else {GetComponent<UITexture> ().color = grey;}
	}

	void OnPress (bool pressed) {
		// buttonActive comes from the last Update, so this check lags the list by up to one frame.
		if (buttonActive && pressed) {GOcolletion.Clear ();}

	}
}
