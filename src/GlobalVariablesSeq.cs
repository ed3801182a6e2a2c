using UnityEngine;

/// <summary>
/// Static state shared across scripts; Start resets Step, NumberOfLines and sequensorPlaying, while
/// the other flags keep their values.
/// </summary>
public class GlobalVariablesSeq : MonoBehaviour {
	public static float SampleTimeLenght = 7.68f;
	public static int NumberOfLines;
	public static int Step; 
	public static bool sequensorPlaying; 
	public static bool tutorActive;
	public static bool RecordStarted;
	public static bool TimeStarted;

	// Use this for initialization
	void Start () {
		Init();
	}

	void Update () {

	}

	void Init()
	{
		Step = 0;
		NumberOfLines = 0;
		sequensorPlaying = false;
	}
}
