/*
 * Runs the step sequencer. While the timer runs, Update adds frame time and, each time it passes
 * SampleTimeLenght, moves GlobalVariablesSeq.Step forward. It wraps from NumberOfLines back to 1
 * and zeroes the TotalTime display on each wrap. For each of the six cells on the new line, it
 * lights the cell and plays its preset if the cell is active, restarts the new cube's progress
 * line, clears the previous cube's line, and turns the previous line's cell off. SecuensorStart
 * and SecuensorStop switch the timer on and off.
 */
using UnityEngine;

public class SequensorEngine : MonoBehaviour {
    /// <summary>
    /// Seconds elapsed in the current step. It is reset at each step change and on stop, and
    /// LoopController reads it to seek newly chosen clips.
    /// </summary>
    public float timer;
    bool timerStarted;

    public Sprite ActiveSprite_StepOn;
    public Sprite ActiveSprite_StepOff;
    public Sprite InactiveSprite_StepOn;
    public Sprite InactiveSprite_StepOff;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (timerStarted)
        {
            timer += 1 * Time.deltaTime;
            // The comparison is strict and the timer resets to 0 instead of subtracting, so any
            // overshoot past the step length within that frame is dropped.
            if (timer>GlobalVariablesSeq.SampleTimeLenght)
            {
                timer = 0;
                // With NumberOfLines 4, steps run 1, 2, 3, 4, 1, and so on.
                if (GlobalVariablesSeq.Step<GlobalVariablesSeq.NumberOfLines)
                {
                    GlobalVariablesSeq.Step ++;
                }
                else
                {
                    GlobalVariablesSeq.Step = 1;
                    GameObject.Find ("TotalTime").GetComponent<TotalTime>().minutes = 0;
                    GameObject.Find ("TotalTime").GetComponent<TotalTime>().seconds = 0;
                    GameObject.Find ("TotalTime").GetComponent<TotalTime>().timer = 0f;
                    GameObject.Find("TotalTime").GetComponent<UILabel>().text = 0 + ":" + 0;
                }
				// Child indices 0 to 5 cover the six cells of a line. MakeCellSound pairs each
				// cell with one of the six Preset sources by name.
				for (int i=0; i<=5; i++)
                {
                    int cube_num = GlobalVariablesSeq.Step;
                    GameObject cell = transform.FindChild("Line" + cube_num).GetChild(i).gameObject;
                    MakeActiveThisStep(cell);
                    // For a step above 1 the previous line is cube_num-1. For step 1 it is the
                    // last line, NumberOfLines, so the wrap also clears the end of the sequence.
                    if (cube_num!=1)
                    {
                        cell = transform.FindChild("Line" + (cube_num-1)).GetChild(i).gameObject;
                        GameObject ProgLine = GameObject.Find("Cube" + cube_num).transform.GetChild(0).gameObject;
                        GameObject Cube = GameObject.Find("Cube" + cube_num);
                        ShowProgressLine(ProgLine, Cube);

                        ProgLine = GameObject.Find("Cube" + (cube_num - 1)).transform.GetChild(0).gameObject;
                        Cube = GameObject.Find("Cube" + (cube_num-1));
                        RefreshProgressLine(ProgLine, Cube);
                    }
                    else
                    {
                        cell = transform.FindChild("Line" + GlobalVariablesSeq.NumberOfLines).GetChild(i).gameObject;
                        GameObject ProgLine = GameObject.Find("Cube1").transform.GetChild(0).gameObject;
                        GameObject Cube = GameObject.Find("Cube1");
                        ShowProgressLine(ProgLine, Cube);

                        ProgLine = GameObject.Find("Cube" + GlobalVariablesSeq.NumberOfLines).transform.GetChild(0).gameObject;
                        Cube = GameObject.Find("Cube" + GlobalVariablesSeq.NumberOfLines);
                        RefreshProgressLine(ProgLine, Cube);
                    }
                    // By now cell refers to the previous line's cell, which goes back to its off
                    // sprite.
                    RefreshCellState(cell);
                }
            }
        }
	}

    /// <summary>
    /// Resuming at a step other than 0 replays the current line's active cells at once and restarts
    /// its progress line. SecuensorStop zeroed the timer, so that step then lasts a full interval.
    /// </summary>
    public void SecuensorStart()
    {
        timerStarted = true;

        int cube_num = GlobalVariablesSeq.Step;
        // Step 0 means nothing has played. The timer starts one interval in, so step 1 plays on
        // the next frame instead of after a full interval.
        if (GlobalVariablesSeq.Step == 0)
        {
            timer = GlobalVariablesSeq.SampleTimeLenght;
        }
        else
        {
            for (int i = 0; i <= 5; i++)
            {
                GameObject cell = transform.FindChild("Line" + cube_num).GetChild(i).gameObject;
                if (cell.GetComponent<StateOfTheElement>().ElementIsActive)
                {
                    MakeCellSound(cell);
                }
            }
            GameObject ProgLine = GameObject.Find("Cube" + cube_num).transform.GetChild(0).gameObject;
            GameObject Cube = GameObject.Find("Cube" + cube_num);
            ShowProgressLine(ProgLine, Cube);
        }
    }

    /// <summary>
    /// Step is left unchanged here, so a later start resumes at the same step. All six preset
    /// sources are silenced.
    /// </summary>
    public void SecuensorStop()
    {
        timerStarted = false;
		timer = 0;
		for (int i=1; i<=6; i++)
		{
			GameObject.Find("Preset"+i).GetComponent<AudioSource>().Stop();
		}
    }

	/// <summary>
	/// Shows the "on" sprite for the playing step, and triggers the cell's sound only when the cell
	/// is active.
	/// </summary>
	public void MakeActiveThisStep(GameObject GO)
	{
		if (GO.GetComponent<StateOfTheElement>().ElementIsActive)
		{
			GO.GetComponent<UISprite>().spriteName = ActiveSprite_StepOn.name;
			MakeCellSound(GO);
		}
		else
		{
			GO.GetComponent<UISprite>().spriteName = InactiveSprite_StepOn.name;
		}
	}

    /// <summary>
    /// Slides the progress line across the cube from its left edge to its right edge: a cube 40
    /// wide tweens x from -20 to 20. The tween is rewound before playing so it always starts at the
    /// left.
    /// </summary>
    public void ShowProgressLine(GameObject ProgLine, GameObject Cube)
    {
        ProgLine.GetComponent<UISprite>().alpha = .8f;
        ProgLine.GetComponent<TweenPosition>().from = new Vector3(-Cube.GetComponent<UISprite>().width/2, 0, 0);
        ProgLine.GetComponent<TweenPosition>().to = new Vector3(Cube.GetComponent<UISprite>().width/2, 0, 0);
        ProgLine.GetComponent<TweenPosition>().ResetToBeginning();
        ProgLine.GetComponent<TweenPosition>().Play();
    }

    /// <summary>
    /// Hides the progress line and rewinds it to the left edge, ready for the next time its step
    /// plays.
    /// </summary>
    public void RefreshProgressLine(GameObject ProgLine, GameObject Cube)
    {
        ProgLine.GetComponent<UISprite>().alpha = 0;
        ProgLine.GetComponent<TweenPosition>().ResetToBeginning();
    }

	/// <summary>
	/// Returns a cell to its "off" sprite, keeping the active or inactive look.
	/// </summary>
	public void RefreshCellState(GameObject GO)
	{
		if (GO.GetComponent<StateOfTheElement>().ElementIsActive)
		{
			GO.GetComponent<UISprite>().spriteName = ActiveSprite_StepOff.name;
		}
		else
		{
			GO.GetComponent<UISprite>().spriteName = InactiveSprite_StepOff.name;
		}
	}
	/// <summary>
	/// Plays the preset source that matches the cell's name, so a cell named Loop4 triggers
	/// Preset4.
	/// </summary>
	void MakeCellSound(GameObject cell)
	{
        Debug.Log("makeSound");
		// A cell name outside Loop1 to Loop6 leaves preset_num at 0, so the lookup asks for Preset0.
		int preset_num=0;
		for (int i=1; i<=6; i++)
		{
			if (cell.name == "Loop"+i)
			{
				preset_num = i;
			}
		}
		// Setting time to 0 before Play restarts the clip from its beginning even if it is still
		// sounding from an earlier step.
		GameObject.Find ("Preset"+preset_num).GetComponent<AudioSource>().time = 0f;
		GameObject.Find ("Preset"+preset_num).GetComponent<AudioSource>().Play();
	}
}
