/*
 * Tests the in-app shop, the timed prompt that leads to it, interstitial ads, pausing audio during
 * ads, click analytics and tutorials. The constructor counts interstitial impressions in ads, and
 * several tests use that count to tell whether an ad was shown. xUnit creates a new instance for
 * each test, so the count starts at zero. Paid completes purchases by calling ProcessPurchase
 * directly. Real buy clicks first run a connection check, which falls back to the no-internet
 * panel unless a local HTTP listener answers it. The PlayerPrefs keys BuyPackage_n record which
 * packages are owned.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopAndAdsTests : SceneTest
{
    int ads;

    public ShopAndAdsTests() { AMEvents.Ad.Interstitial.Impression += () => ads++; }

    /// <summary>
    /// Paid builds purchase arguments for the product at that index and passes them straight to
    /// ProcessPurchase, the handler a completed store payment would reach.
    /// </summary>
    static void Paid(Shop shop, int package) { shop.ProcessPurchase(new PurchaseEventArgs(Shop.m_Controller.products.all[package])); }

    [Fact]
    public void ShopOpensSellsOnlyWhatIsPaidAndUnlocksIt()
    {
        Shop shop = BuildShop();
        int unlocked = 0;
        Shop.UnlockContent += () => unlocked++;
        Assert.True(Shop.isInitialized);
        Assert.Equal(new[] { "package0", "package1", "package2" }, Shop.m_Controller.products.all.Select(p => p.definition.id));
        shop.ShowShop();
        Assert.Equal(1, shop.shopPanel.GetComponent<UIPanel>().alpha);
        shop.CloseShop();
        Assert.Equal(0, shop.shopPanel.GetComponent<UIPanel>().alpha);
        Assert.Contains("Analytics event: shop_open", log.ToString());
        Assert.Contains("Analytics event: shop_close", log.ToString());

        shop.inapp[0].but.SendMessage("OnClick");
        // With no reachable check page, a buy click opens the no-internet panel, buys nothing and
        // counts one ad.
        RunUntil(() => shop.noInternetPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("BuyPackage_0"));
        shop.CloseNoInternet();
        Assert.False(shop.noInternetPanel.activeSelf);
        Assert.Equal(1, ads);

        // The connection check asks a page served on this machine, so a buy reaches the store.
        var free = new TcpListener(IPAddress.Loopback, 0);
        // Binding to port 0 makes the system pick a free port. The TcpListener is stopped right
        // away so the HttpListener can take that port.
        free.Start();
        var page = new HttpListener();
        page.Prefixes.Add($"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/");
        free.Stop();
        page.Start();
        // Every request is answered with an empty response, so the connection check succeeds.
        Task.Run(async () => { while (true) (await page.GetContextAsync()).Response.Close(); });
        shop.checkConnectionPage = page.Prefixes.First() + "check_connection.html";
        for (int buy = 1; buy <= 2; buy++)
        {
            shop.inapp[0].but.SendMessage("OnClick");
            // With the check passing, each click shows an ad and reaches the store. The store logs
            // one failed purchase per attempt and grants nothing.
            RunUntil(() => ads == buy + 1);
            Assert.Equal(buy, log.ToString().Split('\n').Count(l => l.StartsWith("Purchase failed: package0")));
        }
        page.Stop();
        Assert.False(shop.noInternetPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("BuyPackage_0"));
        Assert.True(shop.lockedItem[0].activeSelf);

        // A completed purchase of package 0 hides its buy button, shows the item's fourth child,
        // unlocks item 0 while item 1 stays locked, and fires UnlockContent once. Banners stay on.
        Paid(shop, 0);
        Assert.Equal(1, PlayerPrefs.GetInt("BuyPackage_0"));
        Assert.False(shop.inapp[0].but.activeSelf);
        Assert.True(shop.inapp[0].but.transform.parent.GetChild(3).gameObject.activeSelf);
        Assert.False(shop.lockedItem[0].activeSelf);
        Assert.True(shop.lockedItem[1].activeSelf);
        Assert.Contains("Analytics event: BuyPackage_0", log.ToString());
        Assert.Equal(1, unlocked);
        Assert.False(AMEvents.Ad.Banner.IsAdDisabled());

        Paid(shop, 1);
        // Owning packages 0 and 1 also grants package 2, hides every buy button and turns banner
        // ads off.
        Assert.Equal(1, PlayerPrefs.GetInt("BuyPackage_2"));
        Assert.All(shop.inapp, p => Assert.False(p.but.activeSelf));
        Assert.True(AMEvents.Ad.Banner.IsAdDisabled());

        shop.RestorePurchase();
        Assert.Contains("Transactions restored.", log.ToString());
        Application.LoadLevel(2);
        Engine.Step();
        // A shop built with ClearKey set resets BuyPackage_0 to 0.
        BuildShop(3, s => s.ClearKey = true);
        Assert.Equal(0, PlayerPrefs.GetInt("BuyPackage_0"));
    }

    [Fact]
    public void WithTheExtraNoAdsPackageAllAdsNeedAllThree()
    {
        // With four products and isDopNoAds set, packages 0 and 1 no longer grant package 2.
        // Package 3 is needed as well before ads turn off.
        Shop shop = BuildShop(4, s => s.isDopNoAds = true);
        Paid(shop, 0);
        Paid(shop, 1);
        Assert.Equal(0, PlayerPrefs.GetInt("BuyPackage_2"));
        Assert.False(AMEvents.Ad.Banner.IsAdDisabled());
        Paid(shop, 3);
        Assert.Equal(1, PlayerPrefs.GetInt("BuyPackage_2"));
        Assert.True(AMEvents.Ad.Banner.IsAdDisabled());
        Assert.False(shop.inapp[3].but.activeSelf);
    }

    TimeForShowAlert Prompt()
    {
        var shop = BuildShop();
        var panel = Make("Alert");
        // The panel stays inactive while its components and references are attached. Activating it
        // and stepping then runs the alert's start code with everything in place. DeltaTime of 5
        // sets the minimum gap between prompts.
        panel.SetActive(false);
        panel.AddComponent<UIPanel>();
        var window = Make("Window", panel);
        window.AddComponent<UITexture>();
        foreach (var button in new[] { Make("Cross", window), Make("Background", panel) }) { button.AddComponent<UIButton>(); button.AddComponent<BoxCollider>(); }
        Make("Icon", Make("IconFrame", window)).AddComponent<UITexture>();
        Make("Description", window).AddComponent<UILabel>();
        var buttons = Make("Buttons", window);
        foreach (var button in new[] { Make("GetPro", buttons), Make("Buy", buttons) }) { button.AddComponent<UIButton>(); button.AddComponent<BoxCollider>(); }
        var alert = panel.AddComponent<TimeForShowAlert>();
        alert.PanelShop = shop.gameObject;
        alert.FadeIsLoading = Make("Loading");
        alert.LinkPaidVersion = "https://example.com/pro";
        alert.DeltaTime = 5;
        panel.SetActive(true);
        Engine.Step();
        return alert;
    }

    static GameObject Find(string name) { return GameObject.Find(name); }

    [Fact]
    public void ThePromptComesOnceAnIntervalTypesAPhraseAndLeadsToTheShop()
    {
        Prompt();
        Application.LoadLevel("Menu");
        Engine.Step();
        // After a level load, EventCallAlert is null, so the callback from the destroyed prompt is
        // not kept.
        Assert.Null(TimeForShowAlert.EventCallAlert);
        TimeForShowAlert alert = Prompt();
        UIPanel panel = alert.GetComponent<UIPanel>();
        // The first call shows an ad rather than the prompt. A second call 1 s later, inside the 5
        // s gap, shows neither.
        TimeForShowAlert.EventCallAlert();
        Assert.Equal(1, ads);
        Assert.Equal(0, panel.alpha);
        Engine.Run(1);
        TimeForShowAlert.EventCallAlert();
        Engine.Run(1);
        Assert.Equal((1, 0f), (ads, panel.alpha));

        // Once the gap has passed and focus returns, the prompt fades in over about 4 s with its
        // close button enabled.
        Engine.Run(3.1f);
        alert.SendMessage("OnApplicationFocus", true);
        Engine.Run(4.2f);
        Assert.True(panel.alpha >= 1);
        Assert.True(Find("Cross").GetComponent<BoxCollider>().enabled);
        Assert.Equal("blank", Find("Icon").GetComponent<UITexture>().mainTexture.name);
        string typed = Find("Description").GetComponent<UILabel>().text;
        Engine.Run(0.5f);
        string more = Find("Description").GetComponent<UILabel>().text;
        // The description is typed a few characters at a time, 9 to 11 characters per 0.5 s. The
        // text shown is always a prefix of one of the ArrayDescription phrases.
        Assert.InRange(more.Length - typed.Length, 9, 11);
        Assert.Contains(alert.ArrayDescription, p => p.StartsWith(more));

        // Closing with the cross shows an ad, fades the panel out and disables the cross's
        // collider. An icon cleared after that stays cleared.
        Find("Cross").SendMessage("OnClick");
        Assert.Equal(2, ads);
        Engine.Run(4.2f);
        Assert.True(panel.alpha <= 0);
        Assert.False(Find("Cross").GetComponent<BoxCollider>().enabled);
        Find("Icon").GetComponent<UITexture>().mainTexture = null;
        Engine.Run(0.2f);
        Assert.Null(Find("Icon").GetComponent<UITexture>().mainTexture);

        Engine.Run(5);
        TimeForShowAlert.EventCallAlert();
        Engine.Run(4.2f);
        // Buy shows the loading cover and opens the shop panel. With no check page set, the
        // no-internet panel appears. GetPro opens the pro link.
        Find("Buy").SendMessage("OnClick");
        Assert.True(alert.FadeIsLoading.activeSelf);
        RunUntil(() => Find("NoInternet") != null);
        Assert.Equal(1, Find("ShopPanel").GetComponent<UIPanel>().alpha);
        Find("GetPro").SendMessage("OnClick");
        Assert.Contains("OpenURL: https://example.com/pro", log.ToString());
    }

    [Fact]
    public void NoPromptOrAdOnceAdsAreOffAndNoAdWhileRecording()
    {
        TimeForShowAlert alert = Prompt();
        // While either recording flag is set, ADS_Show shows no ad.
        RecordButton.stateRec = true;
        TimeForShowAlert.ADS_Show();
        Assert.Equal(0, ads);
        RecordButton.stateRec = false;
        LAFM_ButtonSample.stateRec = true;
        TimeForShowAlert.ADS_Show();
        Assert.Equal(0, ads);
        // Once banner ads are disabled, the prompt stays hidden even after its gap and a call.
        AMEvents.Ad.Banner.DisableAd();
        Engine.Run(5);
        TimeForShowAlert.EventCallAlert();
        Engine.Run(4.2f);
        Assert.Equal(0, alert.GetComponent<UIPanel>().alpha);
    }

    [Fact]
    public void SoundsAreSilencedWhileAnAdShows()
    {
        var playing = Make("Playing").AddComponent<AudioSource>();
        var muted = Make("Muted").AddComponent<AudioSource>();
        muted.mute = true;
        var pause = Make("Pause").AddComponent<pauseScript>();
        pause.listOfAudio = new System.Collections.Generic.List<AudioSource>();
        pause.listOfMuteAudio = new System.Collections.Generic.List<AudioSource>();
        bool silentDuringAd = false;
        AMEvents.Ad.Interstitial.Impression += () => silentDuringAd = playing.mute;
        // The pause script mutes playing sources during the impression and unmutes them
        // afterwards. A source that was already muted stays muted. The G key also mutes and H
        // unmutes.
        AMEvents.Ad.Interstitial.ShowInterstitial();
        Assert.True(silentDuringAd);
        Assert.False(playing.mute);
        Assert.True(muted.mute);

        Engine.SetKey(KeyCode.G, true);
        Engine.Step();
        Assert.True(playing.mute);
        Engine.SetKey(KeyCode.H, true);
        Engine.Step();
        Assert.False(playing.mute);
        Assert.True(muted.mute);
    }

    [Fact]
    public void ClicksAreReportedByName()
    {
        var first = Make("First").AddComponent<UIButton>();
        var last = Make("Last").AddComponent<UIButton>();
        // The entry before the null one is hooked up and reported. The null entry logs the
        // warning, and the entry after it never reports a click.
        Make("Analytics").AddComponent<AnaliticsManager>().buttons = new[] { new AnaliticalObject { name = "first", button = first }, null, new AnaliticalObject { name = "last", button = last } };
        Engine.Step();
        first.SendMessage("OnClick");
        last.SendMessage("OnClick");
        Assert.Contains("Analytics event: first", log.ToString());
        Assert.DoesNotContain("Analytics event: last", log.ToString());
        Assert.Contains("MAD TEMPLATE WARNING: Analitics Manager couldn't find buttons obj", log.ToString());

        var made = Make("Made");
        UIWidget widget = made.AddComponent<UISprite>();
        (widget.width, widget.height, widget.color) = (120, 30, new Color(0, 0.5f, 0.5f));
        // AddButton sizes a BoxCollider to the widget's 120 by 30. Each click restores the
        // widget's original colour and logs one analytics event named after the object.
        Make("Template").AddComponent<UserInterfaceTemplate>().AddButton(made);
        Assert.Equal(new Vector3(120, 30, 0), made.GetComponent<BoxCollider>().size);
        for (int click = 1; click <= 3; click++)
        {
            widget.color = new Color(0.2f, 0.2f, 0.2f);
            made.SendMessage("OnClick");
            Assert.Equal(new Color(0, 0.5f, 0.5f), widget.color);
            Assert.Equal(click, log.ToString().Split('\n').Count(l => l.StartsWith("Analytics event: Made")));
        }
        Assert.Contains("Made pressed", log.ToString());
    }

    [Fact]
    public void TutorialsShowUntilDismissedAndAgainAfterQuitting()
    {
        var first = Make("Tutor1").AddComponent<UISprite>();
        // A tutorial with num 1 shows until it is dismissed. Later tutorials with the same num
        // stay hidden until the application quits, and after that they show again.
        first.gameObject.AddComponent<tutor>().num = 1;
        Engine.Step();
        Assert.Equal(1, first.alpha);
        first.GetComponent<tutor>().ClickExitTutor();
        Assert.Equal(0, first.alpha);
        var again = Make("Tutor1 again").AddComponent<UISprite>();
        again.gameObject.AddComponent<tutor>().num = 1;
        Engine.Step();
        Assert.Equal(0, again.alpha);
        Application.Quit();
        var afterQuit = Make("Tutor1 after").AddComponent<UISprite>();
        afterQuit.gameObject.AddComponent<tutor>().num = 1;
        Engine.Step();
        Assert.Equal(1, afterQuit.alpha);
    }
}
