// The start: builds the two scenes in code, as the scene files would, and plays the phone's part from the
// inputs typed one a line (README). After each line it prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the objects that MainGameScene builds so that Do and Show can reach them. After a scene
/// change the old objects are destroyed, and by UnityEngine.Object's == they compare equal to null
/// until MainGameScene sets the fields again.
/// </summary>
public static class Program
{
    public static Player player;
    public static CameraController cam;
    public static GameController game;
    public static GameHudController hud;
    public static LeftJoystick stick;
    public static MultiImage multiImage;
    /// <summary>
    /// Maps a tap name to the object whose active state decides whether the button is on screen,
    /// and to the action the tap runs. Each scene builder clears it, so only the current scene's
    /// buttons can be tapped.
    /// </summary>
    static readonly Dictionary<string, (GameObject shown, Action press)> buttons = new Dictionary<string, (GameObject, Action)>();
    const string Usage = "inputs: wait S | aim X Y Z | move X Y | tap play|shoot|turnoff|restart | key F9 | press OBJECT METHOD [N]";

    public static void Main()
    {
        // The invariant culture makes the printed vectors and colours use a dot for decimals on
        // any machine, matching how inputs are parsed.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The builders must be registered first. LoadScene only records the request, and the first
        // Engine frame looks the builder up by name.
        Register();
        SceneManager.LoadScene("Menu");
        Console.WriteLine(Usage);
        // Each input is followed by a tenth of a second of frames, so that the screen shows what it did.
        for (string line = ""; line != null; line = Console.ReadLine())
        {
            Do(line);
            // At 0.02 s a step, this is Math.Round(0.1 / 0.02) = 5 frames.
            Engine.Run(0.1f);
            Show();
        }
    }

