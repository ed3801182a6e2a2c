using UnityEngine;


/// <summary>
/// Toggles recording on the StateOfTheElement event and keeps stateRec and
/// GlobalVariablesSeq.RecordStarted in step with it.
/// </summary>
public class RecordButton : MonoBehaviour
{

    /// <summary>
    /// Глобальный показатель состояния записи (начата ли запись)
    /// </summary>
    public static bool stateRec = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<StateOfTheElement>().EVENT_ACTIVE)
        {
            if (GetComponent<StateOfTheElement>().ElementIsActive)
            {
                GameObject.Find("Camera").GetComponent<AudioListenerRecorder>().StartRecording();
                GlobalVariablesSeq.RecordStarted = true;
                stateRec = true;
                // While recording on the Sequensor scene, the total-time label is hidden so only
                // the recording clock shows.
                if (Application.loadedLevelName=="Sequensor" && GameObject.Find("TotalTime").GetComponent<UILabel>().alpha==1f)
                {
                    GameObject.Find("TotalTime").GetComponent<UILabel>().alpha = 0f;
                }
            }
            else
            {
                stateRec = false;
                // Recording stops before the Recorder clip is saved under the fixed name NewTrack.
                GameObject.Find("Camera").GetComponent<AudioListenerRecorder>().StopRecording();
                SavWav.Save("NewTrack", GameObject.Find("Recorder").GetComponent<Recorder>().clip);
                GlobalVariablesSeq.RecordStarted = false;
                //Если кнопка плей находится в Он, а кнопка пресетов находится в положении Off, то снова показать общее время записи
                if (GlobalVariablesSeq.sequensorPlaying && Application.loadedLevelName == "Sequensor")
                {
                    // Total time is shown again only if the sequencer is still playing.
                    GameObject.Find("TotalTime").GetComponent<UILabel>().alpha = 1f;
                }
            }

            // Cleared so each toggle is handled once.
            GetComponent<StateOfTheElement>().EVENT_ACTIVE = false;
        }
    }
}
