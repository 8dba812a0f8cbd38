/*
 * Chases the Player-tagged object over the NavMesh and attacks it when it is inside this object's
 * trigger. Update sets a new destination every half second. OnTriggerStay starts an attack by
 * halting the agent and firing the animation trigger. The public Attack method then applies damage
 * if the player is still in range, resumes the agent and clears the attacking flag. Until Attack
 * runs, no new attack starts and the agent stays stopped.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour
{
    [SerializeField]
    private int _attackDamage = 10;
    private float updateDestinationDelay = .5f;

    private NavMeshAgent navMeshAgent;
    [SerializeField]
    private Animator _animator;
    private bool _isAttacking;
    private bool _playerInAttackRange;

    private Transform player;
    private float destUpdateTimer;

    //------------------------------------------------------------------------------
    private void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        // A Player-tagged object must exist when Awake runs. Otherwise FindGameObjectWithTag
        // returns null and reading .transform throws.
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    //------------------------------------------------------------------------------
    private void Start()
    {
    }

    //------------------------------------------------------------------------------
    private void Update()
    {
        destUpdateTimer += Time.deltaTime;

        // With the 0.5 s delay at 60 fps, the path is recalculated about every 30 frames instead
        // of every frame.
        if (destUpdateTimer >= updateDestinationDelay)
        {
            navMeshAgent.SetDestination(player.position);
            destUpdateTimer = 0;
        }

    }

    //------------------------------------------------------------------------------
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            _playerInAttackRange = true;
            if (!_isAttacking)
            {
                StartAttackAnimation();
            }
        }
    }

    //------------------------------------------------------------------------------
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            _playerInAttackRange = false;
        }
    }

    //------------------------------------------------------------------------------
    public void Attack()
    {
        // The hit is decided when Attack runs, not when the animation starts. If the player leaves
        // the trigger in between, the attack counts as a miss.
        if (_playerInAttackRange)
        {
            Debug.Log("Enemy attack hit");
            // The Player object itself must carry an IDamageable component.
            player.gameObject.GetComponent<IDamageable>().TakeDamage(_attackDamage,transform.position);
        }
        else
        {
            Debug.Log("Enemy attack missed");
        }
        navMeshAgent.Resume();
        _isAttacking = false;
    }

    //------------------------------------------------------------------------------
    private void StartAttackAnimation()
    {
        _isAttacking = true;

        navMeshAgent.Stop();
        _animator.SetTrigger("Attack");
    }
}
