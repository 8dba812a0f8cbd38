/*
 * Gives a prop health that drops with each hit and spawns particles at the hit point. Negative
 * damage is ignored. At zero or below the prop is disabled and destroyed five seconds later, so a
 * prop with 5 health falls after five 1-damage shots.
 */
using UnityEngine;

public class PropHealth : MonoBehaviour, IDamageable
{
    [SerializeField]
    private GameObject _hitParticles;

    [SerializeField]
    private int _health = 5;


    //------------------------------------------------------------------------------
    public void TakeDamage(int damage, Vector3 hitPoint)
    {
        if (damage < 0)
        {
            return;
        }

        Instantiate(_hitParticles, hitPoint, Quaternion.identity);

        _health -= damage;
        if (_health <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        gameObject.SetActive(false);
        Destroy(gameObject, 5);
    }
}
