using UnityEngine;

public class PlusButton : MonoBehaviour {
	public GameObject ScrView;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool pressed)
	{
		// Caps at 20 lines, the number of header cubes StartCubes builds. The new line takes the
		// next index.
		if (pressed&&GlobalVariablesSeq.NumberOfLines<20)
		{
			ScrView.GetComponent<ElementsStartPosition>().CreateLine(GlobalVariablesSeq.NumberOfLines+1);
			GameObject.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
		}
	}
}
