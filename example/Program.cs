// The start: a console host that does Unity's part for the game's scripts, on the stand-in in stubs/UnityEngine.
// It builds scene 0 as the scene and its prefabs hold it, registers it as build scene 0 and runs frames on
// typed commands, handing in input and the contacts that Unity's physics would report (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Game
{
    public const float FrameLength = 0.02f;

    /// <summary>
    /// Text components already reported, each with the text last printed for it. It is keyed by
    /// reference because Object.Equals makes any two destroyed Objects equal, and each Text must
    /// stay its own key.
    /// </summary>
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// Players that Step has already given their first contacts, so each player gets them once, on
    /// the first Step that finds it in the scene.
    /// </summary>
    static readonly HashSet<PlayerController> placed = new HashSet<PlayerController>(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// The optional first argument is the seed, else the tick count, so the same seed and the same
    /// commands repeat a run. Commands are read one per line until input ends or Application.Quit.
    /// After that, one-second waits keep running until the game quits or the game controller's
    /// menuVisiable becomes true.
    /// </summary>
    public static void Main(string[] args)
    {
        Begin(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) Run(line);
        while (!Host.quit && !GameController.instance.menuVisiable) Run("wait 1");
    }

    // loads scene 0 and runs its first frame, of no length, as Unity's first frame
    public static void Begin(int seed)
    {
        // Seeding comes first so that the Random calls made in Awake during Load repeat for the
        // same seed.
        Random.InitState(seed);
        // Run's wait loop and Main both stop on Host.quit, so it is cleared to let a second Begin
        // run frames after a run that quit.
        Host.quit = false;
        // The builder must be registered before Load, because Load calls the builder stored for
        // the index. A later SceneManager.LoadScene(0) rebuilds the scene through this same
        // builder.
        Host.Register(0, BuildScene);
        Host.Load(0);
        // A frame of zero length leaves Time.time unchanged. A timer started in Awake fires only
        // once Time.time passes its time, so it waits at least until the first Step.
        Host.Frame(0);
        Report();
    }

    /// <summary>
    /// Runs one command, then reports changed Texts. The commands are: wait seconds, press button,
    /// axis name value, touch a b, part a b, send object method [argument], show [object]. A bad
    /// number, a missing word or an unknown object prints its message and the game goes on. Any
    /// other exception reaches the caller.
    /// </summary>
    public static void Run(string line)
    {
        // Repeated spaces are dropped, so "wait  1" reads as "wait 1". A blank line or a line
        // starting with # returns without a Report.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "wait":
                    // The frame count is seconds divided by FrameLength, rounded: "wait 1" runs 50
                    // frames, "wait 0.1" runs 5, and "wait 0.005" runs none. It stops early once
                    // the game quits.
                    for (int n = (int)Math.Round(float.Parse(w[1]) / FrameLength); n > 0 && !Host.quit; n--) Step();
                    break;
                case "press": Host.Press(w[1]); break;
                case "axis": Host.Axis(w[1], float.Parse(w[2])); break;
                case "touch": Host.Touch(Collider(w[1]), Collider(w[2])); break;
                case "part": Host.Part(Collider(w[1]), Collider(w[2])); break;
                // The optional argument is always a string, and Host.Call passes it only to a
                // method that takes a parameter. A method whose parameter is not a string makes
                // reflection throw ArgumentException, which is printed below.
                case "send": Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null); break;
                // The rest of the line is joined back together so that names with spaces, such as
                // Main Camera, work. With no name, Show lists the root objects.
                case "show": Show(w.Length > 1 ? Find(string.Join(" ", w.Skip(1))) : null); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(e.Message);
        }
        Report();
    }

    // one frame; a player who has just spawned touches its own feet first (TouchingFloor counts from -1) and the play area
    static void Step()
    {
        // The frame runs first, so a player instantiated during it gets its contacts before the
        // next frame's Start and Update.
        Host.Frame(FrameLength);
        foreach (var p in Object.FindObjectsOfType<PlayerController>())
            if (placed.Add(p))
            {
                var body = p.GetComponent<Collider2D>();
                // GetChild(1) relies on the child order that Player builds: Body first, then Feet.
                Host.Touch(p.transform.GetChild(1).GetComponent<Collider2D>(), body);
                // The play area is the PlayerSpawn object's collider. The contact stays until a
                // part command, so both sides get OnTriggerStay2D every frame.
                Host.Touch(body, Object.FindObjectOfType<PlayerSpawn>().GetComponent<Collider2D>());
            }
    }

    static void Report()
    {
        // Only Texts on active scene objects are checked. A Text already seen prints when its text
        // differs from the stored one; a new Text prints only if its text is non-null. Either way
        // the printed value is stored. A shown Text whose text becomes null prints with an empty
        // value.
        foreach (var t in Object.FindObjectsOfType<Text>())
            if (shown.TryGetValue(t, out var s) ? s != t.text : t.text != null) Console.WriteLine($"{t.gameObject.name}: {shown[t] = t.text}");
    }

    /// <summary>
    /// With no object, prints the names of the active root objects. Otherwise prints the object's
    /// world position, its own active flag, its children's names and every component's public
    /// instance fields.
    /// </summary>
    static void Show(GameObject g)
    {
        if (g == null)
        {
            Console.WriteLine(string.Join(", ", Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject.name)));
            return;
        }
        Console.WriteLine($"{g.name} at {g.transform.position}, active {g.activeSelf}, children: "
            + string.Join(", ", Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject.name)));
        // Only public fields are listed, so Transform shows localPosition but not the position
        // property.
        foreach (var c in g.GetComponents<Component>())
            Console.WriteLine($"  {c.GetType().Name}: " + string.Join(", ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => f.Name + "=" + Describe(f.GetValue(c)))));
    }

    /// <summary>
    /// Case order matters. A live Component shows its GameObject's name and any other live Object
    /// shows its own name. A destroyed Object is false, so it falls through to "null". A collection
    /// shows each element through Describe.
    /// </summary>
    static string Describe(object v) => v switch
    {
        Component c when c => c.gameObject.name,
        Object o => o ? o.name : "null",
        null => "null",
        string s => s,
        ICollection list => "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]",
        _ => $"{v}",
    };

    // "Name" or "Parent/Child"
    public static GameObject Find(string path)
    {
        // Only the first slash splits. GameObject.Find sees only active scene objects, at any
        // depth. Transform.Find then walks the rest as child names whether or not they are active,
        // so "Bridge/Deck" finds Deck even if Deck is inactive.
        var parts = path.Split('/', 2);
        var g = GameObject.Find(parts[0]);
        if (g != null && parts.Length > 1) g = g.transform.Find(parts[1])?.gameObject;
        // A missing object or child throws ArgumentException, which Run prints.
        return g ?? throw new ArgumentException("no object " + path);
    }

    /// <summary>
    /// The collider must be on the named object itself, not on one of its children.
    /// </summary>
    static Collider2D Collider(string path) => Find(path).GetComponent<Collider2D>() ?? throw new ArgumentException(path + " has no collider");

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The parent is set before the position, so x and y are local to the parent; z stays 0.
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static PlayableAsset Clip(string name, float duration, string signal = null) => new PlayableAsset { name = name, duration = duration, signal = signal };

    // scene 0: the airship, its crew, its UI and the prefabs that the scripts instantiate
    static void BuildScene()
    {
        var camera = Make("Main Camera", tag: "MainCamera");
        camera.AddComponent<Camera>().orthographicSize = 10;
        var focus = camera.AddComponent<FocusController>();
        focus.borderSize = 4;
        focus.scale = 1;

        var altitude = Make("Altitude").AddComponent<Altitude>();
        altitude.heightCap = 1000;
        altitude.altiduteText = altitude.gameObject.AddComponent<Text>();
        altitude.backgroundImage = altitude.gameObject.AddComponent<Image>();
        altitude.DialImage = Make("Dial", altitude.gameObject).AddComponent<Image>();
        var timer = Make("Timer").AddComponent<TimerUI>();
        timer.missionText = timer.gameObject.AddComponent<Text>();

        var final = Make("FinalScreen").AddComponent<FinalScreenController>();
        final.director = final.gameObject.AddComponent<PlayableDirector>();
        final.introGameOver = Clip("IntroGameOver", 1);
        final.outroGameOver = Clip("OutroGameOver", 1);
        final.buttonExit = Clip("ButtonExit", 0.5f, "ButtonDisapear");

        var items = Make("ItemManager").AddComponent<ItemManager>();
        // IDs follow the list order, Wrench 0 to Gear 3, and each active sprite's name is the item
        // name with Active appended.
        items.ItemList = new[] { "Wrench", "Plank", "Rope", "Gear" }
            .Select((n, i) => new item { ID = i, ItemIdle = new Sprite { name = n }, ItemActive = new Sprite { name = n + "Active" } }).ToList();
        // A prefab and its children stay out of the scene: FindObjectsOfType and GameObject.Find
        // never see them until Instantiate makes a copy.
        var itemPrefab = Host.Prefab("Item");
        itemPrefab.AddComponent<ItemController>().spriteRenderer = itemPrefab.AddComponent<SpriteRenderer>();
        itemPrefab.AddComponent<BoxCollider2D>();
        var spawner = Make("ItemSpawner").AddComponent<ItemSpawner>();
        spawner.ItemPrefab = itemPrefab;
        spawner.spawnGroup = Make("SpawnZones");
        // Three zones under SpawnZones, at x = -6, 0 and 6.
        for (int i = 0; i < 3; i++) Make("Zone" + i, spawner.spawnGroup, -6 + 6 * i, 0);

        var players = Make("PlayerSpawn");
        players.AddComponent<BoxCollider2D>();
        var spawn = players.AddComponent<PlayerSpawn>();
        // The spawn point sits one unit above PlayerSpawn.
        spawn.playerSpawn = Make("SpawnPoint", players, 0, 1).transform;
        spawn.playerPrefab1 = Player(0);
        spawn.playerPrefab2 = Player(1);
        spawn.playerPrefab3 = Player(2);
        spawn.playerPrefab4 = Player(3);

        // One HUD prefab serves all three repairable objects.
        var hud = Host.Prefab("RepairHud").AddComponent<ItemRepairHud>();
        ItemSlotsUI Slot(int i)
        {
            var slot = Make("Slot" + i, hud.gameObject, i - 2, 0).AddComponent<ItemSlotsUI>();
            slot.ItemImage = slot.gameObject.AddComponent<Image>();
            // The slots sit at x = -1, 0 and 1 (i - 2), and only Slot1 starts active.
            slot.gameObject.SetActive(i == 1);
            return slot;
        }
        hud.slot1 = Slot(1);
        hud.slot2 = Slot(2);
        hud.slot3 = Slot(3);
        hud.objectHealthBar = Make("HealthBar", hud.gameObject, 0, -1).AddComponent<FillBar>();
        hud.objectHealthBar.Amount = hud.objectHealthBar.gameObject.AddComponent<Image>();
        hud.objectHealthBar.goodCondition = new Color(0, 1, 0);
        hud.objectHealthBar.okayCondition = new Color(1, 1, 0);
        hud.objectHealthBar.badCondition = new Color(1, 0, 0);

        GameObject Repairable(string name, float x, int cost)
        {
            // Each repairable is a root object at y = 0: Engine at x = -8 with cost 1, Balloon at
            // 0 with cost 2, Bridge at 8 with cost 3.
            var g = Make(name, null, x, 0, "RepairableObject");
            var health = g.AddComponent<Health>();
            health.totalHealth = health.currentHealth = 10;
            var repair = g.AddComponent<RepairObjectController>();
            repair.repairCost = cost;
            repair.speedOfDisrepair = 1;
            repair.repairHudPrefab = hud.gameObject;
            g.AddComponent<BoxCollider2D>();
            return g;
        }
        Repairable("Engine", -8, 1);
        Repairable("Balloon", 0, 2);
        var bridge = Repairable("Bridge", 8, 3);
        // The Bridge object carries its own director, and its Deck child carries the Bridge
        // component with the break and fix clips.
        bridge.AddComponent<PlayableDirector>();
        var deck = Make("Deck", bridge).AddComponent<Bridge>();
        deck.breakBridgeAni = Clip("BreakBridge", 1);
        deck.fixBridgeAni = Clip("FixBridge", 1);
        deck.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        deck.gameObject.AddComponent<BoxCollider2D>();

        var bullet = Host.Prefab("Bullet");
        bullet.AddComponent<BulletController>();
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        bullet.AddComponent<BoxCollider2D>();
        Gun_Controller Gun(string name, GameObject parent, string tag, float fireRate, int damage)
        {
            // Each gun sits 3 units above its parent (or above the origin), with a hidden Reticle
            // 5 units above the gun. Its Activater points back at the gun.
            var gun = Make(name, parent, 0, 3, tag).AddComponent<Gun_Controller>();
            gun.gameObject.AddComponent<Activater>().controller = gun;
            gun.gameObject.AddComponent<BoxCollider2D>();
            gun.reticle = Make("Reticle", gun.gameObject, 0, 5);
            gun.reticle.SetActive(false);
            gun.weapon = new Gun_Controller.Weapon { bulletPrefab = bullet, fireRate = fireRate, damage = damage, speed = 20 };
            return gun;
        }
        // The ship's own gun, tagged Machine, with fireRate 0.25 and damage 60.
        Gun("Gun", null, "Machine", 0.25f, 60);

        var enemy = Host.Prefab("Enemy");
        enemy.AddComponent<Enemy>().speed = 5;
        enemy.AddComponent<EnemyHealth>();
        enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
        enemy.AddComponent<BoxCollider2D>();
        // This gun lies inside the Enemy prefab, so each Instantiate of Enemy copies it along.
        // Public fields that point into the prefab are remapped to the copies.
        Gun("EnemyGun", enemy, "Untagged", 2, 1);
        Make("Sky").AddComponent<EnemySpawner>().enemy = enemy;

        var popup = Host.Prefab("InfoPopUp");
        var captain = popup.AddComponent<CaptainDailogueController>();
        captain.textWriter = popup.AddComponent<TextWriter>();
        captain.uiText = popup.AddComponent<Text>();
        captain.director = popup.AddComponent<PlayableDirector>();
        // Because of playOnAwake, each copy's director starts IntroCaptain when Instantiate wakes
        // it. About 0.5 s later, playText is sent to the popup's components.
        captain.director.playOnAwake = true;
        captain.director.playableAsset = Clip("IntroCaptain", 0.5f, "playText");
        captain.outro = Clip("OutroCaptain", 0.5f, "FinishedOutro");

        var game = Make("GameController");
        var controller = game.AddComponent<GameController>();
        var hazards = game.AddComponent<HazardController>();
        hazards.infoPopUpPrefab = popup;
        // Each hazard names an object built above; Sky is the object that holds the EnemySpawner.
        hazards.Hazzards = new List<Hazzard>
        {
            new Hazzard { Object = "Engine", CaptainMessage = "The engine is on fire!" },
            new Hazzard { Object = "Balloon", CaptainMessage = "A gust tore the balloon!" },
            new Hazzard { Object = "Bridge", CaptainMessage = "The bridge is giving way!" },
            new Hazzard { Object = "Sky", CaptainMessage = "Enemy ship off the bow!" },
        };
        controller.altitdueUI = altitude;
        controller.missionTimer = timer;
        controller.uiGameOverMenu = final;
        controller.backdrop = Make("Backdrop");

        // A collider tagged Ladder at x = 4, and a floor one unit below the origin. Neither has a
        // script.
        Make("Ladder", null, 4, 0, "Ladder").AddComponent<BoxCollider2D>();
        Make("Floor", null, 0, -1).AddComponent<BoxCollider2D>();
    }

    /// <summary>
    /// The root holds the body collider and the scripts. Child 0 is Body, with its hand point at
    /// (0.5, 0.5). Child 1 is Feet, at y = -1. Step relies on this child order.
    /// </summary>
    static GameObject Player(int number)
    {
        var player = Host.Prefab("Player" + number);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Mover>().speed = 5;
        var controller = player.AddComponent<PlayerController>();
        var body = Make("Body", player);
        controller.body_2d = body.AddComponent<HumanBodyController>();
        controller.body_2d.animator = body.AddComponent<Animator>();
        controller.body_2d.objectPosition = Make("Hand", body, 0.5f, 0.5f).transform;
        var feet = Make("Feet", player, 0, -1);
        feet.AddComponent<TouchingFloor>();
        feet.AddComponent<BoxCollider2D>();
        return player;
    }
}
