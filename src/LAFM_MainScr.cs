/*
 * Records from the first microphone device into a looping 44100 Hz buffer and drives optional UI
 * progress and level bars while recording. When the take finishes, it trims and fades the
 * recording into a new clip and gives it to the target's AudioSource. Init must come first: it
 * picks the device through InitMicro, resets the progress bar and starts capture. Update ends the
 * take when V_time_max passes by sending the target a press and release. It calls FinishRec after
 * V_timeout seconds below V_timeout_vol. V_vol_level is a peak meter that GetMicrophoneData raises
 * and each frame lowers.
 */
using UnityEngine;

public class LAFM_MainScr : MonoBehaviour {

	public bool isVolAnalyze = false;
	private float V_vol_level = 0;
	public GameObject Obj_VolAnalyze = null;
	public E_lafm_side Ev_side_VolAnalyze = E_lafm_side.Left_right;

	public bool isProgressBar = false;
	public GameObject Obj_ProgressBar = null;
	public E_lafm_side Ev_side_ProgressBar = E_lafm_side.Left_right;

	public 	float V_time_max = 15;
	private float V_time=0;
	
	private int V_samp_pass = 0;
	private int V_samp_smooth_start = 0;
	private int V_samp_smooth_fin = 0;

	public float V_vol_level_sv{
		get{return V_vol_level;}
	}
	/// <summary>
	/// These properties convert between sample counts and seconds at 44100 per second, so setting
	/// 0.5 stores 22050.
	/// </summary>
	public float V_samp_pass_sv{
		get{return V_samp_pass/44100f;}
		set{V_samp_pass = (int)(value*44100);}
	}
	public float V_samp_smooth_start_sv{
		get{return V_samp_smooth_start/44100f;}
		set{V_samp_smooth_start = (int)(value*44100);}
	}
	public float V_samp_smooth_fin_sv{
		get{return V_samp_smooth_fin/44100f;}
		set{V_samp_smooth_fin = (int)(value*44100);}
	}

	private bool isRecording = false;
	public bool isRecording_sv{
		get{return isRecording;}
	}

	private AudioClip clip;
	private AudioClip _clip;
	private GameObject Obj_target = null;


	private bool micIn;
	private string deviceName;
	private int position, start_pos, end_pos;
	
	public float average_volume = 0;
	/// <summary>
	/// Number of samples behind the write head that are used for the RMS level while isVolAnalyze
	/// is on.
	/// </summary>
	public int sample_size = 712;
	
