// Shooting, monsters, targets and chips.
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    static string[] Bullets() => Show().Where(l => l.StartsWith("bullet ")).ToArray();
    static MonsterBrain Monster => One<MonsterBrain>();
    static bool Playing(MonsterBrain m, string state) => m.animator.GetCurrentAnimatorStateInfo(0).IsName(state);

    [Fact]   // the guns fire in turn where the head aims, each again once recharged
    public void GunsFireInTurnWhereTheHeadAimsAndRecharge()
    {
        IntoLevel();
        Aim(30, 0);
        Tap();
        Tap();
        Wait(0.1f);
        var bullets = Object.FindObjectsOfType<Bullet_Abstract>();
        Assert.Equal(new[] { "Bullet Regular(Clone)", "NewBullet Regular(Clone)" }, bullets.Select(b => b.name).Order());
        foreach (Bullet_Abstract b in bullets)
        {
            Vector3 way = b.transform.position - Scenes.Head.position;
            Assert.InRange(Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg, 25, 35);
        }
        Tap();   // the first gun again: still recharging
        Wait(0.1f);
        Assert.Equal(2, Bullets().Length);
        Wait(1);
        Tap();
        Wait(0.1f);
        Assert.Equal(3, Bullets().Length);
    }

    [Fact]   // a monster spawns, spots the rig coming, charges and punches; the player dies
    public void AMonsterSpotsChargesAndPunches()
    {
        IntoLevel();
        Assert.Equal("monster at (0.0, 0.0, 12.0)", Line("monster at "));
        Wait(1);
        Assert.True(Playing(Monster, "Run"));
        Assert.Equal("monster at (0.0, 0.0, 10.1)", Line("monster at "));
        Wait(2);
        Assert.True(Playing(Monster, "Attack") || Playing(Monster, "Attack2"));
        Assert.Contains("PUNCHHH", Log);
        Assert.Contains("(hit)", Line("rig: "));
        Wait(4.5f);
        Assert.Equal("DeadText: YOU DIED_", Line("DeadText: "));
    }

    [Fact]   // later spawns wait at the spawner, then patrol to a waypoint and back
    public void LaterMonstersPatrolTheWaypoints()
    {
        IntoLevel();
        ShootTheMonster();
        Wait(7);
        Assert.Equal("monster at (0.0, 0.0, 12.0)", Line("monster at "));
        Assert.True(Playing(Monster, "Idle"));
        Wait(4.5f);
        Assert.True(Playing(Monster, "Walk"));
        Wait(1);
        Assert.Equal("monster at (0.0, 0.0, 13.5)", Line("monster at "));
        Assert.True(Playing(Monster, "Idle"));
    }

    [Fact]   // a shot monster dies, +1500 pops up and the level score grows
    public void AShotMonsterDiesForPoints()
    {
        IntoLevel();
        MonsterBrain monster = Monster;
        ShootTheMonster();
        Wait(1);
        var lines = Show();
        Assert.Contains("Points: +1500", lines);
        Assert.Contains("rig: WORLD at (0.0, 0.0, 3.0), guns in hands, level Level1 score 1500", lines);
        Assert.Contains("Monster hit!", Log);
        Assert.True(Playing(monster, "Die"));
        Wait(1.95f);
        Assert.False(monster.GetComponentInChildren<SkinnedMeshRenderer>().enabled);   // burst away
        Wait(0.5f);
        Assert.Null(Line("monster at "));
    }

    [Fact]   // targets pop up in the sensor; the n-th hit gives n x 250; a hit target counts once
    public void TargetsPopUpAndEachHitOnTheSensorCountsMore()
    {
        IntoSecondLevel(1.5f);
        Assert.InRange(Find<Targethit>("Target1").transform.localScale.x, 0.9f, 1.1f);   // popped up
        Assert.Equal(Color.white, Find<Targethit>("Target1").GetComponent<Renderer>().materials[0].color);   // in its own colour
        Aim(-10, -5);
        Tap();
        Wait(0.3f);
        Tap();   // the same target again
        Wait(1.5f);
        Aim(12, -5);
        Tap();
        Wait(0.5f);
        Assert.Equal(new[] { "Added 250 to score.", "Added 500 to score." }, Log.Split('\n').Where(l => l.StartsWith("Added ")));
        Assert.Contains("Points: +500", Show());
        Assert.Equal(750, Score);
    }

    [Fact]   // a shot chip bursts, its chunks shrink away; a replayed level has it whole
    public void AShotChipBurstsAndAReplayMakesItWhole()
    {
        IntoSecondLevel(5);
        Aim(10, -5);
        Tap();
        Wait(0.5f);
        Assert.Contains("chip ChipSpot1: burst", Show());
        Wait(1);
        Transform chip = GameObject.Find("ChipSpot1").transform.GetChild(0);
        Assert.All(chip.GetComponentsInChildren<MeshRenderer>().Where(r => r.name.StartsWith("Chunk")), r => Assert.Equal(Vector3.zero, r.transform.localScale));
        Key(KeyCode.K);
        Wait(5);
        Tap();
        Wait(5);
        Assert.Contains("chip ChipSpot1: whole", Show());
    }

    [Fact]   // touching the final chip at the end of the ride bursts it
    public void TheFinalChipBurstsAtTheRidesEnd()
    {
        IntoSecondLevel(20.5f);
        Assert.Contains("chip FinalChip: burst", Show());
    }
}
