using UnityEngine;

public class LAFS_BackButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Closes the browser; finds the panel by name, so it must exist and be active in the scene.
	/// </summary>
	void OnPress(bool pressed)
	{
		if(pressed) 
		{
			GameObject.Find("LAFS_Panel").transform.parent.GetComponent<LAFS_MainScr>().CloseWindow();
		}
	}
}
