// One test a job of ../shared/JOBS.md, each through the player's scene, with the branches that
// the job rests on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests
{
    /// <summary>
    /// The splash is checked on both sides of its two seconds: still present after 1.9 s and gone
    /// after 2.1 s. The stored best of 12 comes back in the best-score text.
    /// </summary>
    [Fact]
    public void LaunchShowsTheSplashForTwoSecondsThenTheStartMenuAndTheBest()
    {
        Game.Launch(best: 12);
        Game.Run(1.9f);
        Assert.NotNull(GameObject.Find("Loading"));
        Game.Run(0.2f);
        Assert.Null(GameObject.Find("Loading"));
        // Once the splash is gone, the start button is enabled, and of the four canvases only the
        // start menu shows.
        Assert.True(GameObject.Find("Menu").GetComponent<MenuScript>().start.enabled);
        Assert.True(Game.Shown("StartMenu"));
        Assert.False(Game.Shown("QuitMenu") || Game.Shown("PausedCanvas") || Game.Shown("CocoCanvas"));
        Assert.Equal("最高纪录:12", Game.Controller.highestText.text);
    }

    [Fact]
    public void PlayHidesTheStartMenuAndPulsesTheArrowsForThreeSeconds()
    {
        Game.Launch();
        Game.Run(2.1f);
        // The arrows exist only after PLAY. The checks that follow Player.Press run with no Run in
        // between, so the press takes effect by itself.
        Assert.Null(GameObject.Find("LeftArrow"));
        Player.Press(ConsoleKey.Enter);
        Assert.False(Game.Shown("StartMenu"));
        Assert.True(GameObject.Find("Hint").GetComponent<Canvas>().enabled);
        var scales = new List<float>();
        // Fifty steps of 0.02 s sample the left arrow's scale over one second. Every sample stays
        // between 1 and 1.2, and the spread exceeds 0.15, so the arrow pulses rather than holds
        // still.
        for (int i = 0; i < 50; i++)
        {
            Game.Run(0.02f);
            scales.Add(GameObject.Find("LeftArrow").transform.localScale.x);
        }
        Assert.All(scales, s => Assert.InRange(s, 1f, 1.2f));
        Assert.True(scales.Max() - scales.Min() > 0.15f);
        // Counting the second above, the arrows remain 2.9 s after PLAY, and by 3.1 s the hint and
        // the arrows are gone.
        Game.Run(1.9f);
        Assert.NotNull(GameObject.Find("RightArrow"));
        Game.Run(0.2f);
        Assert.Null(GameObject.Find("Hint"));
        Assert.Null(GameObject.Find("RightArrow"));
    }

    [Fact]
    public void CoconutsFallInTwoLanesScoreRaiseTheStageAndOnlyRaiseTheBest()
    {
        Game.Play(best: 3);
        // A disabled collider is left out of the engine's overlap checks, so no coconut can hit
        // the monkey and the run lasts until score 9.
        GameObject.Find("Monkey").GetComponent<Collider2D>().enabled = false;
        // No coconut falls in the first 1.9 s of play. The first one appears at x 3 or -3, still
        // near y 10, and the score already reads 1 in both texts. The best stays at 3 because 1 is
        // below it.
        Game.Run(1.9f);
        Assert.Empty(Game.Coconuts);
        Assert.True(Game.Shown("CocoCanvas"));
        Game.RunUntil(() => Game.Coconuts.Length == 1);
        var coconut = Game.Coconuts[0];
        Assert.Equal(3f, Math.Abs(coconut.transform.position.x));
        Assert.InRange(coconut.transform.position.y, 9.9f, 10f);
        Assert.Equal("分数：1", Game.Controller.scoreText.text);
        Assert.Equal("分数:1", Game.Controller.cocoText.text);
        Assert.Equal("最高纪录:3", Game.Controller.highestText.text);
        // The coconut is still in the scene 4.9 s after it was seen and gone 0.2 s later.
        Game.Run(4.9f);
        Assert.Contains(coconut, Engine.Objects);
        Game.Run(0.2f);
        Assert.DoesNotContain(coconut, Engine.Objects);
        // At score 9 the stage text reads 2, and the best, now passed, is both stored and shown as
        // 9.
        Game.RunUntil(() => Game.Controller.score == 9);
        Assert.Equal("关卡:2", Game.Controller.stageText.text);
        Assert.Equal(9, PlayerPrefs.GetInt("highest"));
        Assert.Equal("最高纪录:9", Game.Controller.highestText.text);
    }

    [Fact]
    public void ArrowsAndLongSideDragsMoveTheMonkeyOncePerDragOnlyDuringPlay()
    {
        Game.Launch();
        Game.Run(2.1f);
        Player.Press(ConsoleKey.LeftArrow);
        // Before PLAY the left arrow leaves the monkey at x 2.18. After PLAY, left and right put
        // it at -2.18 or 2.18, with localScale.x -1 or 1, and y stays at -1.4.
        Assert.Equal(2.18f, Game.Monkey.position.x);
        Player.Press(ConsoleKey.Enter);
        Player.Press(ConsoleKey.LeftArrow);
        Assert.Equal((-2.18f, -1.4f, -1f), (Game.Monkey.position.x, Game.Monkey.position.y, Game.Monkey.localScale.x));
        Player.Press(ConsoleKey.RightArrow);
        Assert.Equal((2.18f, 1f), (Game.Monkey.position.x, Game.Monkey.localScale.x));
        // This drag goes 100 px left of its start and then 300 px right of it. The monkey ends on
        // the left, so only one sideways move counts per drag.
        Game.Drag((500, 500), (400, 500), (700, 500));
        Assert.Equal((-2.18f, -1f), (Game.Monkey.position.x, Game.Monkey.localScale.x));
        // A 40 px sideways drag and a 100 px upward drag both leave the monkey where it is; the
        // upward one logs up.
        Game.Drag((500, 500), (540, 500));
        Assert.Equal(-2.18f, Game.Monkey.position.x);
        Game.Drag((500, 500), (500, 600));
        Assert.Equal(-2.18f, Game.Monkey.position.x);
        Assert.Contains("up", Game.Log.ToString());
        Player.Press(ConsoleKey.P);
        Player.Press(ConsoleKey.RightArrow);
        Assert.Equal(-2.18f, Game.Monkey.position.x);
    }

    [Fact]
    public void ACoconutInTheMonkeysLaneEndsTheRunAndOneInTheOtherLaneDoesNot()
    {
        Game.Play();
        Game.RunUntil(() => Game.Coconuts.Length > 0);
        // Moving to the lane the first coconut is not in lets it fall past y -4 without ending the
        // run.
        Player.Press(Game.Coconuts[0].transform.position.x < 0 ? ConsoleKey.RightArrow : ConsoleKey.LeftArrow);
        Game.RunUntil(() => Game.Coconuts[0].transform.position.y < -4);
        Assert.False(Game.Shown("QuitMenu"));

        Game.HitByCoconut();
        // After the hit, one Effect clone is parented to the monkey at its x and an ad is shown.
        // The coconut canvas hides, controller.climb and the marm animator stop, and the monkey's
        // body is no longer kinematic, so the engine's gravity takes it.
        var monkey = GameObject.Find("Monkey");
        var controller = monkey.GetComponent<Monkeycontroller>();
        var effect = Engine.Objects.Single(o => o.name == "Effect(Clone)");
        Assert.Same(monkey.transform, effect.transform.parent);
        Assert.Equal(monkey.transform.position.x, effect.transform.position.x);
        Assert.Contains("[ad stand-in]", Game.Log.ToString());
        Assert.False(Game.Shown("CocoCanvas"));
        Assert.False(controller.climb.enabled || GameObject.Find("marm").GetComponent<Animator>().enabled);
        Assert.True(controller.end.enabled);
        Assert.False(monkey.GetComponent<Rigidbody2D>().isKinematic);
        var score = Game.Controller.score;
        var x = monkey.transform.position.x;
        // From rest, a gravity of 9.81 carries the monkey roughly 5 units down in 1.02 s, well
        // below its -1.4 lane. After that, an arrow press and two more seconds change neither the
        // score nor the monkey's x.
        Game.Run(1.02f);
        Assert.DoesNotContain(effect, Engine.Objects);
        Assert.True(monkey.transform.position.y < -1.4f);
        Player.Press(x < 0 ? ConsoleKey.RightArrow : ConsoleKey.LeftArrow);
        Game.Run(2);
        Assert.Equal(score, Game.Controller.score);
        Assert.Equal(x, monkey.transform.position.x);
    }

    [Fact]
    public void PauseFreezesTheGameAndResumeGoesOn()
    {
        Game.Launch();
        // When the game is paused one second into the splash, the splash outlives three more
        // seconds. After resuming it leaves within 1.1 s, since 1 + 1.1 scaled seconds passes two.
        Game.Run(1);
        Player.Press(ConsoleKey.P);
        Game.Run(3);
        Assert.NotNull(GameObject.Find("Loading"));
        Player.Press(ConsoleKey.R);
        Game.Run(1.1f);
        Assert.Null(GameObject.Find("Loading"));

        Player.Press(ConsoleKey.Enter);
        Game.RunUntil(() => Game.Coconuts.Length > 0);
        Player.Press(ConsoleKey.P);
        Assert.True(Game.Shown("PausedCanvas"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameObject.Find("Monkey").GetComponent<AudioSource>().enabled);
        // While the game is paused, the coconut and the sky stay put, and no second coconut spawns
        // in three seconds. Resuming sets timeScale back to 1, and the coconut has moved down.
        var y = Game.Coconuts[0].transform.position.y;
        var sky = GameObject.Find("Sky").transform.position.y;
        Game.Run(3);
        Assert.Single(Game.Coconuts);
        Assert.Equal((y, sky), (Game.Coconuts[0].transform.position.y, GameObject.Find("Sky").transform.position.y));
        Player.Press(ConsoleKey.R);
        Assert.False(Game.Shown("PausedCanvas"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Game.Coconuts[0].transform.position.y < y);
    }

    [Fact]
    public void RestartReloadsTheSceneWithoutTheSplashAndKeepsTheBest()
    {
        Game.Play();
        Game.HitByCoconut();
        // The first coconut already counts as a point, so the best is above 0 by the time it
        // lands.
        var best = PlayerPrefs.GetInt("highest");
        Assert.True(best > 0);
        var monkey = GameObject.Find("Monkey");
        // N reloads the scene: a new Monkey object, no splash, a restart value of 0, a score of 0
        // and the best kept, since PlayerPrefs live across loads.
        Player.Press(ConsoleKey.N);
        Assert.NotSame(monkey, GameObject.Find("Monkey"));
        Assert.Null(GameObject.Find("Loading"));
        Assert.Equal(0, PlayerPrefs.GetInt("restart"));
        Assert.True(Game.Shown("StartMenu") && !Game.Shown("QuitMenu"));
        Assert.Equal(0, Game.Controller.score);
        Assert.Equal("最高纪录:" + best, Game.Controller.highestText.text);
        // Only the launch right after a restart skips the splash.
        SceneManager.LoadScene(Player.Scene);
        Game.Run(1);
        Assert.NotNull(GameObject.Find("Loading"));
    }

    [Fact]
    public void ExitQuitsAndSoDoesEscapeTwiceWithinTwoSeconds()
    {
        Game.Launch();
        // Each Launch clears hasQuit. Escapes 3 s apart never quit; the fourth Escape, 1 s after
        // the third, does.
        Player.Press(ConsoleKey.Q);
        Assert.True(Application.hasQuit);

        Game.Launch();
        Player.Press(ConsoleKey.Escape);
        Game.Run(3);
        Player.Press(ConsoleKey.Escape);
        Assert.False(Application.hasQuit);
        Game.Run(3);
        Player.Press(ConsoleKey.Escape);
        Game.Run(1);
        Player.Press(ConsoleKey.Escape);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void ShareOffersTheLiveScoreAndAScreenshotOnWeChatAndPrintsTheAnswer()
    {
        Game.Play();
        Game.RunUntil(() => Game.Controller.score == 1);
        // Sharing at score 1 logs the JSON handed to the share SDK: text starting with the score,
        // the screenshot path under persistentDataPath and type Image, offered on WeChatMoments
        // and then WeChat. The Success answer prints the user info result.
        Player.Press(ConsoleKey.S);
        var log = Game.Log.ToString();
        var path = Application.persistentDataPath + "/Shot4Share.png";
        Assert.Contains("share\n", log);
        Assert.Contains("\"text\":\"1分！", log);
        Assert.Contains("\\n游戏下载地址：http://a.app.qq.com/o/simple.jsp?pkgname=com.DALTEREL.MonkeyAndCoconut", log);
        Assert.Contains("\"imagePath\":\"" + path + "\"", log);
        Assert.Contains("\"type\":\"Image\"", log);
        Assert.Contains("} offered on WeChatMoments, WeChat\nget user info result :\n{\"", log);
        Assert.True(File.Exists(path));

        // The handler is called by hand, once with Fail and an error code and message and once
        // with Cancel and null data, to check the two other messages.
        var ssdk = GameObject.Find("GameController").GetComponent<ShareSDK>();
        ssdk.shareHandler(2, ResponseState.Fail, PlatformType.WeChat, new Hashtable { ["error_code"] = 40001, ["error_msg"] = "invalid" });
        ssdk.shareHandler(3, ResponseState.Cancel, PlatformType.WeChat, null);
        Assert.Contains("fail! error code = 40001; error msg = invalid\ncancel !\n", Game.Log.ToString());
    }

    [Fact]
    public void SceneryScrollsWhilePlayingAndTheLeavesDropOnTheQuitMenu()
    {
        Game.Play();
        var monkey = GameObject.Find("Monkey").GetComponent<Collider2D>();
        monkey.enabled = false;
        Transform tree = GameObject.Find("Tree").transform, bird = GameObject.Find("Bird").transform, leaves = GameObject.Find("Leaves").transform;
        bool treeBack = false, birdBack = false;
        // Two hundred steps of 0.02 s make four seconds of play. Whenever the tree moves up, it
        // must have come from between -20.1 and -20 and land at -5. Whenever the bird moves right,
        // it must land at x 5.2 on a whole-number y from -5 to 4.
        for (int i = 0; i < 200; i++)
        {
            Vector3 t = tree.position, b = bird.position;
            Game.Run(0.02f);
            if (tree.position.y > t.y)
            {
                Assert.Equal((-5f, true), (tree.position.y, t.y <= -20f && t.y > -20.1f));
                treeBack = true;
            }
            if (bird.position.x > b.x)
            {
                Assert.Equal((5.2f, Math.Round(bird.position.y)), (bird.position.x, (double)bird.position.y));
                Assert.InRange(bird.position.y, -5f, 4f);
                birdBack = true;
            }
        }
        Assert.True(treeBack && birdBack);
        // After these four seconds the sky is near -5.98 and the leaves are still at 9. One second
        // after the hit, the leaves have dropped to about 7.58.
        Assert.InRange(GameObject.Find("Sky").transform.position.y, -6.03f, -5.93f);
        Assert.Equal(9f, leaves.position.y);

        monkey.enabled = true;
        Game.HitByCoconut();
        Game.Run(1);
        Assert.InRange(leaves.position.y, 7.56f, 7.6f);
    }
}
