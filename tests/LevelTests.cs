/*
 * Drives the whole level through xunit facts, each loading it with Level.Load and then moving on
 * with Play.For for simulated time, Host.Step for single frames, and Play.Tap, Press, Release,
 * Click and Input.mousePosition for input. State is read back through the helpers at the top and
 * through GameObject.Find, which in the stub returns only active objects, so a null result means
 * the object is inactive or destroyed. Private fields are read and written by name through
 * Play.Get and Level.Set. The times passed to Play.For add up from the load, so each assertion
 * depends on the waits before it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Gameplay;
using Gameplay.DataGame;
using UnityEngine;
using Xunit;

/// <summary>The game played through the level that example/Level.cs builds.</summary>
public class LevelTests
{
    /// <summary>
    /// Every helper here is a property or method, so it looks up Human.Instance again on each use
    /// and follows the new human after Retry reloads the level.
    /// </summary>
    static Transform Cluster => Human.Instance.bubbleController.transform;
    static Rigidbody2D Body => Cluster.GetComponent<Rigidbody2D>();
    static BubbleNormal[] Bubbles => Human.Instance.Bubbles.Cast<BubbleNormal>().ToArray();
    /// <summary>
    /// Find returns only active objects, so this throws rather than giving a name while the face is
    /// hidden.
    /// </summary>
    static string Mouth => GameObject.Find("Mouth").GetComponent<SpriteRenderer>().sprite.name;
    /// <summary>
    /// Searched in Level.Obstacles rather than with Find, which would miss an obstacle once it has
    /// gone inactive.
    /// </summary>
    static GameObject Obstacle(string name) => Level.Obstacles.First(o => o.name == name);
    /// <summary>
    /// This is 1.5 units above the cluster's origin, the point where the obstacle tests drop an
    /// obstacle so that it touches the bubbles.
    /// </summary>
    static Vector3 AmongBubbles => Cluster.position + new Vector3(0, 1.5f);

    /// <summary>The intro has spawned the bubbles; the cluster still waits for the first tap.</summary>
    static void Spawned()
    {
        Level.Load();
        Play.For(9.5f);
    }

    /// <summary>
    /// Skip is clicked 0.1 s after the load and the cluster then flies for 2.5 s, so callers start
    /// 2.6 s in with the cluster already moving.
    /// </summary>
    static void Flying()
    {
        Level.Load();
        Play.For(0.1f);
        Play.Click("Skip");
        Play.For(2.5f);
    }

    [Fact]
    public void IntroPlaysItsTimelineWhileTheBodyStaysStill()
    {
        // Load runs inside Output so that the log line of the music starting is captured; at 1.9 s
        // the bubble tutorial is still at y 2.5.
        Assert.Contains("sound: bgm (loop)", Play.Output(() => { Level.Load(); Play.For(1.9f); }));
        var tutorial = GameObject.Find("BubbleTutorial");
        Assert.Equal(2.5f, tutorial.transform.position.y);
        // At 2.4 s the tutorial has begun to rise and fade.
        Play.For(0.5f);
        Assert.True(tutorial.transform.position.y > 2.5f);
        Assert.True(tutorial.GetComponent<SpriteRenderer>().color.a < 1);
        // At 4.1 s the mouth is sad and the box is showing.
        Play.For(1.7f);
        Assert.Equal("mouth_sad", Mouth);
        Assert.NotNull(GameObject.Find("Box"));
        // At 7.1 s the box is no longer found and the human's animator plays idle.
        Play.For(3);
        Assert.Null(GameObject.Find("Box"));
        Assert.Equal("idle", Human.Instance.GetComponent<Animator>().playing);
        // All ten bubbles and their ten spawn sounds come between 7.1 s and 10.1 s, after which
        // the tutorial popup waits, the skip button is gone and the cluster is still kinematic.
        var output = Play.Output(() => Play.For(3));
        Assert.Equal(10, Human.Instance.Bubbles.Count);
        Assert.Equal(10, Regex.Matches(output, "sound: spawn").Count);
        Assert.NotNull(GameObject.Find("TutorialPopup"));
        Assert.Null(GameObject.Find("Skip"));
        Assert.True(Body.isKinematic);
    }

    [Fact]
    public void SkipStartsPlayAtOnceWithoutTheTutorial()
    {
        Level.Load();
        // Skipping at 5 s, in the middle of the intro, removes the box and frees the body within
        // the same call; by 13.1 s the tutorial popup has still not appeared.
        Play.For(5);
        Play.Click("Skip");
        Assert.Null(GameObject.Find("Box"));
        Assert.False(Body.isKinematic);
        Play.For(2.1f);
        Assert.True(Human.Instance.Bubbles.Count >= 10);
        Play.For(6);
        Assert.Null(GameObject.Find("TutorialPopup"));
    }

    [Fact]
    public void FirstTapHidesTheTutorialAndFreesTheCluster()
    {
        Level.Load();
        Play.For(10.1f);
        var y = Cluster.position.y;
        // A gravity scale of -1 turns the gravity term in Rigidbody2D.Step into +9.81 per second
        // upward, so the cluster climbs more than a unit within the next second.
        Play.Tap(new Vector3(540, 300));
        Assert.Null(GameObject.Find("TutorialPopup"));
        Assert.Equal(-1f, Body.gravityScale, 3);
        Play.For(1);
        Assert.True(Cluster.position.y > y + 1);
    }

    [Fact]
    public void DragSteersTheClusterInsideTheScreen()
    {
        Flying();
        var x = Cluster.position.x;
        Play.Press(new Vector3(540, 300));
        // Holding the press while the pointer sits 400 pixels to the right of where it started
        // steers the cluster right over the next half second.
        Input.mousePosition = new Vector3(940, 300);
        Play.For(0.5f);
        Assert.True(Cluster.position.x > x + 0.5f);
        // Pushed right, with at most the bubble's max force (2) against its drag (5).
        Assert.All(Bubbles, b => Assert.InRange(b.GetComponent<Rigidbody2D>().velocity.x, 0.01f, 0.4f));
        Assert.Equal(Cluster.position.x, Human.Instance.transform.position.x, 2);
        // After release the cluster keeps exactly the same x, so steering leaves no horizontal
        // drift.
        Play.Release();
        x = Cluster.position.x;
        Play.For(0.5f);
        Assert.Equal(x, Cluster.position.x);
        Play.Press(new Vector3(540, 300));
        // Dragging 400 pixels left for 3 s must stop the cluster at x = -2.3125 instead of letting
        // it run off the screen.
        Input.mousePosition = new Vector3(140, 300);
        Play.For(3);
        Assert.Equal(-2.3125f, Cluster.position.x, 3);
    }

    [Fact]
    public void TapPopsABubbleButADragDoesNot()
    {
        Spawned();
        // Tapping the screen point of the first bubble pops one bubble, logs the explosion sound,
        // creates an object named Explosion(Clone) through Instantiate's suffix and saddens the
        // face.
        var output = Play.Output(() => Play.Tap(Play.OnScreen(Bubbles[0])));
        Assert.Equal(9, Bubbles.Length);
        Assert.Contains("sound: explosion", output);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Equal("mouth_sad", Mouth);
        // The first-tap test reads -1 with all 10 bubbles; here, with one popped, the value is
        // -0.9.
        Assert.Equal(-0.9f, Body.gravityScale, 3);
        Play.Press(Play.OnScreen(Bubbles[0]));
        // The pointer moves 60 pixels for one frame and comes back before release, so a press that
        // ends where it started still counts as a drag and pops nothing.
        Input.mousePosition += new Vector3(60, 0);
        Host.Step(Play.Frame);
        Input.mousePosition -= new Vector3(60, 0);
        Play.Release();
        Assert.Equal(9, Bubbles.Length);
    }

    [Fact]
    public void StripStartsAnObstacleAndADirtyAssetStopsIt()
    {
        Level.Load();
        Play.For(0.1f);
        var strip = GameObject.Find("ActiveObstacle");
        var fired = 0;
        strip.GetComponent<ActiveObstacle>().eventActive.AddListener(() => fired++);
        var bird = Obstacle("Bird").GetComponent<BirdObstacle>();
        // By 0.2 s after the bird is placed on the strip, the listener has run once and the bird
        // has moved left during the second 0.1 s.
        bird.transform.position = strip.transform.position;
        Play.For(0.1f);
        var x = bird.transform.position.x;
        Play.For(0.1f);
        Assert.Equal(1, fired);
        Assert.True(bird.transform.position.x < x);
        // Damage is zeroed first, so reading 2 afterwards shows that the dirty asset was applied
        // again on the next frame, and the same frame halts the bird.
        Level.Set(bird, ("damage", 0));
        Play.Get<DataObstacle>(bird, "m_dataObstacle").isDirty = true;
        Host.Step(Play.Frame);
        x = bird.transform.position.x;
        Play.For(0.1f);
        Assert.Equal(x, bird.transform.position.x);
        Assert.Equal(2, Play.Get<int>(bird, "damage"));
    }

    [Fact]
    public void BirdPopsUpToItsDamageThenDies()
    {
        Spawned();
        var bird = Obstacle("Bird");
        // Two frames after the moving bird is dropped among the bubbles it has popped two of them
        // (10 to 8), Death is shown instead of Idle and its collider is off.
        bird.GetComponent<BirdObstacle>().SetActiveMove(true);
        bird.transform.position = AmongBubbles;
        Play.For(2 * Play.Frame);
        Assert.Equal(8, Bubbles.Length);
        Assert.NotNull(GameObject.Find("Death"));
        Assert.Null(GameObject.Find("Idle"));
        Assert.False(bird.GetComponent<Collider2D>().enabled);
        var position = bird.transform.position;
        // After that it holds still for 0.5 s and is inactive by 1.1 s.
        Play.For(0.5f);
        Assert.Equal(position, bird.transform.position);
        Play.For(0.6f);
        Assert.False(bird.activeSelf);
    }

    [Fact]
    public void PlanePopsUpToItsDamageThenTurnsBack()
    {
        Spawned();
        var plane = Obstacle("Plane");
        plane.transform.position = AmongBubbles;
        // The plane pops one bubble (10 to 9) and turns its collider off, then travels more than 4
        // units left in 1.3 s and is inactive by 1.6 s.
        Play.For(2 * Play.Frame);
        Assert.Equal(9, Bubbles.Length);
        Assert.False(plane.GetComponent<Collider2D>().enabled);
        var x = plane.transform.position.x;
        Play.For(1.3f);
        Assert.True(plane.transform.position.x < x - 4);
        Play.For(0.3f);
        Assert.False(plane.activeSelf);
    }

    [Fact]
    public void SunBeamGrowsAndPopsTheFirstBubbleItLights()
    {
        Spawned();
        var sun = Obstacle("Sun").transform;
        var line = sun.GetComponent<LineRenderer>();
        // At x = -2.8 and the first bubble's height, the beam lights exactly one bubble within 1
        // s, scaling it above 1, and the beam's end stops short of that bubble's centre.
        var beam = new Vector3(-2.8f, Bubbles[0].transform.position.y);
        sun.position = beam;
        Play.For(1);
        var lit = Assert.Single(Bubbles, b => b.transform.localScale.x > 1);
        Assert.True(line.GetPosition(1).x < lit.transform.position.x);
        var scale = lit.transform.localScale;
        // Lifted to y = 100, the beam meets nothing and ends at x = 2.8, and the lit bubble stops
        // growing.
        sun.position = new Vector3(-2.8f, 100);
        Play.For(1);
        Assert.Equal(scale, lit.transform.localScale);
        Assert.Equal(new Vector3(2.8f, 100), line.GetPosition(1));
        sun.position = beam;
        // Back on the beam, 2.1 more seconds pop the lit bubble, which leaves 9.
        Play.For(2.1f);
        Assert.False(lit.gameObject.activeSelf);
        Assert.Equal(9, Bubbles.Length);
    }

    [Fact]
    public void SunAreaCountsDownWhileABubbleIsInside()
    {
        Spawned();
        var area = Obstacle("SunArea");
        area.transform.position = AmongBubbles;
        Play.For(1);
        var scales = Bubbles.Select(b => b.transform.localScale.x).ToArray();
        Assert.All(scales, s => Assert.True(s > 1));
        area.transform.position = new Vector3(0, 100);
        Play.For(1);
        // Once the area moves away, each bubble keeps exactly the scale it had, so they grow only
        // while inside.
        Assert.Equal(scales, Bubbles.Select(b => b.transform.localScale.x));
    }

    [Fact]
    public void PickupAddsItsBubblesToWhoeverTouchesIt()
    {
        Spawned();
        var pickup = Obstacle("BubbleAdd");
        pickup.transform.position = AmongBubbles;
        Play.For(0.8f);
        // Ten spawned bubbles plus three from the pickup make 13, and the pickup goes inactive.
        Assert.Equal(13, Bubbles.Length);
        Assert.False(pickup.activeSelf);

        Level.Load();
        Play.For(0.1f);
        // After the reload, 0.1 s is before the intro has spawned any bubbles, so the human alone
        // takes the pickup and ends with its 3.
        Obstacle("BubbleAdd").transform.position = Human.Instance.transform.position;
        Play.For(0.8f);
        Assert.Equal(3, Bubbles.Length);
    }

    [Fact]
    public void ThemeHidesItsObjectsAndFadesTheSky()
    {
        Spawned();
        Obstacle("Theme").transform.position = AmongBubbles;
        Play.For(0.6f);
        // Clouds is inactive or destroyed, and within 0.6 s the sky has reached red 0.98 and blue
        // 0.35.
        Assert.Null(GameObject.Find("Clouds"));
        Assert.Equal(0.98f, Camera.main.backgroundColor.r, 3);
        Assert.Equal(0.35f, Camera.main.backgroundColor.b, 3);
    }

    [Fact]
    public void WinStopsPhysicsAndGrowsTheWinPopup()
    {
        Flying();
        Obstacle("Win").transform.position = AmongBubbles;
        // Two frames after the Win obstacle reaches the bubbles, the first popup is the active
        // WinPopup, physics is in Script mode and the cluster is kinematic.
        Play.For(2 * Play.Frame);
        var popup = Level.Popups[0].GetComponent<WinPopup>();
        var panel = Play.Get<Transform>(popup, "m_panel");
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(SimulationMode2D.Script, Physics2D.simulationMode);
        Assert.True(Body.isKinematic);
        // The panel is caught while it grows, between 0.2 and 0.95 of full scale; 0.6 s later it
        // is at 1 and the cluster has not moved.
        Assert.InRange(panel.localScale.x, 0.2f, 0.95f);
        var y = Cluster.position.y;
        Play.For(0.6f);
        Assert.Equal(1f, panel.localScale.x, 3);
        Assert.Equal(y, Cluster.position.y);
    }

    [Fact]
    public void LastBubbleGoneDropsTheHumanAndRetryReplaysTheIntro()
    {
        Flying();
        foreach (var bubble in Human.Instance.Bubbles.ToArray())
            bubble.Explode();
        // Exploding every bubble gives the cluster a gravity scale of 7, so the human falls more
        // than a unit in 0.7 s while the camera stays put.
        Assert.Equal(7, Body.gravityScale);
        var human = Human.Instance.transform.position.y;
        var camera = Camera.main.transform.position.y;
        Play.For(0.7f);
        Assert.True(Human.Instance.transform.position.y < human - 1);
        Assert.Equal(camera, Camera.main.transform.position.y);
        Assert.Null(GameObject.Find("LosePopup"));
        // The lose popup appears between 0.7 s and 0.9 s after the last bubble pops.
        Play.For(0.2f);
        Assert.NotNull(GameObject.Find("LosePopup"));
        var before = Human.Instance;
        Play.Click("Retry");
        // One frame after Retry, Human.Instance is a new object, and 2.5 s later the intro
        // tutorial is rising again as it does at the start.
        Host.Step(Play.Frame);
        Assert.NotSame(before, Human.Instance);
        Play.For(2.5f);
        Assert.True(GameObject.Find("BubbleTutorial").transform.position.y > 2.5f);
    }

    [Fact]
    public void PopupsStackAndCloseBackToTheOneBeneath()
    {
        Level.Load();
        Play.For(0.1f);
        var ui = UIManager.Instance;
        // A hidden popup goes inactive once its half-second shrink is over.
        bool[] Open()
        {
            Play.For(0.6f);
            return Level.Popups.Select(p => p.activeSelf).ToArray();
        }
        // The asserted arrays take Level.Popups as win, lose and revive in that order: each open
        // hides the popup beneath, each close shows it again, and a close with none open changes
        // nothing.
        ui.OnWin();
        ui.OnLose();
        ui.OnRevive();
        Assert.Equal(new[] { false, false, true }, Open());
        ui.ClosePopup();
        Assert.Equal(new[] { false, true, false }, Open());
        ui.ClosePopup();
        Assert.Equal(new[] { true, false, false }, Open());
        ui.ClosePopup();
        ui.ClosePopup();
        Assert.Equal(new[] { false, false, false }, Open());
    }

    [Fact]
    public void CameraEasesAfterTheHuman()
    {
        Flying();
        var camera = Camera.main.transform.position;
        // After flying, the camera sits at x 0 and z -10 and above y 1, with the human at most one
        // unit above it.
        Assert.True(camera.y > 1);
        Assert.InRange(Human.Instance.transform.position.y - camera.y, 0f, 1f);
        Assert.Equal(new Vector3(0, camera.y, -10), camera);
    }

    [Fact]
    public void FacesFollowTheHumansMood()
    {
        Level.Load();
        Play.For(0.1f);
        var visual = Human.Instance.visualCtr;
        // Adding a bubble gives the mouth a happy sprite within 0.3 s, and ten more OnHappy calls
        // keep that same sprite instead of picking another.
        Human.Instance.AddBubble(1);
        Play.For(0.3f);
        var happy = Mouth;
        Assert.StartsWith("mouth_happy", happy);
        for (var i = 0; i < 10; i++)
        {
            visual.OnHappy();
            Assert.Equal(happy, Mouth);
        }
        // OnSad switches the mouth at once, and it is still sad after 0.9 s of wall-clock time.
        visual.OnSad();
        Assert.Equal("mouth_sad", Mouth);
        Thread.Sleep(900);
        Host.Step(Play.Frame);
        Assert.Equal("mouth_sad", Mouth);
        // Task.Delay's second ends on the wall clock, and a busy machine may bring it back late.
        for (var n = 0; n < 50 && Mouth == "mouth_sad"; n++)
        {
            Thread.Sleep(100);
            Host.Step(Play.Frame);
        }
        Assert.StartsWith("mouth_idle", Mouth);
        // Idle sprites vary, so OnIdle repeats until mouth_idle1 comes up; from there OnHappy and
        // OnSupprise each switch the mouth at once.
        do visual.OnIdle(); while (Mouth != "mouth_idle1");
        visual.OnHappy();
        Assert.StartsWith("mouth_happy", Mouth);
        visual.OnSupprise();
        Assert.Equal("mouth_wow", Mouth);
    }

    [Fact]
    public void EffectsReturnToThePoolAndUnknownNamesOnlyWarn()
    {
        Level.Load();
        Play.For(0.1f);
        GameObject[] Playing() => SoundManager.Instance.transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf && t.GetComponent<AudioSource>().clip?.name == "spawn").Select(t => t.gameObject).ToArray();
        // PlaySFX leaves exactly one active child of SoundManager holding the spawn clip, and
        // within 0.4 s that child is inactive again.
        Assert.Contains("sound: spawn", Play.Output(() => SoundManager.Instance.PlaySFX("spawn")));
        Assert.Single(Playing());
        Play.For(0.4f);
        Assert.Empty(Playing());
        var output = Play.Output(() =>
        {
            SoundManager.Instance.PlaySFX("nope");
            SoundManager.Instance.PlayMusic("nope");
        });
        Assert.Contains("Warning: SFX clip not found: nope", output);
        Assert.Contains("Warning: Music clip not found: nope", output);
        Assert.DoesNotContain("sound:", output);
    }

    [Fact]
    public void DirtyPhysicsAssetTunesTheBubbles()
    {
        Spawned();
        var body = Bubbles[0].GetComponent<Rigidbody2D>();
        var data = Play.Get<DataPhysicObject>(Bubbles[0], "m_dataPhysicObject");
        // Changing the asset alone does nothing, and mass stays 1 after a frame; only once isDirty
        // is set does the next frame copy both mass and gravity scale.
        data.mass = 2;
        data.gravityScale = 0.5f;
        Host.Step(Play.Frame);
        Assert.Equal(1, body.mass);
        data.isDirty = true;
        Host.Step(Play.Frame);
        Assert.Equal(2, body.mass);
        Assert.Equal(0.5f, body.gravityScale);
    }

    [Fact]
    public void ExplodeRandomPopsOneBubbleIfThereIsAny()
    {
        Level.Load();
        Play.For(0.1f);
        // At 0.1 s there are no bubbles, so ExplodeRandom leaves a gravity scale of 0 without
        // failing; at 9.5 s it pops exactly one of ten.
        Human.Instance.bubbleController.ExplodeRandom();
        Assert.Equal(0, Body.gravityScale);
        Play.For(9.4f);
        Human.Instance.bubbleController.ExplodeRandom();
        Assert.Equal(9, Bubbles.Length);
    }
}
