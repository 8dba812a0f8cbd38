using Standin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DodgeTests : Scene
{
    static PlayerHealth Player(out Text text)
    {
        GameObject player = Make("Player", tag: "Player");
        Box(player);
        player.AddComponent<AudioSource>();
        text = Ui<Text>();
        return Add<PlayerHealth>(player, ("_health", 100), ("_playerHealthText", text), ("_playerDamageEffect", new GameObject("Damage")));
    }

    //------------------------------------------------------------------------------
    [Fact]
    public void Job29_StunSetsHealthBlocksDamageAndKillsOnce()
    {
        GameManager manager = Manager();
        PlayerHealth player = Player(out Text text);
        GameObject trap = Make("Stun");
        Box(trap, trigger: true);
        StunTrigger stun = Add<StunTrigger>(trap, ("playerHealthSet", 3f), ("timeToKillPlayer", 1f));

        Host.Step();
        Assert.Equal("3", text.text);
        player.TakeDamage(50, Vector3.zero);
        Assert.Equal("3", text.text);

        stun.playerHealthSet = 7;
        player.transform.position = Vector3.right * 5;
        Host.Step();
        player.transform.position = Vector3.zero;
        Host.Step(40);
        Assert.Equal("3", text.text);
        Assert.Equal(GameManager.GameState.Playing, manager.gameState);
        Host.Step(15);
        Assert.Equal(GameManager.GameState.PlayerDead, manager.gameState);
    }
}
