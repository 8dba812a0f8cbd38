using Standin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests : Scene
{
    //------------------------------------------------------------------------------
    [Fact]
    public void Job6_PlayerDamageShowsEffectsAndDeathEndsTheGame()
    {
        var panel = new GameObject("Game Over");
        panel.SetActive(false);
        GameManager manager = Manager(panel);
        GameObject player = Make("Player", tag: "Player");
        AudioSource audio = player.AddComponent<AudioSource>();
        var overlay = new GameObject("Damage");
        overlay.SetActive(false);
        var hit = new AudioClip();
        Text text = Ui<Text>();
        PlayerHealth health = Add<PlayerHealth>(player, ("_health", 20), ("_playerHealthText", text), ("_playerDamageEffect", overlay), ("_playerHitSound", hit));
        Cursor.visible = false;
        Host.Step();

        health.TakeDamage(5, Vector3.zero);
        Assert.Equal("15", text.text);
        Assert.Same(hit, audio.lastPlayed);
        Assert.True(overlay.activeSelf);
        Host.Step(11);
        Assert.False(overlay.activeSelf);
        Assert.Equal(GameManager.GameState.Playing, manager.gameState);

        health.TakeDamage(15, Vector3.zero);
        Assert.Equal("0", text.text);
        Assert.Equal(GameManager.GameState.PlayerDead, manager.gameState);
        Assert.True(panel.activeSelf);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }
}
