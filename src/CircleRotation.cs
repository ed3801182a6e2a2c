/*
 * Spins the object about its Z axis by RotationSpeed degrees per physics step while Enable is set.
 * StartRotation and StopRotation switch it on and off, and Start leaves it stopped.
 */
using UnityEngine;

public class CircleRotation : MonoBehaviour {

    public float RotationSpeed;
    public bool Clockwise; //true = по часовой стрелке
    public bool Enable;

	void Start () 
    {
        Enable = false;
        if (Clockwise)
        {
            // The sign is flipped only once, in Start, so Clockwise must be set before Start runs.
            RotationSpeed *= -1;
        }
	}
	
	void FixedUpdate () 
    {
        if (Enable)
        {
            transform.Rotate(new Vector3(0, 0, RotationSpeed));
        }
	}

    public void StopRotation()
    {
        Enable = false;
    }

    public void StartRotation()
    {
        Enable = true;
    }
}
