/*
 * Tints the UISprite with the Pressed colour on press and the Default colour otherwise. With
 * LongPress set, each press-down toggles the tint and release does nothing; without it, the tint
 * lasts only while the button is held.
 */
using UnityEngine;

public class ColorButtonOnPress: MonoBehaviour {

    public Color Default;
    public Color Pressed;
    public bool LongPress;
    /// <summary>
    /// Used only in LongPress mode, where true means the Pressed tint is showing.
    /// </summary>
    private bool active; 
	// Use this for initialization
	void Start ()
    {
        active = false;
        GetComponent<UISprite>().color = Default;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (LongPress)
            {
                if (active)
                {
                    GetComponent<UISprite>().color = Default;
                }

                else
                {
                    GetComponent<UISprite>().color = Pressed;
                }
                active = !active;
            }
            else
            {
                GetComponent<UISprite>().color = Pressed;
            }
        }

        else
        {
            if (!LongPress)
            {
                GetComponent<UISprite>().color = Default;
            }
        }
    }
}
