/*
 * Zooms one of three screenshots, named Screen1 to Screen3, toward the parent's origin when
 * pressed and back again on the next press. Init records the start local position as the
 * TweenPosition origin. ScreenScaleOn and ScreenScaleOff play both tweens forward or in reverse
 * and update screenActive. Before toggling, any other enlarged screenshot is sent back, so at most
 * one is enlarged at a time.
 */
using UnityEngine;

public class ScreenshotMove : MonoBehaviour {

    float startCoordX;
    float startCoordY;
    public bool screenActive;
    public Color invisible;
    public Color white;

	void Start () {
        Init();
	}
	
	// Update is called once per frame
	void Update () {
	}

    void Init()
    {
        startCoordX = gameObject.transform.localPosition.x;
        startCoordY = gameObject.transform.localPosition.y;

        gameObject.GetComponent<TweenPosition>().from = new Vector3(startCoordX, startCoordY, 0.0f);
        // The target is the parent's origin in local space.
        gameObject.GetComponent<TweenPosition>().to = new Vector3(0, 0, 0.0f);
        screenActive = false;

        Debug.Log("Init");
    }

    void OnPress(bool pressed)
    {
        if(pressed)
        {
            CheckOtherScreenshots();            
            if (!screenActive)//just click
            {
                ScreenScaleOn();
            }
            else
            {
                ScreenScaleOff();
            }
        }
    }

    public void ScreenScaleOn()
    {
        gameObject.GetComponent<TweenPosition>().Play();
        gameObject.GetComponent<TweenScale>().Play();
        // Depth 10 draws the enlarged screenshot above the others, which sit at 9.
        gameObject.GetComponent<UITexture>().depth = 10;
        screenActive = true;
    }

    public void ScreenScaleOff()
    {
        gameObject.GetComponent<TweenPosition>().PlayReverse();
        gameObject.GetComponent<TweenScale>().PlayReverse();
        gameObject.GetComponent<UITexture>().depth = 9;
        screenActive = false;
    }

    void CheckOtherScreenshots()
    {
        GameObject check;
        for (int i = 1; i <= 3; i++)
        {
            check = GameObject.Find("Screen" + i);
            // GameObject.Find returns null for a name it cannot find, so all three objects must
            // exist and carry this script.
            if (check != gameObject && check.GetComponent<ScreenshotMove>().screenActive)
            {
                check.GetComponent<ScreenshotMove>().ScreenScaleOff();
            }
        }
    }
}
