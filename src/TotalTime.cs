/*
 * Shows elapsed playback time while the sequencer plays, and makes the label visible unless a
 * recording is running. When playback is stopped, it hides the label and presets the counters to
 * the start time of the current step, so a resume continues from there. SequensorEngine zeroes
 * these public fields when the sequence wraps.
 */
using UnityEngine;

public class TotalTime : MonoBehaviour {
    public bool timeStarted;
    public int seconds;
    public int minutes;
    public float timer;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (GlobalVariablesSeq.sequensorPlaying)
        {
            if (!GlobalVariablesSeq.RecordStarted)
                GetComponent<UILabel>().alpha = 1;
            timer += 1 * Time.deltaTime;
            if (timer >= 1)
            {
                timer = 0;
                seconds++;
                if (seconds == 60)
                {
                    seconds = 0;
                    minutes++;
                }
				GetComponent<UILabel>().text = minutes + ":" + seconds;
            }
        }
        else
        {
            GetComponent<UILabel>().alpha = 0;
            // An even step starts on a half second: step 2 at 7.5 s.
            if (GlobalVariablesSeq.Step % 2 == 0 && GlobalVariablesSeq.Step != 0)
            {
                timer = 0.5f;
            }
            else
            {
                timer = 0f;
            }
            if (GlobalVariablesSeq.Step != 0)
            {
                // Each step is counted as 7.5 s: step 3 gives (3-1)*7.5 = 15. Step 2 gives 7.5,
                // truncated to 7, with the half second kept in timer.
                seconds = (int)((GlobalVariablesSeq.Step - 1) * 7.5f);
            }
            else
            {
                seconds = 0;
            }
            minutes = 0;
			GetComponent<UILabel>().text = minutes + ":" + seconds;
        }
	}
}
