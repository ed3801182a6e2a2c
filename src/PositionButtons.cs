using UnityEngine;

public class PositionButtons : MonoBehaviour {

    public int positionNumber;

	// Use this for initialization
	void Start () {
        // Gets the number from a name "Button1" to "Button16"; any other name leaves the value
        // unchanged.
        for (int i = 1; i <= 16; i++)
        {
            if (transform.name == "Button" + i)
            {
                positionNumber = i;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
