/*
 * Cycles the shared static SkinNumber through 1, 2, 3 and back to 1 on each release. Start resets
 * it to 1 whenever an instance starts.
 */
using UnityEngine;

public class ChangeSkin_ButtonScript : MonoBehaviour {

    public static int SkinNumber;

	void Start () {
        SkinNumber = 1;
	}
	
	void Update () {
	}

    void OnPress(bool pressed)
    {
        if(!pressed)
        {
            if (SkinNumber == 3)
            {
                SkinNumber = 1;
            }
            else
            {
                SkinNumber++;
            }
        }
    }
}
