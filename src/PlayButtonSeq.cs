/*
 * Handles one toggle event from this element's StateOfTheElement. Turning it on marks the
 * sequencer as playing and starts SequensorEngine. Turning it off stops the engine and hides and
 * rewinds the progress line on the current step's cube.
 */
using UnityEngine;

public class PlayButtonSeq : MonoBehaviour {
    public GameObject ScrollView;


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if (GetComponent<StateOfTheElement>().EVENT_ACTIVE)
        {
            if (GetComponent<StateOfTheElement>().ElementIsActive)
            {
                GlobalVariablesSeq.sequensorPlaying = true;
                ScrollView.GetComponent<SequensorEngine>().SecuensorStart();
            }
            else
            {
                GlobalVariablesSeq.sequensorPlaying = false;
	            ScrollView.GetComponent<SequensorEngine>().SecuensorStop();
                int cube_num = GlobalVariablesSeq.Step;
                // Step 0 means no step has played, and there is no Cube0 to look up.
                if (cube_num != 0)
                {
                    GameObject ProgLine = GameObject.Find("Cube" + cube_num).transform.GetChild(0).gameObject;
                    ProgLine.GetComponent<UISprite>().alpha = 0f;
                    ProgLine.GetComponent<TweenPosition>().ResetToBeginning();
                }
            }

            // Clearing the flag consumes the event, so the start or stop runs once per toggle and
            // not every frame.
            GetComponent<StateOfTheElement>().EVENT_ACTIVE = false;
        }
	}
}
