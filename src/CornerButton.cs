/*
 * When pressed, plays the TweenScale on the object named Panel2 and tints that panel with white.
 * Init runs from Start and sets this object's own TweenPosition to start at its current local
 * position.
 */
using UnityEngine;

public class CornerButton : MonoBehaviour
{

    float startCoordX;
    float startCoordY;
    float width;
    float height;
    public Color invisible;
    public Color white;
    float timer;
    bool startCountdown;
    bool showPanel;
    GameObject[] butMass;

    void Start()
    {
        Init();
    }

    void Update()
    {
        // white is reset every frame to an opaque light grey, which overrides any value set in the
        // Inspector.
        white.a = 1.0f;
        white.b = 0.7f;
        white.g = 0.7f;
        white.r = 0.7f;
    }

    void Init()
    {
        startCoordX = gameObject.transform.localPosition.x;
        startCoordY = gameObject.transform.localPosition.y;

        gameObject.GetComponent<TweenPosition>().from = new Vector3(startCoordX,startCoordY, 0.0f);
        // The end point is offset above the start by twice height.
        gameObject.GetComponent<TweenPosition>().to = new Vector3(startCoordX, startCoordY + height*2.0f, 0.0f);

        timer = 0.0f;
        startCountdown = false;
        showPanel = false;
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            CornerPositionOn();
            // Panel2 is looked up by name on each press, so an object with exactly that name must
            // exist in the scene.
            GameObject.Find("Panel2").GetComponent<UISprite>().color = white;
        }
    }

    public void CornerPositionOn()
    {
        Debug.Log("Panel2");
        GameObject.Find("Panel2").GetComponent<TweenScale>().enabled = true;
        GameObject.Find("Panel2").GetComponent<TweenScale>().Play();
    }

    public void CornerPositionOff()
    {
        // Only clears showPanel; EscapeButton reverses the panel tween itself.
        showPanel = false;
    }

}
