// The game's scenes, built in code (there are no scene files): the objects and fields that the scripts find or
// use. Art and sound are blank placeholders; walls are boxes on layer 0, which is what the AI's sight lines test, and
// the ground is a wide box on a layer of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer 14 is the layer AIProtector's shot tests for a hit. The zombie root sits on layer 2,
    /// Unity's Ignore Raycast layer, which raycasts without a mask skip, so a shot passes its
    /// controller and reaches the body parts.
    /// </summary>
    public const int PlayerLayer = 9, ZombiePartLayer = 14, TreeLayer = 16, CivilianLayer = 18, IgnoreRaycastLayer = 2, GroundLayer = 8;

    /// <summary>
    /// A forest level's number is its index here plus one, so "Forest_grouphunt" at index 3 becomes
    /// level 4.
    /// </summary>
    public static readonly string[] ForestLevels = { "Forest_First1_NEW", "Forest_First", "Forest_Firstb_shotgunsolo", "Forest_grouphunt",
        "Forest_grouphunt_b_snipersolo", "Forest_corridordefense", "Forest_walking1", "Forest_walking_b_aksolo", "Forest_uphillTowerdefense",
        "Forest_friendsurvival", "Forest_friendsurvival_b_akdefense", "Forest_uphillSniperHunt", "Forest_mazesurvival", "Forest_defendmountain" };
    /// <summary>
    /// City levels are numbered the same way and marked as city: "City_5_friendsniper" at index 4
    /// becomes city level 5.
    /// </summary>
    public static readonly string[] CityLevels = { "City_Level1_reduced", "City_Level2_rooftop", "City_Level1b_soloshotgun", "City_Level3_survive",
        "City_5_friendsniper", "City_6_friendhunt", "City_6b_aksolo", "City_7_sniperfriendhunt", "City_8_friendprotect", "City_8b_snipersolo",
        "City_9_friendAKwalk", "City_10_roofprotect" };

    /// <summary>Each level controller with the scene it stands under; the lists' names where the class or its header ties it to one.</summary>
    public static readonly Dictionary<string, Type> Levels = new Dictionary<string, Type>
    {
        ["Forest_First1_NEW"] = typeof(FirstMap), ["Forest_grouphunt"] = typeof(FirstGroupHunt), ["Forest_walking1"] = typeof(DefenseOpenWalking),
        ["Forest_walking_b_aksolo"] = typeof(Forest_walking_b_aksolo), ["Forest_uphillTowerdefense"] = typeof(Forest_uphillTowerDef),
        ["Forest_defendmountain"] = typeof(DefendFromMountains),
        ["City_Level1_reduced"] = typeof(City_Level1), ["City_Level2_rooftop"] = typeof(City_Level2Rooftop),
        ["City_Level1b_soloshotgun"] = typeof(City_Level1b_soloshotgun), ["City_Level3_survive"] = typeof(City_Level3_survive),
        ["City_5_friendsniper"] = typeof(City_5_friendsniper), ["City_6_friendhunt"] = typeof(City_6_friendhunt),
        ["City_6b_aksolo"] = typeof(City_6b_aksolo), ["City_7_sniperfriendhunt"] = typeof(City_7_sniperfriendhunt),
        ["City_8_friendprotect"] = typeof(City_8_friendprotect), ["City_8b_snipersolo"] = typeof(City_8b_snipersolo),
        ["City_9_friendAKwalk"] = typeof(City_9_friendAKwalk), ["City_10_roofprotect"] = typeof(City_10_roofprotect),
        ["City_4_roofshootout"] = typeof(City_4_roofshootout), ["ContinuosEnemies"] = typeof(ContinuosEnemies),
        ["DefenseWalking2"] = typeof(DefenseWalking2), ["OpenSoloHunt"] = typeof(OpenSoloHunt), ["OpenSurvival"] = typeof(OpenSurvival),
        ["SHOTTEST"] = typeof(SHOTTEST),
    };

    // The numbers of the waypoints that each level's WaypointReached knows, for the friend's route.
    static readonly Dictionary<Type, int[]> routes = new Dictionary<Type, int[]>
    {
        [typeof(City_10_roofprotect)] = Enumerable.Range(1, 8).ToArray(), [typeof(City_4_roofshootout)] = Enumerable.Range(1, 5).ToArray(),
        [typeof(City_5_friendsniper)] = Enumerable.Range(1, 5).ToArray(), [typeof(City_6_friendhunt)] = Enumerable.Range(1, 8).ToArray(),
        [typeof(City_9_friendAKwalk)] = Enumerable.Range(1, 7).ToArray(), [typeof(City_Level1)] = new[] { 1, 2, 99 },
        [typeof(City_Level2Rooftop)] = Enumerable.Range(1, 9).ToArray(), [typeof(City_Level3_survive)] = Enumerable.Range(1, 5).ToArray(),
        [typeof(DefenseOpenWalking)] = Enumerable.Range(1, 7).ToArray(), [typeof(DefenseWalking2)] = Enumerable.Range(1, 5).ToArray(),
        [typeof(FirstGroupHunt)] = Enumerable.Range(1, 6).ToArray(), [typeof(FirstMap)] = Enumerable.Range(1, 3).ToArray(),
        [typeof(Forest_uphillTowerDef)] = Enumerable.Range(1, 4).ToArray(), [typeof(OpenSurvival)] = Enumerable.Range(1, 9).ToArray(),
    };

    /// <summary>
    /// Only builders are registered; a scene's objects are made when EngineHost loads it by name,
    /// so this must run before the first LoadScene.
    /// </summary>
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("MAIN", MainScene);
        EngineHost.RegisterScene("menu", Menu);
        EngineHost.RegisterScene("nguii", LevelSelect);
        foreach (var level in Levels)
        {
            // A name in neither list gets -1 from both lookups, so it becomes level 0 and not a
            // city, as with "City_4_roofshootout" or "SHOTTEST".
            int forest = Array.IndexOf(ForestLevels, level.Key), city = Array.IndexOf(CityLevels, level.Key);
            // forest and city are declared inside the loop body, so each builder keeps the values
            // of its own entry.
            EngineHost.RegisterScene(level.Key, () => Level(level.Value, city >= 0 ? city + 1 : forest + 1, city >= 0));
        }
    }

    // ---------- helpers ----------
    static GameObject Obj(string name, Transform parent = null, Vector3 position = default, string tag = null, int layer = 0, bool active = true)
    {
        var go = new GameObject(name) { layer = layer };
        if (tag != null) go.tag = tag;
        // The parent is set before the position, so the position is local to the parent, or world
        // when there is none.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    static T With<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// A one-sample, one-channel clip at 44100 Hz.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);
    static TextMeshProUGUI Tmp(string name, Transform parent, bool active = true) => With<TextMeshProUGUI>(Obj(name, parent, active: active));
    static GameObject Prefab(GameObject go) => EngineHost.MakePrefab(go);

    static GameObject Box(string name, Vector3 position, Vector3 size, int layer = 0, Transform parent = null)
    {
        var go = Obj(name, parent, position, layer: layer);
        // The collider is centred on the object, so position is the box's centre and size its full
        // extent.
        With<BoxCollider>(go, b => b.size = size);
        return go;
    }

    // The ground the characters stand on: its top at height 0, on a layer that the sight lines don't test.
    static void Ground() => Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400), GroundLayer);

    /// <summary>
    /// Spreads count objects evenly on a circle in the horizontal plane, each named with its index.
    /// Object 0 sits at +z, and the angle grows towards +x; with 8 at radius 40, object 2 (angle
    /// π/2) is at (40,0,0). The objects get the tag and parent that are passed in.
    /// </summary>
    static Transform[] Ring(string name, int count, float radius, string tag, Transform parent = null, Vector3 center = default) =>
        Enumerable.Range(0, count).Select(i =>
        {
            double a = i * 2 * Math.PI / count;
            return Obj(name + i, parent, center + new Vector3((float)Math.Sin(a) * radius, 0, (float)Math.Cos(a) * radius), tag).transform;
        }).ToArray();

    static void Nodes()
    {
        // A 5×5 grid of nodes tagged "node" at -35, -15, 5, 25 and 45 on both axes, 25 in all;
        // Astar_algorithm finds its nodes by that tag.
        for (int x = -40; x <= 40; x += 20)
            for (int z = -40; z <= 40; z += 20)
                Obj("Node " + x + "," + z, position: new Vector3(x + 5, 0, z + 5), tag: "node");
    }

    // ---------- prefabs ----------
    public static GameObject Explosion() => Prefab(Obj("Explosion"));

    /// <summary>A zombie: AI, health, path finder, six body parts on layer 14 (Head among them) and its three guns.</summary>
    public static GameObject Zombie(int type)
    {
        var z = Obj("Zombie" + type, layer: IgnoreRaycastLayer);
        // Centred at height 1, like the player's and friend's controllers.
        With<CharacterController>(z, c => { c.center = new Vector3(0, 1, 0); c.radius = 0.4f; });
        With<Animator>(z);
        With<AudioSource>(z);
        With<BPHealthZpmbie>(z);
        With<Astar_algorithm>(z);
        // Name, local position and full size of each body part. Each part becomes a box on layer
        // 14 that is a direct child of the zombie, with a kinematic rigidbody, so a hit part's
        // root reaches the zombie and its BPHealthZpmbie while the zombie itself has no parent.
        var parts = new (string, Vector3, Vector3)[] { ("Head", new Vector3(0, 1.7f, 0), new Vector3(0.3f, 0.3f, 0.3f)),
            ("Abs", new Vector3(0, 1.2f, 0), new Vector3(0.5f, 0.6f, 0.3f)), ("LArm", new Vector3(-0.35f, 1.2f, 0), new Vector3(0.15f, 0.6f, 0.15f)),
            ("RArm", new Vector3(0.35f, 1.2f, 0), new Vector3(0.15f, 0.6f, 0.15f)), ("LLeg", new Vector3(-0.15f, 0.45f, 0), new Vector3(0.2f, 0.9f, 0.2f)),
            ("RLeg", new Vector3(0.15f, 0.45f, 0), new Vector3(0.2f, 0.9f, 0.2f)) };
        foreach (var (name, at, size) in parts)
            With<Rigidbody>(Box(name, at, size, ZombiePartLayer, z.transform), r => r.isKinematic = true);
        // The three guns are made inactive at the same spot at the right hand.
        GameObject Gun(string name) => Obj(name, z.transform, new Vector3(0.3f, 1.2f, 0.4f), active: false);
        // Each call builds its own rocket and explosion prefabs, so each of the eight zombie types
        // in a level has separate ones.
        var rocket = Prefab(Obj("Rocket"));
        With<RocketFlight>(rocket, r => { r.speed = 25; r.explosion = Explosion(); });
        With<Rigidbody>(rocket, r => r.useGravity = false);
        With<SphereCollider>(rocket, s => s.radius = 0.15f);
        With<AIScript>(z, ai =>
        {
            // Mask 1 is layer 0, the layer of the walls; the ground mask is 1 << 8 = 256.
            ai.lmask = 1;
            ai.groundMask = 1 << GroundLayer;
            // Five hit clips, hit0 to hit4.
            ai.hits = Enumerable.Range(0, 5).Select(i => Clip("hit" + i)).ToArray();
            ai.growls = new[] { Clip("growl0"), Clip("growl1") };
            ai.ak47Fire = Clip("ak47Fire");
            ai.m60Fire = Clip("m60Fire");
            ai.rocketFlush = Clip("rocketFlush");
            ai.ak47weapon = Gun("AK47");
            ai.muzzleFireAK47 = With<ParticleSystem>(ai.ak47weapon);
            ai.m60weapon = Gun("M60");
            ai.muzzleFireM60 = With<ParticleSystem>(ai.m60weapon);
            ai.rocketweapon = Gun("RocketLauncher");
            ai.rocket = rocket;
            ai.aimRocket = Obj("AimRocket", z.transform, new Vector3(0.3f, 1.5f, 1.2f)).transform;
            ai.aimTarget = Obj("AimTarget", z.transform, new Vector3(0.3f, 1.4f, 0.8f)).transform;
        });
        // Made into a prefab only after every component is set up.
        return Prefab(z);
    }

    static GameObject Pickup(string name) => Prefab(Obj(name));

    // ---------- the player and the HUD ----------
    static GameObject Player()
    {
        var player = Obj("Player", tag: "Player", layer: PlayerLayer);
        With<CharacterController>(player, c => c.center = new Vector3(0, 1, 0));
        var grenade = Obj("Grenade");
        With<GrenadeExp>(grenade, g => g.explosion = Explosion());
        With<Rigidbody>(grenade, r => r.useGravity = false);
        With<SphereCollider>(grenade, s => { s.radius = 0.1f; s.isTrigger = true; });
        With<PlayerShoot>(player, s => s.grenade = Prefab(grenade));
        With<PlayerManager>(player);
        With<RotatePlayerTPAD>(player);
        // The camera is a child at eye height 1.6 and tagged MainCamera, which is how Camera.main,
        // and with it Program.Aim, finds it.
        var cam = Obj("Main Camera", player.transform, new Vector3(0, 1.6f, 0), tag: "MainCamera");
        With<Camera>(cam);
        With<AudioSource>(cam);
        With<CameraControl_1>(cam);
        With<Animator>(cam);
        // Level later finds this object by name to hang the weapon objects under it.
        var gun = Obj("Gun_Animator", cam.transform, new Vector3(0.2f, -0.2f, 0.4f));
        With<Animator>(gun);
        Obj("fps_sniper", gun.transform);
        With<PumpAction>(Obj("fps_shotgun", gun.transform));
        With<Camera>(Obj("Camera", cam.transform));
        return player;
    }

    static void Canvas(out GameObject pause, out GameObject gameOver, out Transform stats, out GameObject loadingForest, out GameObject loadingCity)
    {
        var canvas = Obj("Canvas").transform;
        Tmp("Wave", canvas);
        Tmp("killamount", canvas);
        Obj("KillsText", canvas);
        With<Text>(Obj("civEscNumb", canvas));
        With<Animation>(Obj("deadScreen", canvas));
        // The touchpad binds to the player's RotatePlayerTPAD, which it finds by the name
        // "Player", so Player() must be built before Canvas runs.
        With<TouchControlsKit.TCKTouchpad>(Obj("Touchpad0", canvas), t => { t.sensitivity = 4; t.boundMethod = GameObject.Find("Player").GetComponent<RotatePlayerTPAD>().PlayerRotation; });
        Obj("Cross", canvas);
        Obj("ScopeCross0", canvas, tag: "scopeCross");
        Obj("ScopeCross1", canvas, tag: "scopeCross");
        With<Text>(Obj("Ztext", canvas));
        // Zoom runs from 1 to 4 starting at 1; sensitivity from 1 to 10 starting at 4.
        var zoomSlider = With<Slider>(Obj("ZoomSlider", canvas), s => { s.minValue = 1; s.maxValue = 4; s.value = 1; });
        var sensSlider = With<Slider>(Obj("SensSlider", canvas), s => { s.minValue = 1; s.maxValue = 10; s.value = 4; });
        var scope = Obj("Scope", canvas, active: false);
        var zoom = With<Zoom>(Obj("Zoom", canvas), z => { z._slider = zoomSlider; z._sensSlider = sensSlider; z.scopeModel = scope; });
        // Moving the zoom slider calls zoomaa.
        zoomSlider.onValueChanged.AddListener(v => zoom.zoomaa());
        // Sensitivity has two listeners, which run in the order they were added: SensChanged
        // first, then SaveNewChange.
        sensSlider.onValueChanged.AddListener(v => zoom.SensChanged());
        sensSlider.onValueChanged.AddListener(v => zoom.SaveNewChange());
        var look = Obj("LookArea", canvas);
        var touch = With<touchCntrl>(look);
        // The manager handles the single touchCntrl on the same LookArea object.
        With<TouchManager>(look, m => m.touches2Manage = new TouchLogic[] { touch });
        With<ShotGunButton>(Obj("ShotgunButton", canvas));
        pause = Obj("PauseMenu", canvas, active: false);
        With<PauseMenuScript>(pause);
        gameOver = Obj("GameOverPanel", canvas, active: false);
        var statsPanel = Obj("LevelStats", canvas, active: false);
        // One text for each statistic, all under the stats panel, which starts hidden.
        foreach (var n in new[] { "timeN", "killsN", "shotsN", "headshotsN", "accuracyN" }) Tmp(n, statsPanel.transform);
        stats = statsPanel.transform;
        loadingForest = Obj("LoadingForest", canvas, active: false);
        loadingCity = Obj("LoadingCity", canvas, active: false);
    }

    // ---------- a level ----------
    public static void Level(Type controller, int levelNmbr, bool isCity)
    {
        // The player comes first, because Canvas binds the touchpad to its rotation script.
        var player = Player();
        Canvas(out var pause, out var gameOver, out var stats, out var loadingForest, out var loadingCity);
        Obj("Camera_stats_place", position: new Vector3(0, 20, -20));
        var trees = Obj("TREES").transform;
        // Six trees on layer 16, 25 from the centre.
        foreach (var t in Ring("Tree", 6, 25, null, trees)) t.gameObject.layer = TreeLayer;
        // Between the lines from the player to the spawn points, so every spawn point is in sight of the player.
        Box("Wall", new Vector3(5.7f, 1.5f, 13.9f), new Vector3(3, 3, 3));
        // Both walls stand about 15 from the player at the origin. Measured from +z towards +x,
        // the first is at about 22° (between spawn points at 0° and 45°) and the second at about
        // 248° (between 225° and 270°).
        Box("Wall", new Vector3(-13.9f, 1.5f, -5.7f), new Vector3(3, 3, 3));
        Ground();
        // Eight spawn points 40 out and 45° apart, at 0°, 45°, … 315°.
        Ring("SpawnPoint", 8, 40, "Respawn");
        // Two escape points 60 out: one at +z and the other at -z.
        Ring("Escape", 2, 60, "wpEscape");
        Nodes();

        var groups = Enumerable.Range(0, 4).Select(i =>
        {
            // The four group locations sit at the corners: i = 0 is (45,45), 1 is (-45,45), 2 is
            // (45,-45) and 3 is (-45,-45).
            var g = Obj("GroupLoc" + i, position: new Vector3(i % 2 == 0 ? 45 : -45, 0, i < 2 ? 45 : -45));
            // Each corner holds two GroupSpawn points 3 apart from its centre, also tagged
            // Respawn, so a level has 8 + 4 × 2 = 16 objects with that tag.
            Ring("GroupSpawn", 2, 3, "Respawn", g.transform);
            return g;
        }).ToArray();
        var wpSet = Obj("WPSet", active: false);

        // The player is always a target; the friend's body joins it only where the level has a
        // route.
        var targets = new List<GameObject> { player };
        GameObject friendBody = null, friendRoot = null;
        if (routes.TryGetValue(controller, out var route))
        {
            // The friend is a root with the body as its child; AIProtector walks the parent, so
            // the root carries the body along.
            friendRoot = Obj("Friend", position: new Vector3(3, 0, 3));
            friendBody = Obj("FriendBody", friendRoot.transform, tag: "Civilian", layer: CivilianLayer);
            With<CharacterController>(friendBody, c => { c.center = new Vector3(0, 1, 0); c.radius = 0.4f; });
            With<AICivilian>(friendBody);
            var routeRoot = Obj("Route").transform;
            // Waypoints are named by their number and placed along +z at 3 + 4n: waypoint 1 is at
            // (3,0,7), and City_Level1's waypoint 99 is at (3,0,399). AIProtector reads the number
            // back from the name.
            var waypoints = route.Select(n => Obj(n.ToString(), routeRoot, new Vector3(3, 0, 3 + 4 * n)).transform).ToArray();
            // In City_Level1 the friend's protector starts disabled.
            With<AIProtector>(friendBody, p => { p.route = waypoints; p.enabled = controller != typeof(City_Level1); });
            targets.Add(friendBody);
        }

        // Found by name, so this must come after Player(); both weapons start hidden.
        var weapons = Enumerable.Range(0, 2).Select(i => Obj("Weapon" + i, GameObject.Find("Gun_Animator").transform, active: false)).ToArray();
        // The sniper friend: a protector without a route, shooting far, whose kills count as 30/31.
        var buddy = Obj("SniperBuddy", position: new Vector3(-3, 0, -3), active: false);
        // With an empty route the buddy never walks; a rangeSq of 10000 gives a range of 100.
        With<AIProtector>(buddy, p => { p.route = new Transform[0]; p.shooter = 3; p.rangeSq = 10000; p.damage = 10; p.fireRate = 2; });

        var gm = Obj("Game Manager", position: new Vector3(0, -500, 0));
        With<CivilianMngr>(gm, c => c._targets = targets);
        With<GameManager>(gm, g =>
        {
            g.pausemenu = pause; g.gameOver = gameOver; g.levelStatsPnl = stats; g.loadingForest = loadingForest; g.loadingCity = loadingCity;
            g.gameoverSound = Clip("gameover"); g.levelcompletedSound = Clip("levelcompleted");
        });
        // Every type in Levels must derive from LEVELCNTRL, or this cast throws.
        var level = (LEVELCNTRL)gm.AddComponent(controller);
        level.levelNmbr = levelNmbr;
        level.isCity = isCity;
        level.grouplocs = groups;
        level.wpSet = wpSet;
        level.weapons = weapons;
        // City_10_roofprotect gets its friend's body through ActiveFriend instead, and levels
        // without a route get an empty array.
        level.friends = friendRoot != null && controller != typeof(City_10_roofprotect) ? new[] { friendRoot.transform } : new Transform[0];
        if (level is City_10_roofprotect c10) c10.ActiveFriend = friendBody;
        if (level is ContinuosEnemies ce) ce.SniperProtector = buddy;
        if (level is OpenSoloHunt osh) osh.SniperProtector = buddy;
        if (level is SHOTTEST st) st.sniperBuddy = buddy;
        With<ObjectPoolController>(gm, p =>
        {
            // Eight zombie types, numbered 0 to 7.
            p.zombieTypes = Enumerable.Range(0, 8).Select(Zombie).ToArray();
            p.ammobox = Pickup("AmmoBox"); p.grenadebox = Pickup("GrenadeBox");
            p.bulletLineEnemy = Pickup("BulletLine"); p.gunBlood = Pickup("GunBlood");
        });
        With<Radar>(gm);
        With<Mutilator>(gm);
    }

    // ---------- the menus ----------
    static void MainScene()
    {
        var cam = Obj("Main Camera", position: new Vector3(0, 2, -10), tag: "MainCamera");
        With<Camera>(cam);
        With<AudioSource>(cam);
        With<Animator>(cam);
        var ui = Obj("Menu UI").transform;
        With<Animator>(ui.gameObject);
        var map = Obj("CityMap", ui);
        With<Animator>(Obj("MapFlash", map.transform));
        var lockki = Obj("Lock", map.transform);
        // The city map button starts non-interactable, and City_MAP_active receives its lock
        // object.
        With<Button>(map, b => b.interactable = false);
        With<City_MAP_active>(map, m => m.lockki = lockki);
        var loadingForest = Obj("LoadingForest", ui, active: false);
        var loadingCity = Obj("LoadingCity", ui, active: false);
        Ground();
        // Three spawn points 8 from the centre.
        Ring("SpawnPoint", 3, 8, "Respawn");
        // The menu's only civilian target, 20 ahead on +z.
        var target = Obj("MenuTarget", position: new Vector3(0, 0, 20), tag: "Civilian", layer: CivilianLayer);
        With<CharacterController>(target, c => c.center = new Vector3(0, 1, 0));
        With<AICivilian>(target);
        // A bare object, there only to be found by its name and tag.
        Obj("Player", position: new Vector3(0, 0, -10), tag: "Player");
        Nodes();
        var gm = Obj("Game Manager");
        With<GameManager>(gm, g => { g.loadingForest = loadingForest; g.loadingCity = loadingCity; g.pausemenu = Obj("PauseMenu", ui, active: false); });
        With<CivilianMngr>(gm, c => c._targets = new List<GameObject> { target });
        With<GoogleMobileAdsDemoScript>(gm);
        // The menu uses three zombie types.
        With<MenuSceneSpawn>(gm, m => m.enemyTypes = Enumerable.Range(0, 3).Select(Zombie).ToArray());
    }

    static void Menu()
    {
        With<FirstMenu>(Obj("Menu"));
        var reporter = Obj("Reporter");
        With<Reporter>(reporter);
        With<ReporterGUI>(reporter);
    }

    static void LevelSelect()
    {
        var menus = Obj("Menus");
        var main = Obj("MainMenu", menus.transform);
        var play = Obj("PlayMenu", menus.transform);
        // Four act entries, named "1" to "4" under PlayMenu, each with a "Locked" child tagged
        // "locked".
        for (int act = 1; act <= 4; act++)
            Obj("Locked", Obj(act.ToString(), play.transform).transform, tag: "locked");
        With<SaveAndLoad>(menus);
        With<MainMenus>(menus);
    }
}
