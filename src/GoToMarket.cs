using UnityEngine;

public class GoToMarket : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnPress(bool pressed)
    {
        if(pressed)
        {
            // Opens the store page in the external browser or store app.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.djstudio");
        }
    }
}
