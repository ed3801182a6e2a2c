/*
 * Builds the sequencer scene and checks stepping through lines, the limits on line count,
 * switching preset clips and recording the output to WAV. BuildScene has to run first in each
 * test. It loads the Sequensor level, adds every object the scripts look up by name, and runs for
 * 0.2 s so their start code can create the lines and cubes. The small helpers then find cells,
 * presets, cubes and labels by those names. The step counter, line count and playing flag are
 * static fields of GlobalVariablesSeq.
 */
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;

public class SequencerTests : SceneTest
{
    GameObject view, play, record;

    /// <summary>
    /// Every cell and button gets a StateOfTheElement. The test reads its ElementIsActive on the
    /// play button.
    /// </summary>
    GameObject Button(string name, bool longPress)
    {
        var button = Make(name);
        Look(button, longPress);
        button.AddComponent<StateOfTheElement>();
        return button;
    }

    // The sequencer scene as its scripts look it up.
    void BuildScene()
    {
        // In Unity, loading a level destroys the previous scene's objects, so each test starts
        // with no leftovers.
        Application.LoadLevel("Sequensor");
        Engine.Step();
        Make("Globals").AddComponent<GlobalVariablesSeq>();
        var cube = Prefab("Cube");
        cube.AddComponent<UISprite>();
        var marker = Make("Marker", cube);
        marker.AddComponent<UISprite>();
        marker.AddComponent<TweenPosition>().enabled = false;
        var top = Make("TopPanel");
        // Widths of 840 for the top panel and 700 for the scroll view are used by the scripts for
        // layout. Twenty cubes are made, one per possible line.
        top.AddComponent<UISprite>().width = 840;
        top.AddComponent<StartCubes>().cubes = cube;

        var line = Prefab("Line");
        line.AddComponent<UIWidget>();
        // A line has six cells, one per preset row. A cell's Loop number picks which preset sounds
        // when that line's step comes up.
        for (int i = 1; i <= 6; i++) Button("Loop" + i, true).transform.parent = line.transform;
        view = Make("ScrollView");
        view.AddComponent<UIPanel>().width = 700;
        view.AddComponent<UIScrollView>();
        view.AddComponent<ElementsStartPosition>().LinePrefab = line;
        var engine = view.AddComponent<SequensorEngine>();
        engine.ActiveSprite_StepOn = Sprite("step_on_active");
        engine.ActiveSprite_StepOff = Sprite("step_off_active");
        engine.InactiveSprite_StepOn = Sprite("step_on_inactive");
        engine.InactiveSprite_StepOff = Sprite("step_off_inactive");

        var bank = Make("Presets");
        // The bank holds 40 clips. Preset row i starts on clip i - 1 and its popup shows "Loop i".
        bank.AddComponent<SoundBase>().clips = Enumerable.Range(0, 40).Select(i => Clip("clip" + i, 10)).ToArray();
        for (int i = 1; i <= 6; i++)
        {
            var preset = Make("Preset" + i, bank);
            preset.AddComponent<AudioSource>().clip = bank.GetComponent<SoundBase>().clips[i - 1];
            preset.AddComponent<UIScrollablePopupList>().value = "Loop " + i;
            preset.AddComponent<LoopController>();
            Make("LabelNum", preset).AddComponent<UILabel>();
        }
        var total = Make("TotalTime");
        total.AddComponent<UILabel>();
        total.AddComponent<TotalTime>();
        play = Button("PlayButton", true);
        play.AddComponent<PlayButtonSeq>().ScrollView = view;
        Make("StopButton").AddComponent<StopButton>();
        Make("PlusButton").AddComponent<PlusButton>().ScrView = view;
        Make("MinusButton").AddComponent<MinusButton>().ScrView = view;

        var recorder = Make("Recorder");
        recorder.AddComponent<Recorder>();
        recorder.AddComponent<AudioSource>();
        // The recorder gets its audio through the AudioListenerRecorder placed on the camera.
        Make("Camera").AddComponent<AudioListenerRecorder>().Recorder = recorder;
        record = Button("RecordButton", true);
        record.AddComponent<RecordButton>();
        var clock = Make("Clock");
        clock.AddComponent<UILabel>();
        clock.AddComponent<Timer>();
        Engine.Run(0.2f);
    }

