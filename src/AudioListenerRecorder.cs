using UnityEngine;
using System.Collections.Generic;

public class AudioListenerRecorder : MonoBehaviour {
	public GameObject Recorder;
	private List<float> buffer; 
	// The output's channel count, as the audio thread last handed it on.
	private int channels = 2;
	// The audio thread fills the buffer while the main thread starts and stops a recording.
	private readonly object bufferLock = new object();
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
		lock(bufferLock) {
			buffer  = new List<float>();
			recOutput = true;
		}

	}

	public void StopRecording () {
		// Does nothing unless recording, so calling it before StartRecording never touches the
		// null buffer.
		lock(bufferLock)
		if(recOutput) {
			recOutput = false;
			int count = buffer.Count;
			// The buffer holds one sample a channel for each frame.
			AudioClip audioClip = AudioClip.Create("recorded", count / channels, channels, outputRate, false, false);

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
		lock(bufferLock)
		if(recOutput) {
			this.channels = channels;
			foreach(float f in data) {
		buffer.Add(Mathf.Clamp(f, -1.0f, 1.0f));
			}	
		}
	}	




}
