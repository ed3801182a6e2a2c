/*
 * Plays the object's TweenAlpha once, when the script starts.
 */
using UnityEngine;

public class StartShadow : MonoBehaviour {

	void Start () {
        gameObject.GetComponent<TweenAlpha>().Play();
	}

	void Update () {
	    
	}
}
