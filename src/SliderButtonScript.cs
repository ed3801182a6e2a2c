/*
 * A button beside a vertical slider, with its mode set by SliderMainScript. In mute mode a press
 * toggles isMuteStat, but only while the slider is above zero. The icon switches to the off
 * texture when muted or when the slider is at zero. In the other mode a press snaps the slider to
 * a preset value.
 */
using UnityEngine;

public class SliderButtonScript : MonoBehaviour {

	private Texture Tex_on;
	private Texture Tex_off;
	private Texture Tex_new;
	private bool isMute = false;
	private bool isMuteStat = false;
	public bool isMuteStat_sv{get{return isMuteStat;} }

	private float V_value;


	public void ScrInitMute(Texture T_off){
		Tex_off = T_off;
		isMute = true;
	}
	public void ScrInitOther(float V_val){
		V_value = V_val;
	}

	// Use this for initialization
	void Start () {
		// The texture shown at start is the "on" texture.
		Tex_on = GetComponent<UITexture> ().mainTexture;
	}
	
	// Update is called once per frame
	void Update () {
		// Update only chooses the texture in Tex_new; FixedUpdate applies it.
		if (isMute) {
			if (isMuteStat) {
				if (GetComponent<UITexture> ().mainTexture != Tex_off) {
					Tex_new = Tex_off;
				}
			} else {
				if ((transform.parent.FindChild ("VerticalSliderB_slider").GetComponent<UISlider> ().value == 0) && (GetComponent<UITexture> ().mainTexture != Tex_off)) {
					Tex_new = Tex_off;
				}
				if ((transform.parent.FindChild ("VerticalSliderB_slider").GetComponent<UISlider> ().value != 0) && (GetComponent<UITexture> ().mainTexture != Tex_on)) {
					Tex_new = Tex_on;
				}
			}
		}

	}
	void FixedUpdate(){
		if (isMute) {
			if (Tex_new != null) {
				GetComponent<UITexture> ().mainTexture = Tex_new;
			}
		}
	}

	void OnPress(bool pressed){	// кнопка
			if (pressed) {			
			if(isMute){
				if(transform.parent.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value != 0)
					isMuteStat = !isMuteStat;
			}else{
				transform.parent.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value = V_value; //  кнопка середнего громкости
			}

			}
	}
}
