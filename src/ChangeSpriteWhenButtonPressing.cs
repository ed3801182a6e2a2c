/*
 * Mirrors presses of the button in ButtonReaction onto this element's sprite. It polls that
 * button's BUTTON_EVENT flag each frame and clears the flag once the event is handled. For a
 * LongPress button it copies the button's pressed state; for any other button, each event flips
 * this element between active and inactive.
 */
using UnityEngine;

public class ChangeSpriteWhenButtonPressing : MonoBehaviour {

    public GameObject ButtonReaction;
    public Sprite ActiveSprite;
    public Sprite DiactiveSprite;
    public bool ElementIsActive;
    /// <summary>
    /// Holds the toggle for non-LongPress buttons; false means the next event shows the active
    /// sprite.
    /// </summary>
    private bool EnebeledSprite;

	void Start () 
    {
	}
	
	void Update ()
    {
        if (ButtonReaction.GetComponent<ButtonPressScript>().BUTTON_EVENT)
        {
            if (ButtonReaction.GetComponent<ButtonPressScript>().LongPress)
            {
                if (ButtonReaction.GetComponent<ButtonPressScript>().buttonPressed)
                {
                    GetComponent<UISprite>().spriteName = ActiveSprite.name;
                    ElementIsActive = true;
                }
                else 
                {
                    GetComponent<UISprite>().spriteName = DiactiveSprite.name;
                    ElementIsActive = false;
                }
            }
            else
            {
                if (!EnebeledSprite)
                {
                    GetComponent<UISprite>().spriteName = ActiveSprite.name;
                    ElementIsActive = true;
                }
                else
                {
                    GetComponent<UISprite>().spriteName = DiactiveSprite.name;
                    ElementIsActive = false;
                }

                EnebeledSprite = !EnebeledSprite;
            }

            // Clearing the flag consumes the event, so it is handled only once.
            ButtonReaction.GetComponent<ButtonPressScript>().BUTTON_EVENT = false;
        }
	}
}
