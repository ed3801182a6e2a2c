using UnityEngine;
using System.Collections;

public class LAFS_MainScr : MonoBehaviour
{
    public GameObject Obj_hide;
    GameObject Obj_panel;
    GameObject Obj_main;
	GameObject Obj_for_clip;
	public AudioClip LoadedClip;
    public bool isClearSavedPath;

	string V_current_path;
	string V_ran;

	// Use this for initialization
	void Awake()
	{
		Obj_panel = transform.FindChild("LAFS_Panel").gameObject;
		Obj_main = Obj_panel.transform.FindChild("LAFS_main_panel").gameObject;
        // The panel stretches across UI Root. Its bottom edge stops 2 units below the top of
        // Banner when that object exists, and otherwise reaches the bottom of UI Root.
        Obj_panel.GetComponent<UISprite>().leftAnchor.target = GameObject.Find("UI Root").transform;
        Obj_panel.GetComponent<UISprite>().leftAnchor.relative = 0;
        Obj_panel.GetComponent<UISprite>().rightAnchor.target = GameObject.Find("UI Root").transform;
        Obj_panel.GetComponent<UISprite>().rightAnchor.relative = 1;
        Obj_panel.GetComponent<UISprite>().topAnchor.target = GameObject.Find("UI Root").transform;
        Obj_panel.GetComponent<UISprite>().topAnchor.relative = 1;
        if (GameObject.Find("Banner") != null)
        {
            Obj_panel.GetComponent<UISprite>().bottomAnchor.target = GameObject.Find("Banner").transform;
            Obj_panel.GetComponent<UISprite>().bottomAnchor.relative = 1;
            Obj_panel.GetComponent<UISprite>().bottomAnchor.absolute = -2;
        }
        else
        {
            Obj_panel.GetComponent<UISprite>().bottomAnchor.target = GameObject.Find("UI Root").transform;
            Obj_panel.GetComponent<UISprite>().bottomAnchor.relative = 0;
        }
	}
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Clears the saved folder once. The in-memory V_current_path is checked first, so the
        // clearing only matters when that path is empty.
        if (isClearSavedPath)
        {
            isClearSavedPath = false;
            PlayerPrefs.SetString("LAFS_path", string.Empty);
        }
	}

	public void Init(GameObject Obj)
	{
		Obj_panel.SetActive(true);
		// LoadAudioFile_Fin later gives the loaded clip to this object, so Init must be called
		// before a file is chosen.
		Obj_for_clip = Obj;
		PreloadFileSystem();
        Obj_hide.SetActive(false);
	}

	public void CloseWindow()
	{
        Obj_hide.SetActive(true);
		Obj_panel.SetActive(false);
	}

	void PreloadFileSystem()
	{
        // The in-memory path is tried first and the saved one second, so a reopened browser
        // resumes in the last folder.
        if (V_current_path == string.Empty || V_current_path == null)
        {
            V_current_path = PlayerPrefs.GetString("LAFS_path");
        }

        if (V_current_path == string.Empty || V_current_path == null)
        {
            V_ran = Application.persistentDataPath;

            // Copies characters up to the first slash or backslash: "C:/Users/x" becomes "C:/",
            // and "/var/mobile" becomes "/" because the loop stops at index 0.
            for (int i = 0; i < V_ran.Length && (V_ran[i] != '/' && V_ran[i] != '\\'); i++)
            {
                V_current_path += V_ran[i];
            }
            V_current_path += '/';
        }

		LoadFileSystem (V_current_path);
	}

	/// <summary>
	/// Paths that are not existing directories, or that the app may not list, are ignored, leaving
	/// the current listing and saved path unchanged.
	/// </summary>
	public void LoadFileSystem(string V_path)
	{
		if (System.IO.Directory.Exists (V_path) == true) {
			string[] V_Dir, V_file;
			try {
				V_Dir = System.IO.Directory.GetDirectories (V_path);
				V_file = System.IO.Directory.GetFiles (V_path);
			} catch (System.UnauthorizedAccessException) {
				return;
			}
            Obj_panel.transform.FindChild("LAFS_UpperPanel").FindChild("LAFS_label_way").GetComponent<UILabel>().text = V_path;
            PlayerPrefs.SetString("LAFS_path", V_path);
			V_current_path = V_path;
			// Entry names are the full path with this prefix cut off: with V_path "C:/Music/",
			// "C:/Music/Song.mp3" shows as "Song.mp3".
			int new_length = V_path.Length;
			ClearFileBrowser ();

			GameObject Obj_new;
			// At most 100 folders and 300 files are read; the file limit applies before the
			// wav/mp3 filter.
			for (int i = 0; i < V_Dir.Length && i < 100; i++) 
			{
				string V_temp = string.Empty;
				for (int s = new_length; s < V_Dir[i].Length; s++) {
					V_temp += V_Dir[i] [s];
				}
				Obj_new = Obj_main.GetComponent<LAFS_SliderSystem> ().AddElement (false);
				Obj_new.GetComponent<LAFS_slider_element> ().SetPath (V_Dir [i], V_temp, string.Empty, true);
			}

			
			for (int i = 0; i < V_file.Length && i < 300; i++) 
			{
				string V_temp = string.Empty;
				for (int s = new_length; s < V_file[i].Length; s++) {
					V_temp += V_file [i] [s];
				}
				string V_type = string.Empty;
				// The type is the last three characters of the full path, compared
				// case-sensitively, so "a.mp3" is listed but "a.MP3" and "a.flac" are not.
				for (int s = 0; s < 3; s++) {
					V_type += V_file [i] [V_file [i].Length -3 + s];
				}
				if (V_type == "wav" || V_type == "mp3") 
				{
					Obj_new = Obj_main.GetComponent<LAFS_SliderSystem> ().AddElement (false);
					Obj_new.GetComponent<LAFS_slider_element> ().SetPath (V_file [i], V_temp, V_type, false);
				}
			}

			Obj_main.GetComponent<LAFS_SliderSystem>().V_up_time_sv = 2;
		}
	}

	void ClearFileBrowser()
	{
		GameObject Obj = Obj_main.transform.FindChild ("LAFS_slider_Anchor").gameObject;
		// Destroy takes effect at the end of the frame, so childCount does not shrink during the
		// loop and every child is visited.
		for (int i = 0; i < Obj.transform.childCount; i++) {
			Destroy (Obj.transform.GetChild (i).gameObject);
		}
		Obj_main.GetComponent<LAFS_SliderSystem> ().SliderUp (true, 1, 0);
    }

    public void GoBackFolder()
    {
        int new_length = 0;
        // The search starts at Length-2 to skip a trailing separator. From "C:/Music/Loops/" it
        // finds index 8, and the copy below yields "C:/Music/".
        for (int i = V_current_path.Length - 2; i >= 0; i--)
        {
            if (V_current_path[i] =='\\' || V_current_path[i] =='/')
            {
                new_length = i;
                break;
            }
        }
        // new_length stays at or below 1 for paths such as "C:/", "/var/" or "a/b/". On iPhone
        // these go to "/"; on other platforms the call does nothing.
        if (new_length > 1)
        {
            string V_new_path = string.Empty;
            for (int i = 0; i <= new_length; i++)
            {
                V_new_path += V_current_path[i];
            }
            LoadFileSystem(V_new_path);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LoadFileSystem("/");
        }
    }

	public void LoadAudioFile(string path)
	{
        if (System.IO.File.Exists(path))
        {
            System.IO.FileInfo Obj_FInfo = new System.IO.FileInfo(path);
            // Files over 2,097,152 bytes (2 MiB) are not loaded, and the message label is made
            // fully visible instead. A missing file is ignored without any message.
            if (Obj_FInfo.Length <= 2097152)
            {
                StartCoroutine(LoadAudioFileCoroutine(path));
            }
            else
            {
                Obj_panel.transform.FindChild("LAFS_UpperPanel").FindChild("LAFS_label_message").GetComponent<UILabel>().alpha = 1;
            }
        }
	}

	void LoadAudioFile_Fin()
	{
		// Closes the browser as CloseWindow does, after moving the clip to the target from Init
		// and clearing LoadedClip.
		Obj_hide.SetActive (true);
		Obj_for_clip.GetComponent<AudioSource> ().clip = LoadedClip;
        LoadedClip = null;
        Obj_panel.SetActive(false);
		
	}
	
	private IEnumerator LoadAudioFileCoroutine(string path)
	{
        
		AudioClip new_clip = null;
		string type = string.Empty;
		for (int i = path.Length -3; i < path.Length; i++) 
		{
			type += path[i];
		}

		// Three URL prefix forms are tried in turn, each only if the previous one reported an
		// error; www ends up holding the last attempt.
		WWW www = new WWW("file: //" + path);
		yield return www;
		if (www.error != null)
		{
			Debug.Log (www.error);
			www = new WWW("file://" + path);
			yield return www;
			if (www.error != null)
			{
				Debug.Log (www.error);
				www = new WWW("file:///" + path);
				yield return www;
				if (www.error != null)
				{
					Debug.Log (www.error);
				}
			}
		}
		if (www.error == null) {
			// Only "mp3" and "wav" produce a clip; for any other ending new_clip stays null.
			if (type == "mp3") {
				new_clip = www.GetAudioClip (false, false, AudioType.MPEG);
			} else if (type == "wav") {
				new_clip = www.GetAudioClip (false, false, AudioType.WAV);
			} 
			
			// The clip is handed over only when the download reports full progress; otherwise
			// nothing is assigned and the panel stays open.
			if (www.progress == 1) {
				LoadedClip = new_clip;
				LoadedClip.name = "SystemFile";
				new_clip = null;
				LoadAudioFile_Fin ();
			}
		}
		www = null;
		// Runs after every attempt, whether or not it succeeded.
		Resources.UnloadUnusedAssets ();
	}
}
