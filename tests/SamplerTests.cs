/*
 * Tests a microphone sampler and a file browser, both of which put a sound into the AudioSource of
 * a sample button. The microphone is fed from a WAV named in the MICROPHONE_WAV environment
 * variable. Wav writes that file as silence followed by a tone, so the trimming and the level
 * meter can be checked against known content. Sampler and Browser build the named objects the
 * scripts find by name, then step once so the scripts' start code runs before any press.
 */
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;

public class SamplerTests : SceneTest
{
    /// <summary>
    /// The folder name includes the process id, so separate test processes write to different
    /// folders. Tests within one process share the folder and overwrite mic.wav.
    /// </summary>
    static readonly string folder = Path.Combine(Path.GetTempPath(), "app-tests-files-" + Environment.ProcessId);
    static readonly string browse = Path.Combine(folder, "browse");

    // Silence, then a 440 Hz tone.
    string Wav(string path, float silence, float tone)
    {
        // The format is 16-bit mono at 44100 Hz, so seconds convert to samples by multiplying by
        // 44100. For example, 0.5 s of silence writes 22050 zero samples. The tone has amplitude
        // 0.5, which gives the peak the tests look for.
        using (var writer = new WaveFileWriter(path, new WaveFormat(44100, 16, 1)))
        {
            writer.WriteSamples(new float[(int)(silence * 44100)], 0, (int)(silence * 44100));
            float[] sine = Enumerable.Range(0, (int)(tone * 44100)).Select(i => 0.5f * (float)Math.Sin(2 * Math.PI * 440 * i / 44100)).ToArray();
            writer.WriteSamples(sine, 0, sine.Length);
        }
        return path;
    }

    LAFM_MainScr Sampler(out GameObject button)
    {
        var sampler = Make("Sampler").AddComponent<LAFM_MainScr>();
        // Both the progress bar and the level meter are switched on so that their right anchors
        // move while recording.
        sampler.isProgressBar = sampler.isVolAnalyze = true;
        (sampler.Obj_ProgressBar = Make("Progress")).AddComponent<UIWidget>();
        (sampler.Obj_VolAnalyze = Make("Level")).AddComponent<UIWidget>();
        button = Make("SampleButton");
        button.AddComponent<AudioSource>();
        button.AddComponent<LAFM_ButtonSample>().Obj_LAFM = sampler.gameObject;
        // The record label starts hidden, so the test can see recording raise it to alpha 1 and
        // stopping bring it back to 0.
        Make("RecordLabel").AddComponent<UILabel>().alpha = 0;
        Make("OKLabel").AddComponent<AudioSource>();
        // Both tweens start disabled, so the checks that a finished recording enables them are
        // meaningful.
        Make("ChoseRecChanel").AddComponent<TweenScale>().enabled = false;
        var shadow = Make("ShadowForChanels");
        shadow.AddComponent<UISprite>();
        shadow.AddComponent<TweenAlpha>().enabled = false;
        Engine.Step();
        return sampler;
    }

    [Fact]
    public void ReleaseRecordsTheMicrophoneAndAPressKeepsTheTrimmedSound()
    {
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", Wav(Path.Combine(folder, "mic.wav"), 0.5f, 1));
        LAFM_MainScr sampler = Sampler(out GameObject button);
        // A release with no press before it starts recording.
        button.SendMessage("OnPress", false);
        Assert.True(sampler.isRecording_sv);
        Assert.Equal(1, GameObject.Find("RecordLabel").GetComponent<UILabel>().alpha);
        Engine.Run(0.3f);
        // At 0.3 s the microphone file is still in its 0.5 s of silence, so the level meter reads
        // zero.
        Assert.Equal(0, sampler.Obj_VolAnalyze.GetComponent<UIWidget>().rightAnchor.relative);
        Engine.Run(0.7f);
        // By 1 s the input is in the tone, so the level meter is above 0.5, and the progress bar
        // stands at about a quarter.
        Assert.InRange(sampler.Obj_ProgressBar.GetComponent<UIWidget>().rightAnchor.relative, 0.25f, 0.26f);
        Assert.True(sampler.Obj_VolAnalyze.GetComponent<UIWidget>().rightAnchor.relative > 0.5f);
        Engine.Run(1);

        // A full press and release stops the recording.
        button.SendMessage("OnPress", true);
        button.SendMessage("OnPress", false);
        Assert.False(sampler.isRecording_sv);
        AudioClip clip = button.GetComponent<AudioSource>().clip;
        // About 2 s were recorded, but the kept clip is about 44100 samples, one second. It still
        // starts with silence, reaches the 0.5 tone peak near 0.4 s in, and ends on a sample close
        // to zero.
        Assert.InRange(clip.samples, 44090, 44110);
        var samples = new float[clip.samples];
        clip.GetData(samples, 0);
        Assert.Equal(0, samples[100]);
        Assert.InRange(samples.Skip(17500).Take(200).Max(), 0.49f, 0.51f);
        Assert.InRange(Math.Abs(samples[clip.samples - 2]), 0, 0.001f);
        // The same clip object is also handed to the OK label's AudioSource.
        Assert.Same(clip, GameObject.Find("OKLabel").GetComponent<AudioSource>().clip);
        Assert.Equal(0, GameObject.Find("RecordLabel").GetComponent<UILabel>().alpha);
        Assert.True(GameObject.Find("ChoseRecChanel").GetComponent<TweenScale>().enabled);
        Assert.True(GameObject.Find("ShadowForChanels").GetComponent<TweenAlpha>().enabled);
    }

