/*
 * Tests of the dodge level's stun trap and shooter projectiles. Each test builds its objects in
 * code, advances frames with Host.Step or StepUntil, and checks the health text, the game state
 * and projectile positions. Shot() also creates the main camera, which the facing check in the
 * shooter test reads.
 */
using Standin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DodgeTests : Scene
{
    //------------------------------------------------------------------------------
    [Fact]
    public void StunSetsHealthBlocksDamageAndKillsOnce()
    {
        GameManager manager = Manager();
        // The player and the trap are both unit boxes at the origin, so they overlap from the
        // first frame.
        PlayerHealth player = Player(out Text text);
        GameObject trap = Make("Stun");
        Box(trap, trigger: true);
        StunTrigger stun = Add<StunTrigger>(trap, ("playerHealthSet", 3f), ("timeToKillPlayer", 1f));

        // One frame inside the trap sets the health text to 3, and 50 damage then leaves it at 3.
        Host.Step();
        Assert.Equal("3", text.text);
        player.TakeDamage(50, Vector3.zero);
        Assert.Equal("3", text.text);

        // Raising playerHealthSet to 7 and moving the player out and back in leaves the text at 3,
        // so re-entering does not apply the new value.
        stun.playerHealthSet = 7;
        player.transform.position = Vector3.right * 5;
        Host.Step();
        player.transform.position = Vector3.zero;
        // After 42 frames the one-second timeToKillPlayer has not run out. By 57 frames the
        // manager reports PlayerDead.
        Host.Step(40);
        Assert.Equal("3", text.text);
        Assert.Equal(GameManager.GameState.Playing, manager.gameState);
        Host.Step(15);
        Assert.Equal(GameManager.GameState.PlayerDead, manager.gameState);
    }

    /// <summary>
    /// Builds an inactive projectile prefab with a trigger box and a spawn sound. It also places
    /// the main camera at (0,10,-10).
    /// </summary>
    static ShooterProjectile Shot()
    {
        Make("Camera", tag: "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 10, -10);
        GameObject prefab = Prefab("Shot");
        Box(prefab, trigger: true);
        ShooterProjectile shot = prefab.AddComponent<ShooterProjectile>();
        shot.spawnSound = prefab.AddComponent<AudioSource>();
        return shot;
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void ShotsFlyFromTheBoxEdgesAtThePlayerAndHitIt()
    {
        PlayerHealth player = Player(out Text text);
        Shooter shooter = Make("Shooter").AddComponent<Shooter>();
        shooter.player = player.transform;
        shooter.projectilePrefabs = new[] { Shot() };
        shooter.startingShotPause = 0.2f;
        // Shots start on the edge of an 8 by 8 square in the XZ plane around the origin.
        shooter.shotOriginMin = new Vector3(-4, 0, -4);
        shooter.shotOriginMax = new Vector3(4, 0, 4);

        Host.Step(12);
        ShooterProjectile fired = Assert.Single(shooter.GetComponentsInChildren<ShooterProjectile>());
        Vector3 start = fired.transform.position;
        Assert.True(Mathf.Abs(start.x) == 4 || Mathf.Abs(start.z) == 4);
        Host.Step();
        // After one frame the shot moves along -start, toward the player at the origin.
        Assert.Equal(-start.normalized, (fired.transform.position - start).normalized);
        Vector3 fromCamera = start - Camera.main.transform.position;
        // Its forward is the camera-to-start direction flattened to XZ. For example, with start
        // (4,0,0) that gives (4,-10,10), flattened to (4,0,10) and then normalized.
        Assert.True(Vector3.Distance(new Vector3(fromCamera.x, 0, fromCamera.z).normalized, fired.transform.forward) < 1e-3f);
        StepUntil(() => fired == null, 100);
        Assert.Equal("90", text.text);
        StepUntil(() => shooter.GetComponentsInChildren<ShooterProjectile>().Length > 0);
        // The next shot appears between 1.24 and 1.78 seconds of game time.
        Assert.InRange(Time.time, 1.24f, 1.78f);
    }

    [Fact]
    public void ShotDamagesThePlayerOnceIgnoresOthersAndExpires()
    {
        PlayerHealth player = Player(out Text text);
        Box(player.gameObject).center = Vector3.up * 0.2f;
        // The crate sits between the shot at z=6 and the player, so the shot must pass through it
        // to reach the player.
        Box(Make("Crate")).transform.position = new Vector3(0, 0, 3);
        ShooterProjectile shot = Shot();
        shot.lifeTime = 2;

        ShooterProjectile fired = Object.Instantiate(shot, new Vector3(0, 0, 6), Quaternion.identity);
        fired.Fire(-Vector3.forward);
        Host.Step(40);
        // After 40 frames the shot is still alive, and it is gone within 50 more once it hits the
        // player.
        Assert.True(fired != null);
        StepUntil(() => fired == null, 50);
        Assert.Equal("90", text.text);
        ShooterProjectile missed = Object.Instantiate(shot, new Vector3(10, 0, 0), Quaternion.identity);
        missed.Fire(Vector3.right);
        // The missed shot outlives 95 frames and is gone by 105, which brackets its two-second
        // lifeTime.
        Host.Step(95);
        Assert.True(missed != null);
        Host.Step(10);
        Assert.True(missed == null);
    }
}
