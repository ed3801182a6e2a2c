using UnityEngine;

/// <summary>
/// An entry of the browser's list: a press opens its folder or loads its file.
/// </summary>
public class LAFS_slider_element : MonoBehaviour {

	string V_path;
	string V_type;
	bool isFolder;

	public void SetPath(string path, string label, string type, bool folder) {
		V_path = path;
		V_type = type;
		isFolder = folder;
		GetComponent<UILabel>().text = label;
	}

	void OnPress(bool pressed) {
		if (pressed) {
			LAFS_MainScr Obj_main = GameObject.Find("LAFS_Panel").transform.parent.GetComponent<LAFS_MainScr>();
			if (isFolder) {
				// LoadFileSystem expects a trailing separator.
				Obj_main.LoadFileSystem(V_path + "/");
			} else {
				Obj_main.LoadAudioFile(V_path);
			}
		}
	}
}