    [Fact]
    public void ARecordingLeftAloneEndsAfterItsMaximum()
    {
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", Wav(Path.Combine(folder, "mic.wav"), 0.5f, 1));
        LAFM_MainScr sampler = Sampler(out GameObject button);
        // The maximum is lowered to 3 s, so the recording must end on its own between 2.9 s and
        // 3.1 s.
        sampler.V_time_max = 3;
        button.SendMessage("OnPress", false);
        Engine.Run(2.9f);
        Assert.True(sampler.isRecording_sv);
        Engine.Run(0.2f);
        Assert.False(sampler.isRecording_sv);
        AudioClip clip = button.GetComponent<AudioSource>().clip;
        Assert.InRange(clip.samples, 44090, 44110);
        Assert.Same(clip, GameObject.Find("OKLabel").GetComponent<AudioSource>().clip);
        // stateRec is static, so clearing it here affects every sample button and any later code
        // in the process that reads it.
        Assert.Equal((0f, false), (GameObject.Find("RecordLabel").GetComponent<UILabel>().alpha, LAFM_ButtonSample.stateRec));
        // After an automatic stop, a new press starts a fresh recording.
        Press(button);
        Assert.True(sampler.isRecording_sv);
    }

    [Fact]
    public void WithoutAMicrophoneNothingRecords()
    {
        LAFM_MainScr sampler = Sampler(out GameObject button);
        button.SendMessage("OnPress", false);
        Engine.Run(1);
        Assert.False(sampler.isRecording_sv);
        // With no microphone available, the sampler logs this message instead of recording and
        // leaves the button's clip unset.
        Assert.Contains("Microphone not Connected", log.ToString());
        Assert.Null(button.GetComponent<AudioSource>().clip);
    }

    // A file browser over a browse with a subbrowse, a WAV, an MP3, a text file and a WAV over 2 MB.
    GameObject Browser()
    {
        Directory.CreateDirectory(Path.Combine(browse, "sub"));
        Wav(Path.Combine(browse, "a.wav"), 0, 0.5f);
        Wav(Path.Combine(browse, "sub", "inner.wav"), 0, 0.1f);
        // Ten silent MPEG-1 layer III frames, 128 kbit/s, 44.1 kHz, mono.
        File.WriteAllBytes(Path.Combine(browse, "b.mp3"), Enumerable.Range(0, 10).SelectMany(_ => new byte[] { 0xFF, 0xFB, 0x90, 0xC0 }.Concat(new byte[413])).ToArray());
        // The text file never appears in the listing, so only folders and files with sound
        // extensions are shown.
        File.WriteAllText(Path.Combine(browse, "c.txt"), "not a sound");
        // The file is 2,100,000 zero bytes, just over 2 MB. The browser lists it but refuses to
        // load it.
        File.WriteAllBytes(Path.Combine(browse, "big.wav"), new byte[2100000]);
        // The start folder is read from the LAFS_path pref and ends with a slash. Navigating into
        // a folder writes the new path back to the same pref.
        PlayerPrefs.SetString("LAFS_path", browse + "/");

        Make("UI Root");
        var browser = Make("Browser");
        var panel = Make("LAFS_Panel", browser);
        panel.AddComponent<UISprite>();
        var list = Make("LAFS_main_panel", panel);
        Make("LAFS_slider_Anchor", list);
        var entry = Prefab("Entry");
        // The entry label's height of 40 sets the row spacing, which places the four entries at y
        // = 0, -40, -80 and -120.
        entry.AddComponent<UILabel>().height = 40;
        entry.AddComponent<LAFS_slider_element>();
        list.AddComponent<LAFS_SliderSystem>().Obj_element = entry;
        var upper = Make("LAFS_UpperPanel", panel);
        Make("LAFS_label_way", upper).AddComponent<UILabel>();
        var message = Make("LAFS_label_message", upper);
        message.AddComponent<UILabel>();
        message.AddComponent<LAFS_MessageError>();
        // The Studio object is hidden while the browser is open and shown again once a file has
        // loaded.
        browser.AddComponent<LAFS_MainScr>().Obj_hide = Make("Studio");
        Make("Back").AddComponent<LAFS_BackButton>();
        Make("BackFolder").AddComponent<LAFS_BackFolderButton>();
        var button = Make("SampleButton");
        button.AddComponent<AudioSource>();
        button.AddComponent<LAFS_ButtonSample>().Obj_LAFS = browser;
        Engine.Step();
        return button;
    }

