// The host: loads the level and plays it at 60 frames a second, paced to real time, from an input
// script read on standard input; once a second it prints a status line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

const int Fps = 60;
var script = new List<string[]>();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length > 0)
        script.Add(words);
}
script = script.OrderBy(words => Number(words[0])).ToList();

Level.Load();
var clock = Stopwatch.StartNew();
var next = 0;
for (var frame = 1; next < script.Count; frame++)
{
    var time = frame / (double)Fps;
    for (; next < script.Count && Number(script[next][0]) <= time; next++)
    {
        var words = script[next];
        switch (words[1])
        {
            case "down":
            case "move":
            case "up":
                Input.mousePosition = new Vector3(Number(words[2]), Number(words[3]));
                Input.mouseHeld = words[1] != "up";
                break;
            case "click":
                if (GameObject.Find(words[2])?.GetComponent<Button>() is Button { enabled: true } button)
                    button.onClick.Invoke();
                else
                    Console.WriteLine($"No active button named {words[2]}");
                break;
            case "quit":
                return;
        }
    }
    Host.Step(1f / Fps);
    if (frame % Fps == 0)
        Status(time);
    var ahead = time - clock.Elapsed.TotalSeconds;
    if (ahead > 0)
        Thread.Sleep(TimeSpan.FromSeconds(ahead));
}

static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

static void Status(double time)
{
    var human = Human.Instance;
    var cluster = human.bubbleController.transform;
    var pixel = Camera.main.WorldToScreenPoint(cluster.position);
    var mouth = GameObject.Find("Mouth").GetComponent<SpriteRenderer>().sprite;
    var background = Camera.main.backgroundColor;
    Console.WriteLine($"[{time:F0}s] bubbles {human.Bubbles.Count}, gravity {cluster.GetComponent<Rigidbody2D>().gravityScale:F1}, " +
        $"cluster {(Vector2)cluster.position} at pixel ({pixel.x:F0}, {pixel.y:F0}), human {(Vector2)human.transform.position}, " +
        $"mouth {mouth?.name ?? "-"}, animation {human.GetComponent<Animator>().playing ?? "-"}, " +
        $"background ({background.r:F2}, {background.g:F2}, {background.b:F2}), " +
        $"popups [{Names(Level.Popups)}], obstacles [{Names(Level.Obstacles)}]");
}

static string Names(List<GameObject> objects) => string.Join(", ", objects.Where(o => o.activeInHierarchy).Select(o => o.name));
