using UnityEngine;

public class LAFS_BackFolderButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Goes up one folder through the LAFS_MainScr that owns the active "LAFS_Panel".
	/// </summary>
	void OnPress(bool pressed)
	{
		if(pressed) 
		{
            GameObject.Find("LAFS_Panel").transform.parent.GetComponent<LAFS_MainScr>().GoBackFolder();
		}
	}
}
