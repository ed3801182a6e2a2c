/*
 * Both pressing and releasing show an ad, notify the Shop, play the StartShadow fade in reverse
 * and set a flag. Update loads the Sequensor level only after that flag is set and the shadow's
 * alpha has reached exactly 1.
 */
using UnityEngine;

public class SequensorScene : MonoBehaviour {
    bool AllowChangeLevel;
    

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Waiting for alpha 1 means the level changes only after the fade has finished.
        if (AllowChangeLevel && GameObject.Find("StartShadow").GetComponent<UISprite>().alpha == 1)
        {
            Application.LoadLevel("Sequensor");
        }
	}

    void OnPress(bool pressed)
    {
        TimeForShowAlert.ADS_Show();
        GameObject.Find("UI Root").GetComponent<Shop>().NotEvent();
        if (pressed)
        {
            GameObject.Find("StartShadow").GetComponent<TweenAlpha>().PlayReverse();
            AllowChangeLevel = true;
        }
        if (!pressed)
        {
            GameObject.Find("StartShadow").GetComponent<TweenAlpha>().PlayReverse();
            AllowChangeLevel = true;
        }
    }
}
