// The scenes "Menu", "Game" and "Game1", built with just the objects and field values that their
// scripts read. Art is left out: what is drawn in the game is a blank object here.
using System;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public static partial class Program
{
    /// <summary>
    /// Creates a named object under parent, or at the root when parent is null, and sets it active
    /// or inactive. Inactive objects are left out of Program.Active, so their texts and buttons
    /// neither print nor answer commands, and their scripts get no Start until some script
    /// activates them.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3), bool active = true)
    {
        var g = new GameObject(name);
        // Parenting comes before the position is set, so position is always local to the parent.
        // For example, SpawnPos at (0.5, 2.5, 0) sits relative to its pillar root.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A Text on its own object; the object's name is what Program.Screen prints before the text,
    /// as in "text Score: 0".
    /// </summary>
    static Text Label(string name, Transform parent, string text, bool active = true)
    {
        Text label = Make(name, parent, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// fillAmount is shown by Program.Screen with two decimals, so 0 prints as 0.00.
    /// </summary>
    static Image Fill(string name, Transform parent, float fill)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        image.fillAmount = fill;
        return image;
    }

    /// <summary>
    /// The object's name is the command to type: Program.Run invokes the first active Button whose
    /// name equals the whole command. Typing Play, for example, calls menu.PlayGame.
    /// </summary>
    static GameObject Press(string name, Transform parent, Action click)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<Button>().onClick.AddListener(click);
        return g;
    }

    /// <summary>
    /// With trigger true the box only reports overlaps. The pillar's scoring box is built this way;
    /// the car and the players get solid boxes.
    /// </summary>
    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger = false)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A clip with nothing but a name, enough for scripts to pass to an AudioSource.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Each camera or group gets its own root object. Only a CinemachineVirtualCamera takes
    /// priority; for Camera and CinemachineTargetGroup the argument is ignored.
    /// </summary>
    static T Cam<T>(string name, int priority = 0) where T : Component, new()
    {
        T cam = Make(name).AddComponent<T>();
        if (cam is CinemachineVirtualCamera v) v.Priority = priority;
        return cam;
    }

    /// <summary>The store panel: a car for coins and a car for a rewarded ad.</summary>
    static GameObject Store(Transform parent)
    {
        // This dereferences EconomyManager.instance, so the EconomyManager object must exist
        // first. Boot makes it in its own Build before any scene is loaded.
        GameObject panel = Make("Store", parent);
        EconomyManager.instance.storeUI = panel.AddComponent<ScrollStore>();
        // A price of 100 is paid in coins, and -1 marks the item paid for by watching a rewarded
        // ad.
        StoreItem(panel, "Buy Car", "Red car: 100 coins", 100);
        StoreItem(panel, "Watch Ad Car", "Blue car: watch an ad", -1);
        return panel;
    }

    static void StoreItem(GameObject panel, string button, string label, int price)
    {
        // The item object is named after its button, as in "Buy Car Item". Its label and button
        // are children, so they hide together with the panel.
        Item item = Make(button + " Item", panel.transform).AddComponent<Item>();
        item.price = price;
        // The product's name is the label up to the colon, so "Red car: 100 coins" gives "Red
        // car". Engine.Prefab takes it out of the world, so it stays an asset to instantiate and
        // never prints or runs.
        item.products = new List<GameObject> { Engine.Prefab(Make(label.Split(':')[0])) };
        Label(button + " Price", item.transform, label);
        // The lambda captures this call's item, so each button buys its own item.
        Press(button, item.transform, () => EconomyManager.instance.OnItemPurchased(item));
    }

    static void Menu()
    {
        // The background colour is what Program.Screen prints on the "background" line for the
        // menu.
        Cam<Camera>("Main Camera").backgroundColor = new Color(0.2f, 0.3f, 0.5f);
        Transform canvas = Make("Canvas").transform;
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        GameObject title = Label("Title", canvas, "Roads over pillars").gameObject;
        // The title, the Play button and the store panel are all handed to MainMenu as the objects
        // it tweens.
        menu.ForTweens = new[] { title, Press("Play", canvas, menu.PlayGame), Store(canvas) };
    }

    /// <summary>A pillar: the root moves and grows; "Collider" holds the trigger and the score.</summary>
    static GameObject Pillar(string name, bool isStart = false, bool end = false)
    {
        // The root carries the tag, the movement, the growth and the sound. Its tag tells end
        // pillars from the others.
        GameObject root = Make(name);
        root.tag = end ? "EndPillar" : "Pillar";
        root.AddComponent<MovingPillar>();
        root.AddComponent<IncreasingPillar>();
        pillar_Sounds sounds = root.AddComponent<pillar_Sounds>();
        sounds.pillarAudioSource = root.AddComponent<AudioSource>();
        sounds.buildupSounds = new[] { Clip("buildup") };

        // The trigger box is on a child so that RoadObjectScript can test hitInfo.transform.parent
        // against the target pillar's root. Centred at y 1.5 with height 3, it spans local y 0 to
        // 3.
        GameObject collider = Make("Collider", root.transform);
        Box(collider, new Vector3(0, 1.5f, 0), new Vector3(1, 3, 1), true);
        PillarScript pillar = collider.AddComponent<PillarScript>();
        pillar.isStart = isStart;
        // SpawnPos is a child of the root, not of the Collider, so it moves and scales with the
        // pillar.
        pillar.SpawnPos = Make("SpawnPos", root.transform, new Vector3(0.5f, 2.5f, 0)).transform;
        Transform canvas = Make("Score Canvas", root.transform).transform;
        // Every score label starts hidden.
        pillar.Perfect = Label("Perfect", canvas, "Perfect", false).gameObject;
        pillar.Great = Label("Great", canvas, "Great", false).gameObject;
        pillar.Good = Label("Good", canvas, "Good", false).gameObject;
        pillar.PerfectScoretext = Label("PerfectScore", canvas, "", false);
        pillar.GreatScoretext = Label("GreatScore", canvas, "", false);
        pillar.GoodScoretext = Label("GoodScore", canvas, "", false);
        // The score texts and the objects to show are the same objects, kept in two fields each.
        pillar.PerfectScore = pillar.PerfectScoretext.gameObject;
        pillar.GreatScore = pillar.GreatScoretext.gameObject;
        pillar.GoodScore = pillar.GoodScoretext.gameObject;
        return root;
    }

    static void Game()
    {
        Camera camera = Cam<Camera>("Main Camera");
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        gm.gameObject.AddComponent<AudioSource>();
        gm.releaseSound = Clip("release");
        gm.roadSpeed = 3;
        gm.roadPitchRatio = 0.5f;

        // Only the start pillar stays in the scene. currentPillar is its Collider child, and
        // MovingPillar reaches the root through its parent.
        GameObject start = Pillar("Start Pillar", isStart: true);
        gm.currentPillar = start.transform.Find("Collider").gameObject;
        // Both pillar kinds become prefabs, taken out of the world with all their children.
        gm.Pillar = Engine.Prefab(Pillar("Pillar"));
        gm.EndPillar = Engine.Prefab(Pillar("EndPillar", end: true));

        GameObject road = Make("Road");
        road.AddComponent<AudioSource>();
        // CheckRoad, the tip that RoadObjectScript casts its ray down from, lies one unit along
        // local x from the road's origin.
        road.AddComponent<RoadObjectScript>().CheckRoad = Make("CheckRoad", road.transform, new Vector3(1, 0, 0)).transform;
        // The road is built with its tip, then turned into the prefab given to GameManager as a
        // Transform.
        gm.SpawnObject = Engine.Prefab(road.transform);

        GameObject car = Make("Player", null, new Vector3(0, 2.5146f, 0));
        gm.player = car;
        Box(car, new Vector3(0, 0.2f, 0), new Vector3(0.5f, 0.4f, 0.5f));
        // The body is kinematic, so the car does not fall. Only PlayerController.Fall clears the
        // flag after a miss, and Revive sets it back.
        car.AddComponent<Rigidbody>().isKinematic = true;
        PlayerController controller = car.AddComponent<PlayerController>();
        controller.anim = car.AddComponent<Animator>();
        // ChangeCar destroys this Model and puts the bought car in its place.
        controller.model = Make("Model", car.transform).transform;
        camera.gameObject.AddComponent<FollowCamera>().target = car.transform;

        Transform hud = Make("HUD").transform;
        gm.HudUI = hud.gameObject;
        gm.GameScore = Label("Score", hud, "0");
        gm.HighScore = Label("HighScore", hud, "0");
        gm.HUDLevel = Label("Level", hud, "");
        gm.HUDScore = Label("PillarsLeft", hud, "");
        gm.InGameCoins = Label("Coins", hud, "");
        gm.Barfill = Fill("Bar", hud, 0);
        gm.car2d = Make("BarCar", hud).AddComponent<RectTransform>();
        GameTweener tweener = Make("Tweener").AddComponent<GameTweener>();
        tweener.ForTweens = new[] { hud.gameObject };
        tweener.Playerobj = car;

        Transform overlays = Make("Overlays").transform;
        gm.OverLayPerfect = Label("OverLayPerfect", overlays, "Perfect!", false).gameObject;
        gm.OverLayGreat = Label("OverLayGreat", overlays, "Great!", false).gameObject;
        gm.OverLayGood = Label("OverLayGood", overlays, "Good!", false).gameObject;
        gm.OverLayOk = Label("OverLayOk", overlays, "Ok!", false).gameObject;
        // The tutorial has no parent, so it is not hidden or shown with the HUD.
        gm.tutorial = Label("Tutorial", null, "Hold to build a road, release to lay it", false).gameObject;
        gm.PauseUi = Make("Pause", active: false);

        // The panel starts inactive, so retry, Restart and Home are not listed or typeable until a
        // script shows it.
        Transform gameOver = Make("GameOverUI", active: false).transform;
        gm.Gameoverui = gameOver.gameObject;
        Label("GameOverText", gameOver, "Game over");
        Press("retry", gameOver, gm.RetryGame);
        Press("Restart", gameOver, gm.RestrtGame);
        Press("Home", gameOver, gm.Home);

        // Continue becomes typeable only once LevelCompleteUI is active.
        Transform complete = Make("LevelCompleteUI", active: false).transform;
        gm.LevelCompleteui = complete.gameObject;
        gm.levelCompleteCoins = Label("LevelCompleteCoins", complete, "");
        Press("Continue", complete, gm.RestartAfterSucess);
        gm.LevelCompleteScene = Make("LevelCompleteScene", active: false);
        // The text lives under LevelCompleteScene and shows only while that object is active. Its
        // Animator's triggers appear in Screen's "triggers" line.
        gm.characterCoinsText = Make("CharacterCoins", gm.LevelCompleteScene.transform).AddComponent<TextMeshPro>();
        gm.characterCoinsText.gameObject.AddComponent<Animator>();
        gm.character = Make("Character").AddComponent<CharacterManager>();
        Make("Holder", gm.character.transform);
        GameObject banker = Make("Banker");
        banker.AddComponent<Animator>();
        // The banker prefab carries an Animator.
        gm.character.characters = new List<GameObject> { Engine.Prefab(banker) };

        gm.cameraAnimator = Make("CameraRig").AddComponent<Animator>();
        // In Cinemachine the higher priority wins, so VCam1 at 10 is live over VCam2 at 9. The end
        // and fail cameras keep 0.
        gm.vcam1 = Cam<CinemachineVirtualCamera>("VCam1", 10);
        gm.vcam2 = Cam<CinemachineVirtualCamera>("VCam2", 9);
        gm.endCam = Cam<CinemachineVirtualCamera>("EndCam");
        gm.failCam = Cam<CinemachineVirtualCamera>("FailCam");
        gm.targetGroup1 = Cam<CinemachineTargetGroup>("TargetGroup1");
        gm.targetGroup2 = Cam<CinemachineTargetGroup>("TargetGroup2");
        gm.endTargetGroup = Cam<CinemachineTargetGroup>("EndTargetGroup");

        ColorManager colors = Make("ColorManager").AddComponent<ColorManager>();
        colors.MainCamera = camera;
        // Three background colours and three pillar colours.
        colors.BackgroundColors = new[] { new Color(0.55f, 0.8f, 0.95f), new Color(0.95f, 0.75f, 0.55f), new Color(0.7f, 0.6f, 0.9f) };
        colors.pillarColors = new[] { new Color(0.3f, 0.3f, 0.35f), new Color(0.5f, 0.3f, 0.2f), new Color(0.3f, 0.2f, 0.5f) };
        colors.pillarMaterial = new Material();
        colors.pillarMaterial2 = new Material();
    }

    static void Game1()
    {
        gameManager gm = Make("gameManager").AddComponent<gameManager>();
        gm.mainCamera = Cam<Camera>("Main Camera");
        gm.mainCamera.backgroundColor = new Color(0.4f, 0.7f, 0.9f);
        // The persistent EconomyManager made by Boot is passed in directly.
        gm.economyManager = EconomyManager.instance;
        gm.audioSource = gm.gameObject.AddComponent<AudioSource>();
        gm.spinCompletedAudio = Clip("spin");
        gm.FailedAudio = Clip("failed");
        gm.LandedAudio = Clip("landed");
        // The chained assignment starts both forces at 10.
        gm.initialForce = gm.currentForce = 10;
        gm.increaseForce = 1;
        gm.increaseRotation = 0.5f;
        gm.specialIncrease = 2;
        gm.expectedFlips = 2;
        gm.forgivnessMin = 30;
        gm.forgivnessMax = 330;
        gm.deadJumpForce = 6;
        gm.hightForTimeline = 300;

        GameObject ramp = Make("Ramp");
        ramp.tag = "Ramp";
        // The box is centred on the ramp and 6 wide, so it spans x from -3 to 3, under both
        // players at x -2.5 and 2.5.
        Box(ramp, Vector3.zero, new Vector3(6, 0.2f, 1));
        gm.ramp = ramp.AddComponent<Ramp>();
        gm.ramp.rotationTime = 0.3f;
        gm.rampAnimator = ramp.AddComponent<Animator>();
        // Player1 starts high at y 5 and Player2 just above the ramp at y 0.6.
        gm.player1 = Flipper("Player1", new Vector3(-2.5f, 5, 0));
        gm.player2 = Flipper("Player2", new Vector3(2.5f, 0.6f, 0));
        gm.player1Animator = gm.player1.GetComponent<Animator>();
        gm.player2Animator = gm.player2.GetComponent<Animator>();
        gm.highetFollower = Make("HeightFollower");

        Transform canvas = Make("Canvas").transform;
        gm.CanvasAnimator = canvas.gameObject.AddComponent<Animator>();
        gm.totalPointsUI = Label("TotalPoints", canvas, "0");
        gm.hightUI = Label("Height", canvas, "0");
        gm.pointsUI = Label("Points", canvas, "");
        gm.comboUI = Label("Combo", canvas, "X0");
        gm.tapiaho = Fill("Meter", canvas, 0);
        gm.tapiahiAnimator = gm.tapiaho.gameObject.AddComponent<Animator>();
        gm.bar = Fill("HeightBar", canvas, 0);
        gm.barIndicator = Make("HeightIndicator", canvas).AddComponent<RectTransform>();
        gm.mainCanvas = Make("MainCanvas", canvas);
        Press("Start", gm.mainCanvas.transform, gm.OnStartClicked);
        Press("Store", gm.mainCanvas.transform, gm.OnStoreClicked);
        // Only the Restart button is kept in a field; Start and Store are reached only through
        // their listeners.
        gm.restartButton = Press("Restart", gm.mainCanvas.transform, gm.OnRestartClicked);
        // The store panel has no parent. It gets an extra Close button of its own, so it can be
        // opened and closed apart from MainCanvas.
        gm.store = Store(null);
        Press("Close", gm.store.transform, gm.OnStoreClosed);
        gm.cmstore = Make("CMStore", active: false);

        gm.GameCam = Cam<CinemachineVirtualCamera>("GameCam", 10).gameObject;
        // GameOverCam outranks GameCam at 20 against 10, but it starts inactive, so GameCam stays
        // live until the game over camera is switched on.
        gm.GameOverCam = Cam<CinemachineVirtualCamera>("GameOverCam", 20).gameObject;
        gm.GameOverCam.SetActive(false);
        gm.gameSkyCam = Cam<CinemachineVirtualCamera>("SkyCam");
        gm.pb = Make("Timeline").AddComponent<PlayableDirector>();
        // The spin effect is a prefab, instantiated rather than placed in the scene.
        gm.SpinEffectDefault = Engine.Prefab(Make("SpinEffect"));
    }

    static Player Flipper(string name, Vector3 position)
    {
        GameObject g = Make(name, null, position);
        g.tag = "Player";
        // The Rigidbody is added before Player, whose Awake fetches it and sets its constraints.
        g.AddComponent<Rigidbody>();
        Box(g, Vector3.zero, Vector3.one);
        g.AddComponent<Animator>();
        Player player = g.AddComponent<Player>();
        // While rotating, Player.FixedUpdate sets the angular velocity about x to this value: 8
        // radians a second.
        player.rotationTorque = 8;
        return player;
    }
}
