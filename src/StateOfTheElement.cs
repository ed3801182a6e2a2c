/*
 * Keeps ElementIsActive in step with presses in the same way ButtonPressScript handles
 * buttonPressed. In LongPress mode each press-down toggles it; otherwise it is true only while the
 * element is held. Every press-down also sets EVENT_ACTIVE.
 */
using UnityEngine;

public class StateOfTheElement : MonoBehaviour {

    public bool ElementIsActive;

    private bool longPress;
	// Use this for initialization
	void Start ()
    {
        if (GetComponent<ButtonPressScript>() != null)
        {
            longPress = GetComponent<ButtonPressScript>().LongPress;
        }
        // If both components are present, the ColorButtonOnPress setting wins because it is read
        // last; with neither, the element acts as a hold button.
        if (GetComponent<ColorButtonOnPress>() != null)
        {
            longPress = GetComponent<ColorButtonOnPress>().LongPress;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public bool EVENT_ACTIVE;
    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (longPress)
            {
                if (!ElementIsActive)
                {
                    ElementIsActive = true;
                }

                else
                {
                    ElementIsActive = false;
                }
            }

            else
            {
                ElementIsActive = true;
            }

            EVENT_ACTIVE = true;
        }

        else
        {
            if (!longPress)
            {
                ElementIsActive = false;
            }
        }
    }
}
