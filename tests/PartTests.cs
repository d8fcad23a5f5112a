/*
 * Tests gameplay parts and helper extensions in isolation: most tests load an empty level, build
 * their own objects, then drive frames with Play. Input is faked by setting mouse or touch state
 * and stepping the host.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TMPro;
using ToolBox.Pools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Parts that the level does not hold, on objects of their own.</summary>
public class PartTests
{
    /// <summary>
    /// Registers a setup that does nothing and loads it, so the test creates every object it needs
    /// itself.
    /// </summary>
    static void Empty()
    {
        Host.Register("Empty", () => { });
        Host.Load("Empty");
    }

    /// <summary>
    /// The pointer moves to the end point with no frame in between, so the part sees the press at
    /// from and the release at to. Play.For(2) then runs 120 frames so the move can finish.
    /// </summary>
    static void Swipe(Vector3 from, Vector3 to)
    {
        Play.Press(from);
        Input.mousePosition = to;
        Play.Release();
        Play.For(2);
    }

    [Fact]
    public void SwipeMovesItsTargetSideways()
    {
        Empty();
        var target = new GameObject("Target").transform;
        Level.Set(new GameObject("Swipe").AddComponent<SwipeController>(), ("target", target));
        Host.Step(Play.Frame);
        // A 300 px rightward drag with 50 px of rise should move the target to x = 5. The next
        // drag is mostly vertical and should leave it there.
        Swipe(new Vector3(100, 500), new Vector3(400, 550));
        Assert.Equal(5, target.position.x, 2);
        Swipe(new Vector3(100, 500), new Vector3(150, 900));
        Assert.Equal(5, target.position.x, 2);
        // Touches drive the part too: a 300 px leftward touch swipe should bring the target back
        // to 0. Clearing the touches keeps the ended touch from being read again while time runs.
        Input.touches = new[] { new Touch { position = new Vector2(400, 500), phase = TouchPhase.Began } };
        Host.Step(Play.Frame);
        Input.touches = new[] { new Touch { position = new Vector2(100, 500), phase = TouchPhase.Ended } };
        Host.Step(Play.Frame);
        Input.touches = new Touch[0];
        Play.For(2);
        Assert.Equal(0, target.position.x, 2);
    }

    [Fact]
    public void TestPoolGivesBackWhatItTakesAndClearAllDestroysIt()
    {
        Empty();
        var prefab = new GameObject("Prefab");
        prefab.SetActive(false);
        var script = new GameObject("Test").AddComponent<TestScript>();
        script.go = prefab;
        script.TestPool();
        // Find sees only active objects, so this checks that no clone is left active after
        // TestPool.
        Assert.Null(GameObject.Find("Prefab(Clone)"));
        var pooled = PoolHelper.Reuse(prefab);
        script.ClearAll();
        // Unity's == reports a destroyed object as null, which Assert.Null would not detect.
        Assert.True(pooled == null);
    }

    [Fact]
    public void FadeSetsAlphaOnlyAndTweensAHierarchy()
    {
        Empty();
        Assert.Equal(new Color(1, 0, 0, 0.5f), Color.red.Fade(0.5f));
        var root = new GameObject("Root");
        new GameObject("Child").transform.SetParent(root.transform);
        var renderers = new[] { root.AddComponent<SpriteRenderer>(), root.transform.Cast<Transform>().First().gameObject.AddComponent<SpriteRenderer>() };
        root.FadeAll(0.3f);
        Assert.All(renderers, r => Assert.Equal(0.3f, r.color.a));
        // The test expects no change at 0.15 s, which is inside the 0.2 argument. It expects full
        // alpha by 0.75 s, which is past 0.2 + 0.5.
        root.DOFade(1, 0.5f, 0.2f);
        Play.For(0.15f);
        Assert.All(renderers, r => Assert.Equal(0.3f, r.color.a));
        Play.For(0.6f);
        Assert.All(renderers, r => Assert.Equal(1f, r.color.a));
        var group = root.AddComponent<CanvasGroup>();
        var image = root.AddComponent<Image>();
        var text = root.AddComponent<TextMeshProUGUI>();
        group.Fade(0.2f);
        image.Fade(0.2f);
        text.Fade(0.2f);
        Assert.Equal(new[] { 0.2f, 0.2f, 0.2f }, new[] { group.alpha, image.color.a, text.color.a });
        Assert.Equal(1f, image.color.r);
    }

    [Fact]
    public void HelpersKeepTheirRules()
    {
        var array = new int[3];
        array.Fill(7);
        Assert.Equal(new[] { 7, 7, 7 }, array);
        var grid = new int[2, 2];
        grid.Fill(1);
        Assert.All(grid.Cast<int>(), v => Assert.Equal(1, v));
        var list = Enumerable.Range(0, 10).ToList();
        list.Shuffle();
        Assert.Equal(Enumerable.Range(0, 10), list.OrderBy(v => v));

        // The value 1234.9 becomes 1234, so it is cut rather than rounded.
        Assert.Equal(1234, 1.2349f.Millisecond());
        // The expectations fit n / 2 with halves going to the even neighbour: 2.5 gives 2 and 3.5
        // gives 4.
        Assert.Equal(2, 5.Round(2));
        Assert.Equal(4, 7.Round(2));
        Assert.Equal(26, 0.256f.Percent());
        // The upper end counts as in range. Equal's tolerance lies between 0.01 and 0.02.
        Assert.True(3.InRange(1, 3));
        Assert.False(1.5f.InRange(2f, 3f));
        Assert.True(1f.Equal(1.01f));
        Assert.False(1f.Equal(1.02f));

        var draws = new HashSet<int>();
        var choices = new List<int> { 1, 2, 3 };
        for (var i = 0; i < 200; i++)
        {
            // Across 200 draws, the upper bound 3 must appear, and the list draw must never return
            // the value passed.
            draws.Add(RandomExtensions.Rand(1, 3));
            Assert.NotEqual(2, choices.Rand(2));
        }
        Assert.Equal(new[] { 1, 2, 3 }, draws.OrderBy(v => v));
        var only = new List<int> { 2 };
        // With only the excluded value in the list, the draw must still return within one second.
        Assert.True(Task.Run(() => only.Rand(2)).Wait(1000));

        Assert.Equal("<color=red>x</color>", "x".Color("red"));
        Assert.Equal("<size=12>x</size>", "x".Size(12));
        Assert.Equal("<b><i>x</i></b>", "x".Italic().Bold());
        Assert.Contains(ColorConfig.GetRandomColor(), ColorConfig.Colors);
    }
}
