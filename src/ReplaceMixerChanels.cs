/*
 * Lays out three child "Line Anchor" widgets evenly across an anchor panel: slots 1–3 on
 * "AnchorThreeSliders" and slots 4–6 on "AnchorThreeSliders2".
 */
using UnityEngine;

public class ReplaceMixerChanels : MonoBehaviour {

	GameObject anchorPanel;

	// Use this for initialization
	void Start () {

		if(name == "AnchorThreeSliders")
		{
			anchorPanel = GameObject.Find("AnchorThreeSliders");
			float Width = anchorPanel.GetComponent<UIWidget>().width;
			// Children are centred in thirds: with Width 660, the positions are -220, 0 and 220,
			// and each child is set to about 303 wide.
			float childPos = ((Width / 2) * -1);
			childPos += Width/6;
			// Only the object that GameObject.Find returns for this name is arranged, so another
			// object with the same name leaves its children as they are.
			if(gameObject == anchorPanel)
			{
				for(int i = 1; i <= 3; i++)
				{
					transform.FindChild("Line Anchor"+i).transform.localPosition = new Vector3(childPos, -1, 0);
					transform.FindChild("Line Anchor"+i).GetComponent<UIWidget>().width = (int)(Width * 0.45909090909f);
					childPos += Width/3;
				}
			}
		}

		if(name == "AnchorThreeSliders2")
		{
			anchorPanel = GameObject.Find("AnchorThreeSliders2");
			float Width = anchorPanel.GetComponent<UIWidget>().width;
			float childPos = ((Width / 2) * -1);
			childPos += Width/6;
			if(gameObject == anchorPanel)
			{
				for(int i = 4; i <= 6; i++)
				{
					transform.FindChild("Line Anchor"+i).transform.localPosition = new Vector3(childPos, -1, 0);
					transform.FindChild("Line Anchor"+i).GetComponent<UIWidget>().width = (int)(Width * 0.45909090909f);
					childPos += Width/3;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
