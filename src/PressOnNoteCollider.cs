/*
 * Each press makes a copy of the Note prefab, gives it this collider's sound, plays it and appends
 * it to Collection's list, which PlayButton plays back in order. While the press is held, the two
 * neighbouring line sprites switch from "l_2" to "l_1". A neighbour that is the "Line0" object is
 * also made opaque on press and fully transparent on release.
 */
using UnityEngine;
using System.Collections;

public class PressOnNoteCollider : MonoBehaviour {

	public int testCounter;
	GameObject createdObject;
	ArrayList GOcolletion;
	public GameObject Note;
	public AudioClip sound;
	Color invisible;
	Color white;
	bool startDissap;
	public GameObject LineTop;
	public GameObject LineBottom;
	
	// Use this for initialization
	void Start () {
		testCounter = 0;
		startDissap = false;
		// Keeps a reference to Collection's ArrayList, so notes added here go into the list that
		// Collection exposes.
		GOcolletion = GameObject.Find ("Collection").GetComponent<Collection> ().arr;
		invisible.a = 0f;
		invisible.b = 1f;
		invisible.r = 1f;
		invisible.g = 1f;
		white.a = 1f;
		white.b = 1f;
		white.r = 1f;
		white.g = 1f;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnPress(bool pressed)
	{
		if(pressed) 
		{
			createdObject = Instantiate(Note) as GameObject;
			createdObject.GetComponent<AudioSource>().clip = sound;
			// The list grows by one entry per press, and playback order follows press order.
			GOcolletion.Add (createdObject);
			createdObject.GetComponent<AudioSource>().Play ();
			startDissap = true;
			LineTop.GetComponent<UISprite>().spriteName = "l_1";
			LineBottom.GetComponent<UISprite>().spriteName = "l_1";
			if(LineTop == GameObject.Find("Line0")) LineTop.GetComponent<UISprite>().color = white;
			if(LineBottom == GameObject.Find("Line0")) LineBottom.GetComponent<UISprite>().color = white;

		}
		else
		{
			LineTop.GetComponent<UISprite>().spriteName = "l_2";
			LineBottom.GetComponent<UISprite>().spriteName = "l_2";
			if(LineTop == GameObject.Find("Line0")) LineTop.GetComponent<UISprite>().color = invisible;
			if(LineBottom == GameObject.Find("Line0")) LineBottom.GetComponent<UISprite>().color = invisible;

			// Logs how many notes are recorded after each release.
			Debug.Log ("PressOnNoteCollider " + GOcolletion.Count);
		}

	}
}
