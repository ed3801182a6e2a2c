// What every test shares: a fresh scene, fresh statics and preferences, the printed log, and the
// host's ways of building a scene and pressing things.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so every test runs through this constructor and
/// through Dispose.
/// </summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Collects everything written to Console while a test runs, so tests can assert on logged
    /// lines.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    GameObject prefabs;
    /// <summary>
    /// Records, once when SceneTest is first used, each static field of the app's assembly that is
    /// neither const nor readonly. Types whose names start with "&lt;" and open generic types are
    /// skipped, since fields of an open generic can't be read.
    /// </summary>
    static readonly (FieldInfo, object)[] launchStatics = typeof(StartScreen).Assembly.GetTypes()
        .Where(t => !t.Name.StartsWith("<") && !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected SceneTest()
    {
        // Points persistent data at a temp folder unique to this process.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "app-tests-" + Environment.ProcessId));
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // The app's statics as at launch.
        foreach (var (field, value) in launchStatics) field.SetValue(null, value);
        // Redirection comes last, so only output from the test itself reaches log.
        Console.SetOut(log);
    }

    /// <summary>
    /// Puts back the Console writer saved when the instance was built.
    /// </summary>
    public void Dispose() { Console.SetOut(console); }

    protected static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>An object outside the scene, as a prefab is: under an inactive holder.</summary>
    protected GameObject Prefab(string name)
    {
        // The holder is made once per test on first use and kept inactive, so its children never
        // wake.
        if (prefabs == null)
        {
            prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
        }
        return Make(name, prefabs);
    }

    /// <summary>
    /// Sends press then release, as a full tap.
    /// </summary>
    protected static void Press(GameObject go)
    {
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
    }

    /// <summary>Frames in real time until the condition holds, for what the network answers.</summary>
    protected static void RunUntil(Func<bool> condition, float seconds = 15)
    {
        // Steps frames until the condition holds or the time limit of wall-clock seconds passes,
        // sleeping 10 ms between frames. A timeout returns quietly, so callers assert the
        // condition afterwards.
        for (var clock = System.Diagnostics.Stopwatch.StartNew(); !condition() && clock.Elapsed.TotalSeconds < seconds; Thread.Sleep(10)) Engine.Step();
    }

    /// <summary>"UI Root" with a shop of three packages, set up before it wakes, as a scene loads it.</summary>
    protected static Shop BuildShop(int packages = 3, Action<Shop> setup = null)
    {
        var root = Make("UI Root");
        // Inactive while its fields are filled and setup runs, so the Shop's wake sees the
        // finished layout.
        root.SetActive(false);
        var shop = root.AddComponent<Shop>();
        shop.inapp = new InApp[packages];
        // Always three entries: with fewer packages the rest stay null, and packages past index 2
        // get no locked item.
        shop.lockedItem = new GameObject[3];
        for (int i = 0; i < packages; i++)
        {
            var item = Make("Item" + i, root);
            var buy = Make("Buy" + i, item);
            buy.AddComponent<UIButton>();
            Make("Price", buy).AddComponent<UILabel>();
            Make("Picture", item);
            Make("Title", item);
            Make("Bought", item).SetActive(false);
            shop.inapp[i] = new InApp { but = buy, id = "com.example.package" + i, discription = "package" + i };
            if (i < 3) shop.lockedItem[i] = Make("Locked" + i, root);
        }
        (shop.shopPanel = Make("ShopPanel", root)).AddComponent<UIPanel>().alpha = 0;
        (shop.noInternetPanel = Make("NoInternet", root)).SetActive(false);
        setup?.Invoke(shop);
        root.SetActive(true);
        return shop;
    }

    /// <summary>
    /// Holds the clips of the shared sound bank from the latest Pad call.
    /// </summary>
    protected AudioClip[] clips;

    /// <summary>A mixer channel pad, with its led and arrows, under "Pads" and its sound bank.</summary>
    protected GameObject Pad(string name)
    {
        // Later pads reuse the existing Pads and its SoundBase, so every pad shares one bank of
        // three clips made by the first call.
        var pads = GameObject.Find("Pads") ?? Make("Pads");
        clips = pads.GetComponent<SoundBase>()?.clips ?? (pads.AddComponent<SoundBase>().clips = new[] { Clip("a"), Clip("b"), Clip("c") });
        var pad = Make(name, pads);
        pad.tag = "Chanels";
        Look(pad, true);
        pad.AddComponent<StateOfTheElement>();
        pad.AddComponent<AudioSource>();
        pad.AddComponent<ButtonEngine>();
        Make("led", pad).AddComponent<UISprite>();
        // Code 1 makes the "Right" arrow and code 2 the "Left".
        for (int code = 1; code <= 2; code++)
        {
            var arrow = Make(code == 1 ? "Right" : "Left", pad);
            arrow.AddComponent<UISprite>();
            arrow.AddComponent<ArrowScript>().arrowCode = code;
        }
        return pad;
    }

    /// <summary>A button's look, "on" and "off": plain, a toggle (longPress), or once pressable.</summary>
    protected static ButtonPressScript Look(GameObject go, bool longPress = false, bool once = false)
    {
        // A sprite is added only if missing, since the button look is drawn on it.
        if (go.GetComponent<UISprite>() == null) go.AddComponent<UISprite>();
        var look = go.AddComponent<ButtonPressScript>();
        look.LongPress = longPress;
        look.OncePressable = once;
        look.ActiveSprite = Sprite("on");
        look.DiactiveSprite = Sprite("off");
        return look;
    }

    protected static string SpriteOf(GameObject go, string child = null)
    {
        // With a child name, reads that direct child's sprite instead of the object's own.
        return (child == null ? go : go.transform.FindChild(child).gameObject).GetComponent<UISprite>().spriteName;
    }

    protected static string[] ChildNames(GameObject go)
    {
        return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name).ToArray();
    }

    protected static Sprite Sprite(string name) { return new Sprite { name = name }; }

    protected static AudioClip Clip(string name, float seconds = 1, float level = 0.5f)
    {
        // Mono at 8000 samples a second: the defaults give 8000 samples, each 0.5.
        AudioClip clip = AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false, false);
        clip.SetData(Enumerable.Repeat(level, clip.samples).ToArray(), 0);
        return clip;
    }
}
