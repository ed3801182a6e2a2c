/*
 * Shows a prompt offering to remove ads, spaced out between interstitial ads. ShowAlert runs
 * through the static EventCallAlert, which each prompt joins in Awake and which fires when the app
 * regains focus while UseFocus is on. Before any ad has been shown, ShowAlert shows an
 * interstitial. Later it fades the prompt in once DeltaTime seconds have passed since the last
 * reset, and while the prompt is open it closes it. Closing also shows an ad, and closing, buying
 * and the end of any interstitial restart the interval. AnimShowAlert performs both fades, and
 * showing also cycles the icon and types a random phrase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeForShowAlert : MonoBehaviour {
	
	
	public static Action EventCallAlert;
	/// <summary>
	/// Set true when the fade-in has finished and the buttons take clicks; Close sets it back, and
	/// while it is true ShowAlert closes instead of showing.
	/// </summary>
	bool StateClick = false;
	/// <summary>
	/// Time.time of the last reset; the prompt may show again DeltaTime seconds after it.
	/// </summary>
	float time;

	UITexture AnimationIcon;
	// The running showing and icon animation, so that hiding the prompt stops them.
	IEnumerator Showing, IconAnimation;
	[Header("Picture for icon")]
	public Texture PictureForIcon;
	/// <summary>
	/// Index of the icon frame shown; it is kept between runs, so the cycling resumes where it
	/// stopped.
	/// </summary>
	int num = 0;

	[Header("Link of the paid version")]
	public string LinkPaidVersion;
	UIPanel PanelAlert;
	UILabel Description;
	[Header("GameObject to store script")]
	public GameObject PanelShop;
	[Header("GameObject to loading buy")]
	public GameObject FadeIsLoading;
	
	UIButton Buy;
	UIButton GetPro;
	UIButton BackgroudForExit;
	UIButton CrossExit;
	[Header("Use show Ads in focus")]
	public bool UseFocus = true;
	[Header("Use animation print")]
	public bool UseAnimationPrint = true;
	[Header("Use animation icon")]
	public bool UseAnimationIcon = true;
	[Header("Time delay for switch pictures")]
	public float TimeDelay = 0.1f;
	[Header("Step for a smooth transition")]
	public float SpeedForAlpha = 0.01f;

	readonly string[] inputString = {
		"Would you like to remove unwanted ads?",
		"Stop pop-up ads right now!",
		"Disable ads to enjoy the app without any nuisances!",
		"It is so simple to remove ads! Do you want to do it right now?",
		"Tired of annoying ads? Remove it in one click!"
	};
	[Header("Phrases array")]
	public List<string> ArrayDescription = new List<string>();
	List<Texture> ArrayTexture = new List<Texture>();

	[Range(1,180)]
	[Header("Max time for show alert (seconds)")]
	public float DeltaTime = 60;


	/// <summary>
	/// Static, so shared by every prompt and scene: until ADS_Show first runs, ShowAlert shows an
	/// interstitial instead of the prompt.
	/// </summary>
	public static bool StartAdsDontAlert = true;
	public static void ADS_Show()
	{
		// No interstitial while either recorder records, but the flag below is cleared either way.
		if (LAFM_ButtonSample.stateRec == false && RecordButton.stateRec == false) {
			
			AMEvents.Ad.Interstitial.ShowInterstitial ();
		}
		
		StartAdsDontAlert = false;
		Debug.Log ("ADS");
	}
	public void ShowAlert()
	{
		if (!StateClick) {
			// ControllAlert is read first and resets the timer whenever the interval has passed,
			// even if the later conditions fail; with DeltaTime 60 and a reset at 10 s, a call at
			// 50 s does nothing, while a call at 75 s shows the prompt and moves the reset to 75
			// s.
			if (ControllAlert && !StartAdsDontAlert && !AMEvents.Ad.Banner.IsAdDisabled()) {
				StartCoroutine (Showing = AnimShowAlert (true));
				Debug.Log ("SHOW_Alert");
			} else if (StartAdsDontAlert && !AMEvents.Ad.Banner.IsAdDisabled()) {
				ADS_Show ();
				Debug.Log ("FirstShowAds");
			}
		} else {
			Close ();
			Debug.Log("ShowAds");
		}
	}
	IEnumerator AnimShowAlert(bool state)
	{
		if (state) {
			// The panel fades first, then its first child's texture; with SpeedForAlpha 0.01 each
			// takes about 100 frames.
			while (PanelAlert.alpha < 1f) {
				PanelAlert.alpha += SpeedForAlpha;
				yield return null;
			}
			while (PanelAlert.transform.GetChild (0).GetComponent<UITexture> ().alpha < 1f) {
				PanelAlert.transform.GetChild (0).GetComponent<UITexture> ().alpha += SpeedForAlpha;
				yield return null;
			}
			// The buttons take clicks only once both fades are done.
			DisableCollider (true);
			StateClick = true;
			if (UseAnimationIcon) 
				StartCoroutine (IconAnimation = AnimationSwitchPicture ());
			string s = string.Empty;
			// The int overload of Random.Range excludes its upper bound, so every phrase, the five
			// added in Awake and any set in the inspector, can be picked.
			string descr = ArrayDescription[UnityEngine.Random.Range (0, ArrayDescription.Count)];
			if (UseAnimationPrint) {
				for (int i = 0; i < descr.Length; i++) {
					s += descr [i];
					Description.text = s;

					// One character every 0.05 s, so a 40-character phrase takes 2 s to type.
					yield return new WaitForSeconds (0.05f);
				}
			} else {
				Description.text = descr;

			}
		} else {
			// Typing stops, so no phrase is left on the hidden prompt.
			StopCoroutine (Showing);
			while (PanelAlert.alpha > 0f) {
				PanelAlert.alpha -= SpeedForAlpha;
				yield return null;
			}
			while (PanelAlert.transform.GetChild (0).GetComponent<UITexture> ().alpha > 0f) {
				PanelAlert.transform.GetChild (0).GetComponent<UITexture> ().alpha -= SpeedForAlpha;
				yield return null;
			}
			DisableCollider (false);
			Description.text = string.Empty;
			if (UseAnimationIcon)
				StopCoroutine (IconAnimation);
		}
	}
	public void BuyInApp()
	{
		Debug.Log ("BuyNoAds");
		// The fade-out and the no-ads purchase start together, and the interval restarts.
		StartCoroutine (AnimShowAlert (false));
		PanelShop.GetComponent<Shop> ().BuyNoAds ();
		FadeIsLoading.SetActive (true);
		Reset ();
	}
	public void Close()
	{
		StateClick = false;
		StartCoroutine (AnimShowAlert (false));
		// Closing still goes through ADS_Show, so an interstitial follows unless a recorder is
		// recording.
		ADS_Show ();
		Reset ();
		Debug.Log ("Show_ADS_CloseAlert");
	}
	public void GetPro_Url()
	{
		StartCoroutine (AnimShowAlert (false));
		Application.OpenURL (LinkPaidVersion);
		Debug.Log ("GetPro");
	}
	/// <summary>
	/// Reading this has a side effect: a true result also resets the timer, so with a positive
	/// DeltaTime two reads in the same frame never both give true.
	/// </summary>
	public bool ControllAlert
	{
		get 
		{
			if (Time.time - time >= DeltaTime) {
				time = Time.time;
				return true;
			}
			else
				return false;
		}
	}
	void Reset()
	{
		time = Time.time;
	}
	void DisableCollider(bool On)
	{
		GetPro.GetComponent<BoxCollider> ().enabled = On;
		Buy.GetComponent<BoxCollider> ().enabled = On;
		BackgroudForExit.GetComponent<BoxCollider> ().enabled =On;
		CrossExit.GetComponent<BoxCollider> ().enabled = On;

	}
	IEnumerator AnimationSwitchPicture()
	{
		// Cycles through the loaded textures, one each delay, until the prompt hides.
		while (true) {
			AnimationIcon.mainTexture = ArrayTexture [num];
			yield return new WaitForSeconds(TimeDelay);
			if (num < ArrayTexture.Count - 1) {
				num++;
			} else num = 0;
		}
	}
	void LoadInArrayTexture()
	{
		if (UseAnimationIcon) {
			// Every texture under the Resources folder Animation becomes an icon frame, in the
			// order LoadAll returns them.
			Texture[] T = Resources.LoadAll<Texture> ("Animation/");
			foreach (Texture tex in T) {
				ArrayTexture.Add (tex);
			}
			AnimationIcon.mainTexture = ArrayTexture [0];
		}
		else
		{
			AnimationIcon.mainTexture = PictureForIcon;
		}
	}
	void Awake()
	{
		PanelAlert = GetComponent<UIPanel> ();
		// The buttons, label and icon are found by child index, so the object's child order must
		// match these paths.
		Buy = PanelAlert.transform.GetChild (0).GetChild (3).GetChild (1).GetComponent<UIButton> ();
		GetPro = PanelAlert.transform.GetChild (0).GetChild (3).GetChild (0).GetComponent<UIButton> ();
		BackgroudForExit = PanelAlert.transform.GetChild (1).GetComponent<UIButton> ();
		CrossExit = PanelAlert.transform.GetChild (0).GetChild (0).GetComponent<UIButton> ();
		Description = transform.GetChild (0).GetChild (2).GetComponent<UILabel> ();
		AnimationIcon = transform.GetChild (0).GetChild (1).GetChild (0).GetComponent<UITexture> ();
		// The first interval starts when the prompt wakes.
		Reset ();
		DisableCollider (false);
		FadeIsLoading.SetActive (false);
		PanelAlert.alpha = 0f;
		PanelAlert.transform.GetChild (0).GetComponent<UITexture> ().alpha = 0;
		ArrayDescription.AddRange (inputString);
		EventDelegate.Add(CrossExit.onClick, new EventDelegate.Callback(Close));
		EventDelegate.Add(Buy.onClick, new EventDelegate.Callback(BuyInApp));
		EventDelegate.Add(GetPro.onClick, new EventDelegate.Callback(GetPro_Url));
		// The interval then counts from the end of each interstitial; removing before adding keeps
		// at most one subscription of this instance's Reset on the static events.
		AMEvents.Ad.Interstitial.Finished -= Reset;
		AMEvents.Ad.Interstitial.VideoFinished -= Reset;
		AMEvents.Ad.Interstitial.Finished += Reset;
		AMEvents.Ad.Interstitial.VideoFinished += Reset;
		LoadInArrayTexture ();
		EventCallAlert -= ShowAlert;
		EventCallAlert += ShowAlert;
	}
	void OnDestroy()
	{
		// A prompt gone with its scene no longer answers the ad events or the static call.
		AMEvents.Ad.Interstitial.Finished -= Reset;
		AMEvents.Ad.Interstitial.VideoFinished -= Reset;
		EventCallAlert -= ShowAlert;
	}
	void OnApplicationFocus(bool isFocus){
		if (isFocus && UseFocus) {
			// Runs ShowAlert on every prompt currently subscribed to the static event.
			EventCallAlert ();
			Debug.Log ("Focus_AdsShow");
		}
	}
}
