/*
 * Drives the arena scripts (guns, grenades, enemies, health, waves, pause, score upload, scene
 * loading, props, bars and screen overlays) through the Scene fixture. Builder helpers assemble
 * objects the way the scripts expect them and fill named fields through Add and Host.Set. Each
 * test then advances frames with Host.Step, Tap or StepUntil and checks positions, colours,
 * animator triggers, UI text and active flags. Many expected values are frame counts, so they tie
 * the scripts' delays to the fixture's step length.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Standin;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class ArenaTests : Scene
{
    /// <summary>
    /// An enemy as its prefab holds it: EnemyHealth on the root, the body's collider on a child.
    /// </summary>
    static GameObject Enemy(int health, Vector3 position)
    {
        // Fields are filled before the object is activated, so the components wake with every
        // reference and the starting health already set.
        GameObject enemy = Prefab("Enemy");
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Rigidbody>();
        Animator animator = enemy.AddComponent<Animator>();
        // Maps the Hit trigger to a DamageAnimationDonePlaying message 0.1 later. The hit-react
        // test waits six steps and then expects the agent to be moving again.
        animator.clipEvents["Hit"] = ("DamageAnimationDonePlaying", 0.1f);
        // The damage tests read the flash colour from this child's MeshRenderer through
        // GetComponentInChildren. A shot strikes this child's box, not the root.
        Box(Make("Body", enemy.transform)).gameObject.AddComponent<MeshRenderer>();
        GameObject death = Prefab("Death");
        // Kept under the enemy so the death test can show that dying detaches it (parent null) and
        // leaves it active while the enemy goes.
        death.transform.SetParent(enemy.transform);
        Add<EnemyHealth>(enemy, ("_hitParticles", Prefab("Hit")), ("_deathParticles", death), ("_animator", animator), ("_health", health));
        // Position is set before activation so that nothing starts at the origin.
        enemy.transform.position = position;
        enemy.SetActive(true);
        return enemy;
    }

    /// <summary>
    /// The player's camera at the origin, looking along z, with the gun under it.
    /// </summary>
    static GameObject Gun()
    {
        GameObject view = Make("Camera");
        Camera camera = view.AddComponent<Camera>();
        GameObject gun = Make("Gun", view.transform);
        gun.AddComponent<LineRenderer>();
        gun.AddComponent<Animator>();
        AudioSource audio = gun.AddComponent<AudioSource>();
        // FireRaycast and FireProjectile share one AudioSource. The primary-fire test checks its
        // lastPlayed for the shot clip.
        Add<FireRaycast>(gun, ("hitParticles", Prefab("Spark").AddComponent<ParticleSystem>()), ("gunEnd", Make("End", gun.transform).transform), ("audioSource", audio), ("shotSoundEffect", new AudioClip()));
        Add<FireProjectile>(gun, ("projectile", Prefab("Grenade").AddComponent<Rigidbody>()), ("bulletSpawn", Make("Spawn", gun.transform).transform), ("fpsCam", camera), ("audioSource", audio));
        // End and Spawn sit at local zero, so moving the gun carries both to this point. The
        // tracer start and the grenade launch are therefore compared with gun.transform.position.
        gun.transform.position = new Vector3(0.3f, -0.2f, 1);
        return gun;
    }

    static Animator Chaser(out NavMeshAgent agent)
    {
        GameObject enemy = Prefab("Enemy");
        agent = Add<NavMeshAgent>(enemy, ("speed", 5f));
        Animator animator = enemy.AddComponent<Animator>();
        // Maps the Attack trigger to an Attack message 0.2 later. This is why the chase test sees
        // the trigger before any damage lands.
        animator.clipEvents["Attack"] = ("Attack", 0.2f);
        // A trigger box of size 3 around the enemy. The chase test expects the enemy to halt near
        // z 9.5 and then attack.
        Box(enemy, trigger: true, size: 3);
        Add<EnemyAI>(enemy, ("_animator", animator));
        enemy.transform.position = new Vector3(0, 0, 10);
        enemy.SetActive(true);
        return animator;
    }

    static FillableBarView Bar(FillableBarView.FillType fillType, out Image empty, out Image filled)
    {
        empty = Ui<Image>();
        filled = Ui<Image>();
        // The 0.1 edge distance is the source of the 0.1 and 0.9 figures in the edge-distance
        // theory.
        return Add<FillableBarView>(Make("Bar"), ("fillType", fillType), ("barEmpty", empty), ("barFilled", filled), ("minDistanceFromEdge", 0.1f));
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void PrimaryFireDamagesPushesAndDrawsTheTracer()
    {
        // The GameManager gives the enemy's health a manager to report to, although this shot does
        // not kill.
        Manager();
        GameObject enemy = Enemy(2, new Vector3(0, 0, 10));
        GameObject gun = Gun();
        LineRenderer line = gun.GetComponent<LineRenderer>();

        // The camera at the origin looks along z, so the ray meets the near face of the enemy's
        // unit body box at z 9.5. The hit effect, the spark and the tracer's end are all expected
        // there.
        Tap("Fire1");
        // A hit tints the body to (1, 0.5, 0.5). The hit-react test expects the same flash from a
        // direct TakeDamage call.
        Assert.Equal(new Color(1, 0.5f, 0.5f), enemy.GetComponentInChildren<MeshRenderer>().material.color);
        Assert.Equal(new Vector3(0, 0, 9.5f), GameObject.FindWithTag("Hit").transform.position);
        Assert.Equal(new Vector3(0, 0, 9.5f), GameObject.FindWithTag("Spark").transform.position);
        // The shot pushes the enemy along the shot direction, away from the camera.
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.Equal(new[] { gun.transform.position, new Vector3(0, 0, 9.5f) }, line.positions);
        Assert.True(line.enabled);
        Assert.Equal(new[] { "Shoot" }, gun.GetComponent<Animator>().triggers);
        Assert.NotNull(gun.GetComponent<AudioSource>().lastPlayed);
        // Three frames after the shot, the tracer is expected to be hidden again.
        Host.Step(3);
        Assert.False(line.enabled);
    }

    [Fact]
    public void PrimaryFireWaitsForFireRateAndDrawsAMissFiftyUnitsOut()
    {
        // There is no enemy in this scene, so the ray hits nothing.
        GameObject gun = Gun();
        Animator animator = gun.GetComponent<Animator>();

        Tap("Fire1");
        // On a miss, the tracer ends 50 units along the camera's forward, at (0,0,50).
        Assert.Equal(new Vector3(0, 0, 50), gun.GetComponent<LineRenderer>().positions[1]);
        // A tap on the very next frame falls inside the fire-rate wait, so the animator still
        // holds a single Shoot trigger. Ten steps later, a tap fires again.
        Tap("Fire1");
        Assert.Single(animator.triggers);
        Host.Step(10);
        Tap("Fire1");
        Assert.Equal(2, animator.triggers.Count);
    }

    [Fact]
    public void SecondaryFireLaunchesAProjectileTowardTheCrosshair()
    {
        GameObject gun = Gun();

        Tap("Fire2");
        // The second tap comes too soon to launch, so exactly one tagged Grenade exists.
        Tap("Fire2");
        Rigidbody grenade = Assert.Single(GameObject.FindGameObjectsWithTag("Grenade")).GetComponent<Rigidbody>();
        // The aim point is 100 units along the view, at (0,0,100). The launch velocity is the unit
        // direction from the spawn point to that point, scaled to speed 10.
        Assert.Equal((new Vector3(0, 0, 100) - gun.transform.position).normalized * 10, grenade.velocity);
        // The grenade is expected on a straight line from the spawn point, which is the gun's
        // position, along its velocity.
        Assert.Equal(gun.transform.position + grenade.velocity * 0.06f, grenade.transform.position);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void GrenadeDamagesAndPushesEachDamageableInTheBlastOnce()
    {
        GameObject view = Make("Camera");
        // The shake component sits on the camera so the test can see the blast move it.
        view.AddComponent<CameraShake>();
        PlayerHealth player = Player(out Text text);
        // The player stands 2 units along +x from the blast point, so the push should point toward
        // +x.
        player.transform.position = new Vector3(2, 0, 0);
        GameObject prop = Make("Prop");
        Box(Make("Left", prop.transform));
        Box(Make("Right", prop.transform)).center = Vector3.right;
        prop.AddComponent<Rigidbody>().isKinematic = true;
        Add<PropHealth>(prop, ("_hitParticles", Prefab("Hit")), ("_health", 2));
        GameObject grenade = Prefab("Grenade");
        GameObject flash = Prefab("Flash");
        flash.transform.SetParent(grenade.transform);
        Box(grenade, size: 0.2f);
        grenade.AddComponent<Rigidbody>();
        Add<ExplodeOnImpact>(grenade, ("_explosionParticles", flash), ("_explosionSoundEffect", Make("Bang", grenade.transform)), ("_blastRadius", 3f));

        // The blast centre at z 0.5 lies in front of the prop at the origin. The prop is therefore
        // expected to be pushed toward -z.
        GameObject thrown = Object.Instantiate(grenade, new Vector3(0, 0, 0.5f), Quaternion.identity);
        // First frame: the flash is detached so it outlives the grenade, the camera is shaken, and
        // the grenade is still active.
        Host.Step();
        Assert.Null(GameObject.FindWithTag("Flash").transform.parent);
        Assert.NotEqual(Vector3.zero, view.transform.localPosition);
        Assert.True(thrown.activeSelf);
        // The damage, the pushes and the removal of the grenade are expected only on the second
        // frame.
        Host.Step();
        // The player's health text drops from 100 to 99.
        Assert.Equal("99", text.text);
        Assert.True(player.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.True(prop.GetComponent<Rigidbody>().velocity.z < 0);
        Assert.True(prop.activeSelf);
        Assert.Single(GameObject.FindGameObjectsWithTag("Hit"));
        Assert.False(thrown.activeSelf);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void EnemyChasesStopsAndAttacksThePlayerInRange()
    {
        Player(out Text text);
        Animator animator = Chaser(out NavMeshAgent agent);

        // After 30 steps at speed 5, the agent is expected to have stopped about half a unit short
        // of z 10.
        Host.Step(30);
        Assert.InRange(agent.transform.position.z, 9.4f, 9.6f);
        StepUntil(() => animator.triggers.Count > 0);
        Assert.Equal("Attack", animator.triggers[0]);
        Assert.True(agent.isStopped);
        // The attack trigger does not deal damage by itself. Health still reads 100 here and reads
        // 90 ten steps later, once the Attack clip event has run.
        Assert.Equal("100", text.text);
        Host.Step(10);
        Assert.Equal("90", text.text);
    }

    [Fact]
    public void EnemyAttackMissesOnceThePlayerHasLeftAndWalksOn()
    {
        PlayerHealth player = Player(out Text text);
        Animator animator = Chaser(out NavMeshAgent agent);
        var log = new StringWriter();
        // Console output goes into the log so the miss message can be searched.
        System.Console.SetOut(log);

        StepUntil(() => animator.triggers.Count > 0);
        // The player is moved away between the attack trigger and the clip event, so the blow
        // finds no one in reach.
        player.transform.position = new Vector3(0, 0, -20);
        Host.Step(12);
        Assert.Contains("Enemy attack missed", log.ToString());
        Assert.Equal("100", text.text);
        Assert.False(agent.isStopped);
        float z = agent.transform.position.z;
        Host.Step(30);
        // Once the miss is logged, the agent resumes the chase. The player now lies toward -z, so
        // the agent's z falls.
        Assert.True(agent.transform.position.z < z);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void EnemyHitReactsAndDeathScoresAndRemovesIt()
    {
        GameManager manager = Manager();
        GameObject enemy = Enemy(2, new Vector3(0, 0, 5));
        NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
        EnemyHealth health = enemy.GetComponent<EnemyHealth>();
        Transform death = enemy.transform.Find("Death");
        // One frame runs before any damage is dealt.
        Host.Step();

        // The first point of the enemy's 2 health. The hit effect is expected at the given point,
        // Vector3.one.
        health.TakeDamage(1, Vector3.one);
        Assert.Equal(new[] { "Hit" }, enemy.GetComponent<Animator>().triggers);
        Assert.True(agent.isStopped);
        Assert.Equal(Vector3.one, GameObject.FindWithTag("Hit").transform.position);
        Assert.Equal(new Color(1, 0.5f, 0.5f), enemy.GetComponentInChildren<MeshRenderer>().material.color);
        // Six steps cover the 0.1 Hit clip event, after which the agent is running again.
        Host.Step(6);
        Assert.False(agent.isStopped);

        health.TakeDamage(1, Vector3.one);
        // The killing blow adds 5 to the score.
        Assert.Equal(5, manager.Score);
        Assert.Null(death.parent);
        Assert.True(death.gameObject.activeSelf);
        Assert.False(enemy.activeSelf);
        Host.Step(100);
        // The check uses == rather than Assert.Null because a destroyed engine object equals null
        // only through its overloaded operator.
        Assert.True(enemy == null);
    }

    [Fact]
    public void PlayerDamageShowsEffectsAndDeathEndsTheGame()
    {
        GameObject panel = Prefab("Game Over");
        GameManager manager = Manager(panel);
        PlayerHealth health = Player(out Text text);
        var hit = new AudioClip();
        Host.Set(health, "_playerHitSound", hit);
        var overlay = new GameObject("Damage");
        Host.Set(health, "_playerDamageEffect", overlay);
        // The cursor is hidden first, so the later asserts show that game over is what makes it
        // visible.
        Cursor.visible = false;
        Host.Step();

        // The player starts at 100, so 95 damage leaves 5 and the state stays Playing.
        health.TakeDamage(95, Vector3.zero);
        Assert.Equal("5", text.text);
        Assert.Same(hit, health.GetComponent<AudioSource>().lastPlayed);
        Assert.True(overlay.activeSelf);
        // The damage overlay is expected to be off 11 steps after the hit.
        Host.Step(11);
        Assert.False(overlay.activeSelf);
        Assert.Equal(GameManager.GameState.Playing, manager.gameState);

        // The last 5 points kill the player. This sets PlayerDead, shows the Game Over panel and
        // unlocks the cursor.
        health.TakeDamage(5, Vector3.zero);
        Assert.Equal(GameManager.GameState.PlayerDead, manager.gameState);
        Assert.True(panel.activeSelf);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void PropShowsParticlesPerHitIgnoresNegativeDamageAndGoesAtZero()
    {
        GameObject prop = Make("Prop");
        PropHealth health = Add<PropHealth>(prop, ("_hitParticles", Prefab("Hit")), ("_health", 2));

        // Negative damage changes nothing, so no Hit effect appears.
        health.TakeDamage(-3, Vector3.zero);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Hit"));
        health.TakeDamage(1, Vector3.zero);
        Assert.Single(GameObject.FindGameObjectsWithTag("Hit"));
        Assert.True(prop.activeSelf);
        // The second point takes health 2 to zero and deactivates the prop. The prop is destroyed
        // within the following 250 steps.
        health.TakeDamage(1, Vector3.zero);
        Assert.False(prop.activeSelf);
        Host.Step(250);
        Assert.True(prop == null);
    }

    [Fact]
    public void TestCubeTurnsRedWhenHitAndFadesBackTowardWhite()
    {
        GameObject cube = Make("Cube");
        MeshRenderer mesh = cube.AddComponent<MeshRenderer>();
        TestCube target = Add<TestCube>(cube, ("_hitParticles", Prefab("Hit")));
        Host.Step();

        target.TakeDamage(1, Vector3.zero);
        // A hit sets the colour to pure red, with green at 0.
        Assert.Equal(Color.red, mesh.material.color);
        Host.Step(50);
        // After 50 steps, green has climbed partway back toward white, to between 0.15 and 0.25.
        Assert.InRange(mesh.material.color.g, 0.15f, 0.25f);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void WavesSpawnAtThePointsWithBossesLastAndGrow()
    {
        GameObject spawner = Make("Spawner");
        // The spawner's single child is its one spawn point, so every enemy is expected at
        // (5,0,0).
        Make("Point", spawner.transform).transform.position = new Vector3(5, 0, 0);
        Text text = Ui<Text>();
        GameObject boss = Prefab("Enemy");
        boss.name = "Boss";
        // The first wave has 3 enemies, and the multiplier of 1.5 grows later waves. Bosses come
        // last in each wave.
        Add<WaveSpawner>(spawner, ("spawnAmount", 3), ("waveMultiplier", 1.5f), ("timeBetweenWaves", 2f), ("spawnPrefabs", new[] { Prefab("Enemy"), boss }), ("spawnStateText", text));

        Host.Step();
        // On the first frame, the text counts down the 2 seconds set by timeBetweenWaves.
        Assert.Equal("Next Wave in 2 seconds", text.text);
        Host.Step(260);
        Assert.Equal("Wave 1", text.text);
        GameObject[] wave = GameObject.FindGameObjectsWithTag("Enemy");
        // The results of FindGameObjectsWithTag are expected in spawn order, with the Boss last.
        Assert.Equal(new[] { "Enemy", "Enemy", "Boss" }, wave.Select(e => e.name));
        Assert.All(wave, e => Assert.Equal(new Vector3(5, 0, 0), e.transform.position));
        // The first wave is cleared before the test waits for the second.
        foreach (GameObject enemy in wave)
        {
            Object.Destroy(enemy);
        }
        Host.Step(400);
        Assert.Equal("Wave 2", text.text);
        // The second wave holds four enemies where the first held three, and the extra one is
        // another Boss.
        Assert.Equal(new[] { "Enemy", "Enemy", "Boss", "Boss" }, GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.name));
    }

    [Fact]
    public void EscapeTogglesPauseUntilThePlayerIsDead()
    {
        GameManager manager = Manager();
        // PauseGame looks up the Player-tagged object. Pausing disables its controller and
        // unpausing enables it again.
        FirstPersonController controller = Make("Player", tag: "Player").AddComponent<FirstPersonController>();
        GameObject panel = Prefab("Pause Panel");
        Add<PauseGame>(Make("Pause"), ("_pauseGameMenuPanel", panel));
        Host.Step();

        // Pausing sets timeScale to 0, shows the panel and frees the cursor. The second Escape
        // reverses all of this and locks the cursor again.
        Tap("Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(panel.activeSelf);
        Assert.False(controller.enabled);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Tap("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(panel.activeSelf);
        Assert.True(controller.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Once the game is over, Escape neither pauses nor shows the panel.
        manager.GameOver();
        Tap("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(panel.activeSelf);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void ScoreUploadShowsTheErrorThenRecordsOnTheScoreboard()
    {
        // The score of 7 is what the upload is expected to send.
        Manager().AddScore(7);
        Text name = Ui<Text>();
        name.text = "Ada";
        GameObject error = Prefab("Error");
        GameObject panel = Make("Panel");
        // The address points at port 1 on the loopback interface, where no server is expected to
        // answer, so the first upload fails.
        UploadPlayerScore upload = Add<UploadPlayerScore>(panel, ("userNameText", name), ("uploadErrorText", error), ("_baseURL", "http://127.0.0.1:1/"));

        upload.OnClickedUploadButton();
        // The request completes on real time, so each poll sleeps 1 ms, for at most 5000 polls.
        StepUntil(() => { Thread.Sleep(1); return error.activeSelf; }, 5000);
        Assert.True(error.activeSelf);
        // A failed upload shows the error and keeps the panel open.
        Assert.True(panel.activeSelf);

        // The local Scoreboard server receives the second upload. Disposing it at the end of the
        // test stops it.
        using var scoreboard = new Scoreboard();
        Host.Set(upload, "_baseURL", scoreboard.url);
        upload.OnClickedUploadButton();
        StepUntil(() => { Thread.Sleep(1); return !panel.activeSelf; }, 5000);
        Assert.False(panel.activeSelf);
        // The record pairs the typed name with the manager's score.
        Assert.Equal(new[] { ("Ada", 7) }, scoreboard.records);
    }

    [Fact]
    public void CameraShakesWithinItsMagnitudeThenEasesBack()
    {
        GameObject view = Make("Camera");
        CameraShake shake = view.AddComponent<CameraShake>();
        GameObject duplicate = Make("Other Camera");
        duplicate.AddComponent<CameraShake>();
        Host.Step();
        // A second CameraShake destroys its own object and leaves the first as Instance.
        Assert.True(duplicate == null);
        Assert.Same(shake, CameraShake.Instance);

        shake.StartShaking(0.5f, 20, 0.2f);
        float moved = 0;
        for (int i = 0; i < 10; i++)
        {
            Host.Step();
            Vector3 offset = view.transform.localPosition;
            // While shaking, x and z stay within the magnitude of 0.5 and y stays at 0. Offsets
            // can be zero on some frames, so the sum over ten frames shows that the camera did
            // move.
            Assert.InRange(offset.x, 0, 0.5f);
            Assert.InRange(offset.z, 0, 0.5f);
            Assert.Equal(0, offset.y);
            moved += offset.magnitude;
        }
        Assert.True(moved > 0);
        Host.Step(150);
        // After 150 more steps, the offset has eased back to almost nothing.
        Assert.True(view.transform.localPosition.magnitude < 0.01f);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void ScenesChangeByButtonKeyAndLevelEnd()
    {
        GameObject menu = Make("Menu");
        // The menu object survives the loads, so its loader can be used again after each load.
        Object.DontDestroyOnLoad(menu);
        LoadSceneOnClick loader = menu.AddComponent<LoadSceneOnClick>();

        // A load by index takes effect on the following step.
        loader.LoadByIndex(2);
        Host.Step();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        GameObject other = Make("Other");
        // Restarting reloads scene 2, which destroys the Other object made after the first load.
        loader.RestartCurrentScene();
        Host.Step();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(other == null);
        // EndMenu.again returns to scene 0.
        menu.AddComponent<EndMenu>().again();
        Host.Step();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        Add<SpaceToLoad>(Make("Title"), ("loadLevelIndex", 3));
        // Tap both presses Space and runs the frame, so scene 3 is active straight away.
        Tap("Space");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        GameObject exit = Make("Exit");
        Box(exit, trigger: true);
        exit.AddComponent<EndLevel>();
        // The untagged Crate overlaps the exit but does not end the level. The Player-tagged box
        // that follows moves the game to scene 1.
        Box(Make("Crate"));
        Host.Step();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Box(Make("Player", tag: "Player"));
        Host.Step();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        menu.AddComponent<ExitGameOnClick>().ExitGame();
        // ExitGame stops play, which clears Application.isPlaying.
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void MusicAndKeptObjectsOutliveLoadsAndTimedObjectsGo()
    {
        MusicManager music = Make("Music").AddComponent<MusicManager>();
        GameObject kept = Make("Kept");
        kept.AddComponent<DontDestroyOnLoad>();
        GameObject timed = Prefab("Timed");
        Add<DestroyAfterTime>(timed, ("lifeTime", 1f));
        timed.SetActive(true);

        // With lifeTime 1, the object still exists after 49 steps and is gone after 51. The tests
        // therefore expect 50 steps to a second.
        Host.Step(49);
        Assert.True(timed != null);
        Host.Step(2);
        Assert.True(timed == null);
        SceneManager.LoadScene(1);
        Host.Step();
        // The music manager and the object holding DontDestroyOnLoad both outlive the load of
        // scene 1.
        Assert.True(music != null && kept != null);
        MusicManager duplicate = Make("Music").AddComponent<MusicManager>();
        Host.Step();
        // A second MusicManager destroys itself, and Instance stays the first one.
        Assert.True(duplicate == null);
        Assert.Same(music, MusicManager.Instance);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void PropsSpinSweepWaveTurnMoveAnimateVanishAndOpen()
    {
        GameObject pickup = Make("Pickup");
        Add<PickupItem>(pickup, ("_rotationSpeed", 90f));
        GameObject sun = Make("Sun");
        sun.AddComponent<Sun>();
        // The water mesh starts with four vertices at zero height. LowPolyWater is expected to
        // lift them to heights between 0 and 1.
        var mesh = new Mesh { vertices = new Vector3[4] };
        GameObject water = Make("Water");
        water.AddComponent<MeshFilter>().mesh = mesh;
        water.AddComponent<LowPolyWater>();
        GameObject turner = Make("Turner");
        RotateObject turning = turner.AddComponent<RotateObject>();
        turning.RotateTo = new Vector3(10, 0, 0);
        turning.RotateFrom = new Vector3(0, 45, 0);
        TranslateObject mover = Make("Mover").AddComponent<TranslateObject>();
        mover.transform.position = new Vector3(1, 0, 0);
        mover.MoveTo = new Vector3(0, 0, 2);
        mover.MovementTime = 1;
        Animator flying = Make("Model", Make("Bat").transform).AddComponent<Animator>();
        flying.gameObject.AddComponent<RandomizeAnimationStart>();
        DoorVanisher door = Make("Door").AddComponent<DoorVanisher>();
        // The door vanishes between 1 and 2 seconds. It is still there after 50 steps and gone
        // after 260.
        door.minTime = 1;
        door.maxTime = 2;
        GameObject throne = Make("Throne Door");
        Box(throne, trigger: true);
        ThroneRoomDoor panels = throne.AddComponent<ThroneRoomDoor>();
        panels.LeftDoorPanel = Make("Left");
        panels.RightDoorPanel = Make("Right");
        panels.LeftDoorPanel.transform.position = new Vector3(18.3f, 0, 0);
        // The panels start 1.7 apart. The door is expected to open them symmetrically, so their x
        // values keep summing to 38.3.
        panels.RightDoorPanel.transform.position = new Vector3(20, 0, 0);
        GameObject visitor = Make("Visitor");
        Box(visitor);
        visitor.transform.position = Vector3.up * 9;

        Host.Step(5);
        Assert.Equal(18.3f, panels.LeftDoorPanel.transform.position.x);
        Assert.Equal("Fly", flying.state);
        // Both Fly and a randomised start time are expected. The start time falls between 0 and
        // 11.
        Assert.InRange(flying.normalizedTime, 0, 11);
        // After 5 steps, the turner's forward has x near 0.71, about 45 degrees off z.
        Assert.Equal(0.71f, turner.transform.forward.x, 2);
        Assert.True(mover.transform.position.x > 0.9f);
        visitor.transform.position = Vector3.zero;
        Host.Step(45);
        // At 90 degrees per second, 50 steps make a quarter turn, so the pickup faces +x.
        Assert.Equal(1, pickup.transform.forward.x, 3);
        Assert.True(door.gameObject.activeSelf);
        Assert.InRange(panels.LeftDoorPanel.transform.position.x, 17.77f, 17.8f);
        Assert.Equal(38.3f - panels.LeftDoorPanel.transform.position.x, panels.RightDoorPanel.transform.position.x, 4);
        Assert.All(mesh.vertices, v => Assert.InRange(v.y, 0, 1));
        Assert.True(mesh.vertices.Sum(v => v.y) > 0);
        Host.Step(10);
        // MovementTime 1 has run out after 60 steps, and the mover sits exactly on MoveTo.
        Assert.Equal(mover.MoveTo, mover.transform.position);
        Host.Step(200);
        Assert.False(door.gameObject.activeSelf);
        Assert.Equal(1, turner.transform.forward.x, 3);
        // The sun keeps turning. Its forward points back along -z after 260 steps and forward
        // along +z after 40 more.
        Assert.True(sun.transform.forward.z < -0.9f);
        Host.Step(40);
        Assert.True(sun.transform.forward.z > 0.9f);
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void BarSplitsItsAnchorsAndShowsAnEmptyBarForZeroMax()
    {
        FillableBarView bar = Bar(FillableBarView.FillType.LeftToRight, out Image empty, out Image filled);

        // 3 of 4 fills three quarters, so the empty part starts at x 0.75 and the filled part ends
        // there.
        bar.SetBar(3, 4);
        Assert.Equal(new Vector2(0.75f, 0), empty.rectTransform.anchorMin);
        Assert.Equal(new Vector2(0.75f, 1), filled.rectTransform.anchorMax);
        Assert.True(empty.gameObject.activeSelf && filled.gameObject.activeSelf);
        // With a maximum of 0, only the empty bar shows.
        bar.SetBar(2f, 0f);
        Assert.True(empty.gameObject.activeSelf);
        Assert.False(filled.gameObject.activeSelf);
        bar.SetFilledColor(Color.red);
        Assert.Equal(Color.red, filled.color);
    }

    [Theory]
    [InlineData(FillableBarView.FillType.LeftToRight, 0, 0, 0.1f, 1)]
    [InlineData(FillableBarView.FillType.RightToLeft, 0.9f, 0, 1, 1)]
    [InlineData(FillableBarView.FillType.TopToBottom, 0, 0.9f, 1, 1)]
    [InlineData(FillableBarView.FillType.BottomToTop, 0, 0, 1, 0.1f)]
    public void BarKeepsItsEdgeDistanceForEachFillType(FillableBarView.FillType fillType, float minX, float minY, float maxX, float maxY)
    {
        FillableBarView bar = Bar(fillType, out Image empty, out Image filled);

        // A fill of 0.01 is widened to the 0.1 edge distance on the fill side. For LeftToRight the
        // filled anchors span x 0 to 0.1, leaving the empty part an area of 0.9.
        bar.SetBar(0.01f);
        RectTransform fill = filled.rectTransform;
        Assert.Equal(new Vector2(minX, minY), fill.anchorMin);
        Assert.Equal(new Vector2(maxX, maxY), fill.anchorMax);
        Assert.Equal(0.9f, Area(empty), 5);
        // A fill of 0.99 is held back by the same 0.1, so the filled area is 0.9 rather than 0.99.
        bar.SetBar(0.99f);
        Assert.Equal(0.9f, Area(filled), 5);
    }

    /// <summary>
    /// The area is the width times the height of the anchor box, where a full bar is 1.
    /// </summary>
    static float Area(Image image) => (image.rectTransform.anchorMax.x - image.rectTransform.anchorMin.x) * (image.rectTransform.anchorMax.y - image.rectTransform.anchorMin.y);

    //------------------------------------------------------------------------------
    [Fact]
    public void PainOverlayFollowsCappedDamageAndDecays()
    {
        Image image = Ui<Image>();
        PainFader fader = Make("Pain").AddComponent<PainFader>();
        fader.image = image;
        fader.damageDecay = 10;

        // Two hits land before a frame runs, and together they are enough to cap the overlay alpha
        // at 1.
        fader.ShowFade(30);
        fader.ShowFade(40);
        Host.Step();
        Assert.Equal(1, image.canvasRenderer.alpha);
        Host.Step(50);
        // After 50 steps with damageDecay 10, the alpha has fallen to 0.8.
        Assert.Equal(0.8f, image.canvasRenderer.alpha, 3);
    }

    [Fact]
    public void EveryFrameIsBlittedThroughOneInvertingMaterial()
    {
        GameObject view = Make("Camera");
        view.AddComponent<Camera>();
        var shader = new Shader();
        view.AddComponent<InvertColors>().invertedColorShader = shader;

        Host.Step(3);
        // One blit per frame, and every blit uses the same material instance, which is built on
        // the assigned shader.
        Assert.Equal(3, Graphics.blits.Count);
        Assert.All(Graphics.blits, m => Assert.Same(Graphics.blits[0], m));
        Assert.Same(shader, Graphics.blits[0].shader);
    }
}
