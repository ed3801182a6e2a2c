using UnityEngine;

/// <summary>
/// The browser's list: entries are copies of Obj_element stacked under "LAFS_slider_Anchor".
/// </summary>
public class LAFS_SliderSystem : MonoBehaviour {

	public GameObject Obj_element;
	GameObject Obj_anchor;
	Vector3 V_start_position;
	int V_count;
	float V_up_time;
	public float V_up_time_sv{
		get{return V_up_time;}
		set{V_up_time = value;}
	}

	void Awake () {
		Obj_anchor = transform.FindChild("LAFS_slider_Anchor").gameObject;
		V_start_position = Obj_anchor.transform.localPosition;
	}

	/// <summary>
	/// Adds an entry one entry height below the last and returns it.
	/// </summary>
	public GameObject AddElement(bool V_flag) {
		GameObject Obj_new = NGUITools.AddChild(Obj_anchor, Obj_element);
		Obj_new.transform.localPosition = new Vector3(0, -V_count * Obj_element.GetComponent<UIWidget>().height, 0);
		V_count++;
		return Obj_new;
	}

	/// <summary>
	/// Puts the list back at its top; the next entry is the first.
	/// </summary>
	public void SliderUp(bool V_flag, int V_a, int V_b) {
		Obj_anchor.transform.localPosition = V_start_position;
		V_count = 0;
	}
}
