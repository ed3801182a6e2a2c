/*
 * Each press toggles this object's AudioSource, stopping a playing clip or starting a stopped one.
 * It does nothing without a clip, and releases are ignored.
 */
using UnityEngine;

public class LAFS_PlaySound : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (GetComponent<AudioSource>().clip != null)
            {
                if (GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Stop();
                }
                else {
                    GetComponent<AudioSource>().Play();
                }
            }
        }
    }
}
