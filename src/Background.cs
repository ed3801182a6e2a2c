/*
 * Sets this object's UISprite background name to match the global skin number, acting only when
 * that number changes.
 */
using UnityEngine;

public class Background : MonoBehaviour {
  public Sprite t1;
  public Sprite t2;
  public Sprite t3;
  int skin;

  void Start () {
    // Starting at 1 means skin 1 keeps the sprite set in the editor.
    skin = 1;
	}
	
	void Update () {
    if (GlobalSkinScr.choosedSkin != skin) {
      if (GlobalSkinScr.choosedSkin == 2) {
          GetComponent<UISprite>().spriteName = ("main-bg_2");
          
      }
      if (GlobalSkinScr.choosedSkin == 1) {
          GetComponent<UISprite>().spriteName = ("main-bg");

      }
      if (GlobalSkinScr.choosedSkin == 3) {
          GetComponent<UISprite>().spriteName = ("main-bg_3");
          Debug.Log ("Lol2");
      }
      // Saved for any value, so a skin outside 1 to 3 leaves the sprite as it was.
      skin = GlobalSkinScr.choosedSkin;
    }
	}
}
