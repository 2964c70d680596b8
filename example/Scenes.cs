using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.VFX;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code from blank placeholders with the values the scripts read, as
/// Unity would load them from the scene files.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Generator.seed in Level_1, as the inspector would set it.
    /// </summary>
    public static int Seed = -1;

    /// <summary>
    /// These names are the ones the command line and Engine.Load accept.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("Level_1", BuildLevel);
        Engine.RegisterScene("GeneratorTest", BuildGeneratorTest);
        Engine.RegisterScene("RoomGeneratorTest", BuildRoomGeneratorTest);
        Engine.RegisterScene("SpotlightTest", BuildSpotlightTest);
    }

    /// <summary>
    /// The parent setter keeps world position, so a new object under a moved parent sits at the
    /// world origin, not on the parent. Set localPosition after parenting, as the attach point and
    /// spawn point do.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, int layer = 0)
    {
        var gameObject = new GameObject(name) { layer = layer };
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static void Box(GameObject gameObject, Vector3 center, Vector3 size, bool isTrigger = false)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.image = button.gameObject.AddComponent<Image>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static FadePlane MakeFadePlane(Transform parent)
    {
        var fadePlane = Make("FadePlane", parent).AddComponent<FadePlane>();
        fadePlane.image = fadePlane.gameObject.AddComponent<Image>();
        return fadePlane;
    }

    static ObjectCollection Collection(GameObject prefab)
    {
        var collection = new ObjectCollection();
        collection.objects.Add(prefab);
        return collection;
    }

    static void BuildMainMenu()
    {
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.fadePlane = MakeFadePlane(menu.transform);
        menu.mainPanel = Make("MainPanel", menu.transform);
        menu.controlsPanel = Make("ControlsPanel", menu.transform);
        MakeButton("Play", menu.mainPanel.transform, menu.OnPlayClicked);
        MakeButton("Controls", menu.mainPanel.transform, menu.OnControlsClicked);
        MakeButton("Exit", menu.mainPanel.transform, menu.OnExitGameClicked);
        MakeButton("Back", menu.controlsPanel.transform, menu.OnControlsBackClicked);

        // The Animator goes on first, because AddComponent hands the object to
        // Engine.AwakeHierarchy at once.
        var character = Make("Character");
        character.AddComponent<Animator>();
        character.AddComponent<MakeCharacterIdle>();
    }

    static void BuildLevel()
    {
        var generator = BuildGenerator(BuildRoomGenerator());
        // Every room the generator builds is printed, with its exits, light, enemies and house.
        generator.OnRoomGenerated += PrintRoom;
        Make("Game").AddComponent<Game>().generator = generator;

        var camera = Make("Camera");
        camera.AddComponent<Camera>();
        // Pitched 90 degrees about x, so forward turns straight down and the camera looks down on
        // the level.
        camera.transform.rotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
        var follow = camera.AddComponent<PlayerCamera>();
        // Follows 20 units above the player.
        follow.followYDistance = 20f;
        follow.followXZSpeed = 5f;

        var player = Make("Player", null, DarkPathConsts.LAYER_PLAYER);
        var controller = player.AddComponent<CharacterController>();
        // A centre of 1 and a height of 2 put the controller from y 0 to 2, standing on the
        // floor's top face.
        controller.center = new Vector3(0f, 1f, 0f);
        controller.size = new Vector3(0.6f, 2f, 0.6f);
        var playerManager = player.AddComponent<PlayerManager>();
        playerManager.movementSpeed = 5f;
        playerManager.anim = player.AddComponent<Animator>();
        playerManager.grabbedItemAttach = Make("Attach", player.transform).transform;
        // 1 up and 0.8 ahead of the player. Program's report calls the light held when it is
        // parented here.
        playerManager.grabbedItemAttach.localPosition = new Vector3(0f, 1f, 0.8f);
        follow.followTarget = player;

        Make("EnemyManager").AddComponent<EnemyManager>();

        var ui = Make("UI").AddComponent<UIManager>();
        Make("Cursor", ui.transform).AddComponent<GameCursor>();
        MakeFadePlane(ui.transform);
        ui.panicMeterText = Make("PanicText", ui.transform).AddComponent<TextMeshProUGUI>();
        ui.pauseScreen = Make("PauseScreen", ui.transform);
        MakeButton("Resume", ui.pauseScreen.transform, ui.OnResumeClicked);
        MakeButton("MainMenu", ui.pauseScreen.transform, ui.OnMainMenuClicked);
        ui.winScreen = Make("WinScreen", ui.transform).AddComponent<WinScreen>();
        ui.winScreen.winText1 = "You made it home.";
        ui.winScreen.text = Make("Text", ui.winScreen.transform).AddComponent<TextMeshProUGUI>();
        ui.winScreen.replayButton = MakeButton("Replay", ui.winScreen.transform, ui.winScreen.OnReplayButtonClick);
        ui.winScreen.buttonText = Make("ReplayText", ui.winScreen.replayButton.transform).AddComponent<TextMeshProUGUI>();

        var postProcess = Make("PostProcess");
        var volume = postProcess.AddComponent<PostProcessVolume>();
        // Program's report reads all three settings from this profile.
        volume.profile = new PostProcessProfile();
        volume.profile.AddSettings<ChromaticAberration>();
        volume.profile.AddSettings<ColorGrading>();
        volume.profile.AddSettings<Vignette>();
        postProcess.AddComponent<PostProcessAnimator>().ppfx = volume;
    }

    static Generator BuildGenerator(ARoomGenerator roomGenerator)
    {
        var generator = Make("Generator").AddComponent<Generator>();
        // The seed is copied when the scene is built, so it must be set before Engine.Load. Main
        // does so.
        generator.seed = Seed;
        generator.LevelGenerator = generator.gameObject.AddComponent<LinearWithSideRooms>();
        generator.RoomGenerator = roomGenerator;
        return generator;
    }

    /// <summary>
    /// The prefabs: a 40 x 40 floor at y 0 on the terrain layer, trees, exits with an inward spawn
    /// point, the throwable light, the house and the enemy.
    /// </summary>
    static SimpleRoomGenerator BuildRoomGenerator()
    {
        var rooms = Make("RoomGenerator").AddComponent<SimpleRoomGenerator>();

        var floor = Engine.Prefab("Floor");
        floor.layer = DarkPathConsts.LAYER_TERRAIN;
        var floorSettings = floor.AddComponent<Floor>();
        floorSettings.numTreesMinMax = new Vector2Int(6, 10);
        // 36 by 36 inside the 40 by 40 floor, leaving a 2-unit margin on each side. Its height is
        // zero, so it is flat at y 0.
        floorSettings.generationBounds = new Bounds(Vector3.zero, new Vector3(36f, 0f, 36f));
        // A centre of -0.5 and a height of 1 put the floor's top face at y 0.
        Box(floor, new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f));
        rooms.floors = Collection(floor);

        var tree = Engine.Prefab("Tree");
        tree.layer = DarkPathConsts.LAYER_OBJECTS;
        // The renderer bounds match the collider: 1 by 1 across, from y 0 to 4.
        tree.AddComponent<Renderer>().bounds = new Bounds(new Vector3(0f, 2f, 0f), new Vector3(1f, 4f, 1f));
        Box(tree, new Vector3(0f, 2f, 0f), new Vector3(1f, 4f, 1f));
        rooms.trees = Collection(tree);

        var exit = Engine.Prefab("Exit");
        var exitSettings = exit.AddComponent<Exit>();
        Box(exit, new Vector3(0f, 1.5f, 0f), new Vector3(4f, 3f, 4f), true);
        exitSettings.spawnTransform = Make("Spawn", exit.transform).transform;
        // The trigger reaches 2 units from the exit's centre, so the spawn 5 units back along
        // local -z lies outside it.
        exitSettings.spawnTransform.localPosition = new Vector3(0f, 0f, -5f);
        rooms.exits = Collection(exit);

        var light = Engine.Prefab("ThrowableLight");
        light.layer = DarkPathConsts.LAYER_OBJECTS;
        light.AddComponent<Rigidbody>();
        // A solid half-unit cube from y 0 to 0.5, with a 3 by 2 by 3 trigger around it.
        Box(light, new Vector3(0f, 0.25f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
        Box(light, new Vector3(0f, 1f, 0f), new Vector3(3f, 2f, 3f), true);
        var throwable = light.AddComponent<ThrowableEntity>();
        // Each event is made here, as a loaded scene would carry one for every serialized
        // UnityEvent field.
        throwable.onGrab = new UnityEvent();
        throwable.onDrop = new UnityEvent();
        throwable.onThrow = new UnityEvent();
        throwable.onBeStill = new UnityEvent();
        throwable.entityLight = Make("Light", light.transform).AddComponent<Light>();
        light.AddComponent<TooltipEntity>().tooltipUI = Make("Tooltip", light.transform);
        rooms.throwableLightPrefab = light;

        rooms.HousePrefab = Engine.Prefab("House");
        rooms.HousePrefab.AddComponent<WinTrigger>();
        // A 6 by 6 trigger, 3 high, from the ground up.
        Box(rooms.HousePrefab, new Vector3(0f, 1.5f, 0f), new Vector3(6f, 3f, 6f), true);

        var enemy = Engine.Prefab("SwarmEnemy");
        enemy.layer = DarkPathConsts.LAYER_ENEMIES;
        var swarm = enemy.AddComponent<SwarmEnemy>();
        swarm.panicValue = 5f;
        swarm.panicRestoreOnKill = 20f;
        swarm.visualEffect = enemy.AddComponent<VisualEffect>();
        rooms.enemyPrefab = swarm;

        // Made with Make rather than Engine.Prefab, so it is one object in the scene, not an
        // asset.
        rooms.spotLight = Make("Spotlight").AddComponent<Light>();
        rooms.spotLight.type = LightType.Spot;
        return rooms;
    }

    static void BuildGeneratorTest()
    {
        var tester = Make("GeneratorTester").AddComponent<GeneratorTester>();
        tester.generator = BuildGenerator(null);
        tester.spacing = 50f;
    }

    /// <summary>
    /// The room generator reaches Game for the home location and enemies register with Game and
    /// EnemyManager; Game stays disabled, so it starts no level.
    /// </summary>
    static void BuildRoomGeneratorTest()
    {
        var game = Make("Game").AddComponent<Game>();
        game.generator = BuildGenerator(null);
        game.enabled = false;
        Make("EnemyManager").AddComponent<EnemyManager>();
        var tester = Make("RoomGeneratorTest").AddComponent<RoomGeneratorTest>();
        tester.roomGenerator = BuildRoomGenerator();
        // The same command-line seed as Level_1.
        tester.seed = Seed;
    }

    /// <summary>
    /// Calls OnValidate and OnDrawGizmos as the editor does when a value changes and the scene view
    /// draws.
    /// </summary>
    static void BuildSpotlightTest()
    {
        var floor = Make("Floor", null, DarkPathConsts.LAYER_TERRAIN).AddComponent<Floor>();
        floor.generationBounds = new Bounds(Vector3.zero, new Vector3(36f, 0f, 36f));
        var tester = Make("SpotlightTester").AddComponent<SpotlightTester>();
        tester.floor = floor;
        tester.spotlight = Make("Spotlight").AddComponent<Light>();
        tester.spotlight.type = LightType.Spot;
        tester.homeLoc = new Vector2Int(1, 0);
        // OnValidate runs with the home cell set just above.
        tester.OnValidate();
        floor.gameObject.SendMessage("OnDrawGizmos");
        Debug.Log("Spotlight at " + tester.spotlight.transform.position + " facing " + tester.spotlight.transform.forward);
    }

    public static void PrintRoom(Vector2Int cell, Vector3 spawn)
    {
        System.Console.WriteLine("Room " + cell + ": spawn " + spawn
            + "; exits " + string.Join(" ", Object.FindObjectsOfType<Exit>().Select(e => e.gameObject.name + " " + e.transform.position + " to " + e.TargetRoomLoc))
            + "; light " + string.Join(" ", Object.FindObjectsOfType<ThrowableEntity>().Select(t => t.transform.position))
            + "; enemies " + string.Join(" ", Object.FindObjectsOfType<SwarmEnemy>().Select(e => e.transform.position))
            + "; house " + string.Join(" ", Object.FindObjectsOfType<WinTrigger>().Select(h => h.transform.position)));
    }
}
