/*
 * While a recording runs, this shows the label and counts elapsed time as minutes:seconds, updated
 * once per whole second. Otherwise it hides the label and resets to 0:0.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
    float timer;
    int seconds;    
    int minutes;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (GlobalVariablesSeq.RecordStarted)
        {
            GetComponent<UILabel>().alpha = 1;

            timer += 1 * Time.deltaTime;
            if (timer >= 1)
            {
                // The timer resets to 0 instead of subtracting 1, so time beyond the second is
                // dropped. Seconds are not zero-padded, so 65 s shows as 1:5.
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
            seconds = 0;
            minutes = 0;
            GetComponent<UILabel>().text = minutes + ":" + seconds;
        }
	}
}
