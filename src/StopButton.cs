/*
 * On press, and only when a step is current, this shows an interstitial ad and hides and rewinds
 * the current cube's progress line. If the play button is on, it sends that button a tap and
 * raises its event flag so PlayButtonSeq handles the change on its next Update. It then returns
 * the current line's six cells to their "off" sprites and resets Step to 0.
 */
using UnityEngine;

public class StopButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool pressed)
	{
        if (pressed && GlobalVariablesSeq.Step != 0)
        {
            AMEvents.Ad.Interstitial.ShowInterstitial();
            int cube_num = GlobalVariablesSeq.Step;
            GameObject ProgLine = GameObject.Find("Cube" + cube_num).transform.GetChild(0).gameObject;
            ProgLine.GetComponent<UISprite>().alpha = 0f;
            ProgLine.GetComponent<TweenPosition>().ResetToBeginning();
            GameObject PlayButton = GameObject.Find("PlayButton");
            if (PlayButton.GetComponent<StateOfTheElement>().ElementIsActive)
            {
                // Sends a press and then a release to the play button's components, the same pair
                // a tap delivers. EVENT_ACTIVE then makes PlayButtonSeq act on the result.
                PlayButton.GetComponent<ButtonPressScript>().OnPress(true);
                PlayButton.GetComponent<ButtonPressScript>().OnPress(false);
                PlayButton.GetComponent<StateOfTheElement>().OnPress(true);
                PlayButton.GetComponent<StateOfTheElement>().OnPress(false);
                PlayButton.GetComponent<StateOfTheElement>().EVENT_ACTIVE = true;
            }
            GameObject ScrView = GameObject.Find("ScrollView");
            for (int i = 0; i <= 5; i++)
            {

                GameObject cell = ScrView.transform.FindChild("Line" + cube_num).GetChild(i).gameObject;
                ScrView.GetComponent<SequensorEngine>().RefreshCellState(cell);
            }

            // Step 0 makes the next SecuensorStart preload a full interval, so step 1 plays on the
            // next frame, and it makes TotalTime show 0:0.
            GlobalVariablesSeq.Step = 0;
        }
	}
}