	public float V_fixed_time_set;
	private float V_fixed_time = 0;
	/// <summary>
	/// Seconds of quiet that end a take; 0 turns the silence timeout off.
	/// </summary>
	public float V_timeout = 0;
	public float V_timeout_vol = 0.1f;
	private float V_timeout_step = 0; 

	
	/// <summary>
	/// Returns true only when idle and a microphone exists. Passing -1 for V_fix_time loads
	/// V_fixed_time_set; any other value leaves V_fixed_time as it was.
	/// </summary>
	public bool Init(GameObject Obj, float V_fix_time = -1, GameObject Obj_progress_bar = null, GameObject Obj_volAn = null){
		if (V_fix_time == -1) {
			V_fixed_time = V_fixed_time_set;
		}
		if (!isRecording) {
			if (InitMicro ()) {
				Obj_target = Obj;

				if (Obj_progress_bar != null) {
					Obj_ProgressBar = Obj_progress_bar;
				}
				if (Obj_volAn != null) {
					Obj_VolAnalyze = Obj_volAn;
				}
				// The bar starts 20% filled from its chosen side, and Update grows it toward 100%
				// over V_time_max.
				if (isProgressBar && Obj_ProgressBar != null) {
					if (Ev_side_ProgressBar == E_lafm_side.Left_right) {
						Obj_ProgressBar.GetComponent<UIWidget> ().rightAnchor.relative = 0.2f;
					}
					if (Ev_side_ProgressBar == E_lafm_side.Right_left) {
						Obj_ProgressBar.GetComponent<UIWidget> ().leftAnchor.relative = 0.8f;
					}
					if (Ev_side_ProgressBar == E_lafm_side.Down_up) {
						Obj_ProgressBar.GetComponent<UIWidget> ().topAnchor.relative = 0.2f;
					}
					if (Ev_side_ProgressBar == E_lafm_side.Up_down) {
						Obj_ProgressBar.GetComponent<UIWidget> ().bottomAnchor.relative = 0.8f;
					}
					Obj_ProgressBar.GetComponent<UIWidget> ().alpha = 1;
				}
				position = 0;
				// The clip loops, so the write position wraps back to 0. It takes whole seconds, one
				// more than V_time_max holds (15 and 15.5 both give 16), so the take never wraps.
				_clip = Microphone.Start (deviceName, true, (int)V_time_max + 1, 44100);
				iPhoneSpeaker.ForceToSpeaker();

				isRecording = true;
				V_time = Time.time;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Does nothing unless a take with a target is running. CutClip runs after capture stops. If
	/// the buffer has no nonzero sample, clip keeps its earlier value, and that is what the target
	/// receives.
	/// </summary>
	public void FinishRec(){
		if (isRecording && Obj_target != null) {
			StopListening ();
			CutClip ();
			Obj_target.GetComponent<AudioSource> ().clip = clip;
			if (isProgressBar && Obj_ProgressBar != null) {
				Obj_ProgressBar.GetComponent<UIWidget> ().alpha = 0;
			}
		}
	}

	public bool InitMicro(){
		micIn = false;
		isRecording = false;
		if(Microphone.devices.Length > 0){
			micIn = true;
			deviceName = Microphone.devices[0];
			Debug.Log(deviceName);
		}else{
			micIn = false;
			Debug.Log("Microphone not Connected");
		}

		// Starts the silence timer from now, so quiet before the take does not count.
		if (V_timeout != 0) {
			V_timeout_step = Time.time;
		}

		return micIn;
	}

	// Update is called once per frame
	void Update () {
		if (isVolAnalyze && Obj_VolAnalyze != null) {
			if (Ev_side_VolAnalyze == E_lafm_side.Left_right) {
				Obj_VolAnalyze.GetComponent<UIWidget> ().rightAnchor.relative = V_vol_level;
			}
			if (Ev_side_VolAnalyze == E_lafm_side.Right_left) {
				Obj_VolAnalyze.GetComponent<UIWidget> ().leftAnchor.relative = 1 - V_vol_level;
			}
			if (Ev_side_VolAnalyze == E_lafm_side.Down_up) {
				Obj_VolAnalyze.GetComponent<UIWidget> ().topAnchor.relative = V_vol_level;
			}
			if (Ev_side_VolAnalyze == E_lafm_side.Up_down) {
				Obj_VolAnalyze.GetComponent<UIWidget> ().bottomAnchor.relative = 1 - V_vol_level;
			}
		}
		// The peak meter falls 0.01 per frame, so a full reading takes about 100 frames to empty.
		if (V_vol_level > 0) {
			V_vol_level -= 0.01f;
		}
		if (isRecording) {
			if (Time.time - V_time > V_time_max) {
				// The time limit ends the take as a tap on the target's button would, so the clip is
				// saved and passed on.
				Obj_target.SendMessage("OnPress", true);
				Obj_target.SendMessage("OnPress", false);
			}else{

			if(isProgressBar && Obj_ProgressBar != null){
				if(Ev_side_ProgressBar == E_lafm_side.Left_right){
					// At half of V_time_max the anchor sits at 0.2 + 0.8 × 0.5 = 0.6.
					Obj_ProgressBar.GetComponent<UIWidget>().rightAnchor.relative = 0.2f+0.8f*( (Time.time-V_time)/V_time_max );
				}
				if(Ev_side_ProgressBar == E_lafm_side.Right_left){
					Obj_ProgressBar.GetComponent<UIWidget>().leftAnchor.relative = 1-(0.2f+0.8f*( (Time.time-V_time)/V_time_max ));
				}
				if(Ev_side_ProgressBar == E_lafm_side.Down_up){
					Obj_ProgressBar.GetComponent<UIWidget>().topAnchor.relative = 0.2f+0.8f*( (Time.time-V_time)/V_time_max );
				}
				if(Ev_side_ProgressBar == E_lafm_side.Up_down){
					Obj_ProgressBar.GetComponent<UIWidget>().bottomAnchor.relative = 1-(0.2f+0.8f*( (Time.time-V_time)/V_time_max ));
				}
			}
			}


			if(isVolAnalyze){
						position = Microphone.GetPosition(deviceName);
						// Starts the window sample_size samples before the write head. A negative
						// start wraps to the tail of the looping buffer by adding _clip.samples.
						int dataSt = position - sample_size;
						if (dataSt < 0) {
							dataSt += _clip.samples;
						}

						float[] data = new float[sample_size];
						_clip.GetData(data, dataSt);
						float squaresum = 0;
						for(int i=0; i<sample_size; i++)
							squaresum += data[i]* data[i];
						float volume;
						// Scales RMS as 20·log10(rms+1) and caps it at 1. An rms of 0.1 gives
						// about 0.83, and 0.2 already gives 1.
						volume = Mathf.Log10(Mathf.Sqrt(squaresum / sample_size)+1)*20;
						if(volume > 1)volume = 1;
						// The shown level jumps up at once but falls only 0.01 per frame, floored
						// at 0.
						if(average_volume < volume)average_volume = volume;
						else{average_volume -= 0.01f; if(average_volume < 0)average_volume = 0;}
					if(Obj_VolAnalyze != null){
					if(Ev_side_VolAnalyze == E_lafm_side.Left_right){
						Obj_VolAnalyze.GetComponent<UIWidget>().rightAnchor.relative = average_volume;
					}
					if(Ev_side_VolAnalyze ==  E_lafm_side.Right_left){
						Obj_VolAnalyze.GetComponent<UIWidget>().leftAnchor.relative = 1 - average_volume;
					}
					if(Ev_side_VolAnalyze == E_lafm_side.Down_up){
						Obj_VolAnalyze.GetComponent<UIWidget>().topAnchor.relative = average_volume;
					}
					if(Ev_side_VolAnalyze == E_lafm_side.Up_down){
						Obj_VolAnalyze.GetComponent<UIWidget>().bottomAnchor.relative = 1 - average_volume;
					}
					}
		}

			// average_volume is refreshed only while isVolAnalyze is on. Each louder frame
			// restarts the quiet timer.
			if (V_timeout != 0) {
				if(average_volume < V_timeout_vol){
					if(Time.time - V_timeout_step > V_timeout){
						FinishRec();
					}
				}else{
					V_timeout_step = Time.time;
				}
			}
		}

		// Checked again because the time limit or silence timeout above may already have ended the
		// take this frame.
		if (isRecording) {
			GetMicrophoneData ();
		}
	}
	public void StopListening(){
		if (isRecording) {
			Microphone.End (deviceName);
			isRecording = false;
		}
	}

	/// <summary>
	/// Keeps the span from the first nonzero value to the first zero (past index 100) that has only
	/// zeros after it. With no such zero, the span runs to the buffer end. Indices count
	/// interleaved values across channels.
	/// </summary>
	private void CutClip(){
		int SamplePos_start = -1, SamplePos_end=-1;
		float[] Samples = new float[_clip.samples*_clip.channels];
		_clip.GetData (Samples, 0);
		for(int i = 0; i < Samples.Length; i++){

			if(Samples[i] != 0){
				if(SamplePos_start == -1)
					SamplePos_start = i;
			}else{
				if(SamplePos_start != -1 && i > 100){
					float test = 0;
					for(int j = 0; i+j < Samples.Length; j++){
						if(Samples[i+j] != 0){test = Samples[i+j];break;}
					}
					if(test == 0){
						SamplePos_end = i;break;
					}
				}
			}

		}
		if (SamplePos_start != -1) {
			if(SamplePos_end == -1)
				SamplePos_end = Samples.Length;
			float[] cClip = new float[SamplePos_end-SamplePos_start];

			for(int i = 0; i < cClip.Length; i++){
			
				cClip[i] = Samples[SamplePos_start+i];
				// The first 2500 values are muted and the next 15000 ramp up linearly; at i =
				// 10000 the gain is 1 − 7500/15000 = 0.5. The last 5000 values fade toward zero.
				if(i < 2500){
					cClip[i] = 0;
				}else if(i < 17500){
					cClip[i]*=(1-(15000-(i-2500))/15000f);
				}
				if(i > cClip.Length-5000){
					cClip[i]*=((cClip.Length-i)/5000f);
				}
			}
			// The new clip takes the buffer's channel count and frequency and is not streamed.
			clip = AudioClip.Create("NewClip", cClip.Length, _clip.channels, _clip.frequency, false, false);
			clip.SetData(cClip, 0);
		}
	}
	
	/// <summary>
	/// Takes the peak of the squared values in the 128 samples before the write head, scales it by
	/// 10, caps it at 1, and only ever raises V_vol_level. A peak amplitude of 0.2 gives 0.04 × 10
	/// = 0.4, and about 0.32 or more saturates.
	/// </summary>
	private void GetMicrophoneData(){

		int step = 128;
		float[] waveData = new float[step];
		int micPosition = Microphone.GetPosition(deviceName) - (step+1);
		// Near the start of the buffer it reads from 0 instead of wrapping.
		if (micPosition < 0) {
			micPosition = 0;
		}
		_clip.GetData(waveData, micPosition);
		
		// Getting a peak on the last 128 samples
		float maxLevel = 0;
		for (int i = 0; i < step; i++) {
			float wavePeak = waveData[i] * waveData[i];
			if (maxLevel < wavePeak) {
				maxLevel = wavePeak;
			}
		}
		maxLevel *= 10;

		if (maxLevel > 1) {
			maxLevel = 1;
		}
		if (V_vol_level < maxLevel) {
			V_vol_level = maxLevel;
		}
	}
}
