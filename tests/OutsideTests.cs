// Quality by device, and what stands outside the game flow (promo codes, cameras, gaze, store user,
// app utilities, small movers).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class OutsideTests : GameTest
{
    /// <summary>
    /// Reads the alpha of the named renderer's material; Find uses First, so it throws if no
    /// renderer has exactly that name.
    /// </summary>
    static float Alpha(string name) => Find<Renderer>(name).material.color.a;

    [Theory]   // the named models get the low-end materials
    [InlineData("SM-G920F", "LowQuality", "LowQuality", "MonsterSkinLQ", false)]
    [InlineData("PC", "HighQuality", "HighQualityTrail", "MonsterSkinHQ", true)]
    public void TheDeviceModelPicksTheMaterials(string model, string mesh, string trail, string skin, bool highEnd)
    {
        // Set before Start so the scene can read the model as it loads; the GameTest constructor
        // clears this variable, so other tests run with no model set.
        Environment.SetEnvironmentVariable("GAME_DEVICE_MODEL", model);
        // Zeroed first, so the assertion below shows that loading the scene itself sets GPU level
        // 1, CPU level 3 and 60 fps for either model.
        OVRPlugin.gpuLevel = OVRPlugin.cpuLevel = 0;
        Start(Scenes.Outside);
        // One step lets the scene's start-up code choose the materials before they are read.
        Engine.Step();
        Assert.Equal(mesh, Find<MeshRenderer>("QualityMesh").sharedMaterial.name);
        Assert.Equal(trail, Find<TrailRenderer>("QualityTrail").sharedMaterial.name);
        // Log holds everything written to the console since the constructor redirected it, so
        // "Highend" counts if it was logged at any point.
        Assert.Equal(highEnd, Log.Contains("Highend"));
        Assert.Equal((1, 3, 60), (OVRPlugin.gpuLevel, OVRPlugin.cpuLevel, Application.targetFrameRate));
        // IntoLevel loads the game scene, so the skin check shows that the model's choice reaches
        // the level's monster too.
        IntoLevel();
        // Only the start of the name is matched, so a suffix on the runtime material name still
        // passes.
        Assert.StartsWith(skin, One<MonsterSkinMobile>().bodyRenderer.sharedMaterial.name);
    }

    [Theory]   // bloom stays on at 60 fps, goes off under 50
    [InlineData(1 / 60f, true)]
    [InlineData(1 / 30f, false)]
    public void BloomGoesOffUnderFiftyFramesASecond(float frame, bool bloom)
    {
        Start();
        // Fixed frame lengths over four seconds give about 240 steps at 60 fps, or about 120 at 30
        // fps, which is under the fifty line.
        for (float t = 0; t < 4; t += frame) Engine.Step(frame);
        // The head's bloom effect and the rig's FacePunch flag must both follow the frame rate.
        Assert.Equal(bloom, Scenes.Head.GetComponent<BloomOptimized>().enabled);
        Assert.Equal(bloom, Scenes.Rig.GetComponent<FacePunch>().useBloom);
    }

    [Fact]   // a right code unlocks its flavour; the next game's guns and bullets take it
    public void APromoCodeUnlocksTheNextGamesFlavour()
    {
        Start(Scenes.Outside);
        Type("COOL");
        var lines = Show();
        Assert.Contains("Feedback: COOL UNLOCKED_", lines);
        Assert.Contains("ContinueButton: PLAY GAME_", lines);
        Assert.Equal("COOL", Find<Image>("FlavourSprite").sprite.name);
        // One returns null here because no InputField is left in the scene.
        Assert.Null(One<InputField>());   // no more codes: the field went with its button
        // The position is taken right after the unlock, so the half-second wait shows the jump.
        Vector3 bag = GameObject.Find("Bag1").transform.localPosition;
        Wait(0.5f);
        Assert.True(GameObject.Find("Bag1").transform.localPosition.y > bag.y);   // the bags jump
        Assert.True(GameObject.Find("FlyingChip1").transform.localPosition != Vector3.zero);   // the chips fly out
        // The flavour lives in the static Config, which survives this scene load and is reset only
        // by the next test's constructor.
        IntoLevel();
        Aim(30, 0);
        Tap();
        // Two taps are needed because the lines below expect both a Bullet and a NewBullet clone
        // of the flavour.
        Tap();
        Wait(0.1f);
        lines = Show();
        Assert.Contains(lines, l => l.StartsWith("bullet Bullet Cool(Clone) at "));
        Assert.Contains(lines, l => l.StartsWith("bullet NewBullet Cool(Clone) at "));
        Assert.Equal(new Color(0, 0.7f, 1), Find<MeshRenderer>("Barrel").sharedMaterial.color);
    }

    [Fact]   // V next preset, C previous, X pauses and plays its path, Z rewinds it
    public void CinematicCamerasSwitchAndPlayTheirPaths()
    {
        Start(Scenes.Outside);
        Engine.Step();
        Transform cam = Find<Camera>("Cine Camera").transform;
        // The camera's parent marks the active preset, and the scene starts on CineCam1.
        Assert.Equal("CineCam1", cam.parent.name);
        Key(KeyCode.V);
        Assert.Equal("CineCam2", cam.parent.name);
        // Z is read after the switch, so the wait shows the new preset's path moving forward.
        float z = cam.position.z;
        Wait(0.5f);
        Assert.True(cam.position.z > z);
        Key(KeyCode.X);
        z = cam.position.z;
        Wait(0.5f);
        // The first X pauses the path, so half a second leaves the position unchanged.
        Assert.Equal(z, cam.position.z);
        Key(KeyCode.X);
        Wait(0.5f);
        Assert.True(cam.position.z > z);
        Key(KeyCode.Z);
        // Z puts the camera back at the path's start, -10 to one decimal place.
        Assert.Equal(-10, cam.position.z, 1);
        Key(KeyCode.C);
        Assert.Equal("CineCam1", cam.parent.name);
        One<CameraSwitcher>().autoSwitch = false;   // C still steps back
        Key(KeyCode.C);
        // With autoSwitch off, C from CineCam1 wraps round to CineCam3.
        Assert.Equal("CineCam3", cam.parent.name);
    }

    [Fact]   // gazing at the target fills the circle and acts; looking away unloads
    public void GazingFillsTheLoaderAndActs()
    {
        Start(Scenes.Outside);
        // The first second passes looking straight ahead, so the loader has nothing to fill until
        // the aim moves.
        Wait(1);
        Aim(45, 0);
        Wait(1);
        CircleLoader loader = One<CircleLoader>();
        // After one second on the target the circle is only part-filled, and its action has not
        // run yet.
        Assert.InRange(loader.progress, 0.1f, 0.9f);
        Assert.DoesNotContain("do something here...", Log);
        Wait(2);
        // Two more seconds fill it to exactly 1, and only then is the action's line logged.
        Assert.Equal(1, loader.progress);
        Assert.Contains("do something here...", Log);
        Aim(0, 0);
        Wait(1);
        // Looking away empties the loader back to 0 within a second.
        Assert.Equal(0, loader.progress);
    }

    [Theory]   // the user shows only behind the store's check, in OculusUserHandler too
    [InlineData(false, "OculusUser: You do not own this game")]
    [InlineData(true, "OculusUser: You are:  42 alice http://127.0.0.1/alice.png")]
    public void TheStoreUserShowsOnlyWhenEntitled(bool entitled, string line)
    {
        // The constructor sets this static flag to false for every test, so only the true case
        // changes it; both cases set the same user, so entitlement alone decides the line.
        Oculus.Platform.Entitlements.entitledForTests = entitled;
        Environment.SetEnvironmentVariable("GAME_OCULUS_USER", "42:alice:http://127.0.0.1/alice.png");
        Start(Scenes.Outside);
        Engine.Step();
        Assert.Contains(line, Show());
    }

    [Fact]   // OculusHandlerSingleton: one placed in the scene is the instance; with no user yet it gives no data
    public void APlacedOculusHandlerIsTheInstanceAndGivesNoDataWithoutAUser()
    {
        Start(Scenes.Outside);
        // Added after the scene has loaded, this component must still become Instance.
        var placed = new GameObject("OculusHandler").AddComponent<OculusHandlerSingleton>();
        Assert.Same(placed, OculusHandlerSingleton.Instance);
        Assert.Null(placed.GetUserData());
        Assert.Null(placed.GetUserName());
    }

    [Fact]
    public void AppUtilGivesTheVideoTheDataFoldersDiskAndAnAlert()
    {
        // videoPath is relative, so the tests run in the data folder; finally restores the old
        // directory even when an assert fails.
        string here = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(Data);
        try
        {
            Assert.Equal("Doritos360Trailer_v3-gearvr_TB.mp4", AppUtil.videoPath);
            Assert.False(AppUtil.videoExists);
            // An empty file is enough to make videoExists true.
            File.WriteAllText(AppUtil.videoPath, "");
            Assert.True(AppUtil.videoExists);
        }
        finally { Directory.SetCurrentDirectory(here); }
        var drive = new DriveInfo(Data);
        // Integer division turns bytes into mebibytes; for example, a 64 GiB disk gives 65536.
        Assert.Equal(drive.TotalSize / (1024 * 1024), AppUtil.totalDiskSpace);
        // Free space can change between the two reads, hence the margin of ten either way.
        Assert.InRange(AppUtil.freeDiskSpace, drive.AvailableFreeSpace / (1024 * 1024) - 10, drive.AvailableFreeSpace / (1024 * 1024) + 10);
        AppUtil.ShowAlert("Storage", "Not enough space", "OK", "Cancel");
        Assert.Contains("[Alert] Storage: Not enough space [OK] [Cancel]", Log);
    }

    [Fact]   // what moves by itself outside the game
    public void SmallMoversMoveAndTheFloatingBallOpensTheBigAnus()
    {
        Start(Scenes.Outside);
        Engine.Step();
        Transform ball = GameObject.Find("FloatingBall").transform, poly = GameObject.Find("FloatingPoly").transform;
        Quaternion polyTurn = poly.rotation;
        Wait(0.5f);
        // Half a second lifts the ball above 1.2.
        Assert.True(ball.position.y > 1.2f);
        // Strictly between 0.51 and 0.99 means the light is caught mid-blink.
        Assert.InRange(Alpha("BlinkingLight"), 0.51f, 0.99f);
        Aim(0, 30);
        Wait(1.5f);
        Assert.True(Find<Animator>("BigAnus").GetCurrentAnimatorStateInfo(0).IsName("Open"));
        // About two seconds have passed, so an offset of 0.2 means roughly 0.1 per second, checked
        // to one decimal.
        Assert.Equal(0.2f, Find<Renderer>("ScrollingTexture").material.mainTextureOffset.x, 1);
        Assert.Equal(6, GameObject.Find("Spinner").transform.eulerAngles.z, 0);
        Assert.NotEqual(polyTurn, poly.rotation);
        Assert.InRange(Alpha("FloatingPoly"), 0.2f, 1);
        Transform follower = GameObject.Find("HeadFollower").transform;
        // The follower keeps a fixed position but takes the head's 30-degree pitch.
        Assert.Equal(new Vector3(0, 1.1f, 0), follower.position);
        Assert.Equal(30, follower.eulerAngles.x, 0);
    }

    [Fact]   // what acts when called outside the game
    public void SmallPartsActWhenCalled()
    {
        Start(Scenes.Outside);
        Engine.Step();
        // The instruction line stays hidden until Show is called.
        Assert.Null(Line("InstructionText: "));
        var viewer = One<InstructionsGVRViewer>();
        viewer.Show();
        viewer.SetText("LOOK AROUND_");
        Assert.Equal("InstructionText: LOOK AROUND_", Line("InstructionText: "));

        var hud = One<HUDrespawn>();
        bool done = false;
        hud.OnCountDownComplete = () => done = true;
        // The count starts at 2 and drops once a second, so at 1.1 s it reads 1, and the callback
        // has run two seconds later.
        hud.DoCountDown(2);
        Assert.Equal("Countdown: 2", Line("Countdown: "));
        Wait(1.1f);
        Assert.Equal("Countdown: 1", Line("Countdown: "));
        Wait(2);
        Assert.True(done);
        hud.HideCountDown();
        Assert.Null(Line("Countdown: "));

        var giant = One<GiantMonster>();
        giant.ScaleUp();
        // After 2.1 s the monster has reached scale 12 and z 30, and ScaleBack then resets the
        // scale at once without a wait.
        Wait(2.1f);
        Assert.Equal(12, giant.transform.localScale.x, 3);
        Assert.Equal(30, giant.transform.position.z, 3);
        giant.ScaleBack();
        Assert.Equal(Vector3.one, giant.transform.localScale);

        Key(KeyCode.Keypad3);
        Assert.Contains("setting progress: 3", Log);
        // Progress 3 fills the first three of the five items.
        Assert.Equal(new[] { "Full", "Full", "Full", "Empty", "Empty" }, One<ProgressPanel>().items.Select(i => i.overrideSprite.name));
    }

    [Fact]   // the game's small parts
    public void GameSmallPartsFollowTheHeadAndAct()
    {
        Start();
        Wait(2);
        Key(KeyCode.Alpha3);
        var best = One<HighscoreText>();
        // Given a string, the text shows the Best line; with no argument it shows the
        // new-highscore line, and each call hides the other line.
        best.UpdateHighscoreText("9 9");
        Assert.Equal(("Best: 9 9", null), (Line("Best: "), Line("NewBest: ")));
        best.UpdateHighscoreText();
        Assert.Equal((null, "NewBest: NEW HIGHSCORE_"), (Line("Best: "), Line("NewBest: ")));
        Scenes.Head.localPosition = new Vector3(0.3f, 1.8f, 0.2f);
        Engine.Step();
        // After one step PlayerRef follows the head's x and z but stays at height 0.
        Assert.Equal(new Vector3(0.3f, 0, 0.2f), GameObject.Find("PlayerRef").transform.localPosition);
        var rock = One<MonsterRockTrigger>();
        // A punch on the rock deactivates its object.
        rock.OnHitPunched(rock.transform.position);
        Assert.False(rock.gameObject.activeSelf);
    }
}