    GameObject Cell(int line, int loop) { return view.transform.FindChild("Line" + line).FindChild("Loop" + loop).gameObject; }
    static AudioSource Preset(int i) { return GameObject.Find("Preset" + i).GetComponent<AudioSource>(); }
    static float CubeAlpha(int i) { return GameObject.Find("Cube" + i).GetComponent<UISprite>().alpha; }
    static GameObject Marker(int i) { return GameObject.Find("Cube" + i).transform.GetChild(0).gameObject; }
    static UILabel Label(string name) { return GameObject.Find(name).GetComponent<UILabel>(); }

    [Fact]
    public void PlayStepsThroughTheLinesWrapsAndStops()
    {
        BuildScene();
        Assert.Equal(new[] { "Line1", "Line2", "Line3", "Line4", "Line5" }, ChildNames(view));
        // Five lines exist by default, so cubes 1 to 5 are lit and cubes 6 to 20 stay at alpha 0.
        Assert.All(Enumerable.Range(1, 20), i => Assert.Equal(i <= 5 ? 1 : 0, CubeAlpha(i)));
        Press(Cell(1, 1));
        Press(Cell(2, 3));

        Press(play);
        Engine.Run(0.04f);
        Assert.Equal(1, GlobalVariablesSeq.Step);
        Assert.True(Preset(1).isPlaying);
        Assert.False(Preset(3).isPlaying);
        Assert.Equal("step_on_active", Cell(1, 1).GetComponent<UISprite>().spriteName);
        Assert.Equal(0.8f, Marker(1).GetComponent<UISprite>().alpha);
        Assert.True(Marker(1).GetComponent<TweenPosition>().enabled);

        Engine.Run(7.7f);
        Assert.Equal(2, GlobalVariablesSeq.Step);
        Assert.True(Preset(3).isPlaying);
        Assert.Equal("step_off_active", Cell(1, 1).GetComponent<UISprite>().spriteName);
        Assert.Equal("step_off_inactive", Cell(1, 2).GetComponent<UISprite>().spriteName);
        Assert.Equal("0:7", Label("TotalTime").text);

        // Four more steps after step 2 would be step 6. With five lines the counter wraps back to
        // 1 instead, and TotalTime restarts at "0:0".
        Engine.Run(4 * 7.7f);
        Assert.Equal(1, GlobalVariablesSeq.Step);
        Assert.Equal("0:0", Label("TotalTime").text);
        Engine.Run(1);
        Assert.Equal("0:1", Label("TotalTime").text);

        Press(GameObject.Find("StopButton"));
        Engine.Step();
        // Stop resets the step to 0, hides the marker, deactivates Play, clears the playing flag
        // and stops every preset. A second Stop leaves the step at 0.
        Assert.Equal(0, GlobalVariablesSeq.Step);
        Assert.Equal(0, Marker(1).GetComponent<UISprite>().alpha);
        Assert.False(play.GetComponent<StateOfTheElement>().ElementIsActive);
        Assert.False(GlobalVariablesSeq.sequensorPlaying);
        Assert.All(Enumerable.Range(1, 6), i => Assert.False(Preset(i).isPlaying));
        Press(GameObject.Find("StopButton"));
        Engine.Step();
        Assert.Equal(0, GlobalVariablesSeq.Step);
    }

