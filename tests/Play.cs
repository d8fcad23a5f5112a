using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the level as the host does: frames of simulated time, input, clicks.</summary>
static class Play
{
    public const float Frame = 1f / 60;

    public static void For(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds / Frame); i++)
            Host.Step(Frame);
    }

    public static void Tap(Vector3 screen)
    {
        Press(screen);
        Release();
    }

    public static void Press(Vector3 screen)
    {
        Input.mousePosition = screen;
        Input.mouseHeld = true;
        Host.Step(Frame);
    }

    public static void Release()
    {
        Input.mouseHeld = false;
        Host.Step(Frame);
    }

    public static Vector3 OnScreen(Component c) => Camera.main.WorldToScreenPoint(c.transform.position);

    public static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    public static T Get<T>(object target, string field) => (T)Level.Field(target, field).GetValue(target);

    /// <summary>What the action writes to the console: logs and the sounds that play.</summary>
    public static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
