using UnityEngine;

public class BackLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
		// Escape returns to the StartMenu scene, which must be in the build.
		if (Input.GetKey (KeyCode.Escape))
		{
			Application.LoadLevel ("StartMenu");
            return;
        }
	}
}
