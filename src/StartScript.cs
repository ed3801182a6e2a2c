/*
 * Activates the assigned panel object when this script starts, so the panel can be left inactive
 * in the editor.
 */
using UnityEngine;

public class StartScript : MonoBehaviour {

    public GameObject panel;
	void Start () {
        panel.SetActive(true);
	}
	
	void Update () {
	    
	}
}
