// The tests' common ground: each test starts as the start does (fresh engine, data folder and settings, the
// start's scenes) and then types the start's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Data = Directory.CreateTempSubdirectory("game-test-").FullName;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Data);
        foreach (string name in new[] { "GAME_OCULUS_USER", "GAME_REACHABILITY", "GAME_DEVICE_MODEL", "GAME_SCORE_SERVER" })
            Environment.SetEnvironmentVariable(name, null);
        Config.Platform = Config.PLATFORM.OCULUS_GO;
        Config.DoritosUnlock = Config.DORITOSUNLOCK.REGULAR;
        Config.deviceName = Config.Devicenames.HIGHEND;
        Oculus.Platform.Entitlements.entitledForTests = false;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        GvrViewer.Instance.HeadPose.Orientation = Quaternion.identity;
        Console.SetOut(log);
        UnityEngine.Random.InitState(1);
        Scenes.Register();
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        Directory.Delete(Data, true);
    }

    // ---- the start's commands ----
    protected static void Start(string scene = Scenes.Game) => Scenes.Load(scene);
    protected static void Tap() { Engine.Tap(); Engine.Step(); }
    protected static void Key(KeyCode key) { Engine.PressKey(key); Engine.Step(); Engine.Step(); }
    protected static void Wait(float seconds) => Engine.Run(seconds);
    protected static void Aim(float yaw, float pitch) => Scenes.Aim(yaw, pitch);
    protected static void Type(string text) => Scenes.Type(text);
    protected static List<string> Show() => Scenes.Show();

    // ---- what the player sees ----
    /// <summary>Everything Debug.Log printed so far.</summary>
    protected string Log => log.ToString();
    /// <summary>The show line that starts with prefix ("Score: ", "rig: "), or null.</summary>
    protected static string Line(string prefix) => Show().FirstOrDefault(l => l.StartsWith(prefix));
    protected static LevelController Level => LevelController.instance;
    protected static int Score => Level.GetCurrentLevelScore().score;
    protected static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);

    /// <summary>From the start into the first level: the instructions, a tap, the 1.5 s switch.</summary>
    protected static void IntoLevel() { Start(); Wait(2); Tap(); Wait(2); }
    /// <summary>Into the second level (debug key), then along its ride for seconds.</summary>
    protected static void IntoSecondLevel(float seconds = 0) { IntoLevel(); Key(KeyCode.RightArrow); Wait(seconds); }
    /// <summary>The first level's monster, straight ahead: +1500.</summary>
    protected static void ShootTheMonster() { Aim(0, 0); Tap(); }
    /// <summary>The second level with one target shot (250 points), ridden to its end screen.</summary>
    protected static void ToEndScreen() { IntoSecondLevel(1.5f); Aim(-10, -5); Tap(); Wait(25); }
    protected static Vector3 RigAt => Scenes.Rig.transform.position;
}
