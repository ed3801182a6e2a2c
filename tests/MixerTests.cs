/*
 * Scene tests for the mixer's controls: pads that loop and step through clips, mute and solo
 * buttons, volume sliders in two modes, a knob, a fader, a rotating circle, and the panel switch
 * with its strip layout. Each test builds its objects with the SceneTest helpers and advances the
 * engine with Step or Run. It then presses or drags elements and checks audio state, sprites,
 * values and turn angles, where angles are read with TurnedDegrees.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MixerTests : SceneTest
{
    [Fact]
    public void PadsLoopStepThroughClipsObeyTheRecLedAndStop()
    {
        int ads = 0;
        // Counts interstitial ad impressions, so the arrow press below can be checked for one.
        AMEvents.Ad.Interstitial.Impression += () => ads++;
        Make("SkinButton").AddComponent<ChangeSkin_ButtonScript>();
        GameObject pad = Pad("Chanel1"), other = Pad("Chanel2");
        var recLed = Make("RecLed").AddComponent<ChangeRecLed>();
        recLed.Led = Make("Led");
        recLed.Led.AddComponent<UISprite>();
        recLed.LedOn = Sprite("LedOn");
        recLed.LedOff = Sprite("LedOff");
        Make("StopAll").AddComponent<StopChanels>();
        Engine.Step();
        AudioSource source = pad.GetComponent<AudioSource>();

        // The first press starts the pad looping its first clip with the led selected, the second
        // stops it, and a third starts it again for the arrow checks.
        Press(pad);
        Assert.True(source.isPlaying && source.loop);
        Assert.Same(clips[0], source.clip);
        Assert.Equal("btn_play_selected", SpriteOf(pad, "led"));
        Press(pad);
        Assert.False(source.isPlaying);
        Assert.Equal("btn_play_normal", SpriteOf(pad, "led"));
        Press(pad);

        GameObject right = pad.transform.FindChild("Right").gameObject, left = pad.transform.FindChild("Left").gameObject;
        // Right moves to the next clip and keeps playing, and one ad impression is counted by the
        // time it is released.
        right.SendMessage("OnPress", true);
        Assert.Same(clips[1], source.clip);
        Assert.True(source.isPlaying);
        Assert.Equal("btn_arrow-right_pressed", SpriteOf(right));
        right.SendMessage("OnPress", false);
        Assert.Equal("btn_arrow-right_normal", SpriteOf(right));
        Assert.Equal(1, ads);
        // Two presses of Left go from clips[1] to clips[0] and then wrap to clips[2], and Right
        // from clips[2] wraps to clips[0].
        Press(left);
        Press(left);
        Assert.Same(clips[2], source.clip);
        Press(right);
        Assert.Same(clips[0], source.clip);

        // While the rec led is on, the static ChangeRecLed.BlockArrows is true and arrows leave
        // the clip alone. Turning the led off lets Right step again.
        Press(recLed.gameObject);
        Assert.True(ChangeRecLed.BlockArrows);
        Assert.Equal("LedOn", SpriteOf(recLed.Led));
        Press(right);
        Assert.Same(clips[0], source.clip);
        Press(recLed.gameObject);
        Assert.Equal("LedOff", SpriteOf(recLed.Led));
        Press(right);
        Assert.Same(clips[1], source.clip);

        Press(other);
        // StopAll silences both playing pads and marks each of their elements inactive.
        Press(GameObject.Find("StopAll"));
        Assert.All(new[] { pad, other }, p => Assert.False(p.GetComponent<AudioSource>().isPlaying || p.GetComponent<StateOfTheElement>().ElementIsActive));
    }

    [Fact]
    public void MuteSilencesItsChannelAndSoloTheOthers()
    {
        Make("SkinButton").AddComponent<ChangeSkin_ButtonScript>();
        GameObject[] pads = { Pad("Chanel1"), Pad("Chanel2"), Pad("Chanel3") };
        // Makes a named button with a UISprite and a T whose public chanel field is set, by
        // reflection, to the pad it controls.
        GameObject Button<T>(string name, GameObject pad) where T : Component, new()
        {
            var button = Make(name);
            button.AddComponent<UISprite>();
            typeof(T).GetField("chanel").SetValue(button.AddComponent<T>(), pad);
            return button;
        }
        GameObject mute = Button<MuteButtons>("Mute1", pads[0]), solo = Button<SoloButton>("Solo1", pads[0]), solo2 = Button<SoloButton>("Solo2", pads[1]);
        Engine.Step();
        // Checks pad by pad, in order, which channels are audible, meaning not muted.
        void Heard(params bool[] heard) => Assert.Equal(heard, pads.Select(p => !p.GetComponent<AudioSource>().mute));

        // Mute affects its own channel only.
        Press(mute);
        Heard(false, true, true);
        Assert.Equal("btn_mute_selected", SpriteOf(mute));
        // Soloing pad 2 mutes every other channel. Releasing the solo restores the earlier state,
        // so pad 1 stays muted by its own mute button.
        Press(solo2);
        Heard(false, true, false);
        Press(solo2);
        Heard(false, true, true);
        Assert.Equal("btn_mute_selected", SpriteOf(mute));
        Press(mute);
        Heard(true, true, true);
        Assert.Equal("btn_mute_normal", SpriteOf(mute));

        // Solos add up: with pads 1 and 2 soloed only pad 3 is silent, and all are heard only once
        // both are released.
        Press(solo);
        Heard(true, false, false);
        Assert.Equal("btn_solo_selected", SpriteOf(solo));
        Press(solo2);
        Heard(true, true, false);
        Press(solo);
        Press(solo2);
        Heard(true, true, true);
        Assert.Equal("btn_solo_normal", SpriteOf(solo));
    }

    /// <summary>
    /// Builds a slider object with children named VerticalSliderB_slider and
    /// VerticalSliderB_button, which the tests find by those names. The button texture starts as
    /// sound_on, and sound_off is the muted texture.
    /// </summary>
    static SliderMainScript Slider(bool isMute)
    {
        var slider = Make("Slider");
        Make("VerticalSliderB_slider", slider).AddComponent<UISlider>();
        var button = Make("VerticalSliderB_button", slider);
        button.AddComponent<UITexture>().mainTexture = new Texture { name = "sound_on" };
        button.AddComponent<SliderButtonScript>();
        var main = slider.AddComponent<SliderMainScript>();
        main.isMute = isMute;
        main.Tex_mute_off = new Texture { name = "sound_off" };
        return main;
    }

    [Fact]
    public void MuteModeSliderSquaresItsValueAndItsButtonMutes()
    {
        SliderMainScript main = Slider(true);
        UISlider slider = main.transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>();
        GameObject button = main.transform.FindChild("VerticalSliderB_button").gameObject;
        Engine.Run(0.04f);
        // Pressing the button mutes, so the value reads 0 and the button shows sound_off. Each
        // check waits 0.04 s after the change.
        Press(button);
        Engine.Run(0.04f);
        Assert.Equal(0, main.Value);
        Assert.Equal("sound_off", button.GetComponent<UITexture>().mainTexture.name);

        // Moving the slider unmutes, and in mute mode the value is the square of the slider
        // position, so 0.5 gives 0.25.
        slider.value = 0.5f;
        Engine.Run(0.04f);
        Assert.Equal(0.25f, main.Value);
        Assert.Equal("sound_on", button.GetComponent<UITexture>().mainTexture.name);
        Press(button);
        Engine.Run(0.04f);
        Assert.Equal(0, main.Value);
        Assert.Equal("sound_off", button.GetComponent<UITexture>().mainTexture.name);
        // A second press unmutes and restores the squared value 0.25.
        Press(button);
        Engine.Run(0.04f);
        Assert.Equal(0.25f, main.Value);
    }

    [Fact]
    public void ThreePointSliderMapsEachHalfAndItsButtonSetsTheMiddle()
    {
        SliderMainScript main = Slider(false);
        UISlider slider = main.transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>();
        Engine.Step();
        // Without mute mode the value centres on the slider's middle, with 0.25 giving -0.5 and
        // 0.75 giving 0.5.
        slider.value = 0.25f;
        Engine.Step();
        Assert.Equal(-0.5f, main.Value);
        slider.value = 0.75f;
        Engine.Step();
        Assert.Equal(0.5f, main.Value);
        // The button puts the slider at V_other_value.
        Press(main.transform.FindChild("VerticalSliderB_button").gameObject);
        Assert.Equal(main.V_other_value, slider.value);
    }

    /// <summary>
    /// Turns the unit x axis by the local rotation and returns its angle in the x-y plane in
    /// degrees, counterclockwise positive, from -180 to 180. A 90-degree turn about z gives (0, 1,
    /// 0), and so 90.
    /// </summary>
    static float TurnedDegrees(Transform t)
    {
        Vector3 x = t.localRotation * new Vector3(1, 0, 0);
        return (float)(Math.Atan2(x.y, x.x) * 180 / Math.PI);
    }

    [Fact]
    public void KnobFaderAndCircleTurnWithTheirValues()
    {
        var knob = Make("Knob").AddComponent<UIKnob>();
        knob.foreground = Make("Foreground", knob.gameObject).transform;
        knob.foreground.gameObject.AddComponent<UISprite>().width = 80;
        // The knob starts at default_value 0.5, which reads as 0 degrees.
        knob.default_value = 0.5f;
        int told = 0;
        // Counts OnValueChange notifications, of which two have arrived by the time of the first
        // check.
        knob.OnValueChange.Add(new EventDelegate(() => told++));
        var fader = Make("Fader");
        fader.AddComponent<BoxCollider>();
        var faderScript = fader.AddComponent<UIFader>();
        faderScript.angleAt1 = 270;
        var circle = Make("Circle").AddComponent<CircleRotation>();
        circle.RotationSpeed = 2;
        Engine.Step();

        // Setting 0.25, a quarter below the middle, turns the foreground 67.5 degrees
        // counterclockwise.
        knob.value = 0.25f;
        Assert.Equal(0.25f, knob.value);
        Assert.Equal(67.5f, TurnedDegrees(knob.foreground), 3);
        Assert.Equal(2, told);
        // An upward drag of 100 moves the value from 0.25 to 0.75, and a double click then returns
        // it to default_value and the angle to 0.
        knob.SendMessage("OnDrag", new Vector2(0, 100));
        Assert.Equal(0.75f, knob.value, 5);
        knob.SendMessage("OnDoubleClick");
        Assert.Equal(0.5f, knob.value);
        Assert.Equal(0, TurnedDegrees(knob.foreground), 3);

        // With angleAt1 at 270 the fader's angle is its value times 270, so dragging 100 to the
        // right gives 0.5 and 0.5 * 270 = 135 degrees.
        fader.SendMessage("OnDrag", new Vector2(100, 0));
        Engine.Step();
        Assert.Equal(0.5f, faderScript.value);
        Assert.Equal(135, TurnedDegrees(fader.transform), 3);

        // The circle stays still until StartRotation. Then 0.2 s at RotationSpeed 2 turns it 20
        // degrees, and StopRotation holds it there.
        Engine.Run(0.2f);
        Assert.Equal(0, TurnedDegrees(circle.transform), 3);
        circle.StartRotation();
        Engine.Run(0.2f);
        Assert.Equal(20, TurnedDegrees(circle.transform), 3);
        circle.StopRotation();
        Engine.Run(0.2f);
        Assert.Equal(20, TurnedDegrees(circle.transform), 3);
    }

    [Fact]
    public void PanelsCycleAndStripsShareTheWidth()
    {
        foreach (string name in new[] { "MainBack", "Panel", "PanelDM" }) Make(name).AddComponent<UITexture>();
        var button = Make("ToMixer");
        button.AddComponent<UISprite>();
        button.AddComponent<GoToMixerScene>();
        var anchor = Make("AnchorThreeSliders");
        anchor.AddComponent<UIWidget>().width = 600;
        for (int i = 1; i <= 3; i++) Make("Line Anchor" + i, anchor).AddComponent<UIWidget>();
        anchor.AddComponent<ReplaceMixerChanels>();
        Engine.Step();

        // Each press of ToMixer shows one panel at alpha 1 and hides the other two, in the order
        // PanelDM, MainBack, Panel, then PanelDM again.
        foreach (string shown in new[] { "PanelDM", "MainBack", "Panel", "PanelDM" })
        {
            Press(button);
            Assert.All(new[] { "MainBack", "Panel", "PanelDM" }, p => Assert.Equal(p == shown ? 1 : 0, GameObject.Find(p).GetComponent<UITexture>().alpha));
        }
        // The three strips share the 600-wide anchor 200 apart, centred at -200, 0 and 200, and
        // each is expected to be 275 wide.
        Assert.Equal(new[] { -200f, 0, 200 }, Enumerable.Range(1, 3).Select(i => anchor.transform.FindChild("Line Anchor" + i).localPosition.x));
        Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(275, anchor.transform.FindChild("Line Anchor" + i).GetComponent<UIWidget>().width));
    }
}
