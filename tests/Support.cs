// What every test shares: a fresh scene, fresh statics and preferences, the printed log, and the
// host's ways of building a scene and pressing things.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    GameObject prefabs;
    static readonly (FieldInfo, object)[] launchStatics = typeof(StartScreen).Assembly.GetTypes()
        .Where(t => !t.Name.StartsWith("<") && !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "app-tests-" + Environment.ProcessId));
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // The app's statics as at launch.
        foreach (var (field, value) in launchStatics) field.SetValue(null, value);
        Console.SetOut(log);
    }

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
        if (prefabs == null)
        {
            prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
        }
        return Make(name, prefabs);
    }

    protected static void Press(GameObject go)
    {
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
    }

    protected static string[] ChildNames(GameObject go)
    {
        return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name).ToArray();
    }

    protected static Sprite Sprite(string name) { return new Sprite { name = name }; }

    protected static AudioClip Clip(string name, float seconds = 1, float level = 0.5f)
    {
        AudioClip clip = AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false, false);
        clip.SetData(Enumerable.Repeat(level, clip.samples).ToArray(), 0);
        return clip;
    }
}
