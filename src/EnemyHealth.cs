/*
 * Tracks an enemy's health, plays hit effects, tints its meshes toward a damage colour as health
 * falls, and handles death. Every hit stops the NavMeshAgent, which DamageAnimationDonePlaying
 * later resumes. At zero health Defeated frees the death particles, adds points to the score,
 * disables the object and destroys it two seconds later.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyHealth : MonoBehaviour, IDamageable
{
    [Space(10)]
    [SerializeField]
    private GameObject _hitParticles;
    [SerializeField]
    private GameObject _deathParticles;
    [SerializeField]
    private Animator _animator;

    private NavMeshAgent _navMeshAgent;

    MeshRenderer[] _meshRenderers;
    int _currentHealth;
    float _healthPercentage; 

    [SerializeField]
    private int _health = 10;
    [SerializeField]
    private int _points = 5;

    [Space(10)]
    [Header("Effects")]
    [SerializeField]
    private Color _startingColor = Color.white;

    [SerializeField]
    private Color _damageColor = Color.red;

    bool _isAlive = true;

    //------------------------------------------------------------------------------
    private void Awake()
    {
        _meshRenderers = GetComponentsInChildren<MeshRenderer>();
        _navMeshAgent = GetComponent<NavMeshAgent>();
    }

    //------------------------------------------------------------------------------
    private void Start()
    {
        _currentHealth = _health;

        for (int i = 0; i < _meshRenderers.Length; i++)
        {
            // Reading .material gives each renderer its own material, so tinting one enemy leaves
            // the others unchanged.
            _meshRenderers[i].material.color = _startingColor;
        }
    }

    //------------------------------------------------------------------------------
    public void DamageAnimationDonePlaying()
    {
        _navMeshAgent.Resume();
    }

    //------------------------------------------------------------------------------
    public void TakeDamage(int damage, Vector3 hitPoint)
    {
        // The hit trigger, agent stop and particles all come before the alive check, so they also
        // happen for an enemy that is already defeated.
        _animator.SetTrigger("Hit");
        _navMeshAgent.Stop();
        Instantiate(_hitParticles, hitPoint, Quaternion.identity);
        if (!_isAlive)
        {
            return;
        }

        _currentHealth -= damage;

        if (_currentHealth <= 0)
        {
            Defeated();
        }

        // The cast to float avoids integer division. For example, with 10 health and 3 damage
        // taken, current health is 7 and the percentage is 0.7, so the colour moves 30% toward
        // _damageColor. When health goes below zero, Color.Lerp clamps the factor above 1 to the
        // full damage colour.
        _healthPercentage = (float)_currentHealth / _health;
        for (int i = 0; i < _meshRenderers.Length; i++)
        {

            _meshRenderers[i].material.color = Color.Lerp(_startingColor, _damageColor, 1 - _healthPercentage);
        }
    }

    //------------------------------------------------------------------------------
    private void Defeated()
    {
        _isAlive = false;
        transform.GetComponent<Rigidbody>().isKinematic = false;
        GameManager.Instance.AddScore(_points);
        // The particles are detached before this object is disabled, so they stay active and
        // visible after it disappears.
        _deathParticles.transform.SetParent(null);
        _deathParticles.SetActive(true);
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }
}