    public static void Register()
    {
        SceneManager.scenes["Menu"] = MenuScene;
        SceneManager.scenes["MainGame"] = MainGameScene;
    }

    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                // Runs Round(S / 0.02) frames, so "wait 1" gives 50 frames before the usual 5.
                case "wait": Engine.Run(F(1)); break;
                // The phone held so that the camera (CameraController: attitude times a half turn about z) looks at the point.
                case "aim": Input.gyro.attitude = Quaternion.LookRotation(new Vector3(F(1), F(2), F(3)) - cam.transform.position) * new Quaternion(0, 0, 1, 0); break;
                // The stick keeps this direction until the next move, so "move 0 0" is the way to
                // let go.
                case "move": stick.direction = new Vector3(F(1), F(2), 0); break;
                // A button whose object is inactive counts as hidden and ignores the tap. "shoot"
                // is bound to the HUD object, which stays active for the whole game scene.
                case "tap": if (buttons[words[1]].shown.activeSelf) buttons[words[1]].press(); break;
                // The name must match a KeyCode member, such as F9. The key reads as down during
                // the next frame only.
                case "key": Input.Press(Enum.Parse<KeyCode>(words[1])); break;
                // Find sees only active objects. With N the method is called with that int;
                // without it, the method is called with no argument.
                case "press": GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? int.Parse(words[3]) : (object)null); break;
                default: Console.WriteLine(Usage); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(Usage + "  (" + e.Message + ")");
        }
    }

    static void Show()
    {
        // game stays null in the menu. After a reload it compares equal to null because it has
        // been destroyed, so this check also covers a return to the menu.
        if (game == null)
        {
            Console.WriteLine("MENU  [play]");
            return;
        }
        string Bar(FillBar bar) => $"{bar.barImage.fillAmount:F2} {bar.barImage.color}";
        Console.WriteLine($"HUD  hp {Bar(hud.playerHpBar)} | base {Bar(hud.baseHpBar)} | {hud.enemysCount.text.text} | {hud.dayCount.text.text}"
            + (hud.fireText.activeSelf ? " | FIRE!" : "") + (hud.trunOffButton.activeSelf ? " | [turnoff] " + hud.trunOfftimes.text.text : "")
            + (hud.gameOverPanel.activeSelf ? " | GAME OVER [restart]" : "") + " | image " + multiImage.image.sprite?.name);
        Console.WriteLine($"Player {player.transform.position} facing {player.transform.forward} hp {player.hp} | aim {cam.hitPoint} target "
            + (cam.HasTarget() ? cam.GetEnemyTarget().transform.position.ToString() : "none"));
        // Only active objects are listed, so the inactive Enemy template is skipped and only its
        // clones appear. An enemy shows as dead when its animator's IsAlive bool is false or was
        // never set.
        foreach (var e in UnityEngine.Object.FindObjectsOfType<Enemy>())
            Console.WriteLine($"Enemy {e.transform.position} hp {e.hp}{(e.enemyController.animator.GetBool("IsAlive") ? "" : " dead")} | {string.Join(" ", e.enemyController.animator.triggers.TakeLast(3))}");
        foreach (var f in game.fires)
            Console.WriteLine(f.gameObject.name + (f.AlredyBuring ? $" burning {f.burnduration} s, intensity {f.burnIntensity}, {f.timesToOff} taps" : " out"));
    }

    public static void MenuScene()
    {
        buttons.Clear();
        var menu = new GameObject("Menu").AddComponent<Menu>();
        buttons["play"] = (menu.gameObject, menu.ActivateScene);
    }

    public static void MainGameScene()
    {
        // Fields are set after AddComponent. An Awake sent by AddComponent on an active object
        // runs before that and sees them unset, while Start runs on the next frame and sees them
        // set.
        buttons.Clear();
        // A 200 by 200 ground slab whose top face is at y = 0.
        Box(new GameObject("Ground"), new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        var hudObject = new GameObject("HUD");
        stick = hudObject.AddComponent<LeftJoystick>();
        player = new GameObject("Player").AddComponent<Player>();
        player.gameObject.AddComponent<PlayerMovement>().leftJoystick = stick;
        // The box reaches from y = 0 to 1.2, standing on the ground.
        Box(player.gameObject, new Vector3(0, 0.6f, 0), new Vector3(0.8f, 1.2f, 0.8f));

        // The camera is also the shot point: it follows the player at 1.5, above his box.
        var camera = new GameObject("Camera");
        cam = camera.AddComponent<CameraController>();
        cam.follow = player.transform;
        camera.AddComponent<SetAsFollow>().follow = player.transform;
        var gun = camera.AddComponent<PlayerShoot>();
        gun.shotPoint = camera.transform;
        gun.gunParticles = camera.AddComponent<ParticleSystem>();
        gun.gunAudio = camera.AddComponent<AudioSource>();
        gun.cameraController = cam;
        // Kept inactive as a template. Its components get no messages, and Find cannot see it.
        gun.bullet = Inactive("Bullet");
        var motor = gun.bullet.AddComponent<BulletMotor>();
        motor.bulletImpact = Inactive("Impact");
        motor.bulletDamage = 10;
        // The bullet's box is a trigger, so overlapping another box sends it trigger messages.
        Box(gun.bullet, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f)).isTrigger = true;

        // Instantiate points each clone's references to the template's own components (animator,
        // agent, patrol, npc) at the clone's copies. StartParticle and DieParticle are separate
        // objects, so every clone shares those same two.
        var enemyPrefab = Inactive("Enemy");
        var enemy = enemyPrefab.AddComponent<Enemy>();
        enemy.hp = 30;
        enemy.warningRange = 6;
        enemy.atackRange = 2;
        enemy.atackDelay = 0.5f;
        enemy.atackRate = 1.5f;
        enemy.enemyController = enemyPrefab.AddComponent<EnemyController>();
        enemy.enemyController.animator = enemyPrefab.AddComponent<Animator>();
        enemy.enemyController.startParticle = Inactive("StartParticle");
        enemy.enemyController.dieParticle = Inactive("DieParticle");
        enemy.patrol = enemyPrefab.AddComponent<PatrolController>();
        var npc = enemy.patrol.npcController = enemyPrefab.AddComponent<NpcController>();
        npc.agent = enemyPrefab.AddComponent<NavMeshAgent>();
        // With 0.02 s frames the agent covers 0.04 units a frame toward its destination and stops
        // within 0.5 of it.
        npc.agent.speed = 2;
        npc.agent.stoppingDistance = 0.5f;
        Box(enemyPrefab, new Vector3(0, 0.75f, 0), new Vector3(1, 1.5f, 1));

        var spawner = new GameObject("Spawner").AddComponent<EnemysController>();
        // Each route is four ground points named after the route, for example Route1.0 at (-10, 0,
        // 10).
        spawner.routes.Add(Route("Route1", (-10, 10), (10, 10), (10, 20), (-10, 20)));
        spawner.routes.Add(Route("Route2", (-15, -10), (15, -10), (15, -20), (-15, -20)));
        // One spawn point at each end of the map, z = 25 and z = -25.
        spawner.spwansPoints.Add(Point("Spawn1", 0, 25));
        spawner.spwansPoints.Add(Point("Spawn2", 0, -25));
        spawner.enemysPrefabs.Add(enemyPrefab);
        spawner.onStart = true;
        spawner.minSpawnRate = 10;
        spawner.maxSpawnRate = 20;

        game = new GameObject("Game").AddComponent<GameController>();
        game.player = player;
        // This matches the base bar's maxFill of 300.
        game.baseIntegrity = 300;
        game.fires.Add(Fire("Fire1", -12));
        game.fires.Add(Fire("Fire2", 12));

        hud = hudObject.AddComponent<GameHudController>();
        hud.playerHpBar = Bar(new GameObject("PlayerHpBar"), 100);
        hud.baseHpBar = Bar(new GameObject("BaseHpBar"), 300);
        hud.enemysCount = Text(new GameObject("EnemiesText"), "Enemies:");
        hud.dayCount = Text(new GameObject("DayText"), "Day");
        hud.fireText = Inactive("FireText");
        hud.trunOffButton = Inactive("TrunOffButton");
        // The taps text and its fill bar sit on the turn-off button's own object. They get
        // messages, and so refresh, only while that button is shown.
        hud.trunOfftimes = Text(hud.trunOffButton, "Taps:");
        hud.trunOffButonFill = Bar(hud.trunOffButton, 0);
        hud.gameOverPanel = Inactive("GameOverPanel");
        buttons["shoot"] = (hudObject, gun.Shoot);
        buttons["turnoff"] = (hud.trunOffButton, hud.ReduceTimesTuTrunOff);
        buttons["restart"] = (hud.gameOverPanel, game.ReloadGame);

        var screenshots = new GameObject("Screenshots").AddComponent<TakeScreenshot>();
        screenshots.debugger = true;
        screenshots.rate = 5;
        multiImage = new GameObject("MultiImage").AddComponent<MultiImage>();
        multiImage.image = multiImage.gameObject.AddComponent<Image>();
        // Three sprites named Sprite1 to Sprite3. Show prints the name of the one currently on the
        // image.
        for (int i = 1; i <= 3; i++) multiImage.sprites.Add(new Sprite { name = "Sprite" + i });
        multiImage.value = 1;
        multiImage.refreshOnUpdate = true;
    }

    static GameObject Inactive(string name)
    {
        // The object is created active and then switched off. Components added after that get no
        // Awake until it is activated.
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    static BoxCollider Box(GameObject o, Vector3 center, Vector3 size)
    {
        var box = o.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    static Transform Point(string name, float x, float z)
    {
        // Points lie on the ground at y = 0.
        var point = new GameObject(name).transform;
        point.position = new Vector3(x, 0, z);
        return point;
    }

    static Route Route(string name, params (float x, float z)[] points)
    {
        var route = new GameObject(name).AddComponent<Route>();
        // Each waypoint is named after the route and its index, which keeps the names apart when
        // the "press" input looks an object up with Find.
        route.wayPoints = points.Select((p, i) => Point(name + "." + i, p.x, p.z)).ToArray();
        return route;
    }

    // A fire spot with its turn-off area around it.
    static FireSpot Fire(string name, float x)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, 0, 0);
        var spot = o.AddComponent<FireSpot>();
        spot.fireParticle = o.AddComponent<ParticleSystem>();
        o.AddComponent<TrunOffArea>().spot = spot;
        // A trigger box 4 wide and 4 deep, from the ground to a height of 2, around the fire's
        // position.
        Box(o, new Vector3(0, 1, 0), new Vector3(4, 2, 4)).isTrigger = true;
        return spot;
    }

    static FillBar Bar(GameObject o, float maxFill)
    {
        var bar = o.AddComponent<FillBar>();
        bar.barImage = o.AddComponent<Image>();
        // The gradient runs red at 0, yellow at 0.5 and green at 1. At 0.75 it blends yellow (1,
        // 0.92, 0.016) and green halfway, giving (0.5, 0.96, 0.008).
        bar.color = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.yellow, 0.5f), new GradientColorKey(Color.green, 1) } };
        bar.maxFill = maxFill;
        // With refreshOnUpdate set, the bar is redrawn each frame without other calls.
        bar.refreshOnUpdate = true;
        return bar;
    }

    static TextDisplay Text(GameObject o, string preText)
    {
        var text = o.AddComponent<TextDisplay>();
        text.text = o.AddComponent<TextMeshProUGUI>();
        text.preText = preText;
        // As with the bars, the text refreshes every frame on its own.
        text.refreshOnUpdate = true;
        return text;
    }
}
