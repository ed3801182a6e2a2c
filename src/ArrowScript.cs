/*
 * Handles press and release on an arrow button that steps through loops. On press it calls
 * TimeForShowAlert.ADS_Show, tells the parent's ButtonEngine to go to the next or previous loop,
 * and shows a pressed sprite. On release it restores the normal sprite, with both sprite names
 * chosen by the current skin number.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour {
	/// <summary>
	/// 1 is the right arrow (NextLoop) and 2 is the left arrow (PreviousLoop). Other values only
	/// trigger the ads call on press.
	/// </summary>
	public int arrowCode;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}		
	 void OnPress(bool pressed){
		// While this flag is set, press and release are both ignored, so the sprite keeps
		// whichever state it last had.
		if(!ChangeRecLed.BlockArrows)
		{	
		if(pressed)
		{
			TimeForShowAlert.ADS_Show();
			if(arrowCode == 1 )
			{
				transform.parent.GetComponent<ButtonEngine>().NextLoop();
				// Skins 1, 2 and 3 select no suffix, _2 or _3; any other skin leaves the sprite
				// unchanged.
				if(GlobalSkinScr.choosedSkin == 1)
				GetComponent<UISprite>().spriteName = "btn_arrow-right_pressed";
				if(GlobalSkinScr.choosedSkin == 2)
					GetComponent<UISprite>().spriteName = "btn_arrow-right_pressed_2";
				if(GlobalSkinScr.choosedSkin == 3)
					GetComponent<UISprite>().spriteName = "btn_arrow-right_pressed_3";
			}
			if(arrowCode == 2 )
			{
				transform.parent.GetComponent<ButtonEngine>().PreviousLoop();
				if(GlobalSkinScr.choosedSkin == 1)
					GetComponent<UISprite>().spriteName = "btn_arrow-left_pressed";
				if(GlobalSkinScr.choosedSkin == 2)
					GetComponent<UISprite>().spriteName = "btn_arrow-left_pressed_2";
				if(GlobalSkinScr.choosedSkin == 3)
					GetComponent<UISprite>().spriteName = "btn_arrow-left_pressed_3";
			}

		}
		else
		{
			if(arrowCode == 1 ){
				if(GlobalSkinScr.choosedSkin == 1)
					GetComponent<UISprite>().spriteName = "btn_arrow-right_normal";
				if(GlobalSkinScr.choosedSkin == 2)
					GetComponent<UISprite>().spriteName = "btn_arrow-right_normal_2";
				if(GlobalSkinScr.choosedSkin == 3)
					GetComponent<UISprite>().spriteName = "btn_arrow-right_normal_3";
			}
			if(arrowCode == 2 )
			{
				if(GlobalSkinScr.choosedSkin == 1)
					GetComponent<UISprite>().spriteName = "btn_arrow-left_normal";
				if(GlobalSkinScr.choosedSkin == 2)
					GetComponent<UISprite>().spriteName = "btn_arrow-left_normal_2";
				if(GlobalSkinScr.choosedSkin == 3)
					GetComponent<UISprite>().spriteName = "btn_arrow-left_normal_3";
			}

		}
		}
	}
}
