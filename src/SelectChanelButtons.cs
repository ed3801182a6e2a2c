/*
 * On press, finds every object tagged "ChanelsButtons" whose StateOfTheElement reports
 * ElementIsActive. For each one it simulates a full press and release on both its
 * StateOfTheElement and its ButtonPressScript.
 */
using UnityEngine;

public class SelectChanelButtons : MonoBehaviour {

    public GameObject chanel;
    public int number;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            GameObject[] all_chanels = GameObject.FindGameObjectsWithTag("ChanelsButtons");
            for (int i = 0; i < all_chanels.Length; i++)
            {
                if (all_chanels[i].GetComponent<StateOfTheElement>().ElementIsActive)
                {
                    // Each component gets press then release in order, as a real click would
                    // deliver them. Inactive channels are left alone.
                    all_chanels[i].GetComponent<StateOfTheElement>().OnPress(true);
                    all_chanels[i].GetComponent<StateOfTheElement>().OnPress(false);
                    all_chanels[i].GetComponent<ButtonPressScript>().OnPress(true);
                    all_chanels[i].GetComponent<ButtonPressScript>().OnPress(false);
                }
            }
        }
    }
}
