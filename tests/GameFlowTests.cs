// The game's flow from the black box through the levels to the end screen.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameFlowTests : GameTest
{
    [Theory]   // the platform's rig, in the black box, counting up to the saved best
    [InlineData(Config.PLATFORM.OCULUS_GO, "OVRCameraRig", 0, "0 0 0 0 0 0 0 0")]
    [InlineData(Config.PLATFORM.CARDBOARD, "GvrRig", 1500, "0 0 0 0 1 5 0 0")]
    public void StartsInTheBlackBoxCountingUpToTheBest(Config.PLATFORM platform, string rig, int best, string shown)
    {
        Config.Platform = platform;
        if (best > 0) PlayerPrefs.SetInt("bestScore", best);
        Start();
        Engine.Step();
        Assert.Equal("0 0 0 0 0 0 0 0", Find<TextMesh>("BestScore").text);   // counts up from zero
        Wait(5);
        var lines = Show();
        Assert.Equal(rig, Scenes.Rig.name);
        Assert.Single(new[] { "OVRCameraRig", "GvrRig" }, n => GameObject.Find(n) != null);
        Assert.Contains("InstructionsText: SHOOT THE MONSTERS_ TAP TO START_", lines);
        Assert.Contains("BestScore: " + shown, lines);
        Assert.Contains("rig: BLACKBOX at (0.0, 0.0, -100.0), guns holstered, level Level1 score 0", lines);
    }

    [Fact]   // a tap in a screen's first second is ignored
    public void ATapTakesTheRigIntoTheLevelWithGunsDrawn()
    {
        Start();
        Wait(0.5f);
        Tap();
        Wait(1.5f);
        Assert.Equal(LevelController.RigState.BLACKBOX, Level.GetRigState());
        Tap();
        Wait(1.4f);
        Assert.Equal(LevelController.RigState.BLACKBOX, Level.GetRigState());
        Wait(0.6f);
        var lines = Show();
        Assert.Contains("rig: WORLD at (0.0, 0.0, 1.0), guns in hands, level Level1 score 0", lines);
        Assert.Contains("monster at (0.0, 0.0, 12.0)", lines);
        Assert.Equal("state_ play", Find<UnityEngine.UI.Text>("PlayState").text);
    }

    [Fact]
    public void TheCheckpointCountsUpToTheLevelScore()
    {
        IntoLevel();
        ShootTheMonster();
        Wait(16.5f);
        int counting = int.Parse(Line("Counter: ").Substring(9));
        Assert.InRange(counting, 1, 1499);
        Wait(2);
        Assert.Equal("Counter: 1500", Line("Counter: "));
    }

    [Fact]   // 2 m/s, 1 m/s from the slow node at 10 m to 20 m, 2 m/s again
    public void ThePlatformCarriesTheRigSlowerAtTheSlowNode()
    {
        IntoLevel();
        ShootTheMonster();
        float Speed() { float z = RigAt.z; Wait(1); return RigAt.z - z; }
        Assert.Equal(2, Speed(), 1);
        Wait(6);
        Assert.Equal(1, Speed(), 1);
        Wait(8);
        Assert.Equal(2, Speed(), 1);
        Assert.Equal(0, RigAt.x);
    }

    [Fact]
    public void ATapOnTheDeadScreenReplaysTheLevelFromZero()
    {
        IntoLevel();
        ShootTheMonster();
        Wait(1);
        Key(KeyCode.K);
        Wait(5);
        Assert.Equal("DeadScore: 0 0 0 0 1 5 0 0", Line("DeadScore: "));
        Tap();
        Wait(2);
        Assert.Equal("rig: WORLD at (0.0, 0.0, 1.0), guns in hands, level Level1 score 0", Line("rig: "));
    }

    [Fact]   // the first path's end starts the second level, the last one's the end screen
    public void APathsEndStartsTheNextLevelAndAfterTheLastTheEndScreen()
    {
        IntoLevel();
        ShootTheMonster();
        Wait(17);
        Assert.StartsWith("rig: WORLD at (0.0,", Line("rig: "));
        Wait(1.5f);
        Assert.Matches(@"^rig: WORLD at \(100\.0, 0\.0, [0-3]\.\d\), guns in hands, level Level2", Line("rig: "));
        Wait(21.5f);
        Assert.StartsWith("rig: BLACKBOX", Line("rig: "));
        Assert.Equal("ScoreTitle: YOUR SCORE_", Line("ScoreTitle: "));
    }

    [Theory]   // a new best is saved and announced, else the old best counts up
    [InlineData(0, "NewBest: NEW HIGHSCORE_", 250)]
    [InlineData(1500, "Best: 0 0 0 0 1 5 0 0", 1500)]
    public void TheEndScreenCountsUpTheScoreAndTheBest(int savedBest, string bestLine, int bestAfter)
    {
        if (savedBest > 0) PlayerPrefs.SetInt("bestScore", savedBest);
        ToEndScreen();
        var lines = Show();
        Assert.Contains("Score: 0 0 0 0 0 2 5 0", lines);
        Assert.Contains("DoubledScore: 0 0 0 0 0 5 0 0", lines);
        Assert.Contains(bestLine, lines);
        Assert.Single(lines, l => l.StartsWith("NewBest: ") || l.StartsWith("Best: "));
        Assert.Equal(bestAfter, PlayerPrefs.GetInt("bestScore"));
    }

    [Fact]   // key Y enters a random score; the file keeps the ten best, sorted
    public void TheLocalTopTenKeepsTheTenBestSorted()
    {
        Start();
        Wait(2);
        Key(KeyCode.Alpha3);
        for (int i = 0; i < 12; i++) Key(KeyCode.Y);
        // Scores that miss the list print no number; they are below all that got in.
        var placed = Regex.Matches(Log, @"has got place: \d+ in the highscores with a score of: (\d+)").Select(m => int.Parse(m.Groups[1].Value));
        var kept = File.ReadAllLines(Path.Combine(Data, "EltedexVRLocalHighscores.txt")).Select(l => JsonUtility.FromJson<HighscoreEntry>(l).score);
        Assert.Equal(12, placed.Count() + Regex.Matches(Log, "No highscore!").Count);
        Assert.Equal(placed.OrderDescending().Take(10), kept);
    }

    [Theory]   // Escape reloads the game, on Cardboard it leaves to the named scene
    [InlineData(Config.PLATFORM.OCULUS_GO, "rig: BLACKBOX at (0.0, 0.0, -100.0), guns holstered, level Level1 score 0")]
    [InlineData(Config.PLATFORM.CARDBOARD, "ThanksText: THANKS FOR PLAYING_")]
    public void EscapeRestartsOrLeaves(Config.PLATFORM platform, string line)
    {
        Config.Platform = platform;
        IntoLevel();
        Key(KeyCode.Escape);
        Wait(0.1f);
        Assert.Contains(line, Show());
    }

    [Fact]   // on Cardboard the end screen's taps lead to sharing, then portrait, then the thanks
    public void OnCardboardTheEndScreenSharesAndLeaves()
    {
        Config.Platform = Config.PLATFORM.CARDBOARD;
        Start();
        Wait(2);
        Key(KeyCode.Alpha3);
        Wait(5);
        Tap();
        Wait(2);
        Tap();
        Wait(2);
        Assert.Contains("ShareText: TAP TO SHARE YOUR SCORE_", Show());
        Tap();
        Wait(0.1f);
        Assert.Equal(Scenes.EscapeFromGame, SceneManager.GetActiveScene().name);
        Assert.Contains("ThanksText: THANKS FOR PLAYING_", Show());
    }

    [Theory]   // the portrait screen follows the head's roll, and leaves once the screen is portrait
    [InlineData(40, ScreenOrientation.Portrait)]
    [InlineData(10, ScreenOrientation.LandscapeLeft)]
    public void ThePortraitScreenFollowsTheRollAndLeaves(float roll, ScreenOrientation seen)
    {
        GvrViewer.Instance.HeadPose.Orientation = Quaternion.Euler(0, 0, roll);
        SceneManager.LoadScene(Scenes.SwitchToPortrait);   // built, its first frame not yet run
        var recognition = One<OrientationChangeRecognition>();
        Engine.Step();
        Assert.Equal(seen, recognition.orientation);
        Assert.Contains("ThanksText: THANKS FOR PLAYING_", Show());
    }

    [Fact]   // the black box's number keys and K
    public void NumberKeysAndKSwitchTheBlackBoxScreens()
    {
        Start();
        Wait(2);
        Key(KeyCode.Alpha2);
        Wait(2);
        Assert.NotNull(Line("DeadText: "));
        Key(KeyCode.Alpha3);
        Wait(2);
        Assert.NotNull(Line("ScoreTitle: "));
        Assert.Null(Line("DeadText: "));
        Key(KeyCode.Alpha1);
        Wait(3);
        Assert.NotNull(Line("InstructionsText: "));
        Assert.Null(Line("ScoreTitle: "));
        Tap();
        Wait(2);
        Key(KeyCode.K);
        Wait(4);
        Assert.StartsWith("rig: BLACKBOX", Line("rig: "));
        Assert.Equal("DeadText: YOU DIED_", Line("DeadText: "));
    }

    [Fact]   // the level's debug keys
    public void DebugKeysInTheLevel()
    {
        IntoLevel();
        Transform hand = Find<handScript>("HandLeft").transform;
        Key(KeyCode.H);
        Key(KeyCode.H);
        Assert.Contains("guns holstered", Line("rig: "));
        Key(KeyCode.Space);
        Assert.DoesNotContain(Show(), l => l.StartsWith("bullet "));   // holstered guns don't fire
        Key(KeyCode.H);
        Key(KeyCode.Space);
        Assert.Equal(2, Show().Count(l => l.StartsWith("bullet ")));
        float x = RigAt.x;
        Key(KeyCode.D);
        Assert.Equal(x + 0.5f, RigAt.x, 2);
        Key(KeyCode.G);
        Assert.Equal("LeftHandHolder", hand.parent.name);
        Transform burst = One<MonsterBrain>().transform.Find("Burst");
        Key(KeyCode.P);
        Assert.Contains("Monster hit!", Log);
        Wait(0.6f);
        Assert.Equal(1, burst.localScale.x, 2);   // the death effects play
        Key(KeyCode.O);
        Assert.Equal(0, burst.localScale.x);   // and are reset
        Key(KeyCode.RightArrow);
        Assert.Contains("level Level2", Line("rig: "));
        Key(KeyCode.LeftArrow);
        Key(KeyCode.LeftArrow);
        Assert.Contains("level Level2", Line("rig: "));   // wraps around
    }
}
