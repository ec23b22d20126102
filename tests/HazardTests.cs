// The hazards beside the second level's path kill the player; VivePlayerCollision's delay and restore.
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// Each hazard case starts the death sequence that VivePlayerCollision runs, and the dead screen
/// then appears with its retry prompt.
/// </summary>
public class HazardTests : GameTest
{
    /// <summary>
    /// IntoSecondLevel(ride) rides for ride seconds, then the debug key is pressed steps times. D
    /// moves the rig 0.5 m along +x, as DebugKeysInTheLevel checks, so the canyon wall's four
    /// presses move it 2 m. The after wait gives the hit time to register.
    /// </summary>
    [Theory]   // debug-walk into each hazard; it hits, and 3 s later the dead screen counts up
    [InlineData("fall", 0, KeyCode.A, 3, 0.5f)]
    [InlineData("spear trap", 6, KeyCode.A, 2, 2)]
    [InlineData("pendulum", 9.5f, KeyCode.A, 2, 0.5f)]
    [InlineData("canyon wall", 3, KeyCode.D, 4, 0.5f)]
    [InlineData("spear wall", 10, KeyCode.D, 2, 0.5f)]
    public void HazardsKill(string hazard, float ride, KeyCode key, int steps, float after)
    {
        IntoSecondLevel(ride);
        for (int i = 0; i < steps; i++) Key(key);
        Wait(after);
        Assert.Contains("WORLD (hit)", Line("rig: "));
        // The hazard name is the assertion message, so a failing case names its hazard.
        Assert.True(RigAt.y < -0.5f, hazard);   // thrown off the ride
        Assert.True(Scenes.Head.GetComponent<BlurOptimized>().enabled, hazard);
        // Five seconds covers the 3 s delay before death and the dead screen's count-up.
        Wait(5);
        var lines = Show();
        Assert.Contains("DeadText: YOU DIED_", lines);
        Assert.Contains("DeadScore: 0 0 0 0 0 0 0 0", lines);
        Assert.Contains("RetryText: TAP TO RETRY_", lines);
        Assert.StartsWith("rig: BLACKBOX", Line("rig: "));
    }

    [Fact]   // the pendulums swing
    public void PendulumsSwing()
    {
        IntoSecondLevel(1);
        Transform body = GameObject.Find("Pendulum1").transform.Find("body");
        Quaternion at = body.localRotation;
        Wait(0.5f);
        // More than 5 degrees of turn in half a second shows the body is moving rather than
        // resting.
        Assert.True(Quaternion.Angle(at, body.localRotation) > 5);
    }

    [Fact]   // VivePlayerCollision: a hit kills after 3 s; the black box restores the player
    public void AHitKillsAfterThreeSecondsAndTheBlackBoxRestoresThePlayer()
    {
        IntoLevel();
        ShootTheMonster();
        GameObject rig = Scenes.Rig;
        // A punch from a point one unit in front of the head is fed straight in, with no monster
        // involved.
        rig.GetComponent<VivePlayerCollision>().OnHitPunched(Scenes.Head.position + Vector3.forward);
        // At 2.9 s the player is just short of the 3 s delay, so the ragdoll state shows (dead
        // layer, physics on, rig tipped) but the dead screen does not yet.
        Wait(2.9f);
        Assert.Equal(Scenes.PlayerDead, rig.layer);
        Assert.False(rig.GetComponent<Rigidbody>().isKinematic);
        Assert.NotEqual(Quaternion.identity, rig.transform.localRotation);
        Assert.Null(Line("DeadText: "));
        // At 3.1 s the rig is still in the world, and by 4.6 s it is in the black box with layer,
        // physics, rotation and blur all back as before.
        Wait(0.2f);
        Assert.Equal(LevelController.RigState.WORLD, Level.GetRigState());
        Wait(1.5f);
        Assert.Equal(LevelController.RigState.BLACKBOX, Level.GetRigState());
        Assert.Equal(Scenes.PlayerAlive, rig.layer);
        Assert.True(rig.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(Quaternion.identity, rig.transform.localRotation);
        Assert.False(Scenes.Head.GetComponent<BlurOptimized>().enabled);
    }
}
