/*
 * Tints every UISprite under the object named Visualizer_BG with one colour per skin. It starts
 * with the skin-1 colour and recolours only when the global skin number changes.
 */
using UnityEngine;

public class ChangeSkinForVisualiser : MonoBehaviour {
	private Color skin1;
	private Color skin2;
	private Color skin3;
	private UISprite[] ComMass;
	private int savedSkinNumber;
	void Start () {

		 savedSkinNumber = 1;
		// Collected once here, so sprites added under Visualizer_BG later keep their colour.
		ComMass = GameObject.Find("Visualizer_BG").transform.GetComponentsInChildren<UISprite> ();
		for (int i = 0; i < ComMass.Length; i ++) {
			ComMass [i].color = new Vector4 (1f, 0.752f, 0f, 1.0f);	

		}
	}

	void Update () {

		if (GlobalSkinScr.choosedSkin != savedSkinNumber) {
			if (GlobalSkinScr.choosedSkin == 2) {
				Debug.Log ("Im here");
				for (int i = 0; i < ComMass.Length; i++) {
					// Each recolour keeps the sprite's current alpha, so transparency set
					// elsewhere survives a skin change.
					ComMass [i].color = new Vector4 (0f, 0.894f, 1f, ComMass[i].color.a);	
					
				}
			}
			if (GlobalSkinScr.choosedSkin == 1) {
				Debug.Log ("Im here");
				for (int i = 0; i < ComMass.Length; i++) {
					ComMass [i].color = new Vector4 (1f, 0.752f, 0f, ComMass[i].color.a);	
					
				}
			}
			if (GlobalSkinScr.choosedSkin == 3) {
				
				for (int i = 0; i < ComMass.Length; i++) {
					ComMass [i].color = new Vector4 (0.658f, 0.878f, 0f, ComMass[i].color.a);	
					
				}
			}
			// Saved for any value, so a skin number outside 1 to 3 leaves the colours unchanged.
			savedSkinNumber = GlobalSkinScr.choosedSkin;
		}
	}
}
