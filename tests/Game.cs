// Starts the player's scene "scenes_cn" for a test and runs its frames. The engine's state is
// static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static StringWriter Log;

    public static void Launch(int best = 0)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("highest", best);
        Time.timeScale = 1;
        Application.hasQuit = false;
        Console.SetOut(Log = new StringWriter());
        Player.Load();
    }

    // Launch, wait out the splash and press PLAY.
    public static void Play(int best = 0)
    {
        Launch(best);
        Run(2.1f);
        Player.Press(ConsoleKey.Enter);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Player.FrameTime); i++)
        {
            Engine.Frame(Player.FrameTime);
        }
    }

    // Runs frames until the condition holds, for at most twenty seconds.
    public static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Engine.Frame(Player.FrameTime);
        }
        Assert.True(done());
    }

    public static bool Shown(string canvas) => GameObject.Find(canvas).GetComponent<Canvas>().enabled;
    public static GameObject[] Coconuts => Engine.Objects.Where(o => o.tag == "Coconut").ToArray();
    public static Transform Monkey => GameObject.Find("Monkey").transform;
    public static GameController Controller => GameObject.Find("GameController").GetComponent<GameController>();

    // Puts the monkey in the lane of the next coconut and lets it fall onto it.
    public static void HitByCoconut()
    {
        RunUntil(() => Coconuts.Any(c => c.transform.position.y > 5));
        var x = Coconuts.First(c => c.transform.position.y > 5).transform.position.x;
        Player.Press(x < 0 ? ConsoleKey.LeftArrow : ConsoleKey.RightArrow);
        RunUntil(() => Shown("QuitMenu"));
    }

    // A drag with mouse button 0 through the given points, a frame at each.
    public static void Drag(params (float x, float y)[] points)
    {
        Input.Press(KeyCode.Mouse0);
        foreach (var (x, y) in points)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Engine.Frame(Player.FrameTime);
        }
        Input.Release(KeyCode.Mouse0);
        Engine.Frame(Player.FrameTime);
    }
}
