// The start's scenes: each built in code from the classes in src/, with the inspector values and references
// that a scene file would hold, and registered with the engine stand-in; plus the head, typing and reading
// that the host's commands (and the tests) use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// These names are the keys Register hands to Engine.RegisterScene, and the same strings are
    /// what Load and every nextScene field pass on. The game's end screen names SwitchToPortrait,
    /// that scene names EscapeFromGame, and that one names Game again.
    /// </summary>
    public const string Game = "Game", SwitchToPortrait = "Mobile-SwitchToPortrait", EscapeFromGame = "Mobile-EscapeFromGame", Outside = "Outside";
    /// <summary>The scene names in build order.</summary>
    public static readonly string[] Names = { Game, SwitchToPortrait, EscapeFromGame, Outside };
    /// <summary>
    /// BuildRig puts every rig on PlayerAlive. Show reports a rig as "(hit)" only while its layer
    /// is PlayerDead. Register gives both numbers their names.
    /// </summary>
    public const int PlayerAlive = 8, PlayerDead = 9;

    /// <summary>The score server: GAME_SCORE_SERVER, else the stand-in on this machine's port 8765.</summary>
    public static string ScoreServer => Environment.GetEnvironmentVariable("GAME_SCORE_SERVER") ?? "http://127.0.0.1:8765/";

    /// <summary>Names the layers and registers the scenes; build index = this order, the game first.</summary>
    public static void Register()
    {
        // Layers get their names before any scene is registered or built, so a lookup by layer
        // name inside a builder already finds them.
        Engine.SetLayerName(PlayerAlive, "playerAlive");
        Engine.SetLayerName(PlayerDead, "playerDead");
        // Index i pairs Names[i] with builders[i], so this array must keep the order of Names.
        // With a name added to Names but no builder here, the loop below throws
        // IndexOutOfRangeException.
        Action[] builders = { BuildGame, BuildSwitchToPortrait, BuildEscapeFromGame, BuildOutside };
        for (int i = 0; i < Names.Length; i++) Engine.RegisterScene(Names[i], builders[i]);
    }

    // ---- what the host's commands act on ----

    /// <summary>The rig the player stands in: the active one in the game, else null.</summary>
    public static GameObject Rig => MainController.instance != null ? MainController.instance.GetActiveCameraRig() : null;

    /// <summary>The head the player looks through: the active rig's in the game, else the scene's main camera.</summary>
    public static Transform Head => MainController.instance != null ? MainController.instance.GetActiveCameraTransform()
        : Object.FindObjectsOfType<Camera>().Where(c => c.CompareTag("MainCamera")).Select(c => c.transform).FirstOrDefault();

    /// <summary>Turns the head to yaw and pitch (degrees; pitch down is positive), as the headset reports it.</summary>
    public static void Aim(float yaw, float pitch)
    {
        // Unity applies the angles as z, then x, then y. Pitch tilts the head about its own x axis
        // after yaw has turned it about the vertical. For example, Euler(10, 30, 0) looks 30
        // degrees right and 10 degrees down.
        Quaternion q = Quaternion.Euler(pitch, yaw, 0);
        // Head is read again on each use. In a scene with neither a MainController nor a
        // MainCamera-tagged camera it is null, and only the reported headset pose changes.
        if (Head != null) Head.localRotation = q;
        // The headset pose is set even when no head exists, so scripts that read GvrViewer's pose
        // see the orientation the camera would have.
        GvrViewer.Instance.HeadPose.Orientation = q;
    }

    /// <summary>Loads a scene and runs its first frame, as the engine does, so that its Start methods have run.</summary>
    public static void Load(string name)
    {
        // Program's start and its scene command both arrive here. A name that matched none of
        // Names is passed on exactly as typed.
        SceneManager.LoadScene(name);
        // The commands that follow, such as show, aim or tap, depend on the references and state
        // that Start methods set up during this frame.
        Engine.Step();
    }

    /// <summary>Types text into the scene's input field and ends the edit.</summary>
    public static void Type(string text)
    {
        // FindObjectOfType returns one active InputField. Only BuildOutside creates one, so in any
        // other scene field is null and the next line throws NullReferenceException. The host's
        // loop turns that into "bad command".
        InputField field = Object.FindObjectOfType<InputField>();
        field.text = text;
        // Setting text does not raise end-of-edit, so the event is invoked by hand with the same
        // text. This is how typed text reaches whatever subscribed to the field.
        field.onEndEdit.Invoke(text);
    }

    /// <summary>
    /// What the player would see: each visible TextMesh and Text ("name: text"; active, enabled, not scaled or
    /// faded away, not empty), the monsters, bullets and chips, then the rig's state (hit or not), place, guns and level score in
    /// the game, or the cameras outside it.
    /// </summary>
    public static List<string> Show()
    {
        // Lines come out in four groups: texts, then monsters, then bullets, then chips. After
        // them comes either one rig line or the camera list.
        var lines = new List<string>();
        // FindObjectsOfType returns active objects only, in the engine's own order. The text lines
        // therefore follow no sorting.
        foreach (Component c in Object.FindObjectsOfType<Component>())
        {
            // A TextMesh counts only while its renderer draws. Label always pairs the text with a
            // MeshRenderer, which is what GetComponent finds here.
            if (c is TextMesh tm && tm.GetComponent<Renderer>().enabled)
            {
                // A missing material counts as fully opaque: alpha 1.
                Material m = tm.GetComponent<Renderer>().sharedMaterial;
                // Newlines become spaces so each element stays on one output line. For example,
                // "Counter" holding "1\n2" prints as "Counter: 1 2".
                if (Visible(c.transform, m == null ? 1 : m.color.a, tm.text)) lines.Add(c.name + ": " + tm.text.Replace('\n', ' '));
            }
            else if (c is Text t && t.enabled && Visible(c.transform, t.color.a, t.text)) lines.Add(c.name + ": " + t.text.Replace('\n', ' '));
        }
        // Every active MonsterBrain is listed by position only, since pooled monster copies need
        // not have distinct names.
        foreach (MonsterBrain monster in Object.FindObjectsOfType<MonsterBrain>()) lines.Add("monster at " + Format(monster.transform.position));
        // Bullets are listed with their own object name, so the two prefab families ("Bullet …"
        // and "NewBullet …") can be told apart.
        foreach (Bullet_Abstract bullet in Object.FindObjectsOfType<Bullet_Abstract>()) lines.Add("bullet " + bullet.name + " at " + Format(bullet.transform.position));
        // "whole" means the chip's bigBelreto renderer still draws; "burst" means it is off. The
        // final chip is named by itself, every other chip by its parent's name.
        foreach (Belreto chip in Object.FindObjectsOfType<Belreto>())
            lines.Add("chip " + (chip is FinalBelreto ? chip.name : chip.transform.parent.name) + ": " + (chip.bigBelreto.GetComponent<Renderer>().enabled ? "whole" : "burst"));
        // LevelController.instance may be set in any scene, so it is checked for both presence and
        // being active and enabled.
        LevelController lc = LevelController.instance;
        // BuildGame creates the level controller switched off, so no rig line appears until
        // something activates it.
        if (lc != null && lc.isActiveAndEnabled)
        {
            // The Holster component sits on a child of the rig root. This line assumes Rig is
            // non-null, which holds whenever MainController.instance exists.
            Holster holster = Rig.GetComponentInChildren<Holster>();
            // BuildGun parents each gun to a slot under the Holster-tagged object, so the left
            // gun's grandparent carries that tag while holstered. Only the left gun is checked.
            bool holstered = holster.gunLeft.transform.parent.parent.CompareTag("Holster");
            // The level name and score come from whatever level point LevelController calls
            // current at this moment.
            lines.Add("rig: " + lc.GetRigState() + (Rig.layer == PlayerDead ? " (hit)" : "") + " at " + Format(Rig.transform.position)
                + ", guns " + (holstered ? "holstered" : "in hands") + ", level " + lc.GetCurrentLevelPoint().name + " score " + lc.GetCurrentLevelScore().score);
        }
        else if (MainController.instance == null)
            foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                if (cam.enabled)
                    lines.Add("camera " + cam.name + " at " + Format(cam.transform.position) + (cam.transform.parent != null ? " on " + cam.transform.parent.name : ""));
        // The list may be empty, for example in a scene with no visible text and no listed
        // objects.
        return lines;
    }

    /// <summary>
    /// Hides what a player could not read: blank text, near-transparent colour, or any zero scale
    /// axis.
    /// </summary>
    static bool Visible(Transform t, float alpha, string text)
    {
        Vector3 s = t.lossyScale;
        // The product of the lossy scale's axes is tested, so one zero axis hides the element. A
        // view made by View starts at scale 0, so it stays out of Show until its show tween grows
        // it; at scale (0.5, 0.5, 0.5) the product 0.125 passes.
        return !string.IsNullOrWhiteSpace(text) && alpha > 0.01f && Mathf.Abs(s.x * s.y * s.z) > 1e-9f;
    }

    /// <summary>
    /// Uses invariant culture, so the decimal point is the same on every machine. For example, (0,
    /// 1.8, -100) prints as "(0.0, 1.8, -100.0)".
    /// </summary>
    static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", v.x, v.y, v.z);

    // ---- 1. the game ----

    /// <summary>The parts of a camera rig that the scene wires to other objects.</summary>
    class CameraRig { public GameObject root; public Transform head; public Holster holster; public Reticle reticle; }

    /// <summary>
    /// Builds the controllers, both rigs, the black box and two levels. It then hands
    /// MainController the objects it switches between.
    /// </summary>
    static void BuildGame()
    {
        // PostRequests makes itself in code; point it at the score server before anything posts.
        PostRequests.Instance.postBase = ScoreServer;
        // These four materials are made once and shared by both rigs' guns and hands, and
        // GunUnlocker receives the same instances.
        Material shell = Mat("GunShell"), glow = Mat("GunGlow"), outline = Mat("GunHandleOutline"), skin = Mat("Hand");

        // One object carries the device-name lookup, the leave-game handling and the
        // MainController itself.
        var main = Go("MainController");
        main.Add<GetDeviceName>();
        main.Add<LeaveGameController>();
        // The playback type is GEARVR, whichever platform Config names.
        MainController mainController = main.Add<MainController>(m => m.playbackType = MainController.PlayBackType.GEARVR);
        // The cine camera (z -110) and debug camera (z -100) stand by the black box, whose
        // instruction screen ends up at (0, 1.8, -97). With its default rotation the debug camera
        // faces +z, at the same 1.8 m height, 3 m short of it.
        var cine = Go("CineCamera", null, 0, 5, -110);
        cine.Add<Camera>();
        // Gives the debug camera a height matching the rigs' heads.
        var debugCamera = Go("DebugCamera", null, 0, 1.8f, -100);
        debugCamera.Add<Camera>();
        // Both rigs are always built, and each starts switched off. Only one of them is wired to
        // the black box and levels, but MainController receives both roots and heads.
        CameraRig gear = BuildRig("OVRCameraRig", shell, glow, outline, skin), gvr = BuildRig("GvrRig", shell, glow, outline, skin);
        // The build's scene wires the rig of its platform.
        CameraRig rig = Config.Platform == Config.PLATFORM.CARDBOARD ? gvr : gear;

        // The level controller starts as MainController.Start decides.
        var control = Go("LevelController").Off();
        // The whoosh source sits on the level controller's own object.
        control.Sound(Clip("Whoosh"));
        // Every level shares the point prefab for its score popups. debugMode is on from the
        // start.
        LevelController levelController = control.Add<LevelController>(l => { l.pointPrefab = PointPrefab(); l.debugMode = true; });
        // Level info floats at (0, 3, -97), 1.2 m above the instruction screen.
        var info = Go("LevelInfo", control.transform, 0, 3, -97);
        // LevelInfo's two Texts are made inside its setter, as children of info. The second one
        // sits 0.3 m lower.
        info.Add<LevelInfo>(i =>
        {
            i.levelController = levelController;
            i.levelName = Go("LevelName", info.transform).Add<Text>();
            i.playState = Go("PlayState", info.transform, 0, -0.3f).Add<Text>();
        });
        // The black box is built first and takes the chosen rig, which supplies the end screen's
        // reticle.
        levelController.blackBox = BuildBlackBox(control.transform, rig);
        // Both levels take the same rig, so their HolsterControllers share one Holster.
        BuildFirstLevel(control.transform, rig);
        BuildSecondLevel(control.transform, rig);

        // A reference frame with a mesh child; UpdatePlayerRef runs on the frame.
        var playerRef = Go("PlayerRefFrame");
        Go("PlayerRef", playerRef.transform).Mesh();
        playerRef.Add<UpdatePlayerRef>();

        // Nothing links MainController to the cameras and rigs except these assignments. They must
        // follow the builds above, whose results they hand over.
        mainController.camera_cine = cine;
        mainController.camera_debug = debugCamera;
        mainController.rig_gearvr = gear.root;
        mainController.head_gearvr = gear.head;
        mainController.camera_cardboard = gvr.root;
        mainController.head_cardboard = gvr.head;
        // MainController gets the level controller as a GameObject, which is how it can switch it
        // on.
        mainController.levelControl = control;
    }

    /// <summary>
    /// Each call makes a full, independent rig: head camera, reticle, two hands, two guns with
    /// their own bullet pools, holster, hit effects and debug helpers. It returns the parts that
    /// other builds wire to.
    /// </summary>
    static CameraRig BuildRig(string name, Material shell, Material glow, Material outline, Material skin)
    {
        // Starts inactive. BuildGame leaves both rigs off.
        var root = Go(name).Tagged("Player").Off();
        root.layer = PlayerAlive;
        // The head stands 1.8 m above the root. The reticle shares its local position, so both
        // look from the same point.
        var head = Go("Camera (head)", root.transform, 0, 1.8f, 0).Tagged("MainCamera");
        head.Add<Camera>();
        var reticleObject = Go("Reticle", root.transform, 0, 1.8f, 0);
        var crosshair = Go("Crosshair", reticleObject.transform);
        crosshair.Draw<SpriteRenderer>();
        // A mask of -1 sets every bit, so the reticle's layer test accepts every layer.
        Reticle reticle = reticleObject.Add<Reticle>(r => { r.layersToHit = -1; r.graphic = crosshair.transform; r.eye = head.transform; });

        // The hand state machine starts Idle. The HoldingGun bool moves it to Hold and its
        // negation back to Idle; the other three names lead to Fire, Fist and Point.
        var handController = Controller("Idle", "HoldingGun>Hold", "!HoldingGun>Idle", "PullTrigger>Fire", "Fisted>Fist", "PointOut>Point");
        var holsterObject = Go("Holster", root.transform, 0, 1, 0.25f).Tagged("Holster");
        var handDebug = Go("HandDebug", root.transform);
        var hands = new handScript[2];
        var guns = new Gun[2];
        var slots = new Transform[2];
        // i = 0 builds the left side, i = 1 the right. Every array here pairs left at 0 with right
        // at 1.
        for (int i = 0; i < 2; i++)
        {
            string side = i == 0 ? "Left" : "Right";
            float x = i == 0 ? -0.25f : 0.25f;
            // Hands hang from the head, 0.25 m to either side, 0.35 m below and 0.4 m ahead.
            var hand = Go("Hand" + side, head.transform, x, -0.35f, 0.4f);
            var model = Go("Model", hand.transform);
            model.Mesh(skin);
            model.Add<Animator>(a => a.runtimeAnimatorController = handController);
            var gunPos = Go("GunPos", hand.transform);
            hands[i] = hand.Add<handScript>(h => { h.headPos = head.transform; h.model = model.transform; h.gunPos = gunPos.transform; });
            // Holster slots sit at x * 0.8: -0.2 m and 0.2 m on the holster.
            slots[i] = Go("Holster" + side, holsterObject.transform, x * 0.8f, 0, 0).transform;
            // Bullets fly in the world, so their pools stand at the root; the left gun shoots Bullets, the right NewBullets.
            var pool = Go(name + " Bullets" + side).Add<ObjectPool>(p => { p.pooledObject = BulletPrefabs(i == 1); p.pooledAmount = 6; p.autoOccupy = true; });
            // handID comes from the loop index: 0 for the left gun, 1 for the right.
            guns[i] = BuildGun("Gun" + side, slots[i], i, pool, shell, glow, outline);
            // These object names must match the Find calls below: side "Left" gives
            // "LeftHandHolder" and "LeftHandTarget".
            Go(side + "HandHolder", handDebug.transform);
            // Each hand target starts at the same place as its hand.
            Go(side + "HandTarget", head.transform, x, -0.35f, 0.4f);
        }

        // The holster trigger is a sphere of 0.2 m radius. Its AudioSource plays the touch clip;
        // the music plays from a separate child source.
        holsterObject.Sphere(0.2f, true);
        holsterObject.Sound(Clip("HolsterTouch"));
        // The music source gets its clips through Holster's two music fields.
        AudioSource music = Go("Music", holsterObject.transform).Sound();
        // The plasma balls sit 0.2 m to either side and 0.1 m up, using the shared glow material.
        Transform ball1 = Go("PlasmaBallOne", holsterObject.transform, -0.2f, 0.1f).Mesh(glow).transform;
        Transform ball2 = Go("PlasmaBallTwo", holsterObject.transform, 0.2f, 0.1f).Mesh(glow).transform;
        // Holster pairs each gun with its hand and slot by side, so swapping an index here would
        // cross the sides.
        Holster holster = holsterObject.Add<Holster>(h =>
        {
            h.gunLeft = guns[0].gameObject; h.gunRight = guns[1].gameObject; h.handLeft = hands[0]; h.handRight = hands[1];
            h.holsterLeft = slots[0]; h.holsterRight = slots[1]; h.plasmaBallOne = ball1; h.plasmaBallTwo = ball2;
            h.music = music; h.music_gunsIn = Clip("MusicGunsIn"); h.music_gunsOut = Clip("MusicGunsOut");
        });

        // The hit source has no clip; VivePlayerCollision gets its clips separately through
        // hitSounds.
        AudioSource hitSource = root.Sound();
        // The image effects go on the head's camera object, since they act on what that camera
        // renders. FacePunch gets a reference to each one.
        FacePunch facePunch = root.Add<FacePunch>(f =>
        {
            f.blur = head.Add<BlurOptimized>(); f.bloom = head.Add<BloomOptimized>(); f.distortion = head.Add<DistortionEffect>();
            f.vignette = head.Add<VignetteAndChromaticAberration>(); f.overlay = head.Add<ScreenOverlay>();
        });
        // Set reaches non-public fields by name. A field name the class does not declare makes
        // GetField return null, and SetValue then throws.
        Set(facePunch, "BlendModesOverlay", Shader.Find("Hidden/BlendModesOverlay"));
        Set(facePunch, "BlurEffectConeTap", Shader.Find("Hidden/BlurEffectConeTap"));
        // VivePlayerCollision gets the rig's FacePunch, so a hit can start those effects.
        root.Add<VivePlayerCollision>(v => { v.source = hitSource; v.hitSounds = Clips("Hit"); v.eye = head.transform; v.facePunchEffect = facePunch; });
        root.Add<BloomAllower>(b => b.facePunchScript = facePunch);
        root.Add<MobileGunController>(m =>
        {
            // The gun controller takes the reticle along with both hands and guns.
            m.leftHand = hands[0].transform; m.rightHand = hands[1].transform; m.leftGun = guns[0]; m.rightGun = guns[1]; m.reticle = reticle;
        });
        // GunUnlocker receives the very material objects the guns and hands draw with, so any
        // change it makes to them shows on every gun and hand of both rigs.
        GunUnlocker unlocker = root.Add<GunUnlocker>();
        Set(unlocker, "gunShellSharedMaterial", shell);
        Set(unlocker, "gunGlowSharedMaterial", glow);
        Set(unlocker, "gunHandleOutlineSharedMaterial", outline);
        Set(unlocker, "handSharedMaterial", skin);
        // Guns are listed left then right, the order of the guns array.
        Set(unlocker, "gunAnimations", guns.Select(g => g.GetComponent<GunAnimation>()).ToArray());
        root.Add<Register>();
        // Debug walking, which LevelController turns on in the world in debug mode: half a metre a key press.
        root.Add<SimpleMove>(s => { s.speed = 30; s.enabled = false; });
        // HolsterDebug acts on this rig's own holster.
        root.Add<HolsterDebug>(h => h.holster = holster);
        handDebug.Add<HandDebug>(h =>
        {
            h.handLeft = hands[0].transform; h.handRight = hands[1].transform; h.head = head.transform; h.crosshair = crosshair.transform;
            // Find searches only direct children by name, so these four lookups depend on the
            // names made in the loop above.
            h.leftHandHolder = handDebug.transform.Find("LeftHandHolder"); h.rightHandHolder = handDebug.transform.Find("RightHandHolder");
            h.leftHandTarget = head.transform.Find("LeftHandTarget"); h.rightHandTarget = head.transform.Find("RightHandTarget");
        });
        // Only the parts other builds need come back out; everything else stays reachable through
        // the hierarchy.
        return new CameraRig { root = root, head = head.transform, holster = holster, reticle = reticle };
    }

    /// <summary>
    /// A gun starts parented to its holster slot, which is what Show's holstered test checks. Its
    /// parts are placed along local +z.
    /// </summary>
    static Gun BuildGun(string name, Transform slot, int hand, ObjectPool pool, Material shell, Material glow, Material outline)
    {
        var gun = Go(name, slot);
        Go("Handle", gun.transform).Mesh(outline);
        var barrel = Go("Barrel", gun.transform).Mesh(shell);
        // Part makes a child with a renderer and returns the GameObject, which is what
        // GunAnimation's glow and shell fields take.
        GameObject Part(string part, Transform parent, float x, float y, float z, Material m) => Go(part, parent, x, y, z).Mesh(m);
        gun.Sound();
        // GunAnimation is added before Gun, so it already exists when GunUnlocker later looks it
        // up with GetComponent.
        gun.Add<GunAnimation>(a =>
        {
            a.barrel = barrel.transform;
            a.barrelGlowLeft = Part("BarrelGlowLeft", barrel.transform, -0.02f, 0, 0.15f, glow);
            a.barrelGlowRight = Part("BarrelGlowRight", barrel.transform, 0.02f, 0, 0.15f, glow);
            a.shellLeft = Part("ShellLeft", gun.transform, -0.02f, 0.05f, 0, shell);
            a.shellRight = Part("ShellRight", gun.transform, 0.02f, 0.05f, 0, shell);
            a.glowColor = Color.yellow;
            a.ShellColor = Color.white;
        });
        return gun.Add<Gun>(g =>
        {
            // A bullet flies along its up axis, so the tips' up is the barrel's way.
            g.tipLeft = Go("TipLeft", gun.transform, -0.02f, 0, 0.3f);
            // The tips sit 0.02 m either side at 0.3 m along; bullets start from the origin point
            // 0.05 m further out.
            g.tipRight = Go("TipRight", gun.transform, 0.02f, 0, 0.3f);
            // Euler(90, 0, 0) maps local up onto local forward, so both tips' up axes point down
            // the barrel.
            g.tipLeft.transform.localRotation = g.tipRight.transform.localRotation = Quaternion.Euler(90, 0, 0);
            g.bulletOrigin = Go("BulletOrigin", gun.transform, 0, 0, 0.35f).transform;
            g.handID = hand;
            g.fireClips = Clips("Fire");
            g.bulletPool = pool;
        });
    }

    // The pools' prefab order by flavour: REGULAR, COOL, PEPPER, CHEESE (PAPRIKA takes the first).
    static readonly (string name, Color color)[] Flavours =
        { ("Regular", new Color(1, 0.6f, 0)), ("Cool", new Color(0, 0.7f, 1)), ("Pepper", Color.red), ("Cheese", new Color(1, 0.85f, 0.2f)) };

    /// <summary>
    /// Returns four prefabs in Flavours order. Prefab caches by name, so the second rig gets the
    /// same four objects as the first rather than new copies.
    /// </summary>
    static GameObject[] BulletPrefabs(bool newBullet) =>
        Flavours.Select(f => Prefab((newBullet ? "NewBullet " : "Bullet ") + f.name, p => BuildBullet(p, newBullet, f.color))).ToArray();

    /// <summary>
    /// Both bullet kinds get the Bullet tag, a gravity-free Rigidbody, a solid 0.1 m sphere and a
    /// tinted plasma material. They differ only in their visuals and script.
    /// </summary>
    static void BuildBullet(GameObject p, bool newBullet, Color color)
    {
        p.tag = "Bullet";
        p.Add<Rigidbody>(r => r.useGravity = false);
        SphereCollider collider = p.Sphere(0.1f);
        AudioSource source = p.Sound();
        Material plasma = Mat("Plasma", color);
        // A NewBullet plays its hit through three separate effect components, and each is flagged
        // as a hit effect.
        if (newBullet)
        {
            Go("Ball", p.transform).Mesh(plasma);
            var sparks = Go("Sparks", p.transform).Add<ParticleSystem>();
            p.Add<NewBullet>(b => b.speed = 40);
            p.Add<BulletEffect_HideSphereCollider>(e => { e.col = collider; e.isHitEffect = true; });
            p.Add<BulletEffect_Particle>(e => { e.partSys = sparks; e.isHitEffect = true; });
            p.Add<BulletEffect_PlayAudio>(e => { e.audioSource = source; e.audioClips = Clips("BulletHit"); e.isHitEffect = true; });
            // The early return keeps a NewBullet free of the Bullet parts below.
            return;
        }
        var rotator = Go("Rotator", p.transform);
        var hit = Go("HitEffect", p.transform);
        var field = Go("EnergyField", hit.transform).Mesh(plasma);
        var core = Go("Core", hit.transform).Mesh(plasma);
        // The hit sparks live under HitEffect, which Bullet receives as hitEffect.
        hit.Add<GunHitSparks>(s => { s.energyField = field.transform; s.core = core.transform; });
        p.Add<Bullet>(b =>
        {
            b.speed = 40; b.hitClips = Clips("BulletHit"); b.missClips = Clips("BulletMiss"); b.hitEffect = hit;
            // The plasma balls orbit with the Rotator, 0.05 m to either side, while the trails
            // stay fixed on the bullet's root.
            b.rotator = rotator.Add<Rotate>(r => r.speed = 1200);
            b.plasmaballLeft = Go("PlasmaBallLeft", rotator.transform, -0.05f, 0, 0).Mesh(plasma).transform;
            b.plasmaballRight = Go("PlasmaBallRight", rotator.transform, 0.05f, 0, 0).Mesh(plasma).transform;
            // Each trail gets its own material instance, tinted with the flavour colour.
            b.trailLeft = Go("TrailLeft", p.transform, -0.05f, 0, 0).Draw<TrailRenderer>(Mat("Trail", color));
            b.trailRight = Go("TrailRight", p.transform, 0.05f, 0, 0).Draw<TrailRenderer>(Mat("Trail", color));
        });
    }

    /// <summary>
    /// The label starts empty, so Show leaves a point out until PointGraphic's text is filled.
    /// </summary>
    static GameObject PointPrefab() => Prefab("Point", p =>
    {
        TextMesh text = Label("Points", p.transform, 0, 0, 0, "");
        p.Add<PointGraphic>(g => g.graphic = text.transform);
    });

    /// <summary>
    /// Two cached prefabs, "Monster" and "MonsterHQ", differ only in their skin component. A later
    /// call with the same flag returns the first build.
    /// </summary>
    static GameObject MonsterPrefab(bool mobileSkin) => Prefab(mobileSkin ? "Monster" : "MonsterHQ", p =>
    {
        p.tag = "Monster";
        var model = Go("Model", p.transform);
        // The controller starts in Idle. Each trigger name leads to its state; "die" leads to Die,
        // the same trigger MonsterEffect_SwitchAnimation is set to fire.
        Animator animator = model.Add<Animator>(a => a.runtimeAnimatorController =
            Controller("Idle", "idle>Idle", "walk>Walk", "run>Run", "attack>Attack", "attack2>Attack2", "die>Die"));
        model.Add<MonsterEffect_AnimationSpeed>(e => { e.otherSpeed = 0.5f; e.changeDuration = 0.5f; });
        model.Add<MonsterEffect_FreezeAnim>(e => e.delay = 1);
        model.Add<MonsterEffect_SwitchAnimation>(e => e.animTriggerName = "die");
        var body = Go("Body", model.transform);
        // The renderer's material slots are backface, inner, skin in that order. Both skin
        // components get this renderer.
        var bodyRenderer = body.Draw<SkinnedMeshRenderer>(Mat("MonsterBackface"), Mat("MonsterInner"), Mat("MonsterSkin"));
        body.Add<MonsterEffect_FrostSkin>(e => e.delay = 0.2f);
        body.Add<MonsterEffect_TweenSkin>(e => { e.endValue = 0.5f; e.duration = 1; e.ease = Ease.OutExpo; e.delay = 0.5f; });
        body.Add<MonsterEffect_HideRenderer>(e => e.delay = 2.5f);
        var cheese = Go("Cheese", model.transform, 0, 1, 0).Mesh();
        VertexMorph morph = cheese.Add<VertexMorph>();
        cheese.Add<MonsterEffect_CheeseString>(e => e.cheese = morph);
        var burst = Go("Burst", p.transform, 0, 1, 0).Mesh();
        Go("GrowBurst", p.transform).Add<MonsterEffect_GrowObject>(e => { e.targetObject = burst.transform; e.duration = 0.5f; e.ease = Ease.OutBack; });
        // The model scales to zero from 2 s over 1 s. hasReset lets the effect restore it.
        Go("ShrinkModel", p.transform).Add<MonsterEffect_ShrinkObject>(e =>
            { e.targetObject = model.transform; e.scaleTo = Vector3.zero; e.duration = 1; e.delay = 2; e.hasReset = true; e.ease = Ease.InBack; });
        Go("Soul", p.transform, 0, 1.5f, 0).Mesh().Add<MonsterEffect_MoveToOffset>(e => { e.offset = new Vector3(0, 2, 0); e.duration = 1.5f; e.ease = Ease.OutSine; });
        Go("DeathParticles", p.transform, 0, 1, 0).Add<MonsterEffect_PlayParticleSytem>();
        Go("BreathParticles", p.transform, 0, 1.7f, 0.3f).Add<MonsterEffect_StopParticleSystem>(e => e.delay = 0.2f);
        var lineStart = Go("LineStart", p.transform, 0, 1, 0);
        lineStart.Draw<LineRenderer>();
        var lineEnd = Go("LineEnd", model.transform, 0, 2, 0);
        lineStart.Add<MonsterEffect_DrawLine>(e => { e.lineStart = lineStart.transform; e.lineEnd = lineEnd.transform; });

        var eyes = Go("Eyes", p.transform, 0, 1.7f, 0.3f);
        // The chain passes from AudioSource to its GameObject and from SphereCollider back to its
        // GameObject, so each fist gets a punch source, a 0.6 m trigger and a MonsterFist.
        MonsterFist Fist(string n, float x) => Go(n, p.transform, x, 1.4f, 1.4f).Sound(Clip("Punch")).gameObject.Sphere(0.6f, true).gameObject.Add<MonsterFist>();
        // The fists stand 0.3 m either side, 1.4 m up and 1.4 m ahead.
        MonsterFist fist = Fist("FistLeft", -0.3f), fist2 = Fist("FistRight", 0.3f);
        // One footstep source is shared by MonsterBrain and MonsterBody.
        AudioSource steps = Go("Footsteps", p.transform).Sound(), swipe = Go("Swipe", p.transform).Sound();
        p.Sound();
        // The capsule's centre at y 1 with height 2 spans from the feet to 2 m.
        p.Add<CapsuleCollider>(c => { c.center = new Vector3(0, 1, 0); c.radius = 0.5f; c.height = 2; });
        p.Add<MonsterBrain>(b =>
        {
            b.animator = animator; b.fist = fist; b.fist2 = fist2; b.footstepSource = steps; b.eyes = eyes.transform;
            b.deathClips = Clips("Death"); b.spotClips = Clips("Spot"); b.attackClips = Clips("Attack"); b.idleClips = Clips("Idle"); b.footstepClips = Clips("Step");
        });
        p.Add<MonsterBody>(b => { b.footstepClips = Clips("Step"); b.footstepSource = steps; b.attackSwipeClips = Clips("Swipe"); b.attackSwipeSource = swipe; });
        p.Add<MonsterEffect_Base>();
        // The mobile skin gets separate high- and low-quality skin and inner materials; the other
        // skin takes only the renderer.
        if (mobileSkin)
            p.Add<MonsterSkinMobile>(s =>
            {
                s.bodyRenderer = bodyRenderer; s.skinMaterialHQ = Mat("MonsterSkinHQ"); s.skinMaterialLQ = Mat("MonsterSkinLQ");
                s.innerMaterialHQ = Mat("MonsterInnerHQ"); s.innerMaterialLQ = Mat("MonsterInnerLQ");
            });
        else p.Add<MonsterSkin>(s => s.bodyRenderer = bodyRenderer);
    });

    /// <summary>
    /// One builder serves both chips. The final chip is a 0.5 m trigger meant to be touched; a
    /// spawned chip is a solid 0.15 m sphere that bullets can hit.
    /// </summary>
    static void Chip(GameObject chip, bool final)
    {
        var whole = Go("Whole", chip.transform).Mesh(Mat("Chip"));
        // i % 2 and integer i / 3 spread the chunks to the four corners of a 0.1 m square. i = 1
        // lands at (0.05, -0.05), i = 2 at (-0.05, -0.05), i = 3 at (0.05, 0.05), i = 4 at (-0.05,
        // 0.05).
        for (int i = 1; i <= 4; i++) Go("Chunk" + i, chip.transform, (i % 2 - 0.5f) * 0.1f, (i / 3 - 0.5f) * 0.1f, 0).Mesh(Mat("ChipChunk"));
        chip.Sphere(final ? 0.5f : 0.15f, final);
        Belreto belreto = final ? chip.Add<FinalBelreto>() : chip.Add<SpawnedBelreto>();
        // The Whole mesh is bigBelreto; Show reads its renderer for "whole" or "burst".
        belreto.bigBelreto = whole.transform;
        belreto.isFinalBelreto = final;
        belreto.glowColor1 = Color.yellow;
        belreto.glowColor2 = new Color(1, 0.5f, 0);
    }

    // A level point with its start, its holster and the platform that carries the rig along its path, whose end
    // ends the level.
    static GameObject LevelPoint(string name, Transform parent, float x, string title, CameraRig rig, float duration, params float[] stops)
    {
        // The level's own x offset also goes into every waypoint below.
        var level = Go(name, parent, x, 0, 0);
        Go("StartPos", level.transform);
        LevelPoint point = level.Add<LevelPoint>(p => { p.levelName = title; p.objective = "REACH THE END_"; });
        // Every level's HolsterController shares the rig's one Holster.
        level.Add<HolsterController>(h => h.holster = rig.holster);
        var pathObject = Go("Path", level.transform);
        // Each stop becomes a waypoint at (x, 0, stop). For level 2, x = 100 and stop 10 give
        // (100, 0, 10). autoPlay is off, so the path waits for whatever starts it through
        // PlatformController.
        DOTweenPath path = pathObject.Add<DOTweenPath>(p => { p.duration = duration; p.autoPlay = false; p.wps = stops.Select(z => new Vector3(x, 0, z)).ToList(); });
        // Finishing the path is what calls OnLevelEnd on this level's point.
        path.onComplete.AddListener(point.OnLevelEnd);
        // The platform is a child of the path object.
        ElevatorScript platform = Go("Platform", pathObject.transform).Mesh().Add<ElevatorScript>();
        level.Add<PlatformController>(c => { c.platform = platform; c.path = path; });
        return level;
    }

    // Level 1, along +z from the origin: a monster in front of the start and a checkpoint; slower from 10 to 20 m.
    static void BuildFirstLevel(Transform parent, CameraRig rig)
    {
        // The arguments after the rig are duration 13 and stops 4, 10, 20 and 26.
        var level = LevelPoint("Level1", parent, 0, "LEVEL 1_", rig, 13, 4, 10, 20, 26);
        // The WayPointSlowDown component goes on the Path object that LevelPoint made, found by
        // that name.
        level.transform.Find("Path").gameObject.Add<WayPointSlowDown>(w => { w.slowSpeed = 0.5f; w.slowNodes = new[] { 2 }; });

        var monsters = Go("Monsters", level.transform);
        var sensor = Go("MonsterSensor", monsters.transform, 0, 1.8f, 0);
        // A 3 m trigger at head height around the level start.
        sensor.Sphere(3, true);
        sensor.Add<MonsterSensor>();
        var waypoints = Go("Waypoints", monsters.transform);
        // The waypoints run back toward the start, 14 m then 10 m.
        Go("Waypoint1", waypoints.transform, 0, 0, 14);
        Go("Waypoint2", waypoints.transform, 0, 0, 10);
        // Prefab caching makes entries 0 and 2 the same Monster prefab and entries 1 and 3 the
        // same MonsterHQ prefab.
        ObjectPool pool = Go("MonsterPool", monsters.transform).Add<ObjectPool>(p =>
        {
            p.pooledObject = new[] { MonsterPrefab(true), MonsterPrefab(false), MonsterPrefab(true), MonsterPrefab(false) };
            p.pooledAmount = 2;
        });
        // The spawner's local offset cancels the sensor's height, putting it on the ground 12 m
        // out.
        var spawner = Go("Spawner", sensor.transform, 0, -1.8f, 12);
        // A 180-degree yaw turns its forward from +z to -z, facing back toward the start.
        spawner.transform.localRotation = Quaternion.Euler(0, 180, 0);
        // The WaypointSystem is added inside this setter and goes onto the Waypoints object.
        spawner.Add<MonsterSpawner>(s => { s.waypointSystem = waypoints.Add<WaypointSystem>(); s.pool = pool; s.autoSpawnMinDelay = 6; s.autoSpawnRandomAddedDelay = 2; });
        level.Add<MonsterSensorController>(c => c.sensorGroup = monsters);

        // The checkpoint's ring stands at 24 m, head height, before the path's last stop at 26.
        var checkPoint = Go("CheckPoint", level.transform, 0, 1.8f, 24);
        TextMesh counter = Label("Counter", checkPoint.transform, 0, 1, 0, "");
        CheckPoint check = checkPoint.Add<CheckPoint>(c =>
        {
            c.ring = Go("Ring", checkPoint.transform).Mesh();
            c.scoreCounterGraphic = counter.gameObject.Add<ScoreCounterGraphic>(g => g.text = counter);
            // The checkpoint light starts at intensity 0.
            c.light = Go("Light", checkPoint.transform).Add<Light>(l => l.intensity = 0);
        });
        checkPoint.Sphere(1, true);
        level.Add<CheckPointController>(c => c.checkpoint = check);

        // Add returns the component, so .gameObject leads back to the Rock, which gets a solid 1 m
        // box.
        Go("Rock", level.transform, -2.5f, 0.5f, 8).Mesh().Add<MonsterRockTrigger>().gameObject.Box(Vector3.one);
    }

    // Level 2, along +z from x = 100: targets, chips to shoot and a final one to touch; beside the path (reached by debug
    // walking, half a metre a key) the chasm, a spear trap, a spear wall, pendulums and the canyon wall.
    static void BuildSecondLevel(Transform parent, CameraRig rig)
    {
        // The arguments after the rig are duration 20 and stops 10, 20, 30 and 40.
        var level = LevelPoint("Level2", parent, 100, "LEVEL 2_", rig, 20, 10, 20, 30, 40);

        var targets = Go("Targets", level.transform);
        var targetSensor = Go("TargetSensor", targets.transform, 0, 1.8f, 6);
        targetSensor.Sphere(4, true);
        targetSensor.Add<TargetSensor>();
        for (int i = 0; i < 3; i++)
        {
            // Targets sit at x -2, 0 and 2, the middle one higher. With the sensor's offset,
            // Target2 stands at (0, 3.0, 14) relative to the level.
            var target = Go("Target" + (i + 1), targetSensor.transform, 2 * i - 2, i == 1 ? 1.2f : 0.5f, 8).Tagged("Target");
            // Three material slots, in the order base, electric, emission.
            target.Draw<MeshRenderer>(Mat("TargetBase"), Mat("TargetElectric"), Mat("TargetEmission"));
            target.Add<MeshCollider>();
            target.Sound(Clip("TargetHit"));
            target.Add<Targethit>(t => t.targetHitColor = Color.green);
            Go("Bullseye", target.transform, 0, 0, -0.1f).Mesh().Add<TargetBehavior>();
        }
        level.Add<TargetSensorController>(c => c.sensorGroup = targets);

        // belretoPool is set only on this pool; it holds three copies of the cached "Chip" prefab.
        ObjectPool chips = Go("ChipPool", level.transform).Add<ObjectPool>(p =>
            { p.pooledObject = new[] { Prefab("Chip", c => Chip(c, false)) }; p.belretoPool = true; p.pooledAmount = 3; });
        // There are three spawn spots for the three pooled chips, and BelretoSpawner gets them in
        // this order.
        Transform[] spots =
        {
            Go("ChipSpot1", level.transform, 1.5f, 2, 16).transform, Go("ChipSpot2", level.transform, 1.2f, 3, 30).transform,
            Go("ChipSpot3", level.transform, -0.8f, 3, 36).transform
        };
        BelretoSpawner chipSpawner = Go("ChipSpawner", level.transform).Add<BelretoSpawner>(s => { s.pool = chips; s.spawnPoints = spots; });
        level.Add<SceneCliffBelretoController>(c => c.belreto = chipSpawner);
        // The final chip stands 0.6 m past the path's last stop at 40, at head height.
        Chip(Go("FinalChip", level.transform, 0, 1.8f, 40.6f), true);

        // The FallSpin trigger covers x -4.5 to -1.5 and z 0 to 8, left of the path.
        Go("FallSpin", level.transform, -3, 1.5f, 4).Add<FallSpin>().gameObject.Box(new Vector3(3, 3, 8), true);
        // The solid canyon wall runs 44 m, from z -2 to 42, at x 2.5.
        Go("CanyonWall", level.transform, 2.5f, 1.5f, 20).Mesh().Add<WallCollider>().gameObject.Box(new Vector3(1, 3, 44));

        var traps = Go("SpearTraps", level.transform);
        // The trap's trigger is 0.5 m at 12 m along.
        var trap = Go("SpearTrap", traps.transform, 0, 1.8f, 12).Mesh();
        trap.Sphere(0.5f, true);
        // A 90-degree yaw turns each spear's forward to +x. Tips sit at local x -0.8, z 14, 15 and
        // 16, with shafts reaching toward -x. cycle false makes each stab once.
        for (int i = 0; i < 3; i++) Spear(trap.transform, "TrapSpear" + (i + 1), new Vector3(-0.8f, 0, 2 + i), new Vector3(0, 90, 0), 0, false);
        trap.Add<SpearSensor>();
        level.Add<SpearSensorController>(c => c.sensorGroup = traps);

        var spearWall = Go("SpearWall", level.transform);
        // Euler(-90, 0, 0) turns forward straight up, so the tips point up at 2.5 m with shafts
        // below. Delays grow 4, 4.5, 5 s for z 20, 22, 24, and these spears cycle.
        for (int i = 0; i < 3; i++) Spear(spearWall.transform, "WallSpear" + (i + 1), new Vector3(1.2f, 2.5f, 20 + 2 * i), new Vector3(-90, 0, 0), 4 + 0.5f * i, true);
        SpearController spears = spearWall.Add<SpearController>();
        level.Add<SpearGroupController>(c => c.spearGroup = spears);

        var pendulums = new Pendulum[3];
        for (int i = 0; i < 3; i++)
        {
            // Pendulums hang at z 20, 25 and 30, 6 m up.
            var pendulum = Go("Pendulum" + (i + 1), level.transform, -1.5f, 6, 20 + 5 * i);
            // The trigger box is offset 4.5 m down, to the blade's height of 1.5 m.
            pendulum.Box(new Vector3(1, 1.5f, 2), true, new Vector3(0, -4.5f, 0));
            pendulum.Add<PendulumTrigger>();
            Go("Blade", Go("body", pendulum.transform).transform, 0, -4.5f, 0).Mesh();
            AudioSource swing = pendulum.Sound();
            // Add runs the setter at once, so delay takes this pass's i: 0, 0.5 and 1 s.
            pendulums[i] = pendulum.Add<Pendulum>(p =>
                { p.amplitude = 30; p.duration = 1.5f; p.delay = 0.5f * i; p.audio = swing; p.leftClip = Clip("SwingLeft"); p.rightClip = Clip("SwingRight"); });
        }
        // The bridge controller takes the pendulums in the order built.
        level.Add<SceneBridgeController>(c => { c.pendulum1 = pendulums[0]; c.pendulum2 = pendulums[1]; c.pendulum3 = pendulums[2]; });
    }

    // A spike whose tip sits at its placed position, its shaft 3 m behind along its forward axis.
    static void Spear(Transform parent, string name, Vector3 tip, Vector3 euler, float delay, bool cycle)
    {
        // The object's position is the tip itself.
        var spear = Go(name, parent, tip.x, tip.y, tip.z);
        spear.transform.localRotation = Quaternion.Euler(euler);
        Go("Sound", spear.transform).Sound();
        spear.Mesh();
        // Capsule direction 2 is the z axis. Height 3 centred at z -1.5 spans local z -3 to 0, a 3
        // m shaft ending at the tip; spike_length matches it.
        spear.Add<CapsuleCollider>(c => { c.direction = 2; c.height = 3; c.radius = 0.1f; c.center = new Vector3(0, 0, -1.5f); });
        // doOnce is the inverse of cycle.
        spear.Add<Spear>(s => { s.spikeStabSound = Clips("Stab"); s.spikeRetractSounds = Clips("Retract"); s.delay = delay; s.spike_length = 3; s.doOnce = !cycle; });
    }

    // The black box: the instructions, dead and end screens.
    static BlackBox BuildBlackBox(Transform parent, CameraRig rig)
    {
        // The black box stands at z -100, near the cine and debug cameras.
        var box = Go("BlackBox", parent, 0, 0, -100);
        var indicator = Go("Indicator", box.transform).Mesh();

        var instructions = Go("Instructions", box.transform, 0, 1.8f, 3);
        // Each screen's ViewManager has its own label and starts hidden. The dead and end screens
        // also start inactive.
        ViewManager instructionsVM = instructions.Add<ViewManager>(v => { v.label = "instructions"; v.showOnStart = false; });
        View("InstructionsText", instructions.transform, 0.8f, "SHOOT THE MONSTERS_ TAP TO START_").Add<TypeEffect>();
        View("BestTitle", instructions.transform, 0.2f, "YOUR BEST SCORE_", true);
        MenuScoreText best = View("BestScore", instructions.transform, -0.1f, "", true).Add<MenuScoreText>();
        instructions.Add<BlackBoxScreen>();
        // The best score starts counting 1.5 s in and counts for 2 s.
        instructions.Add<BlackBoxScreenInstructions>(s => { s.score = best; s.scoreCountDelay = 1.5f; s.scoreCountDuration = 2; });

        var dead = Go("Dead", box.transform, 0, 1.8f, 3).Off();
        ViewManager deadVM = dead.Add<ViewManager>(v => { v.label = "dead"; v.showOnStart = false; });
        View("DeadText", dead.transform, 0.8f, "YOU DIED_").Add<TypeEffect>();
        View("DeadScoreTitle", dead.transform, 0.2f, "LEVEL SCORE_");
        MenuScoreText deadScore = View("DeadScore", dead.transform, -0.1f, "").Add<MenuScoreText>();
        View("RetryText", dead.transform, -0.5f, "TAP TO RETRY_");
        dead.Add<BlackBoxScreen>();
        dead.Add<BlackBoxScreenRespawn>(s => { s.score = deadScore; s.scoreCountDelay = 1; });

        var end = Go("End", box.transform, 0, 1.8f, 3).Off();
        ViewManager endVM = end.Add<ViewManager>(v => { v.label = "end"; v.showOnStart = false; });
        // With null text, View makes a plain object with no label, which groups the local score
        // texts below.
        var local = View("LocalHighscore", end.transform, 0, null);
        Label("ScoreTitle", local.transform, 0, 1.1f, 0, "YOUR SCORE_");
        MenuScoreText score = Label("Score", local.transform, 0, 0.9f, 0, "").gameObject.Add<MenuScoreText>();
        Label("DoubledTitle", local.transform, 0, 0.7f, 0, "DOUBLE SCORE_");
        MenuScoreText doubled = Label("DoubledScore", local.transform, 0, 0.5f, 0, "").gameObject.Add<MenuScoreText>();
        var bestHolder = Go("BestHolder", local.transform, 0, 0.2f, 0);
        Label("BestTitle", bestHolder.transform, 0, 0, 0, "YOUR BEST SCORE_");
        MenuScoreText endBest = Label("Best", bestHolder.transform, 0, -0.2f, 0, "").gameObject.Add<MenuScoreText>();
        // "NEW HIGHSCORE_" starts inactive; HighscoreText gets it as newHighscore.
        var newBest = Label("NewBest", local.transform, 0, 0.1f, 0, "NEW HIGHSCORE_").gameObject.Off();
        var tapText = Label("TapToContinue", local.transform, 0, -0.4f, 0, "TAP TO CONTINUE_").gameObject;
        tapText.Add<TypeEffect>();
        tapText.Add<TapToContinueErrorMessageHandler>();
        // A single space counts as blank, so Show skips this status until real text replaces it.
        TextMesh status = Label("InternetStatus", local.transform, 0, -0.6f, 0, " ");
        // HighscoreText gets the TextMesh itself, taken from the MenuScoreText's object.
        local.Add<HighscoreText>(h => { h.highscoreText = endBest.GetComponent<TextMesh>(); h.newHighscore = newBest; h.noHighscoreHolder = bestHolder; });
        local.Add<WriteScore>();

        // The online table, the loading message and the sharing screen all start inactive at scale
        // 0.
        var online = Go("OnlineHighscore", end.transform).Scaled(0).Off();
        Go("OnlineTitle", online.transform, 0, 1.1f, 0).Add<Text>(t => t.text = "GLOBAL HIGHSCORE_");
        // Ten rows with ranks 1 to 10, handed to JSONprocessor in rank order.
        RankElement[] rows = Enumerable.Range(1, 10).Select(i => RankRow(online.transform, i)).ToArray();
        online.Add<JSONprocessor>(j => j.rankElements = rows);
        var loading = Label("LoadingMessage", end.transform, 0, 0, 0, "LOADING THE GLOBAL HIGHSCORE_").gameObject.Scaled(0).Off();
        var sharing = Go("SharingScreen", end.transform).Scaled(0).Off();
        Label("ShareText", sharing.transform, 0, 0.4f, 0, "TAP TO SHARE YOUR SCORE_");
        MenuScoreText shareScore = Label("ShareScore", sharing.transform, 0, 0, 0, "").gameObject.Add<MenuScoreText>();
        // onTap is set only on the sharing screen, to SHARESCORE.
        sharing.Add<BlackBoxScreen>(s => s.onTap = BlackBoxScreen.TapType.SHARESCORE);
        VRButtonHandler buttons = end.Add<VRButtonHandler>(h =>
        {
            h.Obj_localHighscore = local; h.Obj_facebookHighscore = online; h.Obj_loadingMessage = loading; h.Obj_sharingScreen = sharing;
            h.txt_internetstatus = status;
        });
        // The end screen gets the reticle of the rig BuildGame chose for the platform.
        Set(buttons, "reticle", rig.reticle);
        // Leaving the end screen leads to SwitchToPortrait by name.
        Set(buttons, "nextScene", SwitchToPortrait);
        end.Add<BlackBoxScreenEnd>(e => { e.score = score; e.doubledScore = doubled; e.shareScore = shareScore; e.highscore = endBest; e.highscoreAlert = newBest; });

        // BlackBox holds one ViewManager per screen, plus the indicator.
        return box.Add<BlackBox>(b => { b.instructionsVM = instructionsVM; b.deadVM = deadVM; b.endVM = endVM; b.indicator = indicator.transform; });
    }

    // A screen part that grows in ("show") and shrinks away ("hide"), with its text; some with a random extra delay.
    static GameObject View(string name, Transform parent, float y, string text, bool randomDelay = false)
    {
        // Label's TextMesh is reached through .gameObject, so both branches give back a
        // GameObject.
        var view = text != null ? Label(name, parent, 0, y, 0, text).gameObject : Go(name, parent, 0, y, 0);
        // Starting at scale 0 keeps the view hidden, from both sight and Show, until its show
        // tween runs.
        view.Scaled(0);
        // "show" also plays when the view first wakes, as a screen switched on while the black box was off does.
        foreach (var (id, end, ease) in new[] { ("show", Vector3.one, Ease.OutBack), ("hide", Vector3.zero, Ease.InBack) })
            view.Add<DOTweenAnimation>(a =>
                { a.id = id; a.animationType = DOTweenAnimationType.Scale; a.endValueV3 = end; a.duration = 0.4f; a.easeType = ease; a.autoPlay = id == "show"; });
        // Both tweens are added before View, with ids "show" and "hide".
        view.Add<View>();
        // The extra delay applies to the "show" tween by its id.
        if (randomDelay) view.Add<ViewTweenSettings>(s => { s.id = "show"; s.randomAddedDelay = 0.3f; });
        return view;
    }

    static RankElement RankRow(Transform parent, int i)
    {
        // Rows step down 0.2 m per rank, from y 0.8 for rank 1 to y -1.0 for rank 10.
        var row = Go("Rank" + i, parent, 0, 1 - 0.2f * i, 0);
        Text Column(string name, float x) => Go(name, row.transform, x, 0, 0).Add<Text>();
        // The picture and background start inactive and the default picture active, so a row shows
        // the default until a picture arrives.
        var picture = Go("Picture", row.transform, -1.2f, 0, 0).Off();
        picture.Add<RawImage>();
        var background = Go("RankBackground", row.transform).Off();
        background.Add<Image>();
        var defaultPicture = Go("DefaultPicture", row.transform, -1.2f, 0, 0);
        defaultPicture.Add<Image>();
        // The border starts disabled.
        Image border = Go("Border", row.transform).Add<Image>(b => b.enabled = false);
        return row.Add<RankElement>(r =>
        {
            r.rankTxt = Column("Rank", -0.9f); r.Personname = Column("Name", -0.3f); r.score = Column("Points", 0.8f);
            r.facebookImage = picture; r.rank_bg = background; r.default_image = defaultPicture; r.scoreTxtBorder_image = border;
            // Every row gets its own 1 by 1 texture as the default.
            r.defaultTexture = new Texture2D(1, 1);
        });
    }

    // ---- 2. the scenes that scripts load by name ----

    static void BuildSwitchToPortrait()
    {
        // A single screen with a prompt, an orientation watcher and a controller pointing on to
        // EscapeFromGame.
        var screen = Go("SwitchToPortrait");
        Label("TurnText", screen.transform, 0, 1.6f, 3, "TURN YOUR PHONE TO PORTRAIT_");
        screen.Add<OrientationChangeRecognition>();
        // The next scene goes by name, so it must match a registered name.
        screen.Add<SwitchToPortraitController>(c => c.nextScene = EscapeFromGame);
    }

    static void BuildEscapeFromGame()
    {
        var screen = Go("EscapeFromGame");
        Label("ThanksText", screen.transform, 0, 1.6f, 3, "THANKS FOR PLAYING_");
        // Leads back to Game, closing the loop that starts at the game's end screen.
        screen.Add<MobileBlackBoxController>(c => c.nextScene = Game);
    }

    // ---- 3. what stands outside the game flow ----

    static void BuildOutside()
    {
        var settings = Go("Settings");
        settings.Add<GetDeviceName>();
        settings.Add<SetGPUCPU>();
        // Set writes a boxed int, so the field must be an int.
        Set(settings.Add<TargetFrameRateSetter>(), "targetFrameRate", 60);
        // Both quality objects get a separate low-quality material for MaterialManager to swap in.
        Go("QualityMesh", null, -3, 1, 6).Mesh(Mat("HighQuality")).Add<MaterialManager>(m => m.mat_LQ = Mat("LowQuality"));
        Go("QualityTrail", null, -3, 2, 6).Draw<TrailRenderer>(Mat("HighQualityTrail")).gameObject.Add<MaterialManager>(m => m.mat_LQ = Mat("LowQuality"));
        var camera = Go("Main Camera", null, 0, 1.6f, 0).Tagged("MainCamera");
        camera.Add<Camera>();

        // Promo codes: each unlocks the next flavour, in the order of the codes.
        var promo = Go("PromoCode", null, 0, 1.6f, 3);
        // UiText makes a child carrying a Text, with its text set at once.
        Text UiText(string name, Transform parent, float y, string text) => Go(name, parent, 0, y, 0).Add<Text>(t => t.text = text);
        var button = Go("InputButton", promo.transform, 0, 0, 0);
        UiText("ButtonText", button.transform, 0, "ENTER YOUR CODE_");
        var input = Go("CodeInput", button.transform, 0, 0.3f, 0);
        Text inputText = UiText("InputText", input.transform, 0, "");
        // The field renders through InputText; Type writes to the field and raises its
        // end-of-edit.
        InputField field = input.Add<InputField>(f => f.textComponent = inputText);
        var emitter = Go("ChipEmitter", promo.transform, 0, 0, -0.5f).Off();
        // Five flying chips wait under the inactive emitter.
        for (int i = 1; i <= 5; i++) Go("FlyingChip" + i, emitter.transform).Mesh(Mat("Chip")).Add<ChipRandomFly>();
        var bags = Go("ChipBags", promo.transform, 0, -0.8f, 0);
        // The bags take their colours in Flavours order (Regular, Cool, Pepper, Cheese), not in
        // the order of the codes below.
        for (int i = 0; i < 4; i++)
        {
            var bag = Go("Bag" + (i + 1), bags.transform, 0.6f * i - 0.9f, 0, 0).Mesh(Mat("Bag", Flavours[i].color));
            bag.Add<DOTweenAnimation>(a =>
            {
                // The end value is read from the bag's position at build time, 0.3 m above it. Two
                // yoyo loops go up and back down.
                a.id = "play"; a.animationType = DOTweenAnimationType.LocalMove; a.endValueV3 = bag.transform.localPosition + Vector3.up * 0.3f;
                a.duration = 0.5f; a.loops = 2; a.loopType = LoopType.Yoyo; a.autoPlay = false;
            });
        }
        promo.Add<PromoCodeProcessor>(p =>
        {
            // All four bags sit under one parent, which is the only entry in chipBagParents.
            p.txt_input = inputText; p.codeInputField = field; p.inputButton = button; p.chipEmitterParent = emitter; p.chipBagParents = new[] { bags };
            p.txt_feedback = UiText("Feedback", promo.transform, -0.3f, "");
            p.txt_continuebutton = UiText("ContinueButton", promo.transform, -0.5f, "SKIP_");
            p.spriteContainer = Go("FlavourSprite", promo.transform, 1, 0, 0).Add<Image>();
            p.codes = new[] { "CHEESE", "COOL", "PAPRIKA", "PEPPER" };
            // There is one message per code in the same order, with a fifth for an invalid code.
            p.comments = new[] { "CHEESE UNLOCKED_", "COOL UNLOCKED_", "PAPRIKA UNLOCKED_", "PEPPER UNLOCKED_", "THIS CODE IS NOT VALID_" };
            // One sprite per code, named after it.
            p.chipSprite = p.codes.Select(c => new Sprite { name = c }).ToArray();
        });

        // Cinematic cameras: V next, C previous, X pause, Z rewind.
        var cineCamera = Go("Cine Camera", null, 0, 3, -5);
        cineCamera.Add<Camera>();
        var switcher = Go("CameraSwitcher");
        for (int i = 0; i < 3; i++)
        {
            // Cine cameras stand 10 m apart on x, 3 m up, 10 m back.
            var cam = Go("CineCam" + (i + 1), switcher.transform, 10 * i, 3, -10);
            Vector3 at = cam.transform.position;
            // Both waypoints are offsets from the camera's own position: 5 m ahead, then 3 m
            // right, 1 m up and 8 m ahead.
            cam.Add<DOTweenPath>(p => { p.duration = 4; p.autoPlay = false; p.wps = new List<Vector3> { at + new Vector3(0, 0, 5), at + new Vector3(3, 1, 8) }; });
            cam.Add<CineCamera>();
        }
        // The switcher drives the single Cine Camera's Camera component.
        switcher.Add<CameraSwitcher>(s => s.cam = cineCamera.GetComponent<Camera>());

        // A gaze button 45 degrees to the right.
        var reticle = Go("Reticle", null, 0, 1.6f, 0);
        var crosshair = Go("Crosshair", reticle.transform);
        crosshair.Draw<SpriteRenderer>();
        // The reticle looks through the scene's main camera and tests every layer.
        Reticle gaze = reticle.Add<Reticle>(r => { r.eye = camera.transform; r.graphic = crosshair.transform; r.layersToHit = -1; });
        // The target at (4, 1.6, 4) is seen from the camera at (0, 1.6, 0) at yaw atan(4 / 4) = 45
        // degrees and pitch 0, so "aim 45 0" points the head at it.
        var target = Go("GazeTarget", null, 4, 1.6f, 4).Mesh();
        target.Box(Vector3.one);
        Label("GazeHint", target.transform, 0, 0.8f, 0, "LOOK HERE_");
        // The loader sits 0.6 m in front of the target's centre.
        CircleLoader loader = Go("CircleLoader", target.transform, 0, 0, -0.6f).Add<CircleLoader>();
        ReticleTargetLoader targetLoader = target.Add<ReticleTargetLoader>(t => { t.reticle = gaze; t.loader = loader; });
        Go("GameLogic").Add<GameLogic>(g => g.targetLoader = targetLoader);

        var panel = Go("ProgressPanel", null, 0, 3, 4);
        // Five items spaced 0.3 m apart, from x 0.3 to 1.5.
        Image[] items = Enumerable.Range(1, 5).Select(i => Go("Item" + i, panel.transform, 0.3f * i, 0, 0).Add<Image>()).ToArray();
        panel.Add<ProgressPanel>(p => { p.items = items; p.fullTexture = new Sprite { name = "Full" }; p.emptyTexture = new Sprite { name = "Empty" }; });
        Label("OculusUser", null, 0, 2.5f, 4, "").gameObject.Add<OculusUserHandler>();
        // The instruction text starts with InstructionsGVRViewer's own load text.
        GameObject instructionText = Label("InstructionText", null, 0, 2, 4, InstructionsGVRViewer.LOAD_TEXT).gameObject;
        Go("InstructionsGVRViewer").Add<InstructionsGVRViewer>(v => v.instructionText = instructionText);
        var hud = Go("HUD", null, 0, 1, 3);
        // Both HUD labels are made inside HUDrespawn's setter.
        hud.Add<HUDrespawn>(h => { h.respawnTxt = Label("RespawnText", hud.transform, 0, 0.2f, 0, "RESPAWN_"); h.countdownTxt = Label("Countdown", hud.transform, 0, 0, 0, ""); });

        // Small movers; the floating ball bobs into the sensor, which opens the big anus.
        var ball = Go("FloatingBall", null, 3, 1, 6).Mesh();
        // The ball's Rigidbody is kinematic, so physics does not push it; it has a solid 0.25 m
        // sphere.
        ball.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
        ball.Sphere(0.25f);
        // Raised 0.5 m, the ball's top reaches 1 + 0.5 + 0.25 = 1.75 m, past the sensor's lowest
        // point at 2.2 - 0.5 = 1.7 m.
        ball.Add<Float>(f => f.amplitude = 0.5f);
        var anus = Go("BigAnus", null, 3, 3, 6).Mesh();
        // The open bool moves the animator to Open and its negation back to Closed.
        anus.Add<Animator>(a => a.runtimeAnimatorController = Controller("Closed", "open>Open", "!open>Closed"));
        // The open clip's source is added on the same object within the setter.
        BigAnus bigAnus = anus.Add<BigAnus>(b => b.audio = anus.Sound(Clip("Open")));
        var anusSensor = Go("AnusSensor", null, 3, 2.2f, 6);
        anusSensor.Sphere(0.5f, true);
        anusSensor.Add<AnusSensor>(s => s.anus = bigAnus);
        Go("FloatingPoly", null, -2, 2, 6).Draw<SpriteRenderer>().gameObject.Add<FloatingPoly>(f =>
            { f.rotSpeed = 20; f.sprites = new[] { new Sprite { name = "Poly1" }, new Sprite { name = "Poly2" } }; });
        Go("BlinkingLight", null, -1, 3, 6).Mesh().Add<Blink>();
        Go("ScrollingTexture", null, 0, 0, 6).Mesh().Add<TextureAnimator>(t => t.speed = new Vector2(0.1f, 0));
        Go("Spinner", null, 1, 3, 6).Mesh().Add<Example_2_RandomRotate>();
        Go("HeadFollower", null, 0, 1.6f, 2).Mesh().Add<FollowOrientation>(f => { f.target = camera.transform; f.offset = new Vector3(0, -0.5f, 0); });
        var giantSpot = Go("GiantMonsterSpot", null, 0, 0, 30);
        // The giant monster starts at z 20, with its target spot at z 30.
        Go("GiantMonster", null, 0, 0, 20).Mesh().Add<GiantMonster>(g => g.target = giantSpot.transform);
    }

    // ---- helpers for the shapes that repeat ----

    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    // Prefabs are assets: made once (again after Engine.Reset destroyed them), kept across scene loads.
    static GameObject Prefab(string name, Action<GameObject> build)
    {
        // The null test also sees a prefab destroyed since it was cached, and then builds it
        // again.
        if (prefabs.TryGetValue(name, out GameObject p) && p != null) return p;
        // The prefab is stored only after build returns, so a build that throws leaves nothing
        // cached.
        p = Engine.CreatePrefab(name);
        build(p);
        // The dictionary is static, so a rebuilt prefab replaces the old entry for the rest of the
        // run.
        return prefabs[name] = p;
    }

    /// <summary>
    /// With no parent the local position is the world position.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // false keeps local values rather than the world placement, so the next line places the
        // object relative to its parent.
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Returns the object so calls can chain, as in Go(...).Tagged(...).Off().
    /// </summary>
    static GameObject Off(this GameObject g) { g.SetActive(false); return g; }
    static GameObject Tagged(this GameObject g, string tag) { g.tag = tag; return g; }
    /// <summary>
    /// Sets the same scale on all three axes; Scaled(0) is what View and the end screen parts start
    /// with.
    /// </summary>
    static GameObject Scaled(this GameObject g, float s) { g.transform.localScale = Vector3.one * s; return g; }

    /// <summary>
    /// The setter runs before Add returns. Lambdas that capture a loop variable therefore see that
    /// pass's value, and components added inside a setter exist before the outer one is returned.
    /// </summary>
    static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
    {
        T c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// GetField looks only at the runtime type, so a private field declared on a base class is not
    /// found.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

    // Art is blank: materials, clips and sprites are empty placeholders.
    static Material Mat(string name, Color? color = null)
    {
        // Each call makes a new material, so the same name twice gives two separate objects.
        var m = new Material(Shader.Find("Standard")) { name = name };
        // A colour goes to both the main colour and _TintColor.
        if (color.HasValue) { m.color = color.Value; m.SetColor("_TintColor", color.Value); }
        return m;
    }

    /// <summary>
    /// 44100 samples at 44100 Hz in one channel make a one-second clip.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);
    /// <summary>
    /// Every clip array here holds a single clip.
    /// </summary>
    static AudioClip[] Clips(string name) => new[] { Clip(name) };

    static R Draw<R>(this GameObject g, params Material[] materials) where R : Renderer
    {
        R r = g.AddComponent<R>();
        // With no materials given, the renderer gets one material named after its object; for
        // example, a "Crosshair" sprite gets a material "Crosshair".
        r.sharedMaterials = materials.Length > 0 ? materials : new[] { Mat(g.name) };
        return r;
    }

    /// <summary>
    /// Unlike Draw, returns the GameObject for chaining.
    /// </summary>
    static GameObject Mesh(this GameObject g, params Material[] materials) { g.Draw<MeshRenderer>(materials); return g; }

    static TextMesh Label(string name, Transform parent, float x, float y, float z, string text)
    {
        TextMesh t = Go(name, parent, x, y, z).AddComponent<TextMesh>();
        t.text = text;
        // TextMesh needs a MeshRenderer, and GetComponent finds it here to set the font material.
        t.GetComponent<MeshRenderer>().sharedMaterial = Mat("Font");
        return t;
    }

    /// <summary>
    /// With no clip given, the source's clip is null.
    /// </summary>
    static AudioSource Sound(this GameObject g, AudioClip clip = null) => g.Add<AudioSource>(a => a.clip = clip);

    static SphereCollider Sphere(this GameObject g, float radius, bool trigger = false)
    {
        // An existing SphereCollider is reused, so a second call on the same object only changes
        // its radius and trigger flag.
        SphereCollider c = g.GetComponent<SphereCollider>() ?? g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Unlike Sphere, this always adds a new collider. The centre defaults to zero.
    /// </summary>
    static BoxCollider Box(this GameObject g, Vector3 size, bool trigger = false, Vector3 center = default) =>
        g.Add<BoxCollider>(c => { c.size = size; c.isTrigger = trigger; c.center = center; });

    // An animator controller: "trigger>State", "bool>State" and "!bool>State" transitions.
    static RuntimeAnimatorController Controller(string start, params string[] transitions)
    {
        // The start state also names the controller.
        var c = new RuntimeAnimatorController { defaultState = start, name = start };
        // Each string splits at '>': "!open>Closed" maps key "!open" to state "Closed". A repeated
        // key keeps the last state. A string with no '>' throws IndexOutOfRangeException.
        foreach (string t in transitions) c.transitions[t.Split('>')[0]] = t.Split('>')[1];
        return c;
    }
}
