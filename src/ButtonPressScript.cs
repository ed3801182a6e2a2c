/*
 * Swaps a button's UISprite between an active and an inactive sprite as presses arrive, and
 * records the result in buttonPressed. With LongPress set, each press-down toggles the state;
 * otherwise the active sprite shows only while the button is held. Every press-down also raises
 * BUTTON_EVENT, which ChangeSpriteWhenButtonPressing polls and then clears.
 * RefreshSpriteAccordingState redraws the sprite from StateOfTheElement.ElementIsActive rather
 * than from buttonPressed.
 */
using UnityEngine;

public class ButtonPressScript : MonoBehaviour {

    public Sprite ActiveSprite;
    public Sprite DiactiveSprite;
    public bool LongPress;
    public bool OncePressable;
    public bool buttonPressed;
    [HideInInspector]
    public bool BUTTON_EVENT;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnPress(bool pressed)
    {
        // An object named VerticalSliderB_button ignores presses entirely: its sprite does not
        // change and BUTTON_EVENT is not raised.
        if (gameObject.name != "VerticalSliderB_button")
        {
            if (pressed)
            {
                if (LongPress)
                {
                    if (!buttonPressed)
                    {
                        GetComponent<UISprite>().spriteName = ActiveSprite.name;
                        buttonPressed = true;
                    }
                    else
                    {
                        GetComponent<UISprite>().spriteName = DiactiveSprite.name;
                        buttonPressed = false;
                    }
                }
                else
                {
                    GetComponent<UISprite>().spriteName = ActiveSprite.name;
                    buttonPressed = true;
                }

                BUTTON_EVENT = true;
            }
            else
            {
                // On release, toggle (LongPress) and OncePressable buttons keep their state, and
                // only plain buttons revert to the inactive sprite.
                if (!LongPress && !OncePressable)
                {
                    GetComponent<UISprite>().spriteName = DiactiveSprite.name;
                    buttonPressed = false;
                }
            }
        }
    }

    public void RefreshSpriteAccordingState()
    {
        if (GetComponent<StateOfTheElement>().ElementIsActive)
        {
            GetComponent<UISprite>().spriteName = GetComponent<ButtonPressScript>().ActiveSprite.name;
        }
        else
        {
            GetComponent<UISprite>().spriteName = GetComponent<ButtonPressScript>().DiactiveSprite.name;
        }
    }
}
