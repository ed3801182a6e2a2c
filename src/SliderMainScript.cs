/*
 * Sets the child button's mode at start. Each frame it turns the child slider's 0–1 value into
 * Value: squared in mute mode and forced to zero while muted, otherwise a two-segment linear map.
 */
using UnityEngine;

public class SliderMainScript : MonoBehaviour {

	public bool isMute;
	public Texture Tex_mute_off;


	public float V_other_min = -1;
	public float V_other_max = 1;
	public float V_other_midle = 0;
	public float V_other_value = 0.5f;

	public float Value = 0;

	// Use this for initialization
	void Start () {
		if (isMute) {
			transform.FindChild("VerticalSliderB_button").GetComponent<SliderButtonScript>().ScrInitMute(Tex_mute_off);
		} else {
			transform.FindChild("VerticalSliderB_button").GetComponent<SliderButtonScript>().ScrInitOther(V_other_value);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isMute) {
			// Squaring gives a finer low range; slider 0.5 gives 0.25.
			Value = Mathf.Pow (transform.FindChild ("VerticalSliderB_slider").GetComponent<UISlider> ().value, 2);
			if(transform.FindChild("VerticalSliderB_button").GetComponent<SliderButtonScript>().isMuteStat_sv){
				Value = 0;
			}
		} else {
			// Slider position V_other_value maps to V_other_midle. With the defaults, slider 0.25
			// gives −1 + 1 × 0.5 = −0.5, and slider 0.75 gives 0 + 1 × 0.5 = 0.5.
			if(transform.FindChild ("VerticalSliderB_slider").GetComponent<UISlider> ().value < V_other_value){
				Value = V_other_min + ((V_other_midle-V_other_min) * (transform.FindChild ("VerticalSliderB_slider").GetComponent<UISlider> ().value/V_other_value));
			}else{
				Value = V_other_midle + ((V_other_max-V_other_midle) * ( (transform.FindChild ("VerticalSliderB_slider").GetComponent<UISlider> ().value - V_other_value)/(1-V_other_value)));
			}
		}
	}

}
