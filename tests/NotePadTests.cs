/*
 * Tests a note pad that records taps on keys as timed notes and plays them back. Key and Button
 * assemble the scene objects the scripts look up, and the single test runs its steps in order: it
 * records taps, then plays, pauses and clears that same list of notes. Notes reads the recorded
 * note objects from the Collection. Replay steps the engine and logs a note each time its colour
 * alpha rises, which gives the order and timing of playback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class NotePadTests : SceneTest
{
    /// <summary>
    /// Every key shares the same note prefab. The key gets a clip named after itself, so a played
    /// note can be traced back to its key by the clip's name. It also gets top and bottom line
    /// sprites, whose sprite names the test checks on press and on release.
    /// </summary>
    GameObject Key(string name, GameObject note)
    {
        var key = Make(name).AddComponent<PressOnNoteCollider>();
        key.Note = note;
        key.sound = Clip(name);
        (key.LineTop = Make(name + "Top")).AddComponent<UISprite>();
        (key.LineBottom = Make(name + "Bottom")).AddComponent<UISprite>();
        return key.gameObject;
    }

    /// <summary>
    /// The button gets a UITexture because the test reads the button's alpha and colour from that
    /// component.
    /// </summary>
    static GameObject Button<T>(string name) where T : Component, new()
    {
        var button = Make(name);
        button.AddComponent<UITexture>();
        button.AddComponent<T>();
        return button;
    }

    static DinamicObjectStart[] Notes()
    {
        // Every entry in the Collection's arr is cast to GameObject, so an entry of any other type
        // would throw here.
        return GameObject.Find("Collection").GetComponent<Collection>().arr.Cast<GameObject>().Select(n => n.GetComponent<DinamicObjectStart>()).ToArray();
    }

    // Which notes light up, and when, over that many seconds.
    static List<(int note, float time)> Replay(float seconds)
    {
        var lit = new List<(int, float)>();
        DinamicObjectStart[] notes = Notes();
        // Alpha is sampled before the first step so that a rise on the very first frame is
        // counted.
        float[] alpha = notes.Select(n => n.colorTemp.a).ToArray();
        // The loop runs on game time, and Time.time only moves when Engine.Step is called.
        for (float end = Time.time + seconds; Time.time < end;)
        {
            Engine.Step();
            for (int i = 0; i < notes.Length; i++)
                if (notes[i].colorTemp.a > alpha[i]) lit.Add((i, Time.time));
            // Only a rise in alpha counts, so a note that stays lit or fades over several frames
            // is logged once per lighting.
            alpha = notes.Select(n => n.colorTemp.a).ToArray();
        }
        return lit;
    }

    [Fact]
    public void TappedNotesAreRecordedAndReplayedInTheirRhythm()
    {
        Make("Collection").AddComponent<Collection>();
        Make("Timer").AddComponent<TimerLenght>();
        var note = Prefab("Note");
        note.AddComponent<AudioSource>();
        note.AddComponent<UIWidget>();
        note.AddComponent<DinamicObjectStart>();
        GameObject a = Key("A", note), b = Key("B", note);
        GameObject play = Button<PlayButton>("Play"), pause = Button<PauseButton>("Pause"), clear = Button<ClearButton>("Clear");
        Engine.Step();

        a.SendMessage("OnPress", true);
        Assert.Equal("l_1", GameObject.Find("ATop").GetComponent<UISprite>().spriteName);
        a.SendMessage("OnPress", false);
        Assert.Equal("l_2", GameObject.Find("ABottom").GetComponent<UISprite>().spriteName);
        Engine.Run(0.5f);
        Press(b);
        Engine.Run(1);
        Press(a);
        Engine.Step();
        // Each note's lenghtNote is the time since the previous tap, rounded to 0.1 s. The first
        // tap gives 0, B tapped 0.5 s later gives 0.5, and A tapped 1 s after that gives 1.
        Assert.Equal(new[] { 0, 0.5f, 1 }, Notes().Select(n => (float)System.Math.Round(n.lenghtNote, 1)));
        Assert.True(Notes().Last().GetComponent<AudioSource>().isPlaying);
        Assert.Equal("A", Notes().Last().GetComponent<AudioSource>().clip.name);

        play.SendMessage("OnPress", true);
        Assert.Equal(0.3f, play.GetComponent<UITexture>().alpha);
        play.SendMessage("OnPress", false);
        float start = Time.time;
        List<(int note, float time)> lit = Replay(2);
        Assert.Equal(new[] { 0, 1, 2 }, lit.Select(l => l.note));
        // Times are measured from the release of Play and add up the recorded gaps: 0, then 0.5,
        // then 0.5 + 1 = 1.5.
        Assert.Equal(new[] { 0, 0.5f, 1.5f }, lit.Select(l => (float)System.Math.Round(l.time - start, 1)));
        Assert.True(Notes()[2].colorTemp.a < 1);

        Press(play);
        Engine.Run(0.7f);
        Press(pause);
        // Pausing 0.7 s into playback falls between the second note (0.5 s) and the third (1.5 s).
        // Nothing lights while paused.
        Assert.Empty(Replay(1.5f));
        Press(play);
        // After the pause, Play lights note 0 within 0.1 s, so playback starts again from the
        // first note.
        Assert.Equal(0, Replay(0.1f).Single().note);

        Assert.Equal(Color.white, clear.GetComponent<UITexture>().color);
        Press(clear);
        Engine.Step();
        Assert.Empty(Notes());
        // After Clear the button is tinted grey. A later Play on the empty collection never sets
        // startPlay.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), clear.GetComponent<UITexture>().color);
        Press(play);
        Engine.Run(0.1f);
        Assert.False(play.GetComponent<PlayButton>().startPlay);
    }
}
