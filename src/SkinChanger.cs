/*
 * Restyles one UI element whenever GlobalSkinScr.choosedSkin changes, detected by comparing it
 * each frame with the last skin applied here. Skins 2 and 3 append _2 or _3 to sprite names, while
 * skin 1 uses the bare names. Elements tagged AdvancedButton take their sprites from
 * AdvancedButtonSkin and also pass them to ButtonPressScript. The object named led picks a play
 * sprite depending on whether its parent's AudioSource is playing, and any other object uses the
 * sprite name it had at Start. Solo and Mute buttons are then overridden according to their
 * pressed state.
 */
using UnityEngine;

public class SkinChanger : MonoBehaviour {
    /// <summary>
    /// The sprite name seen at Start is treated as the skin 1 name and is the base that suffixes
    /// are added to; for example, a sprite named knob becomes knob_2 under skin 2 and knob_3 under
    /// skin 3.
    /// </summary>
    string startSpriteName;
    int savedSkinNumber;
    void Start () {
        // Assumes skin 1 is showing at Start, so nothing is redrawn until the global skin differs
        // from 1.
        savedSkinNumber = 1;
        startSpriteName = GetComponent<UISprite> ().spriteName;
    }
	
	void Update () {
        // All the work below runs in a single frame after a change, then stops until the skin
        // changes again.
        if (GlobalSkinScr.choosedSkin != savedSkinNumber)
        {
            // Runs on every skin change, once for each element that carries this script.
            TimeForShowAlert.ADS_Show();
            if (GlobalSkinScr.choosedSkin == 2)
            {
                // The tag test comes first, so an AdvancedButton is never handled by the led or
                // start-name branches.
                if (gameObject.tag == "AdvancedButton")
                {
                    if (GetComponent<StateOfTheElement>().ElementIsActive)
                    {
                        // The current sprite follows StateOfTheElement.ElementIsActive, not
                        // ButtonPressScript.buttonPressed.
                        GetComponent<UISprite>().spriteName = GetComponent<AdvancedButtonSkin>().Active_2.name;
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = GetComponent<AdvancedButtonSkin>().Inactive_2.name;
                    }

                    // Passing the new pair to ButtonPressScript makes later presses and
                    // RefreshSpriteAccordingState draw in this skin.
                    GetComponent<ButtonPressScript>().ActiveSprite = GetComponent<AdvancedButtonSkin>().Active_2;
                    GetComponent<ButtonPressScript>().DiactiveSprite = GetComponent<AdvancedButtonSkin>().Inactive_2;
                }

                else if (gameObject.name != "led")
                {
                    // Every element that is neither an AdvancedButton nor led, Solo and Mute
                    // buttons included, first gets its start name with the skin suffix.
                    GetComponent<UISprite>().spriteName = startSpriteName + "_2";
                }

                else if (transform.parent.GetComponent<AudioSource>().isPlaying)
                {
                    // The led sprite shows whether the parent's AudioSource is playing at the
                    // moment of the skin change; it is checked only once per change.
                    GetComponent<UISprite>().spriteName = "btn_play_selected_2";
                }

                else
                {
                    GetComponent<UISprite>().spriteName = "btn_play_normal_2";
                }

                // Solo1 to Solo6 override the name set just above with a sprite chosen from
                // SoloButton.soloButtonPressed, so they show the solo state rather than their
                // start sprite.
                if (gameObject.name == "Solo1" || gameObject.name == "Solo2" || gameObject.name == "Solo3" || gameObject.name == "Solo4" || gameObject.name == "Solo5" || gameObject.name == "Solo6")
                {
                    if (!GetComponent<SoloButton>().soloButtonPressed)
                    {
                        GetComponent<UISprite>().spriteName = "btn_solo_normal_2";
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = "btn_solo_selected_2";
                    }
                }

                // Mute1 to Mute6 are overridden in the same way from
                // MuteButtons.muteButtonPressed.
                if (gameObject.name == "Mute1" || gameObject.name == "Mute2" || gameObject.name == "Mute3" || gameObject.name == "Mute4" || gameObject.name == "Mute5" || gameObject.name == "Mute6")
                {
                    if (!GetComponent<MuteButtons>().muteButtonPressed)
                    {
                        GetComponent<UISprite>().spriteName = "btn_mute_normal_2";
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = "btn_mute_selected_2";
                    }
                }
            }

            // Skin 1 repeats the same branches with unsuffixed names, which restores
            // startSpriteName for plain elements.
            if (GlobalSkinScr.choosedSkin == 1)
            {
                if (gameObject.tag == "AdvancedButton")
                {
                    if (GetComponent<StateOfTheElement>().ElementIsActive)
                    {
                        GetComponent<UISprite>().spriteName = GetComponent<AdvancedButtonSkin>().Active_1.name;
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = GetComponent<AdvancedButtonSkin>().Inactive_1.name;
                    }

                    GetComponent<ButtonPressScript>().ActiveSprite = GetComponent<AdvancedButtonSkin>().Active_1;
                    GetComponent<ButtonPressScript>().DiactiveSprite = GetComponent<AdvancedButtonSkin>().Inactive_1;
                }

                else if (gameObject.name != "led")
                {
                    GetComponent<UISprite>().spriteName = startSpriteName;
                }

                else if (transform.parent.GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<UISprite>().spriteName = "btn_play_selected";
                }

                else
                {
                    GetComponent<UISprite>().spriteName = "btn_play_normal";
                }

                if (gameObject.name == "Solo1" || gameObject.name == "Solo2" || gameObject.name == "Solo3" || gameObject.name == "Solo4" || gameObject.name == "Solo5" || gameObject.name == "Solo6")
                {
                    if (!GetComponent<SoloButton>().soloButtonPressed)
                    {
                        GetComponent<UISprite>().spriteName = "btn_solo_normal";
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = "btn_solo_selected";
                    }
                }

                if (gameObject.name == "Mute1" || gameObject.name == "Mute2" || gameObject.name == "Mute3" || gameObject.name == "Mute4" || gameObject.name == "Mute5" || gameObject.name == "Mute6")
                {
                    if (!GetComponent<MuteButtons>().muteButtonPressed)
                    {
                        GetComponent<UISprite>().spriteName = "btn_mute_normal";
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = "btn_mute_selected";
                    }
                }
            }

            // Skin 3 follows the skin 2 branches, using the _3 suffix.
            if (GlobalSkinScr.choosedSkin == 3)
            {
                if (gameObject.tag == "AdvancedButton")
                {
                    if (GetComponent<StateOfTheElement>().ElementIsActive)
                    {
                        GetComponent<UISprite>().spriteName = GetComponent<AdvancedButtonSkin>().Active_3.name;
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = GetComponent<AdvancedButtonSkin>().Inactive_3.name;
                    }

                    GetComponent<ButtonPressScript>().ActiveSprite = GetComponent<AdvancedButtonSkin>().Active_3;
                    GetComponent<ButtonPressScript>().DiactiveSprite = GetComponent<AdvancedButtonSkin>().Inactive_3;
                }

                else if (gameObject.name != "led")
                {
                    GetComponent<UISprite>().spriteName = startSpriteName + "_3";
                }

                else if (transform.parent.GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<UISprite>().spriteName = "btn_play_selected_3";
                }

                else
                {
                    GetComponent<UISprite>().spriteName = "btn_play_normal_3";
                }

                if (gameObject.name == "Solo1" || gameObject.name == "Solo2" || gameObject.name == "Solo3" || gameObject.name == "Solo4" || gameObject.name == "Solo5" || gameObject.name == "Solo6")
                {
                    if (!GetComponent<SoloButton>().soloButtonPressed)
                    {
                        GetComponent<UISprite>().spriteName = "btn_solo_normal_3";
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = "btn_solo_selected_3";
                    }
                }

                if (gameObject.name == "Mute1" || gameObject.name == "Mute2" || gameObject.name == "Mute3" || gameObject.name == "Mute4" || gameObject.name == "Mute5" || gameObject.name == "Mute6")
                {
                    if (!GetComponent<MuteButtons>().muteButtonPressed)
                    {
                        GetComponent<UISprite>().spriteName = "btn_mute_normal_3";
                    }

                    else
                    {
                        GetComponent<UISprite>().spriteName = "btn_mute_selected_3";
                    }
                }
            }

            // A skin number other than 1, 2 or 3 changes no sprite but is still saved, so the ad
            // call and the checks above run once per change.
            savedSkinNumber = GlobalSkinScr.choosedSkin;
        }
    }
}
