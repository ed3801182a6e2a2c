using UnityEngine;

public class EscapeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnPress(bool pressed)
    {
        if(pressed)
        {
            // Finds the market button by name so its panel flag is cleared as the panel closes.
            GameObject.Find("MarketButton").GetComponent<CornerButton>().CornerPositionOff();
            GameObject.Find("Panel2").GetComponent<TweenScale>().enabled = true;
            // Runs the same scale tween backwards to close the panel opened by CornerButton.
            GameObject.Find("Panel2").GetComponent<TweenScale>().PlayReverse();
        }
    }
}
