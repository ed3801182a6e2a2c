/*
 * When pressed, shows an ad through TimeForShowAlert, then replays a press cycle on each object
 * tagged Chanels whose StateOfTheElement is active. The cycle sends simulated press and release
 * calls to both ButtonEngine and StateOfTheElement.
 */
using UnityEngine;

public class StopChanels : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
    void OnPress(bool pressed)
    {
        if(pressed)
        {
            TimeForShowAlert.ADS_Show();

            GameObject[] allChanels = GameObject.FindGameObjectsWithTag("Chanels");
            for (int i = 0; i < allChanels.Length; i++)
            {
                if (allChanels[i].GetComponent<StateOfTheElement>().ElementIsActive)
                {
                    // A full press and release on ButtonEngine, the same pair a user tap sends.
                    allChanels[i].GetComponent<ButtonEngine>().OnPress(true);
                    allChanels[i].GetComponent<ButtonEngine>().OnPress(false);
                    // Release, then press: in LongPress mode the release is ignored and the press
                    // flips ElementIsActive to false; otherwise the element ends active again.
                    allChanels[i].GetComponent<StateOfTheElement>().OnPress(false);
                    allChanels[i].GetComponent<StateOfTheElement>().OnPress(true);
                }
                
            }
        }
    }
}
