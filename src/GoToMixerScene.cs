/*
 * Cycles backward through three backgrounds on each press. It hides two of Panel, MainBack and
 * PanelDM by setting alpha to zero and shows the third in white. It then decrements the shared
 * GoToPianoScene.sceneNumber, wrapping it from 0 back to 3.
 */
using UnityEngine;

public class GoToMixerScene : MonoBehaviour {
	/// <summary>
	/// Transparent white (RGB 1, alpha 0), filled in by Start, since a default Color is all zeros.
	/// </summary>
	private Color invisible;
	private Color white;
	void Start () {
		invisible.a = 0.0f;
		invisible.b = 1.0f;
		invisible.g = 1.0f;
		invisible.r = 1.0f;
		white.a = 1.0f;
		white.b = 1.0f;
		white.g = 1.0f;
		white.r = 1.0f;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnPress(bool pressed){
		if(pressed)
		{
			GetComponent<UISprite>().spriteName = "btn_left-2_normal";
			// These checks run before the decrement. For example, 1 shows PanelDM and then becomes
			// 0, which wraps to 3.
			if(GoToPianoScene.sceneNumber == 1)
			{
			GameObject.Find("Panel").GetComponent<UITexture>().color = invisible;
			GameObject.Find("MainBack").GetComponent<UITexture>().color = invisible;
			GameObject.Find("PanelDM").GetComponent<UITexture>().color = white;
			}
			if(GoToPianoScene.sceneNumber == 3)
			{
			GameObject.Find("PanelDM").GetComponent<UITexture>().color = invisible;
			GameObject.Find("Panel").GetComponent<UITexture>().color = invisible;
			GameObject.Find("MainBack").GetComponent<UITexture>().color = white;
			}
			if(GoToPianoScene.sceneNumber == 2)
			{
			GameObject.Find("MainBack").GetComponent<UITexture>().color = invisible;
			GameObject.Find("PanelDM").GetComponent<UITexture>().color = invisible;
			GameObject.Find("Panel").GetComponent<UITexture>().color = white;
			}
			GoToPianoScene.sceneNumber--;
			if(GoToPianoScene.sceneNumber < 1)
			{
				GoToPianoScene.sceneNumber = 3;
			}
		}
		else{
			GetComponent<UISprite>().spriteName = "btn_left-2_pressed";
		}
	}
}
