/*
 * Loads the Menu scene on any frame in which the Escape key is held.
 */
using UnityEngine;

public class BackPressed : MonoBehaviour {

	void Start () {
	}

	void Update () {
			if (Input.GetKey (KeyCode.Escape)) { Application.LoadLevel ("Menu");}
		}
	}
