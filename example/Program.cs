// The start: builds the scene as the editor would, plays the mouse from stdin and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public static class Program
{
    public static MeshDrawer Drawer;
    public static TargetVertLine Outline;
    /// <summary>
    /// Objects collected by Add while building; BuildScene hands the whole list to Engine.Load once
    /// all wiring is done.
    /// </summary>
    static List<GameObject> scene;

    /// <summary>
    /// Makes a fresh GameObject holding one T; with inScene false the object stays out of the list,
    /// so the engine never starts or updates it.
    /// </summary>
    static T Add<T>(bool inScene = true) where T : Component, new()
    {
        var gameObject = new GameObject();
        if (inScene)
        {
            scene.Add(gameObject);
        }
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// A template kept out of the scene: Object.Instantiate copies its components into a new scene
    /// object whenever a script spawns it.
    /// </summary>
    static GameObject Prefab<T>() where T : Component, new() => Add<T>(false).gameObject;

    public static void BuildScene()
    {
        scene = new();
        var camera = Camera.main = Add<Camera>();
        var colors = Add<ColorManager>();
        colors.palettes = new List<ColorPalette>
        {
            new ColorPalette { color1 = new Color(1, 0.8f, 0.3f), color2 = new Color(0, 0, 0.2f), color3 = new Color(1, 0.3f, 0.4f) },
            new ColorPalette { color1 = new Color(0.2f, 0.3f, 0.3f), color2 = new Color(1, 1, 0.8f), color3 = new Color(0.3f, 0.6f, 1) },
        };
        colors.MeshMat = new Material();
        colors.targetHighLight = new Material();
        colors.HandleMat = new Material();
        colors.background = Add<SpriteRenderer>();
        var game = Add<GameManager>();
        game.timerText = colors.TimerText = Add<TextMeshProUGUI>();
        game.scoreText = colors.ScoreText = Add<TextMeshProUGUI>();
        game.gameoverScreen = Add<Transform>().gameObject;
        // Hidden from the start: the engine skips components on inactive objects, and Screen
        // prints the timer line rather than the game-over line.
        game.gameoverScreen.SetActive(false);
        game.FinalScoreText = Add<TextMeshProUGUI>();
        game.HighScoreText = Add<TextMeshProUGUI>();
        game.volume = Add<UnityEngine.Rendering.Volume>();
        // VolumeProfile.TryGet searches this list, so the effect must be added here for the
        // scripts to find it.
        game.volume.profile.components.Add(new ChromaticAberration());
        game.scoreEffect = Prefab<ParticleSystem>();
        game.SFXplayer = Prefab<SoundPlayer>();
        game.SFXglassEffect = new[] { Prefab<SoundPlayer>(), Prefab<SoundPlayer>() };
        Outline = Add<TargetVertLine>();
        Outline.gameObject.AddComponent<LineRenderer>();
        Outline.vertices = new Transform[3];
        Drawer = Add<MeshDrawer>();
        Drawer.gameObject.AddComponent<MeshFilter>();
        Drawer.vertices = new Transform[3];
        var filledEffect = Prefab<ParticleSystem>();
        var clickSound = Prefab<SoundPlayer>();
        // Three pairs: each target gets a trigger collider and a joint and shares one effect and
        // one sound prefab; each handle gets a body and a solid collider, the only kind the
        // engine's mouse pick accepts.
        for (int i = 0; i < 3; i++)
        {
            var target = Add<TargetVert>();
            target.FilledEffect = filledEffect;
            target.clickSoundEffect = clickSound;
            target.gameObject.AddComponent<Collider2D>().isTrigger = true;
            target.gameObject.AddComponent<FixedJoint2D>();
            Outline.vertices[i] = target.transform;
            var handle = Add<Vertex>();
            handle.gameObject.AddComponent<Rigidbody2D>();
            handle.gameObject.AddComponent<Collider2D>();
            // Handles start at (-3,0), (0,-2) and (3,0) for i = 0, 1, 2.
            handle.transform.position = new Vector3(i * 3 - 3, i == 1 ? -2 : 0, 0);
            Drawer.vertices[i] = handle.transform;
        }
        Outline.gameObject.AddComponent<TargetVerPositioner>().mainCam = camera;
        var mouse = Add<MouseInfo>();
        typeof(MouseInfo).GetField("MainCam", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mouse, camera);
        // Last, because Load sends Awake to each object in list order, and every field set above
        // must already be in place by then.
        Engine.Load(scene);
    }

    public static string Play(string line)
    {
        // Two numbers hold the mouse at that pixel for one frame; any other count releases it and
        // runs the first number as seconds at 60 frames a second, at least one: "0.6" gives 36
        // frames, "0" gives 1. An empty line has no first number and throws.
        var numbers = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
        Input.mouseHeld = numbers.Length == 2;
        Input.mousePosition = Input.mouseHeld ? new Vector3(numbers[0], numbers[1], 0) : Input.mousePosition;
        for (int i = 0; i < (Input.mouseHeld ? 1 : Math.Max(1, MathF.Round(numbers[0] * 60))); i++)
        {
            Engine.Frame(1 / 60f);
        }
        return Screen();
    }

    public static string Screen()
    {
        var game = GameManager.Instance;
        return (game.gameoverScreen.activeSelf ? $"game over {game.FinalScoreText.text} {game.HighScoreText.text}" : $"timer {game.timerText.text} score {game.scoreText.text}")
            + " | triangle " + Pixels(Drawer.GetComponent<MeshFilter>().mesh.vertices)
            + " | outline " + Pixels(Outline.GetComponent<LineRenderer>().positions);
    }

    /// <summary>
    /// World to pixel by the camera, rounded: the handle at (-3,0) prints as 665,450.
    /// </summary>
    static string Pixels(Vector3[] points) => string.Join(" ", points.Select(p => Camera.main.WorldToScreenPoint(p)).Select(p => $"{(int)MathF.Round(p.x)},{(int)MathF.Round(p.y)}"));

    public static void Main()
    {
        BuildScene();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Play(line));
        }
    }
}
