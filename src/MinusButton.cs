using UnityEngine;

public class MinusButton : MonoBehaviour {
	public GameObject ScrView;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool pressed)
	{
		// Never goes below two lines; always removes the highest-numbered line.
		if (pressed&&GlobalVariablesSeq.NumberOfLines>2)
		{
			ScrView.GetComponent<ElementsStartPosition>().DestroyLine(GlobalVariablesSeq.NumberOfLines);
			// Re-fits the scroll view after its content shrinks.
			GameObject.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
		}
	}
}
