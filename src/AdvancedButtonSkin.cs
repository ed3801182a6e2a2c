/*
 * Holds three active/inactive sprite pairs set in the Inspector; Start and Update do nothing.
 */
using UnityEngine;

public class AdvancedButtonSkin : MonoBehaviour {

	public Sprite Active_1;
	public Sprite Inactive_1;

	public Sprite Active_2;
	public Sprite Inactive_2;

	public Sprite Active_3;
	public Sprite Inactive_3;
	void Start () {
	
	}
	
	void Update () {
	
	}
}
