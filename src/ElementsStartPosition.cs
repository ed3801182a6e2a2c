/*
 * Builds five line widgets inside this panel once, about 0.1 s after start, spacing them in
 * sevenths of the panel width. It keeps the shared line count in GlobalVariablesSeq in step as
 * lines are created or destroyed. Each count value also shows or hides the sprite of the matching
 * "Cube" object.
 */
using UnityEngine;

public class ElementsStartPosition : MonoBehaviour {
	float ScrollViewSize_x;
	float LineSizeX;
	public GameObject LinePrefab;
	float timerStarter;
	bool timerStop;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!timerStop) 
		{
			timerStarter += 1f*Time.deltaTime;
		}
		// Runs once: timerStop freezes the timer and resetting it to 0 keeps this branch from
		// firing again.
		if (timerStarter >= 0.1) 
		{
			timerStop = true;
			ScrollViewSize_x = GetComponent<UIPanel>().width;
			LineSizeX = ScrollViewSize_x / 7;
			Debug.Log("ScrollView_Width = " + ScrollViewSize_x);
			Init();
			timerStarter = 0;
		}


		
	}

	void Init()
	{
		for (int i = 1; i <= 5; i++) 
		{
			CreateLine (i);
		}
	}

	//Создание линий
	public void CreateLine(int line_num)
	{
		GameObject Line = NGUITools.AddChild(gameObject,LinePrefab);
		Line.GetComponent<UIWidget>().width = (int)LineSizeX;
		float localPos = -(ScrollViewSize_x/2)+(LineSizeX * line_num);
		Line.transform.localPosition = new Vector3(localPos,0f,0f);
		Line.GetComponent<UIWidget> ().topAnchor.target = gameObject.transform;
		Line.GetComponent<UIWidget> ().topAnchor.Set (1, 0);
		Line.GetComponent<UIWidget> ().bottomAnchor.target = gameObject.transform;
		Line.GetComponent<UIWidget> ().bottomAnchor.Set (0, 0);
		GlobalVariablesSeq.NumberOfLines += 1;
		Line.transform.name = "Line" + GlobalVariablesSeq.NumberOfLines;
		// The name and cube come from the incremented count, not from line_num, so the nth line
		// created is "Line n" and shows "Cube n".
		GameObject.Find ("Cube" + GlobalVariablesSeq.NumberOfLines).GetComponent<UISprite>().alpha = 1;
	}

	public void DestroyLine (int line_num)
	{
		GameObject Line = GameObject.Find ("Line" + line_num);
		Destroy (Line);
		GlobalVariablesSeq.NumberOfLines -= 1;
		// After the decrement, NumberOfLines+1 is the count before removal, so the
		// highest-numbered cube is hidden whichever line_num was destroyed.
		GameObject.Find ("Cube" + (GlobalVariablesSeq.NumberOfLines+1)).GetComponent<UISprite>().alpha = 0;
	}
}
