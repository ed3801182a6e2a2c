/*
 * A short press toggles playback of this object's clip. Holding for V_timer_reload seconds, or any
 * press when there is no clip, opens the file browser in Obj_LAFS with this object as the one that
 * receives the chosen clip.
 */
using UnityEngine;

public class LAFS_ButtonSample : MonoBehaviour
{

    bool isPressed;
    float V_Timer;
    public float V_timer_reload = 2;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The long press fires while still held; clearing isPressed stops the release branch from
        // also toggling playback.
        if (isPressed && Time.time - V_Timer > V_timer_reload)
        {
            GetComponent<AudioSource>().Stop();
            isPressed = false;
            Obj_LAFS.GetComponent<LAFS_MainScr>().Init(gameObject);
        }
    }

    public GameObject Obj_LAFS;
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (GetComponent<AudioSource>().clip != null)
            {
                isPressed = true;
                V_Timer = Time.time;
            }
            else
            {
                Obj_LAFS.GetComponent<LAFS_MainScr>().Init(gameObject);
            }
        }
        else
        {
            if (isPressed && GetComponent<AudioSource>().clip != null)
            {
                if (GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Stop();
                }
                else {
                    GetComponent<AudioSource>().Play();
                }
            }
            isPressed = false;
        }
    }

    void OnDragOut()
    {
        // Dragging off cancels both the long press and the toggle on release.
        isPressed = false;
    }
}