    static Transform[] Entries()
    {
        // The engine steps first so that entries created or destroyed by the last press are in
        // place before the children are read.
        Engine.Step();
        Transform anchor = GameObject.Find("LAFS_slider_Anchor").transform;
        return Enumerable.Range(0, anchor.childCount).Select(anchor.GetChild).ToArray();
    }

    static string[] Listed() { return Entries().Select(e => e.GetComponent<UILabel>().text).OrderBy(n => n).ToArray(); }

    static void Open(string label)
    {
        // First throws if no entry has that label.
        Press(Entries().First(e => e.GetComponent<UILabel>().text == label).gameObject);
        Engine.Run(0.1f);
    }

    /// <summary>
    /// The panel object is destroyed when the browser closes, so Find returns null.
    /// </summary>
    static bool BrowserOpen { get { return GameObject.Find("LAFS_Panel") != null; } }

    [Fact]
    public void BrowserListsSoundsAndFoldersAndLoadsTheChosenFile()
    {
        GameObject button = Browser();
        AudioSource source = button.GetComponent<AudioSource>();
        Press(button);
        Assert.Equal(new[] { "a.wav", "b.mp3", "big.wav", "sub" }, Listed());
        Assert.Equal(new[] { 0f, -40, -80, -120 }, Entries().Select(e => e.localPosition.y).OrderByDescending(y => y));
        Assert.Equal(browse + "/", GameObject.Find("LAFS_label_way").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find("Studio"));

        Open("sub");
        Assert.Equal(new[] { "inner.wav" }, Listed());
        Assert.Equal(browse + "/sub/", PlayerPrefs.GetString("LAFS_path"));
        Press(GameObject.Find("BackFolder"));
        Assert.Equal(new[] { "a.wav", "b.mp3", "big.wav", "sub" }, Listed());

        Open("a.wav");
        Assert.False(BrowserOpen);
        Assert.NotNull(GameObject.Find("Studio"));
        Assert.Equal("SystemFile", source.clip.name);
        // a.wav holds 0.5 s at 44100 Hz, which is 22050 samples. It is loaded into a clip named
        // SystemFile.
        Assert.Equal(22050, source.clip.samples);

        button.SendMessage("OnPress", true);
        // Holding the button for more than 2 s reopens the browser; short presses are used for
        // playback further on.
        Engine.Run(2.1f);
        Assert.True(BrowserOpen);
        button.SendMessage("OnPress", false);
        Open("b.mp3");
        Assert.False(BrowserOpen);
        Assert.Equal(44100, source.clip.frequency);
        // Each MPEG-1 layer III frame decodes to 1152 samples, so ten frames give 11520.
        Assert.Equal(11520, source.clip.samples);

        button.SendMessage("OnPress", true);
        Engine.Run(2.1f);
        button.SendMessage("OnPress", false);
        Open("big.wav");
        Assert.True(BrowserOpen);
        // The error message fades after a failed load, so only a range of alpha is checked.
        Assert.InRange(GameObject.Find("LAFS_label_message").GetComponent<UILabel>().alpha, 0.9f, 0.99f);
        Press(GameObject.Find("Back"));
        Assert.False(BrowserOpen);
        // The refused big file leaves the clip loaded from b.mp3 in place.
        Assert.Equal(11520, source.clip.samples);

        // A short press on the sample button toggles playback: the first starts it and the second
        // stops it. LAFS_PlaySound behaves the same way.
        Press(button);
        Assert.True(source.isPlaying);
        Press(button);
        Assert.False(source.isPlaying);
        var play = Make("PlaySound");
        play.AddComponent<AudioSource>().clip = source.clip;
        play.AddComponent<LAFS_PlaySound>();
        Press(play);
        Assert.True(play.GetComponent<AudioSource>().isPlaying);
        Press(play);
        Assert.False(play.GetComponent<AudioSource>().isPlaying);
    }
}
