/*
 * Plays the assigned clip through this object's AudioSource, or stops it.
 */
using UnityEngine;

public class Recorder : MonoBehaviour {
    public AudioClip clip;

    public void Play()
    {
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().Play();
    }

    public void Stop()
    {
        GetComponent<AudioSource>().Stop();
    }
}
