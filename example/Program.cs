using System;
using System.Linq;
using Standin;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The host's part: builds an arena scene in code, then plays it until the player dies and
/// uploads the score to the scoreboard's stand-in.
/// </summary>
static class Program
{
    /// <summary>
    /// Fields are set only after AddComponent returns, so whatever the component does while being
    /// added sees none of these values.
    /// </summary>
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            Host.Set(component, field, value);
        }
        return component;
    }

    /// <summary>
    /// The position is local and set after parenting; with no parent it is the world position.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false) => Add<BoxCollider>(go, ("size", size), ("isTrigger", trigger));

    /// <summary>
    /// Built with a RectTransform and left without a parent.
    /// </summary>
    static T Ui<T>(string name, bool active = true) where T : Graphic
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    //------------------------------------------------------------------------------
    static GameObject Enemy(string name, int health, GameObject hitParticles)
    {
        // Built inactive, so it only serves as a template for the spawner. FindGameObjectsWithTag
        // skips it even though it carries the Enemy tag.
        GameObject enemy = Make(name, active: false);
        enemy.tag = "Enemy";
        Add<NavMeshAgent>(enemy, ("speed", 3f), ("stoppingDistance", 1.2f));
        Add<Rigidbody>(enemy, ("isKinematic", true));
        Animator animator = enemy.AddComponent<Animator>();
        animator.clipEvents["Attack"] = ("Attack", 0.5f);
        animator.clipEvents["Hit"] = ("DamageAnimationDonePlaying", 0.3f);
        Box(enemy, Vector3.one * 2.5f, trigger: true);
        GameObject body = Make("Body", enemy.transform);
        Box(body, new Vector3(1, 2, 1));
        body.AddComponent<MeshRenderer>();
        GameObject death = Make("Death Particles", enemy.transform, active: false);
        death.AddComponent<ParticleSystem>();
        Add<DestroyAfterTime>(death, ("lifeTime", 2f));
        // Points scale with health: 3 gives 15, and the boss's 8 gives 40.
        Add<EnemyHealth>(enemy, ("_hitParticles", hitParticles), ("_deathParticles", death), ("_animator", animator), ("_health", health), ("_points", health * 5));
        Add<EnemyAI>(enemy, ("_attackDamage", 10), ("_animator", animator));
        return enemy;
    }

    //------------------------------------------------------------------------------
    static void Main()
    {
        using var scoreboard = new Scoreboard();
        // Sixty by sixty and one thick, centred at y -0.5, so its top lies at y 0.
        Box(Make("Floor", position: new Vector3(0, -0.5f, 0)), new Vector3(60, 1, 60));

        // Kept inactive, so it only serves as the original that the scripts copy.
        GameObject hitParticles = Make("Hit Particles", active: false);
        hitParticles.AddComponent<ParticleSystem>();
        Add<DestroyAfterTime>(hitParticles, ("lifeTime", 1f));

        GameObject grenade = Make("Grenade", active: false);
        Box(grenade, Vector3.one * 0.3f);
        grenade.AddComponent<Rigidbody>();
        Add<DestroyAfterTime>(grenade, ("lifeTime", 5f));
        // Explosion and sound are children, so each grenade copy carries its own.
        GameObject explosion = Make("Explosion", grenade.transform, active: false);
        Add<DestroyAfterTime>(explosion, ("lifeTime", 1f));
        GameObject blast = Make("Explosion Sound", grenade.transform, active: false);
        Add<ExplodeOnImpact>(grenade, ("_explosionParticles", explosion), ("_explosionSoundEffect", blast), ("_damage", 3), ("_blastRadius", 3f));

        // The player, its camera and its gun, built inactive and woken together.
        GameObject player = Make("Player", position: Vector3.up, active: false);
        player.tag = "Player";
        Box(player, new Vector3(1, 2, 1));
        Add<Rigidbody>(player, ("isKinematic", true));
        player.AddComponent<AudioSource>();
        player.AddComponent<FirstPersonController>();
        Text healthText = Ui<Text>("Health");
        Add<PlayerHealth>(player, ("_playerHealthText", healthText), ("_playerDamageEffect", Ui<Image>("Damage", false).gameObject), ("_playerHitSound", new AudioClip()));
        // Sits 0.6 above the player's origin at y 1, so the view is at y 1.6.
        GameObject view = Make("Camera", player.transform, new Vector3(0, 0.6f, 0));
        view.tag = "MainCamera";
        Camera camera = view.AddComponent<Camera>();
        view.AddComponent<CameraShake>();
        GameObject gun = Make("Gun", view.transform, new Vector3(0.3f, -0.2f, 0.8f));
        gun.AddComponent<LineRenderer>();
        gun.AddComponent<Animator>();
        AudioSource gunAudio = gun.AddComponent<AudioSource>();
        Add<FireRaycast>(gun, ("hitParticles", hitParticles.GetComponent<ParticleSystem>()), ("gunEnd", Make("Gun End", gun.transform, Vector3.forward * 0.5f).transform), ("audioSource", gunAudio), ("shotSoundEffect", new AudioClip()));
        Add<FireProjectile>(gun, ("projectile", grenade.GetComponent<Rigidbody>()), ("bulletSpawn", Make("Bullet Spawn", gun.transform, Vector3.forward * 1.5f).transform), ("fpsCam", camera), ("audioSource", gunAudio), ("grenadeLauncherSoundEffect", new AudioClip()));
        // Woken only once the camera and gun hang beneath it.
        player.SetActive(true);

        // The game-over panel holds the score upload, pointed at the scoreboard's stand-in.
        Text nameText = Ui<Text>("Name");
        Image panel = Ui<Image>("Game Over Panel", false);
        UploadPlayerScore upload = Add<UploadPlayerScore>(panel.gameObject, ("userNameText", nameText), ("uploadErrorText", Make("Upload Error", active: false)), ("_baseURL", scoreboard.url));
        Add<GameManager>(Make("Game Manager"), ("_gameOverPanel", panel.gameObject));
        Add<PauseGame>(Make("Pause"), ("_pauseGameMenuPanel", Make("Pause Panel", active: false)));

        GameObject spawner = Make("Wave Spawner");
        // Three points at x -4, 0 and 4, all 16 ahead on z.
        for (int i = -1; i <= 1; i++)
        {
            Make("Spawn Point", spawner.transform, new Vector3(i * 4, 1, 16));
        }
        Text waveText = Ui<Text>("Wave");
        Add<WaveSpawner>(spawner, ("spawnAmount", 4), ("waveMultiplier", 1.5f), ("timeBetweenWaves", 3f), ("spawnPrefabs", new[] { Enemy("Enemy", 3, hitParticles), Enemy("Boss", 8, hitParticles) }), ("spawnStateText", waveText));

        // Plays: faces the nearest enemy, fires on a steady beat and a grenade now and then.
        for (int frame = 1; frame <= 6000 && GameManager.Instance.gameState == GameManager.GameState.Playing; frame++)
        {
            // Only active enemies count, so the inactive templates built by Enemy never become a
            // target.
            GameObject target = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => Vector3.Distance(e.transform.position, player.transform.position)).FirstOrDefault();
            if (target != null)
            {
                Vector3 aim = target.transform.position - player.transform.position;
                // Height is dropped so the player turns only about the vertical axis. An enemy
                // straight overhead would give a zero direction.
                player.transform.rotation = Quaternion.LookRotation(new Vector3(aim.x, 0, aim.z));
            }
            // Fire2 is picked on every 150th frame, but presses happen only on every 20th. A
            // grenade therefore goes out every 300 frames, and a shot every 20 frames otherwise.
            string button = frame % 150 == 0 ? "Fire2" : "Fire1";
            if (target != null && frame % 20 == 0)
            {
                Host.Press(button);
            }
            Host.Step();
            // Released right after the step, so each press lasts exactly one frame.
            Host.Release(button);
            if (frame % 50 == 0)
            {
                Console.WriteLine($"[{Time.time:0}s] {waveText.text} | score {GameManager.Instance.Score} | health {healthText.text}");
            }
        }
        Console.WriteLine($"[{Time.time:0}s] game over: score {GameManager.Instance.Score}, health {healthText.text}");

        nameText.text = "Ada";
        upload.OnClickedUploadButton();
        // Stops once the panel is hidden, or after 500 rounds. The 2 ms sleeps give the web
        // request about a second of real time.
        for (int i = 0; i < 500 && panel.gameObject.activeSelf; i++)
        {
            Host.Step();
            System.Threading.Thread.Sleep(2);
        }
        foreach (var (name, score) in scoreboard.records)
        {
            Console.WriteLine($"scoreboard record: {name} {score}");
        }
    }
}
