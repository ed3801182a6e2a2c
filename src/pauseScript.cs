/*
 * Mutes every unmuted AudioSource while an interstitial or video ad plays, and on finish unmutes
 * only the ones it muted. The G and H keys call the same pause and resume.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class pauseScript : MonoBehaviour {
    public List<AudioSource> listOfAudio;
    public List<AudioSource> listOfMuteAudio;

    public bool onStart;
    public bool state;

    void Awake()
    {
		AMEvents.Ad.Interstitial.Impression += OnPause;
		AMEvents.Ad.Interstitial.Finished += OffPause;
		AMEvents.Ad.Interstitial.VideoImpression += OnPause;
		AMEvents.Ad.Interstitial.VideoFinished += OffPause;

    }

    public void OffPause()
    {
        state = false;
        for (int i = 0; i < listOfMuteAudio.Count; i++)
        {
            listOfMuteAudio[i].mute = false;
        }

    }

    public void OnPause()
    {
        // The state guard stops a second impression from rescanning, which would clear the list of
        // sources muted the first time.
        if (state == false)
        {
            state = true;
            listOfAudio.Clear();
            listOfMuteAudio.Clear();
            listOfAudio = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().ToList();
            for (int i = 0; i < listOfAudio.Count; i++)
            {
                // Sources that were already muted are not recorded, so OffPause leaves them muted.
                if (listOfAudio[i].mute == false)
                {
                    listOfAudio[i].mute = true;
                    listOfMuteAudio.Add(listOfAudio[i]);
                }
            }
        }

    }


	void Update () {
        if (Input.GetKeyDown(KeyCode.G))
        { OnPause(); }

        if (Input.GetKeyDown(KeyCode.H))
        { OffPause(); }
	


	}

	/// <summary>
	/// Unsubscribing stops the ad events from calling this object after it is destroyed.
	/// </summary>
	void OnDestroy(){

		AMEvents.Ad.Interstitial.Impression -= OnPause;
		AMEvents.Ad.Interstitial.Finished -= OffPause;
		AMEvents.Ad.Interstitial.VideoImpression -= OnPause;
		AMEvents.Ad.Interstitial.VideoFinished -= OffPause;

	}
}
