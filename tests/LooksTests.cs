/*
 * Scene tests for how the interface looks, built with the SceneTest helpers Make, Pad, Sprite and
 * Look. Each test steps the engine, presses elements, and then checks the sprite names, colours,
 * sizes and camera rect that result. Skins are checked by cycling the skin button: skin 1 uses the
 * plain sprite names, and many sprites gain a _2 or _3 suffix for skins 2 and 3. The other tests
 * cover the press modes of buttons, tinting and sounding buttons, widgets built from an atlas, and
 * a viewport camera fitted between two markers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LooksTests : SceneTest
{
    /// <summary>
    /// Builds an object with the given name and gives it a UISprite whose spriteName is the given
    /// one, null when left out. T is added after the sprite, and that T is returned.
    /// </summary>
    static T Sprited<T>(string name, string sprite = null) where T : Component, new()
    {
        var go = Make(name);
        go.AddComponent<UISprite>().spriteName = sprite;
        return go.AddComponent<T>();
    }

    [Fact]
    public void TheSkinButtonRestylesEverySkinAwareElement()
    {
        var skinButton = Make("SkinButton").AddComponent<ChangeSkin_ButtonScript>().gameObject;
        var knob = Sprited<SkinChanger>("Knob", "knob").gameObject;
        var advanced = Sprited<StateOfTheElement>("Advanced").gameObject;
        advanced.tag = "AdvancedButton";
        Look(advanced, true);
        // AdvancedButtonSkin holds an active and an inactive sprite for each of the three skins.
        // Since the button is active after the press below, skin 2 shows a2 and stores i2 as its
        // inactive sprite.
        var pair = advanced.AddComponent<AdvancedButtonSkin>();
        (pair.Active_1, pair.Inactive_1, pair.Active_2, pair.Inactive_2, pair.Active_3, pair.Inactive_3) = (Sprite("a1"), Sprite("i1"), Sprite("a2"), Sprite("i2"), Sprite("a3"), Sprite("i3"));
        advanced.AddComponent<SkinChanger>();
        // A pad brings led, Left and Right children, which the checks below find by name with
        // FindChild.
        GameObject pad = Pad("Chanel1");
        pad.transform.FindChild("led").gameObject.AddComponent<SkinChanger>();
        Sprited<SoloButton>("Solo1").gameObject.AddComponent<SkinChanger>();
        Sprited<MuteButtons>("Mute1").gameObject.AddComponent<SkinChanger>();
        var background = Sprited<Background>("Background", "main-bg").gameObject;
        var visualizer = Make("Visualizer_BG");
        Make("Bar", visualizer).AddComponent<UISprite>();
        visualizer.AddComponent<ChangeSkinForVisualiser>();
        var element = Sprited<ChangeSkin_ElementScript>("Element");
        (element.Skin1, element.Skin2, element.Skin3) = (Sprite("e1"), Sprite("e2"), Sprite("e3"));
        var buttonElement = Sprited<ChangeSkin_ElementScript>("ButtonElement");
        // With ElementIsAButton set, the element takes the button sprite pairs instead of Skin1 to
        // Skin3. Left inactive, it shows bi2 under skin 2, while its ButtonPressScript gets ba2 as
        // its active sprite.
        buttonElement.ElementIsAButton = true;
        Look(buttonElement.gameObject);
        (buttonElement.ActiveSprite1, buttonElement.InActiveSprite1, buttonElement.ActiveSprite2, buttonElement.InActiveSprite2, buttonElement.ActiveSprite3, buttonElement.InActiveSprite3) = (Sprite("ba1"), Sprite("bi1"), Sprite("ba2"), Sprite("bi2"), Sprite("ba3"), Sprite("bi3"));
        Engine.Step();
        // The pad and the advanced button are switched on before the skin change, so the checks
        // see their selected and active sprites restyled as btn_play_selected_2 and a2.
        Press(pad);
        Press(advanced);
        // The bar's alpha is set to 0.5 first, so the check shows the skin replacing red, green
        // and blue but keeping alpha: (0, 0.894, 1, 0.5) for skin 2.
        visualizer.transform.GetChild(0).GetComponent<UISprite>().alpha = 0.5f;

        // One press moves from skin 1 to skin 2, after which knob becomes knob_2 and main-bg
        // becomes main-bg_2.
        Press(skinButton);
        Engine.Step();
        Assert.Equal("knob_2", SpriteOf(knob));
        Assert.Equal("a2", SpriteOf(advanced));
        Assert.Equal("i2", advanced.GetComponent<ButtonPressScript>().DiactiveSprite.name);
        Assert.Equal("btn_play_selected_2", SpriteOf(pad, "led"));
        Assert.Equal(("btn_solo_normal_2", "btn_mute_normal_2"), (SpriteOf(GameObject.Find("Solo1")), SpriteOf(GameObject.Find("Mute1"))));
        Assert.Equal("main-bg_2", SpriteOf(background));
        Assert.Equal(new Color(0, 0.894f, 1, 0.5f), visualizer.transform.GetChild(0).GetComponent<UISprite>().color);
        Assert.Equal(("e2", "bi2", "ba2"), (SpriteOf(element.gameObject), SpriteOf(buttonElement.gameObject), buttonElement.GetComponent<ButtonPressScript>().ActiveSprite.name));
        // A full press leaves the arrow on its normal sprite, and holding it with OnPress true
        // shows the pressed one, both under the skin-2 names.
        Press(pad.transform.FindChild("Right").gameObject);
        Assert.Equal("btn_arrow-right_normal_2", SpriteOf(pad, "Right"));
        pad.transform.FindChild("Right").gameObject.SendMessage("OnPress", true);
        Assert.Equal("btn_arrow-right_pressed_2", SpriteOf(pad, "Right"));

        // Skin 3 gives the _3 suffix, and a third press wraps back to skin 1, whose names carry no
        // suffix and whose advanced sprite is a1 again.
        Press(skinButton);
        Engine.Step();
        Assert.Equal(("knob_3", "main-bg_3", "e3"), (SpriteOf(knob), SpriteOf(background), SpriteOf(element.gameObject)));
        Press(skinButton);
        Engine.Step();
        Assert.Equal(("knob", "main-bg", "a1"), (SpriteOf(knob), SpriteOf(background), SpriteOf(advanced)));

        // A skin number outside 1 to 3, set directly on the static field, falls back to the skin-1
        // look after a frame.
        ChangeSkin_ButtonScript.SkinNumber = 4;
        Engine.Step();
        Assert.Equal(("knob", "main-bg", "e1"), (SpriteOf(knob), SpriteOf(background), SpriteOf(element.gameObject)));
    }

    [Fact]
    public void ButtonsShowTheirStateInEachMode()
    {
        GameObject plain = Make("Plain"), toggle = Make("Toggle"), once = Make("Once");
        // The tuple gives each button its longPress and oncePressable flags for Look, so plain has
        // neither, toggle is long-press and once is once-pressable.
        foreach (var (button, longPress, oncePressable) in new[] { (plain, false, false), (toggle, true, false), (once, false, true) })
        {
            Look(button, longPress, oncePressable);
            button.AddComponent<StateOfTheElement>();
        }
        // The watcher is tied to the toggle and swaps between lit and dark as that button turns on
        // and off.
        var watcher = Make("Watcher").AddComponent<UISprite>().gameObject.AddComponent<ChangeSpriteWhenButtonPressing>();
        (watcher.ButtonReaction, watcher.ActiveSprite, watcher.DiactiveSprite) = (toggle, Sprite("lit"), Sprite("dark"));
        Engine.Step();

        // Plain mode follows the finger: OnPress true turns the sprite, buttonPressed and
        // ElementIsActive on, and OnPress false turns them off again.
        plain.SendMessage("OnPress", true);
        Assert.Equal(("on", true, true), (SpriteOf(plain), plain.GetComponent<ButtonPressScript>().buttonPressed, plain.GetComponent<StateOfTheElement>().ElementIsActive));
        plain.SendMessage("OnPress", false);
        Assert.Equal(("off", false, false), (SpriteOf(plain), plain.GetComponent<ButtonPressScript>().buttonPressed, plain.GetComponent<StateOfTheElement>().ElementIsActive));
        // A once-pressable button stays on after a full press and release.
        Press(once);
        Assert.Equal(("on", true), (SpriteOf(once), once.GetComponent<ButtonPressScript>().buttonPressed));

        // A toggle flips on each full press. BUTTON_EVENT is true right after the press and false
        // again once a frame has run, by which time the watcher shows lit.
        Press(toggle);
        Assert.Equal(("on", true, true), (SpriteOf(toggle), toggle.GetComponent<StateOfTheElement>().ElementIsActive, toggle.GetComponent<ButtonPressScript>().BUTTON_EVENT));
        Engine.Step();
        Assert.Equal(("lit", false), (SpriteOf(watcher.gameObject), toggle.GetComponent<ButtonPressScript>().BUTTON_EVENT));
        Press(toggle);
        Engine.Step();
        Assert.Equal(("off", false, "dark"), (SpriteOf(toggle), toggle.GetComponent<StateOfTheElement>().ElementIsActive, SpriteOf(watcher.gameObject)));
        // After ElementIsActive is set directly, RefreshSpriteAccordingState shows the sprite that
        // matches it, here on.
        toggle.GetComponent<StateOfTheElement>().ElementIsActive = true;
        toggle.GetComponent<ButtonPressScript>().RefreshSpriteAccordingState();
        Assert.Equal("on", SpriteOf(toggle));
    }

    [Fact]
    public void PressedButtonsTintSoundAndShow()
    {
        var tint = Sprited<ColorButtonOnPress>("Tint");
        var toggleTint = Sprited<ColorButtonOnPress>("ToggleTint");
        toggleTint.LongPress = true;
        // Both tint buttons go from a white Default to a red Pressed colour. The plain one is red
        // only while held, while the LongPress one toggles between red and white on each full
        // press.
        foreach (var t in new[] { tint, toggleTint }) (t.Default, t.Pressed) = (Color.white, new Color(1, 0, 0));
        var shot = Sprited<Button_Scr>("Shot");
        // The shot button's source starts with the clip named shot, and a_clip is named next;
        // after release the source holds next.
        shot.gameObject.AddComponent<AudioSource>().clip = Clip("shot");
        shot.a_clip = Clip("next");
        var panel = Make("Panel");
        panel.SetActive(false);
        // StartScript is expected to have shown the inactive panel by the first step.
        Make("Starter").AddComponent<StartScript>().panel = panel;
        // PositionButtons on an object named Button7 is expected to end up with positionNumber 7.
        var position = Make("Button7").AddComponent<PositionButtons>();
        Make("Path").AddComponent<UILabel>();
        Make("Fader").AddComponent<AlphaFade>();
        Engine.Step();

        tint.SendMessage("OnPress", true);
        Assert.Equal(new Color(1, 0, 0), tint.GetComponent<UISprite>().color);
        tint.SendMessage("OnPress", false);
        Assert.Equal(Color.white, tint.GetComponent<UISprite>().color);
        Press(toggleTint.gameObject);
        Assert.Equal(new Color(1, 0, 0), toggleTint.GetComponent<UISprite>().color);
        Press(toggleTint.gameObject);
        Assert.Equal(Color.white, toggleTint.GetComponent<UISprite>().color);

        shot.SendMessage("OnPress", true);
        Assert.True(shot.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("btn_shot_pressed", SpriteOf(shot.gameObject));
        shot.SendMessage("OnPress", false);
        Assert.Equal(("btn_shot_normal", "next"), (SpriteOf(shot.gameObject), shot.GetComponent<AudioSource>().clip.name));

        Assert.True(panel.activeSelf);
        Assert.Equal(7, position.positionNumber);
        Engine.Run(0.2f);
        // After 0.2 s more, the Path label's alpha is expected at 1 - 11 * 0.005 = 0.945, to four
        // decimal places.
        Assert.Equal(1 - 11 * 0.005f, GameObject.Find("Path").GetComponent<UILabel>().alpha, 4);
        // A full press plays the shot sound, which is still playing 0.9 s later and has stopped by
        // 1.1 s.
        Press(shot.gameObject);
        Engine.Run(0.9f);
        Assert.True(shot.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.2f);
        Assert.False(shot.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheTemplateBuildsWidgetsFromTheAtlas()
    {
        var template = Make("Template").AddComponent<UserInterfaceTemplate>();
        template._Atlas = Make("Atlas").AddComponent<UIAtlas>();
        // The atlas holds btn at 100 by 40 and thumb at 20 by 30, and the sizes checked below are
        // derived from these.
        template._Atlas.spriteList.Add(new UISpriteData { name = "btn", width = 100, height = 40 });
        template._Atlas.spriteList.Add(new UISpriteData { name = "thumb", width = 20, height = 30 });
        template._Font = new Font { name = "Arial" };
        var root = Make("Root");
        // The root widget has depth 3 and size 300 by 200. Created sprites and labels get depth 4,
        // one above it, while CreateWidget copies 3.
        root.AddComponent<UIWidget>().depth = 3;
        (root.GetComponent<UIWidget>().width, root.GetComponent<UIWidget>().height) = (300, 200);

        // With no size given, a sprite takes its atlas size of 100 by 40, is parented under root
        // and is anchored to it.
        UISprite sprite = template.CreateSprite(root, "Sprite", "btn").GetComponent<UISprite>();
        Assert.Equal(("btn", 100, 40, 4), (sprite.spriteName, sprite.width, sprite.height, sprite.depth));
        Assert.Same(root, sprite.GetComponent<UIAnchor>().container);
        Assert.Same(root.transform, sprite.transform.parent);
        // A sprite name missing from the atlas leaves spriteName null and logs a warning naming
        // the object.
        Assert.Null(template.CreateSprite(root, "Missing", "nothing").GetComponent<UISprite>().spriteName);
        Assert.Contains("MAD UI WARNING: Sprite with name Missing isn't found", log.ToString());
        UISprite sized = template.CreateSprite(root, "Sized", "btn", 50, 20).GetComponent<UISprite>();
        Assert.Equal((50, 20), (sized.width, sized.height));
        // Asking to keep the aspect by both width and height logs a warning and uses the height,
        // so 30 is taken as the height.
        UISprite kept = template.CreateSprite(root, "Kept", "btn", true, true, 30).GetComponent<UISprite>();
        Assert.Equal((UIWidget.AspectRatioSource.BasedOnHeight, 30), (kept.keepAspectRatio, kept.height));
        Assert.Contains("MAD UI WARNING: Check creation params of Kept", log.ToString());
        // Keeping the aspect by width scales the atlas height, so 50 wide gives 50 * 40 / 100 = 20
        // high. By height, thumb at 60 high gives 60 * 20 / 30 = 40 wide.
        UISprite byWidth = template.CreateSprite(root, "ByWidth", "btn", true, false, 50).GetComponent<UISprite>();
        UISprite byHeight = template.CreateSprite(root, "ByHeight", "thumb", false, true, 60).GetComponent<UISprite>();
        Assert.Equal((50, 20, 40, 60), (byWidth.width, byWidth.height, byHeight.width, byHeight.height));

        UIWidget widget = template.CreateWidget(root, "Widget").GetComponent<UIWidget>();
        Assert.Equal((300, 200, 3), (widget.width, widget.height, widget.depth));
        // A label gets the given text, depth 4, font size 100 and its top anchored to root.
        UILabel label = template.CreateLabel(root, "Label", "Hello").GetComponent<UILabel>();
        Assert.Equal(("Hello", 4, 100, root.transform), (label.text, label.depth, label.fontSize, label.topAnchor.target));
        template.AddLabel(widget.gameObject, "Added");
        Assert.Equal(("Added", 4), (widget.GetComponent<UILabel>().text, widget.GetComponent<UILabel>().depth));

        // The slider is built twice, once with a foreground sprite and once with an empty name.
        // Either way a child named Foreground is made, but only the first gets a UISprite.
        foreach (string foreground in new[] { "btn", "" })
        {
            // Width 200 with the aspect kept by width gives a height of 200 * 40 / 100 = 80. The
            // thumb fits that height: 80 * 20 / 30 = 53.3, stored as 53.
            GameObject made = template.CreateSlider(root, "Slider", "btn", "thumb", foreground, true, false, 200, UIProgressBar.FillDirection.LeftToRight, 0.3f);
            UISlider slider = made.GetComponent<UISlider>();
            Assert.Equal((0.3f, 200, 80, "Thumb", "Foreground"), (slider.value, made.GetComponent<UISprite>().width, made.GetComponent<UISprite>().height, slider.thumb.name, slider.foregroundWidget.name));
            Assert.Equal((53, 80), (slider.thumb.GetComponent<UISprite>().width, slider.thumb.GetComponent<UISprite>().height));
            Assert.Equal(foreground == "", slider.foregroundWidget.GetComponent<UISprite>() == null);
            slider.value = 0.6f;
        }
        // Each built slider logs its own value change, so setting 0.6 on both gives two such
        // lines.
        Assert.Equal(2, log.ToString().Split('\n').Count(l => l.StartsWith("Slider's value was changed to 0.6")));

        template.AddPopupList(root, new[] { "Loop 1", "Drum 1" });
        Assert.Equal(new[] { "Loop 1", "Drum 1" }, root.GetComponent<UIPopupList>().items);
        template.SetAnchors(sprite.gameObject, 5, 6, 0.1f, 0.2f);
        Assert.Equal((5f, 6f, 0.1f, 0.2f), (sprite.GetComponent<UIAnchor>().pixelOffset.x, sprite.GetComponent<UIAnchor>().pixelOffset.y, sprite.GetComponent<UIAnchor>().relativeOffset.x, sprite.GetComponent<UIAnchor>().relativeOffset.y));
    }

    [Fact]
    public void TheViewportCameraFitsBetweenItsMarkers()
    {
        // The main camera at orthographicSize 250 shows 500 units on a 500-pixel-high screen. One
        // world unit is therefore one pixel, and with the camera left at the origin, the origin
        // lands at pixel (500, 250).
        Screen.SetResolution(1000, 500, true);
        var main = Make("Main Camera");
        main.tag = "MainCamera";
        main.AddComponent<Camera>().orthographicSize = 250;
        var viewport = Make("Viewport").AddComponent<UIViewport>();
        viewport.gameObject.AddComponent<Camera>();
        (viewport.topLeft = Make("TopLeft").transform).localPosition = new Vector3(-400, 150, 0);
        (viewport.bottomRight = Make("BottomRight").transform).localPosition = new Vector3(100, -150, 0);
        viewport.fullSize = 2;
        Engine.Step();
        // TopLeft maps to pixel (100, 400) and BottomRight to (600, 100). The rect is therefore x
        // 100/1000 = 0.1, y 100/500 = 0.2, width 500/1000 = 0.5 and height 300/500 = 0.6, and the
        // expected size 1.2 is fullSize 2 times that 0.6.
        Rect rect = viewport.GetComponent<Camera>().rect;
        Assert.Equal((0.1f, 0.2f, 0.5f, 0.6f), (rect.x, rect.y, rect.width, rect.height));
        Assert.Equal(1.2f, viewport.GetComponent<Camera>().orthographicSize, 5);
    }
}
