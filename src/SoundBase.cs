/*
 * Holds the clip array that LoopController indexes by loop and drum number.
 */
using UnityEngine;

public class SoundBase : MonoBehaviour {

    public AudioClip[] clips;


    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
