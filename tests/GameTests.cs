// One test a job of ../shared/jobs.md, through the scenes that the example builds and the inputs that it
// gives, then the rules the jobs rest on. The engine stand-in is static: the tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test drives the game through text commands given to Program.Do: taps, aim points, stick
/// moves, key presses, and presses that call a method on a named object. It moves time forward with
/// Engine.Frame for one frame or Engine.Run for a span of seconds, then reads state through
/// Program's handles on the player, camera, game controller and HUD. The constructor reloads
/// MainGame, so no test inherits another's scene. Helpers place the single enemy, compare vectors
/// within a tolerance, and wait for a new wall-clock second.
/// </summary>
public class GameTests
{
    // Each test starts on a fresh MainGame, one frame after its Start: the first enemy is out.
    public GameTests()
    {
        Program.Register();
        SceneManager.LoadScene("MainGame");
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Single throws unless exactly one Enemy exists, so callers use this while only the first
    /// spawn is out.
    /// </summary>
    static Enemy PlaceEnemy(float x, float z, float speed = 0)
    {
        var enemy = UnityEngine.Object.FindObjectsOfType<Enemy>().Single();
        enemy.GetComponent<NavMeshAgent>().speed = speed;
        enemy.transform.position = new Vector3(x, 0, z);
        return enemy;
    }

    /// <summary>
    /// The bound is exclusive and measures straight-line distance, 0.05 units by default.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"{actual} is not {expected}");

    /// <summary>
    /// This polls every 5 ms until DateTime.Now.Second changes, so the work that follows starts at
    /// the top of a fresh wall-clock second and stays clear of the once-a-second screenshot limit.
    /// </summary>
    static void NextSecond()
    {
        for (int second = DateTime.Now.Second; second == DateTime.Now.Second;) Thread.Sleep(5);
    }

    [Fact]
    public void MenuPreloadsMainGameAndPlayOpensIt()
    {
        SceneManager.LoadScene("Menu");
        Engine.Run(1);
        // A second in the menu is enough for the preload, yet no GameController exists until play
        // is tapped.
        Assert.True(GameController.Instance == null);
        Program.Do("tap play");
        Engine.Frame();
        Assert.True(GameController.Instance != null && GameController.Instance.onGame);
        // Opening MainGame replaces the scene, so the menu's objects are gone.
        Assert.Null(GameObject.Find("Menu"));
    }

    [Fact]
    public void TiltAimsTurnsThePlayerAndTargetsAnEnemyTillItIsGone()
    {
        Program.Do("aim -10 0 0");
        Engine.Run(0.1f);
        // The aim point is where the camera's ray meets the scene, and the player turns to face
        // it, here straight along -x.
        Near(new Vector3(-10, 0, 0), Program.cam.hitPoint);
        Near(new Vector3(-1, 0, 0), Program.player.transform.forward);

        // Past the enemy the ray meets nothing, so the target is kept until the enemy is destroyed.
        var enemy = PlaceEnemy(0, 8);
        // A height of 1.4 puts the aim point on the enemy's box, so the ray hits it and it becomes
        // the target.
        Program.Do("aim 0 1.4 8");
        Engine.Run(0.1f);
        Assert.True(Program.cam.HasTarget() && Program.cam.GetEnemyTarget() == enemy);
        enemy.TakeDamage(enemy.hp);
        // The kill removes the enemy within this 1.3 seconds, and only then is the target dropped.
        Engine.Run(1.3f);
        Assert.False(Program.cam.HasTarget());

        Program.player.transform.position = new Vector3(3, 0, 4);
        Engine.Frame();
        // The camera follows the player 1.5 units above him, so (3, 0, 4) gives (3, 1.5, 4).
        Near(new Vector3(3, 1.5f, 4), Program.cam.transform.position);
    }

    [Fact]
    public void StickMovesThePlayerWhereHeFaces()
    {
        Program.Do("aim 10 0 0");
        Engine.Run(0.1f);
        Program.Do("move 0 1");
        Engine.Run(1);
        // With the player facing +x, a full forward stick held for one second carries him 6 units
        // along x.
        Near(new Vector3(6, 0, 0), Program.player.transform.position);
    }

    [Fact]
    public void ShotFliesToTheAimPointAndHurtsTheEnemy()
    {
        var enemy = PlaceEnemy(8, 0);
        // The aim height of 0.75 falls inside the enemy's box at (8, 0, 0).
        Program.Do("aim 8 0.75 0");
        Engine.Run(0.1f);
        Program.Do("tap shoot");
        var gun = Program.cam.GetComponent<PlayerShoot>();
        Assert.True(gun.gunAudio.isPlaying && gun.gunParticles.isPlaying);
        Engine.Run(0.5f);
        // One shot takes 10 of the enemy's 30 hp, so 20 remain.
        Assert.Equal(20, enemy.hp);
        Assert.NotNull(GameObject.Find("Impact(Clone)"));
        // The bullet leaves an impact and is destroyed within the half second.
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void ShotThatHitsNothingIsGoneAfterThreeSeconds()
    {
        Program.Do("aim 90 0 45");
        Engine.Run(0.1f);
        Program.Do("tap shoot");
        // A bullet that hits nothing still exists after 2.9 s and is gone by 3.1 s.
        Engine.Run(2.9f);
        Assert.NotNull(GameObject.Find("Bullet(Clone)"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void HitsPlayGetHitAndTheLastOneKillsCountsAndRemoves()
    {
        var enemy = PlaceEnemy(8, 0);
        var triggers = enemy.GetComponent<Animator>().triggers;
        enemy.TakeDamage(10);
        enemy.TakeDamage(10);
        // 30 hp take three hits of 10: the first two each fire GetHit.
        Assert.Equal(new[] { "GetHit", "GetHit" }, triggers);
        enemy.TakeDamage(10);
        Assert.Equal("Die", triggers.Last());
        // The third hit fires Die, adds one to the game's kill counter and disables the collider
        // at once, so later rays and overlaps skip the body.
        Assert.Equal(1, Program.game.enemys);
        Assert.False(enemy.GetComponent<BoxCollider>().enabled);
        Engine.Run(0.3f);
        Assert.NotNull(GameObject.Find("DieParticle(Clone)"));
        Engine.Run(1);
        // The die particle shows within 0.3 s and the enemy is destroyed within 1.3 s; the
        // destroyed object then compares equal to null.
        Assert.True(enemy == null);
    }

    [Fact]
    public void InspectorButtonsPlayTheEnemysAnimations()
    {
        var triggers = PlaceEnemy(8, 0).GetComponent<Animator>().triggers;
        foreach (var button in new[] { "GetHit", "Atack", "SpecialAtack", "Die" }) Program.Do("press Enemy(Clone) " + button);
        // The Atack button picks one of three numbered attacks, so the regex accepts Atack01 to
        // Atack03.
        Assert.Matches("^GetHit Atack0[123] SpecialAtack Die$", string.Join(" ", triggers));
    }

    [Fact]
    public void EnemyChasesAndAttacksWithNormalOrSpecialHitsThenGoesBackToPatrol()
    {
        // Four units away at speed 2, the enemy chases the player.
        var enemy = PlaceEnemy(4, 0, 2);
        Engine.Run(10);
        Assert.Equal(0, enemy.patrol.patrolMode);
        var triggers = enemy.GetComponent<Animator>().triggers;
        int normal = triggers.Count(t => t.StartsWith("Atack0")), special = triggers.Count(t => t == "SpecialAtack");
        Assert.True(normal + special >= 4);
        // After 10 s it is in patrolMode 0 and has attacked at least four times; each normal hit
        // costs the player 3 hp and each special one 4, from 100.
        Assert.Equal(100 - 3 * normal - 4 * special, Program.player.hp);

        // Beyond atackRange the attacks stop; with no player in warningRange it patrols again.
        enemy.GetComponent<NavMeshAgent>().speed = 0;
        enemy.transform.position = new Vector3(4, 0, 0);
        // The 1.1 s lets an attack already under way land before hp is recorded.
        Engine.Run(1.1f);
        int hp = Program.player.hp;
        Engine.Run(3);
        Assert.Equal(hp, Program.player.hp);
        enemy.transform.position = new Vector3(30, 0, 30);
        Engine.Run(1);
        // At (30, 0, 30) no player is within warningRange, so patrolMode goes back to 1.
        Assert.Equal(1, enemy.patrol.patrolMode);

        // Killed just before its next hit, the enemy hurts the player no more.
        enemy.transform.position = new Vector3(1, 0, 0);
        // Frames are stepped until a hit lands, up to 500 of them, so the kill below comes at a
        // known point in the attack cycle.
        for (int frame = 0; frame < 500 && hp == Program.player.hp; frame++) Engine.Frame();
        Engine.Run(1.3f);
        hp = Program.player.hp;
        enemy.TakeDamage(enemy.hp);
        Engine.Run(1.2f);
        // No damage arrives in the 1.2 s after the kill.
        Assert.Equal(hp, Program.player.hp);
    }

    [Fact]
    public void SpawnedEnemyWalksToTheWaypointsOfItsRoute()
    {
        var enemy = PlaceEnemy(0, 25, 2);
        var npc = enemy.patrol.npcController;
        bool reached = false;
        for (int frame = 0; frame < 2000 && !reached; frame++)
        {
            Engine.Frame();
            // On every frame the walking target must be one of the route's own waypoints.
            Assert.Contains(npc.traget, enemy.patrol.wayPoints);
            // A waypoint counts as reached once the enemy is within the agent's stoppingDistance
            // of it.
            reached = Vector3.Distance(enemy.transform.position, npc.traget.position) <= npc.agent.stoppingDistance;
        }
        Assert.True(reached);
        var last = npc.traget;
        for (int frame = 0; frame < 500 && npc.traget == last; frame++) Engine.Frame();
        // Once a waypoint is reached, a different waypoint of the route becomes the target within
        // 500 frames.
        Assert.Contains(npc.traget, enemy.patrol.wayPoints.Where(p => p != last));
    }

    [Fact]
    public void PatrolMode2TakesTheWaypointsInOrderAndWraps()
    {
        // A walker is built by hand, with no enemy behind it, to test the patrol alone.
        var walker = new GameObject("Walker");
        var patrol = walker.AddComponent<PatrolController>();
        patrol.npcController = walker.AddComponent<NpcController>();
        patrol.npcController.agent = walker.AddComponent<NavMeshAgent>();
        patrol.npcController.agent.speed = 10;
        patrol.npcController.agent.stoppingDistance = 0.5f;
        patrol.patrolMode = 2;
        patrol.wayPoints = new[] { new GameObject("A").transform, new GameObject("B").transform };
        patrol.wayPoints[0].position = new Vector3(0, 0, 5);
        patrol.wayPoints[1].position = new Vector3(5, 0, 5);
        var order = new List<int>();
        foreach (var seconds in new[] { 0.5f, 1, 1 })
        {
            Engine.Run(seconds);
            order.Add(Array.IndexOf(patrol.wayPoints, patrol.npcController.traget));
        }
        // The target is sampled at 0.5, 1.5 and 2.5 s, and mode 2 must give A, then B, then A
        // again.
        Assert.Equal(new[] { 0, 1, 0 }, order);
    }

    [Fact]
    public void SpawnerPlacesEnemiesOnRoutesAtItsRateUntilStopped()
    {
        var spawner = GameObject.Find("Spawner").GetComponent<EnemysController>();
        var first = UnityEngine.Object.FindObjectsOfType<Enemy>().Single();
        // The first enemy stands at one of the spawner's points and walks one of its routes.
        Assert.Contains(spawner.spwansPoints, p => Vector3.Distance(p.position, first.transform.position) < 0.1f);
        Assert.Contains(spawner.routes, r => r.wayPoints == first.patrol.wayPoints);
        Engine.Run(9.9f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Enemy>());
        Engine.Run(10.2f);
        // No second enemy is out at 9.9 s, and exactly two are out at 20.1 s.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Enemy>().Length);
        Program.Do("press Spawner StopSpawn");
        Engine.Run(40);
        // After StopSpawn, 40 more seconds add none.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Enemy>().Length);
    }

    [Fact]
    public void ForcedFireBurnsTheBaseEachSecondUntilItsTimeRunsOut()
    {
        var fire = Program.game.fires[0];
        Program.Do("press Game ForceBrun");
        Assert.True(fire.AlredyBuring && fire.fireParticle.isPlaying);
        // ForceBrun rolls the burn: intensity 1 or 2, 20 to 39 seconds of burning, and 3 to 10
        // taps to put it out.
        Assert.InRange(fire.burnIntensity, 1, 2);
        Assert.InRange(fire.burnduration, 20, 39);
        Assert.InRange(fire.timesToOff, 3, 10);
        int intensity = fire.burnIntensity, duration = fire.burnduration;
        Engine.Run(5);
        // Five seconds of burning count as six ticks of 2 × intensity against 300, so intensity 2
        // leaves 300 − 24 = 276.
        Assert.Equal(300 - 2 * intensity * 6, Program.game.baseIntegrity);
        Engine.Run(duration - 5.1f);
        Assert.True(fire.AlredyBuring);
        Engine.Run(0.2f);
        // The fire still burns at duration − 0.1 s and is out, particles stopped, by duration +
        // 0.1 s.
        Assert.False(fire.AlredyBuring || fire.fireParticle.isPlaying);
    }

    [Fact]
    public void FiresStartFromTenSecondsOnEveryThirtyAndShowTheWarning()
    {
        Program.Do("press Spawner StopSpawn");
        // Spawning is stopped and the only enemy is parked at (90, 0, 90), so only fires touch the
        // base.
        PlaceEnemy(90, 90);
        Engine.Run(9.9f);
        for (int tries = 0; Program.game.activesSpots == 0; tries++)
        {
            // Each try checks just before the 10-second mark and then every 30 seconds; until a
            // fire starts, none burns and the warning stays hidden.
            Assert.True(tries < 10 && !Program.game.fires.Any(f => f.AlredyBuring) && !Program.hud.fireText.activeSelf);
            Engine.Run(0.2f);
            // If no fire started, this jumps to just before the next 30-second mark; ten tries
            // allow for starts that do not happen every time.
            if (Program.game.activesSpots == 0) Engine.Run(29.8f);
        }
        Engine.Frame();
        Assert.Single(Program.game.fires, f => f.AlredyBuring);
        // One frame after a start, exactly one fire burns and the warning text shows.
        Assert.True(Program.hud.fireText.activeSelf);
    }

    [Fact]
    public void TapsInTheAreaCountDownAndPutTheFireOutLeavingOrBurningOutHidesTheButton()
    {
        var fire = Program.game.fires[0];
        Program.Do("press Fire1 StartBurn");
        Program.player.transform.position = fire.transform.position;
        Engine.Run(0.1f);
        for (int taps = fire.timesToOff; taps > 0; taps--)
        {
            Assert.True(fire.AlredyBuring && Program.hud.trunOffButton.activeSelf);
            // The counter text keeps a trailing space and counts down by one per tap.
            Assert.Equal($"Taps: {taps} ", Program.hud.trunOfftimes.text.text);
            Program.Do("tap turnoff");
            Engine.Frame();
        }
        // The last tap puts out the fire, stops its particles and hides the button.
        Assert.False(fire.AlredyBuring || fire.fireParticle.isPlaying || Program.hud.trunOffButton.activeSelf);

        Program.Do("press Fire2 StartBurn");
        Program.player.transform.position = Program.game.fires[1].transform.position;
        Engine.Run(0.1f);
        Assert.True(Program.hud.trunOffButton.activeSelf);
        Program.player.transform.position = Vector3.zero;
        Engine.Run(0.1f);
        // Leaving the fire's area hides the button while the fire still burns.
        Assert.False(Program.hud.trunOffButton.activeSelf);
        Program.player.transform.position = Program.game.fires[1].transform.position;
        Engine.Run(Program.game.fires[1].burnduration + 0.1f);
        // When the fire burns out, the button hides even with the player still in the area.
        Assert.False(Program.hud.trunOffButton.activeSelf);
    }

    [Fact]
    public void DayCounterRisesAfterSixtyToNinetySeconds()
    {
        Program.Do("press Spawner StopSpawn");
        PlaceEnemy(90, 90);
        // The large integrity keeps fires from ending the game during the 90 seconds.
        Program.game.baseIntegrity = 100000;
        Assert.Equal(1, Program.game.days);
        Engine.Run(59.9f);
        Assert.Equal(1, Program.game.days);
        Engine.Run(30.2f);
        // The day counter still reads 1 at 59.9 s and reads 2 by 90.1 s.
        Assert.Equal(2, Program.game.days);
    }

    [Fact]
    public void HudShowsBarsAndCounters()
    {
        Program.player.GetDamage(50);
        Program.game.ReduceIntegrity(75);
        PlaceEnemy(8, 0).TakeDamage(100);
        Engine.Frame();
        var hpBar = Program.hud.playerHpBar.barImage;
        // Both bars fill as a fraction of their maximum; the player's bar at half turns yellow.
        Assert.Equal(0.5f, hpBar.fillAmount);
        Assert.Equal(Color.yellow, hpBar.color);
        Assert.Equal(0.5f, Program.hud.baseHpBar.barImage.fillAmount);
        // Counter texts end with a space; the kill counts as one enemy.
        Assert.Equal("Enemies: 1 ", Program.hud.enemysCount.text.text);
        Assert.Equal("Day 1 ", Program.hud.dayCount.text.text);
        Assert.False(Program.hud.fireText.activeSelf || Program.hud.trunOffButton.activeSelf || Program.hud.gameOverPanel.activeSelf);
    }

    [Fact]
    public void GameOverStopsTheLoopsAndRestartReloadsTheGame()
    {
        Program.player.GetDamage(100);
        Engine.Run(0.1f);
        Assert.True(!Program.game.onGame && Program.hud.gameOverPanel.activeSelf);
        Engine.Run(100);
        // After game over, 100 s raise no day and start no fire.
        Assert.Equal(1, Program.game.days);
        Assert.DoesNotContain(Program.game.fires, f => f.AlredyBuring);

        var old = Program.game;
        Program.Do("tap restart");
        Engine.Frame();
        // Restart reloads MainGame: the old controller is destroyed and compares equal to null,
        // and a new Instance is running.
        Assert.True(old == null && GameController.Instance == Program.game && Program.game.onGame);
        Engine.Frame();
        // The game-over panel hides one frame later.
        Assert.False(Program.hud.gameOverPanel.activeSelf);

        Program.game.baseIntegrity = 0;
        Engine.Run(0.1f);
        // A base integrity of 0 ends the game just as the player's death does.
        Assert.True(!Program.game.onGame && Program.hud.gameOverPanel.activeSelf);
    }

    [Fact]
    public void ScreenshotsAreSavedOnceASecondAndReportedWhenTheDebuggerIsOn()
    {
        var stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Func<string[]> reports = () => log.ToString().Split('\n').Where(l => l.StartsWith("New screenshot: ")).ToArray();
        NextSecond();
        Program.Do("key F9");
        Engine.Frame();
        Program.Do("key F9");
        Engine.Frame();
        // Two F9 presses in the same second give one capture and one report.
        Assert.Single(reports());
        // The report's file path follows the 16-character prefix "New screenshot: ".
        Assert.True(File.Exists(reports()[0].Substring(16).Trim()));

        GameObject.Find("Screenshots").GetComponent<TakeScreenshot>().debugger = false;
        NextSecond();
        Program.Do("key F9");
        Engine.Frame();
        // With the debugger off, the capture is not reported.
        Assert.Single(reports());

        GameObject.Find("Screenshots").GetComponent<TakeScreenshot>().debugger = true;
        NextSecond();
        Program.Do("press Screenshots StartAutoMode");
        // StartAutoMode reports its first capture at once; stdout is restored before the count is
        // checked.
        Console.SetOut(stdout);
        Assert.Equal(2, reports().Length);
    }

    [Fact]
    public void MultiImageShowsTheSpriteForItsValue()
    {
        var multi = Program.multiImage;
        foreach (var (value, sprite) in new[] { (3, 2), (4, 0) })
        {
            Program.Do("press MultiImage UpdateValue " + value);
            Engine.Frame();
            // Value 3 shows sprites[2] and value 4 shows sprites[0].
            Assert.Same(multi.sprites[sprite], multi.image.sprite);
        }
    }
}
