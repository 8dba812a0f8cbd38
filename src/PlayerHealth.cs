/*
 * Holds the player's health and shows it as text. TakeDamage is ignored while invulnerable.
 * Otherwise it plays a sound, lowers health, refreshes the text, flashes the damage overlay for
 * 0.2 s, and calls Die at zero or below. Die is also reached through a kill timer, and it hands
 * game over to GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour, IDamageable
{
    [SerializeField]
    private int _health = 100;
    [SerializeField]
    private Text _playerHealthText;
    [SerializeField]
    private GameObject _playerDamageEffect;
    [SerializeField]
    private AudioClip _playerHitSound;
    private AudioSource _playerAudioSource;
    private bool _invulnerable;

    //------------------------------------------------------------------------------
    private void Awake()
    {
        _playerAudioSource = GetComponent<AudioSource>();
    }

    //------------------------------------------------------------------------------
    private void Start()
    {
        UpdateHealthText();
    }

    //------------------------------------------------------------------------------
    private void Update()
    {

    }

    //------------------------------------------------------------------------------
    private IEnumerator ScreenDamageEffect()
    {
        _playerDamageEffect.SetActive(true);
        // When hits come less than 0.2 s apart, an earlier flash can switch the overlay off while
        // a later one is still running.
        yield return new WaitForSeconds(.2f);
        _playerDamageEffect.SetActive(false);
    }

    //------------------------------------------------------------------------------
    public void TakeDamage(int damage, Vector3 hitPoint)
    {
        if (_invulnerable)
        {
            return;
        }

        _playerAudioSource.PlayOneShot(_playerHitSound);
        // Health is not clamped, so the text can show negative values, and every further hit at or
        // below zero calls Die again.
        _health -= damage;
        UpdateHealthText();
        StartCoroutine(ScreenDamageEffect());
        if (_health <= 0)
        {
            Die();
        }
    }

    //------------------------------------------------------------------------------
    public void SetHealth(float health)
    {
        // The cast truncates, so 42.9 becomes 42.
        _health = (int)health;
        UpdateHealthText();
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// While on, TakeDamage changes nothing.
    /// </summary>
    public void SetInvuln(bool invulnerable)
    {
        _invulnerable = invulnerable;
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Dies once that many seconds of game time have passed.
    /// </summary>
    public void StartKillTimer(float seconds)
    {
        StartCoroutine(KillTimer(seconds));
    }

    //------------------------------------------------------------------------------
    private IEnumerator KillTimer(float seconds)
    {
        // WaitForSeconds follows scaled time, so the countdown stops while timeScale is 0 during a
        // pause. Die then runs whatever the health or invulnerability.
        yield return new WaitForSeconds(seconds);
        Die();
    }

    //------------------------------------------------------------------------------
    private void Die()
    {
        GameManager.Instance.GameOver();
    }

    //------------------------------------------------------------------------------
    private void UpdateHealthText()
    {
        _playerHealthText.text = _health.ToString();
    }
}
