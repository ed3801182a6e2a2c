/*
 * Swaps the clip on this object's AudioSource when its popup's value changes. The clip comes from
 * the parent's SoundBase clip array, with the choice picked by the number in the selected name,
 * and the same number is shown on a LabelNum child. If the source is already playing, the new clip
 * restarts at the sequencer's current timer so it stays aligned with the running step.
 */
using UnityEngine;


public class LoopController : MonoBehaviour {

    /// <summary>
    /// Last popup value that was handled. Update compares against it, so the clip swap runs only on
    /// the frame where the selection changes.
    /// </summary>
    string
        savedClip;
    void Start()
    {
        savedClip = GetComponent<UIScrollablePopupList>().value;
    }
    void Update()
    {
        if (savedClip != GetComponent<UIScrollablePopupList>().value)
        {
            // "Loop N" for N from 1 to 30 maps to clips[N-1], so "Loop 3" selects clips[2].
            for (int i = 1;i<=30; i++)
            {
                if (GetComponent<UIScrollablePopupList>().value == "Loop " + i)
                {
                    // Stop, swap, seek and play are done in this order so the new clip starts at
                    // the same offset within the current step instead of at 0. A silent source
                    // only gets the new clip.
                    if (GetComponent<AudioSource>().isPlaying)
                    {
                        GetComponent<AudioSource>().Stop();
                        GetComponent<AudioSource>().clip = transform.parent.gameObject.GetComponent<SoundBase>().clips[i - 1];
                        // SequensorEngine.timer is the time elapsed in the current step, so a
                        // change made 2.3 s into a step starts the clip at 2.3 s.
                        GetComponent<AudioSource>().time = GameObject.Find("ScrollView").GetComponent<SequensorEngine>().timer;
                        GetComponent<AudioSource>().Play();
                    }
                    else
                    {
                        GetComponent<AudioSource>().clip = transform.parent.gameObject.GetComponent<SoundBase>().clips[i - 1];
                    }
                    transform.FindChild("LabelNum").GetComponent<UILabel>().text = "" + i;
                }
            }
            // Drum clips follow the 30 loop clips: "Drum 1" selects clips[30] and "Drum 10"
            // selects clips[39]. Every choice therefore needs at least 40 clips in SoundBase.
            for (int i = 1; i <= 10; i++)
            {
                if (GetComponent<UIScrollablePopupList>().value == "Drum " + i)
                {
                    Debug.Log(i);
                    if (GetComponent<AudioSource>().isPlaying)
                    {
                        GetComponent<AudioSource>().Stop();
                        GetComponent<AudioSource>().clip = transform.parent.gameObject.GetComponent<SoundBase>().clips[i - 1+30];
                        GetComponent<AudioSource>().time = GameObject.Find("ScrollView").GetComponent<SequensorEngine>().timer;
                        GetComponent<AudioSource>().Play();
                    }
                    else
                    {
                        GetComponent<AudioSource>().clip = transform.parent.gameObject.GetComponent<SoundBase>().clips[i - 1+30];
                    }
                    // Only the number is shown, so "Loop 4" and "Drum 4" both display "4".
                    transform.FindChild("LabelNum").GetComponent<UILabel>().text = "" + i;
                }
            }

            // Stores the current value as the new baseline so this block does not run again until
            // the selection changes.
            savedClip = GetComponent<UIPopupList>().value;
        }



    }
}
