// The host's part for the app's first scene: builds the start screen's object, plays frames in real
// time, prints its text each time it changes, and ends when the code loads the next level.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

Engine.Reset();
var screen = new GameObject("StartScreen");
Text text = screen.AddComponent<Text>();
screen.AddComponent<StartScreen>().textWait = text;

string shown = text.text;
int level = Application.loadedLevel;
while (Application.loadedLevel == level)
{
    Engine.Step();
    Thread.Sleep(20);
    if (text.text != shown) Console.WriteLine(shown = text.text);
}
Console.WriteLine("Level loaded: " + (Application.loadedLevel >= 0 ? Application.loadedLevel.ToString() : Application.loadedLevelName));
