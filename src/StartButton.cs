/*
 * When pressed, fades its UITexture to a translucent white and loads the scene named Scene1.
 */
using UnityEngine;

public class StartButton : MonoBehaviour {

    Color ghost;
    Color white;

	// Use this for initialization
	void Start () {
        // The colours are filled in here because Color fields start as all zeros, which is
        // transparent black; ghost is white at 30% opacity.
        ghost.a = 0.3f;
        ghost.b = 1.0f;
        ghost.r = 1.0f;
        ghost.g = 1.0f;

        white.a = 1.0f;
        white.b = 1.0f;
        white.r = 1.0f;
        white.g = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnPress(bool pressed)
    {
        if(pressed)
        {
            GetComponent<UITexture>().color = ghost;
            Application.LoadLevel("Scene1");
        }
    }
}
