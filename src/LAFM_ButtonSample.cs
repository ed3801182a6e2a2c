/*
 * Turns one UI button into a record toggle for LAFM_MainScr. Releasing it while idle starts a take
 * aimed at this object. The next press ends the take, gives the trimmed clip to this object's
 * AudioSource and to OKLabel, and shows the channel chooser. stateRec is shared by all instances
 * and is true from the start of a take until it is finished here.
 */
using UnityEngine;

public class LAFM_ButtonSample : MonoBehaviour {

	public GameObject Obj_LAFM = null;
	public GameObject Obj_target = null;

	public bool isFixedTime;
	public bool isFixedByTarget;
	public float FixedTime;

	private bool isPressed = false;

	private float V_Timer = 0;
	public float V_timer_reload = 2;
	public static bool stateRec = false;
	private bool buttonActive;



	public AudioClip savedClip;

	void Awake () {
	}
	// Use this for initialization
	void Start () {
		buttonActive = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (isPressed) {
			if(Time.time - V_Timer > V_timer_reload && !Obj_LAFM.GetComponent<LAFM_MainScr>().isRecording_sv){
				GetComponent<AudioSource>().Stop();
				isPressed = false;
				StartInit();
				}
		}
		// Stops playback once the playhead reaches the clip's length.
		if(GetComponent<AudioSource>().isPlaying){
			if (GetComponent<AudioSource>().time >= GetComponent<AudioSource>().clip.length) {
				GetComponent<AudioSource>().Stop();
			}
		}
	}

	/// <summary>
	/// The finishing press clears buttonActive, so its own release falls to the reset branch
	/// instead of starting a new take. The time limit in LAFM_MainScr sends this same press and
	/// release pair.
	/// </summary>
	void OnPress(bool pressed){	// кнопка

		if (pressed) {							
			if(Obj_LAFM.GetComponent<LAFM_MainScr>().isRecording_sv )
			{
				Debug.Log("in");
				Obj_LAFM.GetComponent<LAFM_MainScr>().FinishRec ();
				Obj_LAFM.GetComponent<LAFM_MainScr>().StopListening ();
				buttonActive = false;
				stateRec = false;
				// FinishRec has just placed the trimmed clip on this AudioSource, so that clip is
				// kept here.
				savedClip = GetComponent<AudioSource>().clip;
				GameObject.Find("OKLabel").GetComponent<AudioSource>().clip = GetComponent<AudioSource>().clip;
				GameObject.Find("RecordLabel").GetComponent<UILabel>().alpha = 0;
				GameObject.Find("ChoseRecChanel").GetComponent<TweenScale>().Play();
				GameObject.Find("ShadowForChanels").GetComponent<TweenAlpha>().Play();

			}
		} else{
			if(!Obj_LAFM.GetComponent<LAFM_MainScr>().isRecording_sv && buttonActive){
				stateRec = true;
				Debug.Log("inElse");
				StartInit();
				GameObject.Find("RecordLabel").GetComponent<UILabel>().alpha = 1;
				return;
			}
			isPressed = false;
			buttonActive = true;
		}
	}

	void OnDragOut(){	// кнопка
		isPressed = false;
	}

	private void StartInit(){
			Obj_LAFM.GetComponent<LAFM_MainScr>().Init (this.gameObject);				
	}
}
