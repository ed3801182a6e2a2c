using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndMenuTests : SceneTest
{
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
        while (Application.loadedLevel != 2 && Time.time < 15)
        {
            Engine.Step();
            if (text.text != (changes.LastOrDefault().text ?? "")) changes.Add((Time.time, text.text));
        }
        Assert.Equal(Enumerable.Range(1, 10).Reverse().Select(n => "Application will be launched in " + n), changes.Select(c => c.text));
        Assert.All(changes.Select((c, i) => c.time - changes[0].time - i), t => Assert.InRange(t, -0.01f, 0.01f));
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void StartScreenWithNoAdsBoughtLoadsLevel2AtOnce()
    {
        PlayerPrefs.SetInt("BuyPackage_2", 1);
        Text text = StartScreen();
        Engine.Step();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("", text.text);
    }
}
