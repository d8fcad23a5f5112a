// The level as its scene would hold it, built in code: every object, component and serialized field
// that the scripts expect. Sprites and clips are blank placeholders that carry a name.
using System;
using System.Collections.Generic;
using System.Reflection;
using Gameplay;
using Gameplay.DataGame;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Level
{
    public const string Name = "Level";
    static readonly Color Sky = new Color(0.53f, 0.81f, 0.92f), Dusk = new Color(0.98f, 0.6f, 0.35f);

    /// <summary>The popups and obstacles of the level as last built, for the host to show.</summary>
    public static List<GameObject> Popups, Obstacles;

    /// <summary>Registers the level with the scene manager and starts the game on it.</summary>
    public static void Load()
    {
        Host.Register(Name, Build);
        Host.Load(Name);
    }

    /// <summary>Sets serialized fields, private ones too, as the scene's data does.</summary>
    public static T Set<T>(T target, params (string name, object value)[] fields)
    {
        foreach (var (name, value) in fields)
            Field(target, name).SetValue(target, value);
        return target;
    }

    /// <summary>The field of that name, of any visibility, in the target's class or a base class.</summary>
    public static FieldInfo Field(object target, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var type = target.GetType();
        while (type.GetField(name, flags) == null)
            type = type.BaseType;
        return type.GetField(name, flags);
    }

    static void Build()
    {
        Popups = new List<GameObject>();
        Obstacles = new List<GameObject>();

        var cameraObject = Make("Main Camera", null, 0, 0, -10);
        cameraObject.AddComponent<Camera>().backgroundColor = Sky;
        var fader = Set(cameraObject.AddComponent<BackGroundFader>(), ("themeList", new List<Color> { Sky, Dusk }));
        var follow = cameraObject.AddComponent<CameraFollow>();
        var strip = Make("ActiveObstacle", cameraObject.transform, 0, 4.75f, 20);
        strip.AddComponent<ActiveObstacle>().eventActive = new UnityEvent();
        strip.AddComponent<Collider2D>().size = new Vector2(6, 0.5f);

        var sound = Make("SoundManager");
        Set(sound.AddComponent<SoundManager>(),
            ("musicSource", Make("Music", sound.transform).AddComponent<AudioSource>()),
            ("sfxSourceTemplate", Make("Sfx", sound.transform).AddComponent<AudioSource>()),
            ("audioClips", new List<AudioClip> { Clip("bgm", 60), Clip("spawn", 0.3f), Clip("explosion", 0.5f) }));

        Make("PopupManager").AddComponent<PopupManager>();
        var ui = Make("UI").AddComponent<UIManager>();
        ui.winPopup = Popup<WinPopup>("WinPopup");
        ui.losePopup = Popup<LosePopup>("LosePopup");
        Set(ui.losePopup, ("m_button", Make("Retry", ui.losePopup.transform).AddComponent<Button>()));
        ui.revivePopup = Popup<RevivePopup>("RevivePopup");

        var level = Make("LevelController").AddComponent<LevelController>();

        // The Human hangs below the cluster and rises with it; it awakes before the cluster, which
        // reads Human.Instance.
        var cluster = Make("Cluster", null, 0, 1.2f);
        var humanObject = Make("Human", cluster.transform, 0, -1.2f);
        humanObject.AddComponent<Collider2D>().size = new Vector2(0.8f, 1.6f);
        var connectPoint = Make("ConnectPoint", humanObject.transform, 0, 0.8f).transform;
        var reactor = new PlayerReactor { name = "MouseReact" };
        foreach (eEmotion emotion in Enum.GetValues(typeof(eEmotion)))
            reactor.mouseReact[emotion] = new Sprite { name = "mouth_" + emotion };
        var human = humanObject.AddComponent<Human>();
        human.visualCtr = Set(humanObject.AddComponent<PlayerVisual>(),
            ("animator", humanObject.AddComponent<Animator>()),
            ("mouthRender", Make("Mouth", humanObject.transform, 0, 0.3f).AddComponent<SpriteRenderer>()),
            ("mouthReactor", reactor));

        var bubbleController = cluster.AddComponent<BubbleController>();
        var body = cluster.GetComponent<Rigidbody2D>();
        body.gravityScale = 0;
        body.drag = 3;
        // Only the bubbles meet obstacles, not the cluster's own collider.
        cluster.GetComponent<CircleCollider2D>().enabled = false;
        var explosion = Make("Explosion");
        explosion.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "explosion" };
        explosion.SetActive(false);
        Set(bubbleController,
            ("m_bubblePrefab", BubblePrefab()),
            ("m_explosionPrefab", explosion),
            ("m_bubblesParent", Make("BubblesParent", cluster.transform, -0.6f).transform),
            ("m_bubblesOffset", new Vector2(1.2f, 1)),
            ("m_moveableObject", cluster.AddComponent<MoveableObject>()),
            ("m_scaleForceToChild", 1f),
            ("m_dataPhysicObject", new DataPhysicObject { name = "ClusterPhysics", mass = 1 }));
        Set(human, ("connectPoint", connectPoint), ("bubbleCtr", cluster.transform), ("rb", body));
        human.bubbleController = bubbleController;
        Set(level, ("bubbleController", bubbleController));
        follow.player = humanObject.transform;

        var input = Make("InputArea", cameraObject.transform, 0, 0, 15);
        input.AddComponent<Collider2D>().size = new Vector2(6, 10);
        Set(input.AddComponent<InputController>(), ("m_bubbleController", bubbleController), ("m_offsetTab", 0.25f), ("m_scaleOffset", 1f));

        var box = Make("Box", null, 0, -0.5f);
        box.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "box" };
        box.SetActive(false);
        var tutorialBubble = Make("BubbleTutorial", null, 0, 2.5f);
        var tutorialPopup = Make("TutorialPopup");
        tutorialPopup.AddComponent<TutorialAutoDisable>();
        tutorialPopup.SetActive(false);
        var skip = Make("Skip");
        var intro = Make("Intro").AddComponent<IntroController>();
        skip.AddComponent<Button>().onClick.AddListener(intro.AutoPass);
        var eventStart = new UnityEvent();
        eventStart.AddListener(() => skip.SetActive(false));
        Set(intro, ("levelController", level), ("box_Anim", box), ("TutorialPopUp", tutorialPopup), ("EventStart", eventStart),
            ("bubble_Tut", Set(tutorialBubble.AddComponent<BubbleTutorial>(),
                ("m_headPoint", Make("HeadPoint", tutorialBubble.transform, 0, -0.5f).transform),
                ("m_endPoint", connectPoint),
                ("m_spriteRenderer", tutorialBubble.AddComponent<SpriteRenderer>()),
                ("m_lineRenderer", tutorialBubble.AddComponent<LineRenderer>()))));

        // Up the flight path. Still obstacles share one asset with no speed and no damage.
        var still = new DataObstacle { name = "Still" };
        var pickup = Obstacle<BubbleAdd>("BubbleAdd", 0, 9, Vector2.zero, still, 1, 1);
        Set(pickup, ("m_bubbleAmount", 3), ("m_textAmount", Make("Label", pickup.transform).AddComponent<TextMeshProUGUI>()));
        var bird = Obstacle<BirdObstacle>("Bird", 3, 16, new Vector2(-1, 0), new DataObstacle { name = "Bird", m_speed = 3, m_damage = 2 }, 1, 0.6f);
        var birdDeath = Make("Death", bird.transform);
        birdDeath.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "bird_death" };
        birdDeath.SetActive(false);
        var birdIdle = Make("Idle", bird.transform);
        birdIdle.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "bird" };
        Set(bird, ("m_birdIdle", birdIdle), ("m_birdDeath", birdDeath));
        Obstacle<PlaneObstacle>("Plane", -3.5f, 23, new Vector2(1, 0), new DataObstacle { name = "Plane", m_speed = 4, m_damage = 1 }, 1.6f, 0.6f);
        var sun = Make("Sun", null, -2.8f, 29);
        Set(sun.AddComponent<LightSunObstacle>(), ("m_lineRenderer", sun.AddComponent<LineRenderer>()), ("m_targetLight", Make("Light", sun.transform, 5.6f).transform));
        Obstacles.Add(sun);
        var sunArea = Make("SunArea", null, 0, 34);
        sunArea.AddComponent<Collider2D>().size = new Vector2(6, 2);
        sunArea.AddComponent<TriggerObstacle>();
        Obstacles.Add(sunArea);
        var clouds = Make("Clouds", null, 0, 41);
        clouds.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "clouds" };
        var theme = Obstacle<TriggerTheme>("Theme", 0, 39, Vector2.zero, still, 6, 0.5f);
        Set(theme, ("objectDeactives", new List<GameObject> { clouds }));
        theme.eventTheme = new UnityEvent();
        theme.eventTheme.AddListener(() => fader.DoChangeTheme(1));
        Obstacle<WinObject>("Win", 0, 48, Vector2.zero, still, 6, 0.5f);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    static T Popup<T>(string name) where T : PopupBase
    {
        var popup = Make(name);
        popup.SetActive(false);
        Popups.Add(popup);
        return Set(popup.AddComponent<T>(), ("m_panel", Make("Panel", popup.transform).transform));
    }

    /// <summary>The bubble prefab: kept inactive, as an asset outside the scene is.</summary>
    static GameObject BubblePrefab()
    {
        var prefab = Make("Bubble");
        prefab.SetActive(false);
        prefab.layer = LayerMask.NameToLayer("Bubble");
        var bubble = prefab.AddComponent<BubbleNormal>();
        var body = prefab.GetComponent<Rigidbody2D>();
        body.gravityScale = 0;
        body.drag = 5;
        Set(bubble,
            ("m_headPoint", Make("HeadPoint", prefab.transform, 0, -0.5f).transform),
            ("m_lineRenderer", prefab.GetComponent<LineRenderer>()),
            ("m_dataSpriteBubble", new DataSpriteBubble { name = "BubbleSprites", bubbleSprite = { new Sprite { name = "bubble1" }, new Sprite { name = "bubble2" } } }),
            ("m_maxForce", 2f),
            ("m_speedScale", 0.2f),
            ("m_dataPhysicObject", new DataPhysicObject { name = "BubblePhysics", mass = 1 }));
        Set(prefab.AddComponent<RandomColor>(), ("spriteRenderer", prefab.GetComponent<SpriteRenderer>()));
        return prefab;
    }

    static T Obstacle<T>(string name, float x, float y, Vector2 direction, DataObstacle data, float width, float height) where T : AbstractObstacle
    {
        var go = Make(name, null, x, y);
        var obstacle = go.AddComponent<T>();
        go.GetComponent<Collider2D>().size = new Vector2(width, height);
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        Obstacles.Add(go);
        return Set(obstacle, ("m_direction", direction), ("m_dataObstacle", data));
    }
}
