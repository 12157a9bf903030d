// The player: the host's part of the engine. It registers and loads scene "scenes_cn", runs
// about 50 frames a second until the game quits, turns keys into the scene's input and buttons
// and prints a line whenever what a player would see changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public const string Scene = "scenes_cn";
    /// <summary>
    /// Seconds per frame, matching the 20 ms sleep in Main; the tests step frames of this length
    /// too, so Game.Run(2.1f) rounds to 105 frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// Only these three console keys reach Input, and only for the single frame that Press runs;
    /// every other key acts only through the menu switch.
    /// </summary>
    static readonly Dictionary<ConsoleKey, KeyCode> keys = new Dictionary<ConsoleKey, KeyCode>
    {
        [ConsoleKey.LeftArrow] = KeyCode.LeftArrow,
        [ConsoleKey.RightArrow] = KeyCode.RightArrow,
        [ConsoleKey.Escape] = KeyCode.Escape,
    };
    /// <summary>
    /// The last line that Show printed; it starts null, so the first Show always prints.
    /// </summary>
    static string seen;

    public static void Main()
    {
        Console.WriteLine("Enter play, arrows move, P pause, R resume, N restart, S share, Escape twice or Q exit");
        Load();
        while (!Application.hasQuit)
        {
            // Console.KeyAvailable throws when input is redirected, so redirected runs only
            // advance frames; a key press runs its own frame inside Press, so each pass advances
            // exactly one frame either way.
            if (!Console.IsInputRedirected && Console.KeyAvailable)
            {
                Press(Console.ReadKey(true).Key);
            }
            else
            {
                Engine.Frame(FrameTime);
            }
            Show();
            Thread.Sleep(20);
        }
    }

    public static void Load()
    {
        // Registered before loading so the builder is in Engine.Scenes when the scene is looked up
        // by name.
        Engine.Scenes[Scene] = Build;
        SceneManager.LoadScene(Scene);
    }

    // A key stands in for a button of the scene or goes to Input for one frame.
    public static void Press(ConsoleKey key)
    {
        // Looked up on every press because a reload rebuilds the scene, and Engine.Load marks the
        // old objects destroyed.
        var menu = GameObject.Find("Menu").GetComponent<MenuScript>();
        switch (key)
        {
            case ConsoleKey.Enter: menu.StartLevel(); break;
            // The quit menu covers the PAUSE button; the fallen monkey it would silence is gone.
            case ConsoleKey.P: if (!menu.quitCanvas.enabled) menu.PauseGame(); break;
            case ConsoleKey.R: menu.ResumeGame(); break;
            case ConsoleKey.N: menu.OnClick(Scene); break;
            case ConsoleKey.Q: menu.ExitGame(); break;
            case ConsoleKey.S:
                menu.shareGame();
                GameObject.Find("GameController").GetComponent<ShareDemo>().Capture();
                break;
        }
        // The key is held before the frame and released after it, so the frame's Update calls see
        // it down for exactly that frame.
        var pressed = keys.TryGetValue(key, out var code);
        if (pressed)
        {
            Input.Press(code);
        }
        // Runs for unmapped keys as well, so every key press costs one frame of game time.
        Engine.Frame(FrameTime);
        if (pressed)
        {
            Input.Release(code);
        }
    }

    static void Show()
    {
        var game = GameObject.Find("GameController").GetComponent<GameController>();
        var monkey = GameObject.Find("Monkey");
        // The null-conditional call and == true skip any canvas that is missing. The monkey's side
        // is the sign of its x: the build puts it at 2.18, so it starts as "right".
        var now = "shown: " + string.Join(", ", new[] { "Loading", "StartMenu", "QuitMenu", "PausedCanvas", "CocoCanvas" }.Where(n => GameObject.Find(n)?.GetComponent<Canvas>().enabled == true)) +
            " | " + game.cocoText.text + " " + game.stageText.text + " " + game.highestText.text +
            " | monkey " + (monkey == null ? "gone" : monkey.transform.position.x < 0 ? "left" : "right") +
            " | coconuts at x " + string.Join(" ", Engine.Objects.Where(o => o.tag == "Coconut").Select(o => o.transform.position.x));
        // Only changes are printed; the assignment inside WriteLine updates seen in the same step.
        if (now != seen)
        {
            Console.WriteLine(seen = now);
        }
    }

    // Scene "scenes_cn", built in code with the scripts of src/ and the objects they reach.
    static void Build()
    {
        var menu = new GameObject("Menu").AddComponent<MenuScript>();
        menu.startCanvas = Canvas("StartMenu");
        menu.quitCanvas = Canvas("QuitMenu");
        menu.pausedCanvas = Canvas("PausedCanvas");
        menu.cocoCanvas = Canvas("CocoCanvas");
        menu.load = Canvas("Loading").gameObject;
        menu.start = menu.gameObject.AddComponent<AudioSource>();
        menu.pause = menu.gameObject.AddComponent<AudioSource>();

        // Coconuts are told apart by this tag, both in Show and in the tests.
        var ball = new GameObject("Coconut", false) { tag = "Coconut" };
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Collider2D>();
        var controller = new GameObject("GameController");
        var game = controller.AddComponent<GameController>();
        game.ball = ball;
        // Each Text sits on a canvas's GameObject, so cocoText and stageText share CocoCanvas, and
        // Show reads them whether or not their canvas is shown.
        game.highestText = Text(menu.startCanvas, "最高纪录:0");
        game.scoreText = Text(menu.quitCanvas, "分数：0");
        game.cocoText = Text(menu.cocoCanvas, "分数:0");
        game.stageText = Text(menu.cocoCanvas, "关卡:1");
        game.coco = controller.AddComponent<AudioSource>();
        controller.AddComponent<ShareSDK>();
        controller.AddComponent<ShareDemo>();

        var monkey = Put("Monkey", 2.18f, -1.4f).AddComponent<Monkeycontroller>();
        monkey.effect = new GameObject("Effect", false);
        // PauseGame turns off the Monkey's first AudioSource: the climbing sound.
        monkey.climb = monkey.gameObject.AddComponent<AudioSource>();
        monkey.climb2 = monkey.gameObject.AddComponent<AudioSource>();
        monkey.end = monkey.gameObject.AddComponent<AudioSource>();
        // Kinematic, so Engine.Physics leaves the monkey in place while bodies that are not
        // kinematic, such as the coconut's, fall.
        monkey.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        // Wide enough to meet a coconut in its lane (x 3 against 2.18), not one in the other.
        monkey.gameObject.AddComponent<Collider2D>().size = new Vector3(1, 2, 0);
        new GameObject("marm").AddComponent<Animator>();
        new GameObject("marm (1)").AddComponent<Animator>();

        var hint = new GameObject("Hint");
        var arrows = hint.AddComponent<ArrowScript>();
        arrows.Arrow = hint;
        hint.AddComponent<Canvas>();
        arrows.leftArrow = new GameObject("LeftArrow");
        arrows.rightArrow = new GameObject("RightArrow");
        // Parenting both arrows to the hint means that when Engine.Remove removes the hint it also
        // removes them, since it removes children recursively.
        arrows.leftArrow.transform.parent = arrows.rightArrow.transform.parent = hint.transform;

        new GameObject("Bird").AddComponent<Birdmove>();
        Put("Sky", 0, 5).AddComponent<SkyContoller>();
        Put("Tree", 0, -5).AddComponent<TreeController>();
        Put("Leaves", 0, 9).AddComponent<leavesScript>();
        new GameObject("Exit").AddComponent<DoubleClicEXIT>();
    }

    static Canvas Canvas(string name) => new GameObject(name).AddComponent<Canvas>();

    static Text Text(Canvas canvas, string text)
    {
        var t = canvas.gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Places a new object at (x, y) with z 0; the bodies in Engine.Physics fall along y.
    /// </summary>
    static GameObject Put(string name, float x, float y)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }
}
