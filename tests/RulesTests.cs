// The rules the game rests on, each through the class that keeps it (the online and hazard rules are in OnlineTests and HazardTests).
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RulesTests : GameTest
{
    [Theory]   // MenuScoreText: eight digits, spaced; longer numbers whole; a minus sign spaced like a digit
    [InlineData(1500, "0 0 0 0 1 5 0 0")]
    [InlineData(123456789, "1 2 3 4 5 6 7 8 9")]
    [InlineData(-5, "0 0 0 0 0 0 - 5")]
    public void MenuScoresShowEightSpacedDigits(int score, string shown)
    {
        Start();
        Engine.Step();
        MenuScoreText text = Find<MenuScoreText>("BestScore");
        text.SetScore(score);
        Assert.Equal(shown, text.GetComponent<TextMesh>().text);
    }

    [Fact]   // WriteScore: a new score sorts into the ten, below those it ties; one tied with tenth place stays out
    public void TheTopTenSortsANewScoreInAndLeavesATieOut()
    {
        Start();
        Wait(2);
        Key(KeyCode.Alpha3);
        WriteScore scores = One<WriteScore>();
        string file = Path.Combine(Data, "EltedexVRLocalHighscores.txt");
        int[] Kept() => File.ReadAllLines(file).Select(l => JsonUtility.FromJson<HighscoreEntry>(l).score).ToArray();
        for (int s = 100; s <= 1000; s += 100) scores.ProcessScores(s);
        Assert.Equal(new[] { 1000, 900, 800, 700, 600, 500, 400, 300, 200, 100 }, Kept());
        scores.ProcessScores(100);
        Assert.EndsWith("No highscore!\n", Log);
        Assert.Equal(new[] { 1000, 900, 800, 700, 600, 500, 400, 300, 200, 100 }, Kept());
        scores.ProcessScores(500);
        Assert.Contains("Player: _____ has got place: 7 in the highscores with a score of: 500", Log);
        Assert.Equal(new[] { 1000, 900, 800, 700, 600, 500, 500, 400, 300, 200 }, Kept());
    }

    [Fact]   // PromoCodeProcessor: each code unlocks its flavour with its sprite and comment; no match or no code gets the last comment
    public void CodesMapToFlavoursAndOthersGetTheLastComment()
    {
        string Feedback() => Line("Feedback: ");
        foreach (var flavour in new[] { Config.DORITOSUNLOCK.CHEESE, Config.DORITOSUNLOCK.COOL, Config.DORITOSUNLOCK.PAPRIKA, Config.DORITOSUNLOCK.PEPPER })
        {
            Start(Scenes.Outside);
            Type(flavour.ToString());
            Assert.Equal(flavour, Config.DoritosUnlock);
            Assert.Equal("Feedback: " + flavour + " UNLOCKED_", Feedback());
            Assert.Equal(flavour.ToString(), Find<UnityEngine.UI.Image>("FlavourSprite").sprite.name);
        }
        Start(Scenes.Outside);
        Type("");
        Assert.Equal("Feedback: THIS CODE IS NOT VALID_", Feedback());
        Type("cool");
        Assert.Equal("Feedback: THIS CODE IS NOT VALID_", Feedback());
        Assert.Equal(Config.DORITOSUNLOCK.PEPPER, Config.DoritosUnlock);
    }

    [Theory]   // ObjectPool: the bullet prefab of the unlocked flavour (paprika takes the regular one)
    [InlineData(Config.DORITOSUNLOCK.REGULAR, "Regular")]
    [InlineData(Config.DORITOSUNLOCK.COOL, "Cool")]
    [InlineData(Config.DORITOSUNLOCK.PEPPER, "Pepper")]
    [InlineData(Config.DORITOSUNLOCK.CHEESE, "Cheese")]
    [InlineData(Config.DORITOSUNLOCK.PAPRIKA, "Regular")]
    public void PoolsTakeThePrefabOfTheFlavour(Config.DORITOSUNLOCK flavour, string prefab)
    {
        Config.DoritosUnlock = flavour;
        Start();
        Engine.Step();
        Transform pool = Find<ObjectPool>("OVRCameraRig BulletsRight").transform;
        Assert.Equal(6, pool.childCount);
        Assert.All(Enumerable.Range(0, 6), i => Assert.Equal("NewBullet " + prefab + "(Clone)", pool.GetChild(i).name));
    }

    [Fact]   // ObjectPool: with every pooled object out, it grows
    public void APoolGrowsWhenAllItsObjectsAreOut()
    {
        Start();
        Engine.Step();
        ObjectPool pool = Find<ObjectPool>("OVRCameraRig BulletsLeft");
        var taken = Enumerable.Range(0, 6).Select(i => { GameObject b = pool.GetPooledObject(); b.SetActive(true); return b; }).ToList();
        Assert.Equal(6, taken.Distinct().Count());
        Assert.All(taken, b => Assert.Equal(pool.transform, b.transform.parent));
        GameObject grown = pool.GetPooledObject();
        Assert.DoesNotContain(grown, taken);
        Assert.Equal("Bullet Regular(Clone)", grown.name);
        Assert.Equal(7, pool.GetActiveInHierarchy().Count + (grown.activeInHierarchy ? 0 : 1));
    }

    [Theory]   // BlackBox: each state shows only its screen; NONE then hides it, leaving it on
    [InlineData(BlackBox.BlackBoxState.START, "Instructions", "BestTitle: YOUR BEST SCORE_")]
    [InlineData(BlackBox.BlackBoxState.DEAD, "Dead", "DeadText: YOU DIED_")]
    [InlineData(BlackBox.BlackBoxState.END, "End", "ScoreTitle: YOUR SCORE_")]
    public void EachStateShowsItsScreenAndNoneHidesIt(BlackBox.BlackBoxState state, string screen, string line)
    {
        Start();
        Wait(2);
        BlackBox box = Level.blackBox;
        box.SetState(state);
        Wait(2);
        Assert.Equal(new[] { screen }, new[] { box.instructionsVM, box.deadVM, box.endVM }.Where(vm => vm.gameObject.activeSelf).Select(vm => vm.name));
        Assert.Contains(line, Show());
        box.SetState(BlackBox.BlackBoxState.NONE);
        Wait(1);
        Assert.DoesNotContain(line, Show());
        Assert.True(GameObject.Find(screen) != null);
    }

    [Fact]   // ViewManager: a show asked for mid-hide, or a hide mid-show, is carried out when the transition ends
    public void ARequestMadeMidTransitionIsHonoured()
    {
        Start();
        Wait(2);
        ViewManager screen = Level.blackBox.instructionsVM;
        string title = "BestTitle: YOUR BEST SCORE_";
        screen.Hide();
        Engine.Step();
        screen.Show();
        Assert.Contains("show aborted due state :IN_TRANSITION", Log);
        Wait(1.5f);
        Assert.Contains(title, Show());
        screen.Hide();
        Wait(1);
        screen.Show();
        Engine.Step();
        screen.Hide();
        Assert.Contains("hide aborted due state :IN_TRANSITION", Log);
        Wait(0.3f);
        Assert.Contains(title, Show());
        Wait(1.2f);
        Assert.DoesNotContain(title, Show());
        screen.LoadScene(Scenes.Outside);   // hidden: the scene loads at once
        Engine.Step();
        Assert.Equal(Scenes.Outside, SceneManager.GetActiveScene().name);
    }

    [Fact]   // WaypointSystem: with no waypoint nearer the target, GetNext keeps the current one
    public async Task GetNextKeepsTheCurrentWaypointWhenNoneIsNearerTheTarget()
    {
        Start();
        WaypointSystem waypoints = One<WaypointSystem>();
        Transform current = waypoints.GetIndexed(1);
        var pick = Task.Run(() => waypoints.GetNext(current, current));
        Assert.Same(pick, await Task.WhenAny(pick, Task.Delay(5000)));
        Assert.Same(current, await pick);
    }

    [Fact]   // LevelController: a kill and the last level's end at once switch once, to the end screen, no wrap to level 1
    public void AKillAndTheLastLevelsEndAtOnceSwitchOnce()
    {
        IntoSecondLevel(1);
        Level.OnLevelKilled();
        Level.RequestNextLevel();
        Wait(2);
        Assert.Equal(LevelController.RigState.BLACKBOX, Level.GetRigState());
        Assert.Equal("Level2", Level.GetCurrentLevelPoint().name);
        Wait(2);
        Assert.Equal(LevelController.RigState.BLACKBOX, Level.GetRigState());
        Assert.Contains("ScoreTitle: YOUR SCORE_", Show());
    }

    [Fact]   // MonsterBrain: a monster dies once a life (more hits give nothing, seeing the player doesn't revive it), again in its next
    public void AMonsterDiesOnceALife()
    {
        IntoLevel();
        MonsterBrain monster = One<MonsterBrain>();
        monster.Hit();
        Wait(1);   // the rig comes within sight
        monster.Hit();
        Assert.Equal("monster at (0.0, 0.0, 12.0)", Line("monster at "));
        Assert.True(monster.animator.GetCurrentAnimatorStateInfo(0).IsName("Die"));
        Assert.Equal(1500, Score);
        Wait(14);   // returned to the pool and spawned again
        Assert.Same(monster, One<MonsterBrain>());
        monster.Hit();
        Assert.Equal(3000, Score);
    }

    [Fact]   // TargetSensor: leaving within 1.5 s of entering keeps the targets up; leaving later hides them
    public void LeavingTheTargetSensorEarlyKeepsTheTargetsUp()
    {
        IntoSecondLevel(2);   // entered at about 0.9 s; the first target is up from 1.6 s
        TargetSensor sensor = One<TargetSensor>();
        Transform target = Find<Targethit>("Target1").transform;
        Collider player = Scenes.Rig.GetComponent<SphereCollider>();
        sensor.SendMessage("OnTriggerExit", player);
        Wait(0.5f);
        Assert.Equal(1, target.localScale.x, 2);
        sensor.SendMessage("OnTriggerExit", player);
        Wait(0.5f);
        Assert.Equal(0, target.localScale.x, 3);
    }
}
