/*
 * Tests drive the start screen, menu buttons, back key, store link, screenshot gallery and banner
 * on a freshly reset scene, then check loaded levels, texts, alphas and transforms at set moments.
 * Each test builds only the objects it needs with the SceneTest helpers and advances time with
 * Engine.Step, Engine.Run or RunUntil. Several tests chain scenes: once a level load is asserted,
 * the test builds the objects that level would hold and carries on. Preferences and ad events
 * choose paths such as the no-ads purchase.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndMenuTests : SceneTest
{
    /// <summary>
    /// Wires the Text into StartScreen.textWait and returns it so a test can read the countdown.
    /// </summary>
    Text StartScreen()
    {
        var screen = Make("StartScreen");
        var text = screen.AddComponent<Text>();
        screen.AddComponent<StartScreen>().textWait = text;
        return text;
    }

    [Fact]
    public void StartScreenCountsDownOneASecondThenLoadsLevel2()
    {
        Text text = StartScreen();
        var changes = new List<(float time, string text)>();
        // The 15-second cap on game time ends a stalled countdown, so the asserts below fail
        // instead of the loop hanging.
        while (Application.loadedLevel != 2 && Time.time < 15)
        {
            Engine.Step();
            // On an empty list LastOrDefault gives a default tuple whose text is null, so the ??
            // makes the first comparison against "" and an initially empty text is not recorded.
            if (text.text != (changes.LastOrDefault().text ?? "")) changes.Add((Time.time, text.text));
        }
        // Exactly ten texts are expected in order, "…launched in 10" first and "…launched in 1"
        // last.
        Assert.Equal(Enumerable.Range(1, 10).Reverse().Select(n => "Application will be launched in " + n), changes.Select(c => c.text));
        // Change i must come i seconds after the first, within 0.01 s; for example, the third
        // change (i = 2) is due at first + 2 s.
        Assert.All(changes.Select((c, i) => c.time - changes[0].time - i), t => Assert.InRange(t, -0.01f, 0.01f));
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void StartScreenWithNoAdsBoughtLoadsLevel2AtOnce()
    {
        // Set before the screen wakes, this preference skips the countdown: level 2 loads on the
        // first frame and the text stays empty.
        PlayerPrefs.SetInt("BuyPackage_2", 1);
        Text text = StartScreen();
        Engine.Step();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("", text.text);
    }
}

public class MenuTests : SceneTest
{
    [Fact]
    public void TheAdCrossBuysNoAdsThroughTheShopOfLevel2()
    {
        var screen = Make("StartScreen");
        screen.AddComponent<StartScreen>().textWait = screen.AddComponent<UnityEngine.UI.Text>();
        Engine.Step();
        // The cross is clicked after one frame, long before the countdown ends; it stores
        // StartPurchase and the next frame loads level 2.
        AMEvents.Ad.ClickCross();
        Assert.Equal(1, PlayerPrefs.GetInt("StartPurchase"));
        Engine.Step();
        Assert.Equal(2, Application.loadedLevel);

        // The shop stands in for level 2's scene. RunUntil waits in real time for the no-internet
        // panel; the shop panel is then visible and the open event is logged.
        Shop shop = BuildShop();
        RunUntil(() => shop.noInternetPanel.activeSelf);
        Assert.True(shop.noInternetPanel.activeSelf);
        Assert.Equal(1, shop.shopPanel.GetComponent<UIPanel>().alpha);
        Assert.Contains("Analytics event: shop_open", log.ToString());
    }

    /// <summary>
    /// The fade targets alpha 0 and starts disabled, so only StartShadow starts it.
    /// </summary>
    static GameObject Shadow()
    {
        var shadow = Make("StartShadow");
        shadow.AddComponent<UISprite>();
        var fade = shadow.AddComponent<TweenAlpha>();
        fade.to = 0;
        fade.enabled = false;
        shadow.AddComponent<StartShadow>();
        return shadow;
    }

    [Fact]
    public void MenuButtonsOpenTheStudiosOnceTheShadowIsDark()
    {
        GameObject shadow = Shadow();
        var play = Make("PlayB");
        play.AddComponent<PlayB>();
        // By 1.2 s the shadow has faded fully, before any button is pressed.
        Engine.Run(1.2f);
        Assert.Equal(0, shadow.GetComponent<UISprite>().alpha);
        Press(play);
        // The load comes between 0.9 s and 1.1 s after the press, not at once.
        Engine.Run(0.9f);
        Assert.Equal("", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("Mixer", Application.loadedLevelName);

        Shadow();
        Shop shop = BuildShop();
        var sequencer = Make("Sequencer");
        sequencer.AddComponent<SequensorScene>();
        int ads = 0;
        // Interstitial impressions are counted. Two are expected after the sequencer press.
        AMEvents.Ad.Interstitial.Impression += () => ads++;
        Engine.Run(1.2f);
        Press(sequencer);
        Assert.Equal(2, ads);
        AMEvents.Ad.ClickCross();
        // With a shop in the scene, the cross click here leaves the shop panel hidden at alpha 0.
        Assert.Equal(0, shop.shopPanel.GetComponent<UIPanel>().alpha);
        Engine.Run(1.1f);
        Assert.Equal("Sequensor", Application.loadedLevelName);

        var start = Make("StartButton");
        start.AddComponent<UITexture>();
        start.AddComponent<StartButton>();
        Engine.Step();
        // Only the press-down is sent: it dims the texture to 0.3 at once, and Scene1 loads on the
        // next frame.
        start.SendMessage("OnPress", true);
        Assert.Equal(0.3f, start.GetComponent<UITexture>().alpha);
        Engine.Step();
        Assert.Equal("Scene1", Application.loadedLevelName);
    }

    [Fact]
    public void TheBackKeyQuitsOrGoesBack()
    {
        int quits = 0;
        Application.quitting += () => quits++;
        Make("Back").AddComponent<Back>();
        Make("Input").AddComponent<InputHandlerLight>();
        Make("BackLevel").AddComponent<BackLevel>();
        // With no key held for half a second, nothing quits or loads.
        Engine.Run(0.5f);
        Assert.Equal(0, quits);
        Assert.Equal(0, Application.loadedLevel);
        // Escape held for one frame triggers two quits and loads StartMenu within that same step.
        Engine.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Assert.Equal(2, quits);
        Assert.Equal("StartMenu", Application.loadedLevelName);
        // Escape is still held, so BackPressed loads Menu within 0.04 s.
        Make("BackPressed").AddComponent<BackPressed>();
        Engine.Run(0.04f);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void MoreAppsOpensTheStoreAndItsPanel()
    {
        // The press logs an OpenURL line to the store page.
        Press(Make("Market").AddComponent<GoToMarket>().gameObject);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.djstudio", log.ToString());

        var panel = Make("Panel2");
        panel.AddComponent<UISprite>();
        var grow = panel.AddComponent<TweenScale>();
        grow.to = new Vector3(2, 2, 1);
        grow.enabled = false;
        var corner = Make("MarketButton");
        corner.AddComponent<TweenPosition>().enabled = false;
        corner.AddComponent<CornerButton>();
        Make("Escape").AddComponent<EscapeButton>();
        // One frame lets the components wake before the corner button is pressed.
        Engine.Step();
        Press(corner);
        Engine.Run(1.1f);
        // After 1.1 s the panel has grown to scale 2 and is tinted 0.7 grey; Escape then shrinks
        // it back to 1.
        Assert.Equal(2, panel.transform.localScale.x);
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f, 1), panel.GetComponent<UISprite>().color);
        Press(GameObject.Find("Escape"));
        Engine.Run(1.1f);
        Assert.Equal(1, panel.transform.localScale.x);
    }

    [Fact]
    public void ScreenshotsEnlargeOneAtATime()
    {
        // Index 0 is unused so indices match the names; screens sit at x = −300, 0 and 300.
        var screens = new GameObject[4];
        for (int i = 1; i <= 3; i++)
        {
            screens[i] = Make("Screen" + i);
            screens[i].transform.localPosition = new Vector3(300 * (i - 2), -200, 0);
            screens[i].AddComponent<UITexture>().depth = 9;
            screens[i].AddComponent<TweenPosition>().enabled = false;
            var grow = screens[i].AddComponent<TweenScale>();
            grow.to = new Vector3(3, 3, 1);
            grow.enabled = false;
            screens[i].AddComponent<ScreenshotMove>();
        }
        Engine.Step();
        Press(screens[1]);
        Engine.Run(1.1f);
        // The pressed screen moves to the centre, triples its scale and rises to depth 10, one
        // above the others.
        Assert.Equal((0f, 3f, 10), (screens[1].transform.localPosition.x, screens[1].transform.localScale.x, screens[1].GetComponent<UITexture>().depth));
        Press(screens[3]);
        Engine.Run(1.1f);
        // Pressing another screen returns the first to x −300, scale 1 and depth 9.
        Assert.Equal((-300f, 1f, 9), (screens[1].transform.localPosition.x, screens[1].transform.localScale.x, screens[1].GetComponent<UITexture>().depth));
        Assert.Equal((0f, 3f, 10), (screens[3].transform.localPosition.x, screens[3].transform.localScale.x, screens[3].GetComponent<UITexture>().depth));
        // Pressing the enlarged screen again sends it back to x 300.
        Press(screens[3]);
        Engine.Run(1.1f);
        Assert.Equal((300f, 1f, 9), (screens[3].transform.localPosition.x, screens[3].transform.localScale.x, screens[3].GetComponent<UITexture>().depth));
    }

    [Fact]
    public void TheBannerTakesRoomByTheScreensShape()
    {
        Make("UI Root").AddComponent<UIRoot>().manualHeight = 1000;
        Make("Banner").AddComponent<UIWidget>();
        Screen.SetResolution(540, 960, true);
        // Set before Banner wakes; with manualHeight 1000 a 540×960 screen gives a top offset of
        // 87.
        Banner.hasBanner = true;
        Make("Ads").AddComponent<Banner>();
        Assert.Equal(87, GameObject.Find("Banner").GetComponent<UIWidget>().topAnchor.absolute);
        Screen.SetResolution(960, 540, true);
        // After switching to 960×540, EnableBanner recomputes the offset as 156.
        Banner.EnableBanner();
        Assert.Equal(156, GameObject.Find("Banner").GetComponent<UIWidget>().topAnchor.absolute);
    }
}
