/*
 * Counts seconds into the static timeToNextNote while the static startTimer is set. Once
 * startTimer is cleared, the next Update resets the count to zero.
 */
using UnityEngine;

public class TimerLenght : MonoBehaviour {

    public static float timeToNextNote;
    public static bool startTimer;

	void Start () 
    {
        Init();
	}
	
	void Update () 
    {
        if (startTimer)
        {
            timeToNextNote += 1.0f * Time.deltaTime;
        }
        else
        {
            Init();
        }
	}

    void Init()
    {
        timeToNextNote = 0.0f;
        startTimer = false;
    }
}
