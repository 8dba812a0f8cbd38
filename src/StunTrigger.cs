/*
 * Acts once: the first Player-tagged collider with PlayerHealth disables this component and
 * receives SetHealth(playerHealthSet), SetInvuln(true) and StartKillTimer(timeToKillPlayer).
 */
using UnityEngine;

public class StunTrigger : MonoBehaviour
{
    public float playerHealthSet = 1.0f;
    public float timeToKillPlayer = 60f;

    void OnTriggerEnter (Collider other)
    {
        // Unity still delivers trigger messages to disabled components, so enabled is checked
        // here.
        if (enabled && other.CompareTag("Player"))
            StunPlayer(other.GetComponent<PlayerHealth>());
    }

    void StunPlayer (PlayerHealth player)
    {
        if (player == null)
            return;

        this.enabled = false;
        player.SetHealth(playerHealthSet);
        player.SetInvuln(true);
        player.StartKillTimer(timeToKillPlayer);
    }

}
