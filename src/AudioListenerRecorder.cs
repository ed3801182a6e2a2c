using UnityEngine;
using System.Collections.Generic;

public class AudioListenerRecorder : MonoBehaviour {
	public GameObject Recorder;
	private List<float> buffer; 
	private bool recOutput = false;
	private int outputRate = 44100;
	private int bufferSize;
	private int numBuffers;

	void Awake () {
		// Uses the mixer's real output rate instead of the 44100 default.
		outputRate = AudioSettings.outputSampleRate;
	}

	void Start () {
		AudioSettings.GetDSPBufferSize(out bufferSize, out numBuffers);
	}

	public void StartRecording () {
		buffer  = new List<float>();
		recOutput = true;

	}

	public void StopRecording () {
		// Does nothing unless recording, so calling it before StartRecording never touches the
		// null buffer.
		if(recOutput) {
			recOutput = false;
			int count = buffer.Count;
			// The buffer holds two samples a frame, so the clip is half as many frames long.
			AudioClip audioClip = AudioClip.Create("recorded", count / 2, 2, outputRate, false, false);

			float[] clipData = new float[buffer.Count];
			for(int i = 0; i < buffer.Count; i ++) {
					clipData[i] = buffer[i];
			}
			audioClip.SetData(clipData, 0);
			Recorder.GetComponent<Recorder>().clip = audioClip;
		}
	}

	/// <summary>
	/// Samples arrive interleaved for all channels, and each one is clamped to -1 to 1 before it is
	/// buffered.
	/// </summary>
	void OnAudioFilterRead(float[] data, int channels) {
		if(recOutput) {
			foreach(float f in data) {
		buffer.Add(Mathf.Clamp(f, -1.0f, 1.0f));
			}	
		}
	}	




}