    [Fact]
    public void PlusAndMinusKeepTheLinesBetween2And20()
    {
        BuildScene();
        // Twenty presses from five lines would reach 25, but the count stops at 20. Twenty presses
        // down stop at 2, which removes lines and dims their cubes.
        for (int i = 0; i < 20; i++) { Press(GameObject.Find("PlusButton")); Engine.Step(); }
        Assert.Equal(20, GlobalVariablesSeq.NumberOfLines);
        Assert.NotNull(view.transform.FindChild("Line20"));
        Assert.Equal(1, CubeAlpha(20));
        for (int i = 0; i < 20; i++) { Press(GameObject.Find("MinusButton")); Engine.Step(); }
        Assert.Equal(2, GlobalVariablesSeq.NumberOfLines);
        Assert.Equal(new[] { "Line1", "Line2" }, ChildNames(view));
        Assert.Equal(0, CubeAlpha(3));
    }

    [Fact]
    public void PopupPicksTheLoopOrDrumAndRestartsAPlayingRowAtTheTimer()
    {
        BuildScene();
        AudioClip[] clips = GameObject.Find("Presets").GetComponent<SoundBase>().clips;
        GameObject row = GameObject.Find("Preset2");
        // Each preset row carries a UIScrollablePopupList, which the test reads as a UIPopupList.
        // "Loop 3" selects clips[2] and sets the row's label to "3". A row that was not playing
        // stays silent.
        row.GetComponent<UIPopupList>().value = "Loop 3";
        Engine.Step();
        Assert.Same(clips[2], Preset(2).clip);
        Assert.Equal("3", row.transform.FindChild("LabelNum").GetComponent<UILabel>().text);
        Assert.False(Preset(2).isPlaying);

        Preset(2).Play();
        view.GetComponent<SequensorEngine>().timer = 2.5f;
        // "Drum 2" selects clips[31]. Because the row was playing, it restarts at the engine's
        // timer of 2.5 s, so its time is 2.5 plus at most one frame.
        row.GetComponent<UIPopupList>().value = "Drum 2";
        Engine.Step();
        Assert.Same(clips[31], Preset(2).clip);
        Assert.Equal("2", row.transform.FindChild("LabelNum").GetComponent<UILabel>().text);
        Assert.True(Preset(2).isPlaying);
        Assert.InRange(Preset(2).time, 2.5f, 2.53f);
    }

    [Fact]
    public void RecordingSavesWhatPlayedAsLongAsItTook()
    {
        BuildScene();
        Press(Cell(1, 1));
        Press(play);
        Engine.Run(1);
        // Recording starts 1 s into playback. While it runs, the clock shows the recording time
        // and TotalTime is hidden.
        Press(record);
        Engine.Step();
        Assert.Equal(0, Label("TotalTime").alpha);
        Engine.Run(2.02f);
        Assert.Equal(1, Label("Clock").alpha);
        Assert.Equal("0:2", Label("Clock").text);
        Press(record);
        Engine.Step();

        AudioClip clip = GameObject.Find("Recorder").GetComponent<Recorder>().clip;
        // The clip lasts about as long as the gap between the two presses on Record. It is stereo,
        // so GetData needs two floats per sample frame.
        Assert.InRange(clip.length, 2.02f, 2.06f);
        var samples = new float[clip.samples * 2];
        clip.GetData(samples, 0);
        Assert.Contains(0.5f, samples);
        // The recording is also saved as NewTrack.wav in persistentDataPath, as 16-bit stereo at
        // 44100 Hz with the same number of sample frames as the clip.
        using (var wav = new WaveFileReader(Path.Combine(Application.persistentDataPath, "NewTrack.wav")))
        {
            Assert.Equal(clip.samples, wav.SampleCount);
            Assert.Equal(new WaveFormat(44100, 16, 2), wav.WaveFormat);
        }
        Assert.Equal(0, Label("Clock").alpha);
        Assert.Equal("0:0", Label("Clock").text);
        Assert.Equal(1, Label("TotalTime").alpha);
        // After recording stops, the clock hides and resets, TotalTime shows again, and the
        // Recorder can play its clip through its AudioSource.
        GameObject.Find("Recorder").GetComponent<Recorder>().Play();
        Assert.True(GameObject.Find("Recorder").GetComponent<AudioSource>().isPlaying);
    }
}
