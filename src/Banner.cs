/*
 * When hasBanner is set, pushes the "Banner" widget's top anchor down by 20/128 of a width taken
 * from the UI root's manual height and the screen's aspect ratio.
 */
using UnityEngine;

public class Banner : MonoBehaviour
{
	public static bool hasBanner;

	const float factor = 0.15625f /*20 / 128*/;

	void Awake ()
	{
		if (hasBanner)
			EnableBanner();
	}

	public static void EnableBanner ()
	{
		float height = GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight;
		float width;

		if (Screen.width > Screen.height) {
			width = height;
		}
		else {
			width = height*Screen.width/Screen.height;
		}

		GameObject.Find("Banner").GetComponent<UIWidget>().topAnchor.absolute = (int)(width*factor);
	}
}
