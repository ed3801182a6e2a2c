using UnityEngine;

public class AlphaFade : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Fades the "Path" label by 0.005 alpha every frame with no lower bound.
	/// </summary>
	void Update () 
	{
		GameObject.Find("Path").GetComponent<UILabel>().alpha -= 0.005f;

	}
}
