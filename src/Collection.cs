/*
 * Holds one ArrayList that other scripts share, such as the clear button, which empties it.
 */
using UnityEngine;
using System.Collections;

public class Collection : MonoBehaviour {

	public ArrayList arr = new ArrayList();

	void Start () {
	}

	void Update () {
	}

		
}
