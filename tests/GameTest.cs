using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts over: engine, tweens, the game's shared state, the player's data (in a folder
/// of the tests' own), seeded Random; then it loads example's scenes and drives them by frames and
/// taps. The console is kept in log. A test fails when a script threw during it.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly string DataPath = Path.Combine(Path.GetTempPath(), "slotgame-tests-" + Environment.ProcessId);

    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        DOTween.Clear();
        Engine.Reset(DataPath);
        PlayerPrefs.DeleteAll();
        SetStatic(typeof(GameUtil), "m_Instance", null);
        SetStatic(typeof(AdColonyAds), "inited", false);
        NetPoint.status = NetworkStatus.NotIdentified;
        FileAdsController.medias = FileAdsController.camp = "none";
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.exceptions);
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    protected static int Coins => GameDataUtil.GetCoin();

    protected static T Find<T>(string name) where T : Component
    {
        return Engine.FindActive<T>(name);
    }

    protected static string Text(string name)
    {
        return Find<Text>(name).text;
    }

    protected static void Tap(string name)
    {
        Assert.True(Engine.Tap(name), "no button " + name);
    }

    protected static void Run(float seconds)
    {
        Engine.RunSeconds(seconds);
    }

    /// <summary>
    /// Runs frames until done, for that much game time at most.
    /// </summary>
    protected static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Engine.RunFrames(1);
        }
        Assert.True(done(), "timed out");
    }

    /// <summary>
    /// Frames with real time between them, until what is handed over in the background is done.
    /// </summary>
    protected static void RunUntilHandedOver(Func<bool> done, int sleep)
    {
        for (int i = 0; i < 120 && !done(); i++)
        {
            Engine.RunFrames(1);
            Thread.Sleep(sleep);
        }
        Assert.True(done(), "timed out");
    }

    /// <summary>
    /// Scene 0, until Firebase's token, handed on in the background, has reached FoobarCounter.
    /// </summary>
    protected static void Boot()
    {
        SceneManager.LoadScene(0);
        Engine.RunFrames(1);
        FoobarCounter counter = UnityEngine.Object.FindObjectOfType<FoobarCounter>();
        RunUntilHandedOver(() => counter.firebaseToken != null, 30);
    }

    /// <summary>
    /// Until NetPoint's request has answered, well inside the start screen's wait; true when it
    /// reached the internet.
    /// </summary>
    protected static bool WaitForNetPoint()
    {
        RunUntilHandedOver(() => NetPoint.status != NetworkStatus.NotIdentified, 100);
        return NetPoint.status == NetworkStatus.Available;
    }

    protected static void Home()
    {
        Boot();
        RunUntil(() => Engine.sceneName == "HomePage", 6);
        Engine.RunFrames(1);
    }

    /// <summary>
    /// Opens slot 1 or 2 from the home page through Loading.
    /// </summary>
    protected static void OpenLevel(int level)
    {
        Home();
        RectTransform slots = Find<RectTransform>("Slots");
        slots.anchoredPosition = new Vector2(level == 2 ? -400 : 0, 0);
        Tap("Play");
        RunUntil(() => Engine.sceneName == "Lv" + level, 2);
        Run(1.5f);
    }

    protected static BaseGame Game => UnityEngine.Object.FindObjectOfType<BaseGame>();

    /// <summary>
    /// Taps Spin, then has the reels stop on rows (top to bottom, a reel a column) in place of the
    /// random stop, and runs until the round is over.
    /// </summary>
    protected static void SpinWith(string rows)
    {
        Tap("ButtonSpin");
        StopOn(rows);
    }

    protected static void StopOn(string rows)
    {
        int[][] cells = rows.Split('|').Select(row => row.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()).ToArray();
        int[] before = Game.cols[4].resultArray;
        RunUntil(() => Game.cols[4].resultArray != before, 10);
        for (int i = 0; i < 5; i++)
        {
            Game.cols[i].StopScroll(i, new LinkedList<int>(cells.Select(row => row[i])));
        }
        Run(3);
    }
}
