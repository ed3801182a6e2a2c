/*
 * Each frame, value in 0..1 is turned into a Z rotation between angleAt0 and angleAt1, and
 * dragging changes value.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class UIFader : MonoBehaviour {
	public float value;
	public float angleAt0;
	public float angleAt1;

	const float DRAG_SCALE = 0.005f;
	
	// Use this for initialization
	void Start () {
		Update();
	}
	
	// Update is called once per frame
	void Update () {
		Quaternion newRotation = Quaternion.Euler(0,0,angleAt0 + value*(angleAt1-angleAt0));
		transform.localRotation = newRotation;
	}
	
	void OnDrag(Vector2 delta){
		// Drag length times 0.005, signed by horizontal direction, so a 100-pixel rightward drag
		// adds 0.5.
		value += delta.magnitude * DRAG_SCALE * Mathf.Sign(delta.x);
		if(value > 1) value = 1;
		if(value < 0) value = 0;
	}
}
