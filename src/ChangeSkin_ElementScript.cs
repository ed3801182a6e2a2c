/*
 * Applies the skin held in ChangeSkin_ButtonScript.SkinNumber to one element. It polls that number
 * every frame and acts only when it differs from the last value applied here. Plain elements get
 * one of three fixed sprites. Buttons are shown with the inactive sprite of the chosen skin, and
 * their ButtonPressScript sprite pair is also replaced so later presses draw in the new skin.
 */
using UnityEngine;

public class ChangeSkin_ElementScript : MonoBehaviour {

    public bool ElementIsAButton;
    public Sprite Skin1;
    public Sprite Skin2;
    public Sprite Skin3;
    public Sprite ActiveSprite1;
    public Sprite InActiveSprite1;
    public Sprite ActiveSprite2;
    public Sprite InActiveSprite2;
    public Sprite ActiveSprite3;
    public Sprite InActiveSprite3;

    /// <summary>
    /// Starts at 1 to match the initial skin, so nothing is redrawn until SkinNumber moves off 1.
    /// </summary>
    private int savedSkinNumber;

    void Start()
    {
        savedSkinNumber = 1;
    }
	void Update ()
    {
        if (savedSkinNumber != ChangeSkin_ButtonScript.SkinNumber)
        {
            if (!ElementIsAButton)
            {
                switch (ChangeSkin_ButtonScript.SkinNumber)
                {
                    case 1:
                        GetComponent<UISprite>().spriteName = Skin1.name;
                        break;
                    case 2:
                        GetComponent<UISprite>().spriteName = Skin2.name;
                        break;
                    case 3:
                        GetComponent<UISprite>().spriteName = Skin3.name;
                        break;
                    // A number outside 1 to 3 leaves the sprite as it is, but it is still saved
                    // below, so it is not retried every frame.
                    default:
                        break;
                }
            }

            else
            {
                switch (ChangeSkin_ButtonScript.SkinNumber)
                {
                    case 1:
                        GetComponent<UISprite>().spriteName = InActiveSprite1.name;
                        // The button is redrawn as inactive whatever its current pressed state is.
                        GetComponent<ButtonPressScript>().DiactiveSprite = InActiveSprite1;
                        GetComponent<ButtonPressScript>().ActiveSprite = ActiveSprite1;
                        break;
                    case 2:
                        GetComponent<UISprite>().spriteName = InActiveSprite2.name;
                        GetComponent<ButtonPressScript>().DiactiveSprite = InActiveSprite2;
                        GetComponent<ButtonPressScript>().ActiveSprite = ActiveSprite2;
                        break;
                    case 3:
                        GetComponent<UISprite>().spriteName = InActiveSprite3.name;
                        GetComponent<ButtonPressScript>().DiactiveSprite = InActiveSprite3;
                        GetComponent<ButtonPressScript>().ActiveSprite = ActiveSprite3;
                        break;
                    default:
                        break;
                }
            }

            // Remembering the applied number makes the switch run once per change instead of every
            // frame.
            savedSkinNumber = ChangeSkin_ButtonScript.SkinNumber;
        }
	}
}
