/*
 * Plays the notes stored in Collection's list one after another. A press sets startPlay. Update
 * then adds frame time to stepTime and, each time it reaches noteLenght, lights the current
 * element and plays its AudioSource. It then reads the wait before the next note from the
 * following element. After the last element it resets and stops; PauseButton stops it early by
 * writing the same public fields.
 */
using UnityEngine;
using System.Collections;

public class PlayButton : MonoBehaviour {


	ArrayList GOcolletion;
	GameObject elementFromCollection;
	Color ghost;
	Color white;
	float time;
	float noteLenght;
	bool makeWhiteOnce;
	public float stepTime;
	public int elementNumber;
	public bool startPlay;

	// Use this for initialization
	void Start () {
		GOcolletion = GameObject.Find ("Collection").GetComponent<Collection> ().arr;
		

		ghost.a = 0.3f;
		ghost.b = 1f;
		ghost.r = 1f;
		ghost.g = 1f;
		white.a = 1f;
		white.b = 1f;
		white.r = 1f;
		white.g = 1f;
		time = 0;
		stepTime = 1f;
		elementNumber = 0;
		startPlay = false;
		makeWhiteOnce = false;
	} 
	
	// Update is called once per frame
	void Update () 
	{
		if (startPlay) 
		{
			stepTime += 1f * Time.deltaTime;
			// noteLenght is 0 after a press, so the first element plays on the next frame. The
			// wait before each later element is that element's own lenghtNote: with 0.5 on element
			// 1, it sounds about 0.5 s after element 0.
			if (stepTime >= noteLenght) {
				stepTime = 0;

				if (elementNumber < GOcolletion.Count) {
					elementFromCollection = (GameObject)GOcolletion [elementNumber];
					elementFromCollection.GetComponent<DinamicObjectStart>().colorTemp.a = 1;
					elementFromCollection.GetComponent<DinamicObjectStart>().singNotePet = true;
					elementFromCollection.GetComponent<AudioSource>().Play ();
					Debug.Log ("Element Number " + elementNumber);
					Debug.Log ("CountArray " + GOcolletion.Count);
					if (elementNumber + 1 < GOcolletion.Count) {
						elementFromCollection = (GameObject)GOcolletion [elementNumber + 1];
					}
					// At the last element there is no next one, so its own length sets the pause
					// before playback stops.
					noteLenght = elementFromCollection.GetComponent<DinamicObjectStart> ().lenghtNote;
					elementNumber++;
				} 
				else
				{
					// stepTime is set to 1 here but to 0 by PauseButton.
					stepTime = 1f;
					elementNumber = 0;
					startPlay = false;
				}
			}
		}
	}

	void OnPress(bool pressed)
	{
		if(pressed) 
		{
			GetComponent<UITexture>().color = ghost;
			elementNumber = 0;
			startPlay = true;
			noteLenght = 0;
		}
		else
		{
			GetComponent<UITexture>().color = white;
		}
	}
}
