/*
 * Turns this object into an explosive that goes off on its first collision. OnCollisionEnter
 * detaches and enables the particle and sound objects, starts a 0.1 s camera shake and sets a
 * flag. The next FixedUpdate finds colliders within the blast radius, damages and pushes each
 * distinct damageable object once, then disables this object and destroys it five seconds later.
 * The gizmo turns red once the flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplodeOnImpact : MonoBehaviour
{
    [SerializeField]
    [Space(10)]
    [Header("Effects")]
    private GameObject _explosionParticles;
    [SerializeField]
    private GameObject _explosionSoundEffect;
    List<GameObject> collidingObjectList = new List<GameObject>();

    private bool _explode;

    [SerializeField]
    private int _damage = 1;
    [SerializeField]
    private float _blastRadius = 1;
    [SerializeField]
    private float _explosionForce = 3000;

    //------------------------------------------------------------------------------
    private void OnCollisionEnter()
    {
        _explosionParticles.SetActive(true);
        // Detaching the effects keeps them playing after this object is disabled in FixedUpdate.
        _explosionParticles.transform.SetParent(null);
        _explosionSoundEffect.SetActive(true);
        _explosionSoundEffect.transform.SetParent(null);
        _explode = true;
        CameraShake.Instance.StartShaking(1, 20, .1f);
    }

    //------------------------------------------------------------------------------
    private void OnDrawGizmos()
    {
        Gizmos.color = _explode ? Color.red : Color.white;
        Gizmos.DrawWireSphere(transform.position, _blastRadius);
    }

    //------------------------------------------------------------------------------
    private void FixedUpdate()
    {
        if (_explode)
        {
            const int layer = 0;
            // 1 << 0 is 1, so the overlap test only finds colliders on layer 0.
            const int bitMask = (1 << layer);
            var hitColliders = Physics.OverlapSphere(transform.position, _blastRadius, bitMask);

            IDamageable damageable = null;
            GameObject objectToDamage = null;

            for (int i = 0; i < hitColliders.Length; i++)
            {
                // A Player-tagged collider is damaged through its own object. For any other
                // collider, IDamageable is looked up through its parents, and the object recorded
                // is the collider's direct parent.
                if (hitColliders[i].tag == "Player")
                {
                    damageable = hitColliders[i].GetComponent<IDamageable>();
                    objectToDamage = hitColliders[i].gameObject;
                }
                else
                {
                    damageable = hitColliders[i].GetComponentInParent<IDamageable>();
                    if(damageable != null)
                    {
                        objectToDamage = hitColliders[i].transform.parent.gameObject;
                    }
                }

                // The list holds each object once, so an enemy made of several colliders is
                // damaged only once per blast.
                if (damageable != null && !collidingObjectList.Contains(objectToDamage))
                {
                    collidingObjectList.Add(objectToDamage);
                }            
            }

            foreach (var item in collidingObjectList)
            {
                // Damage and force go through the listed object's own IDamageable and Rigidbody.
                // The hit point passed is that object's position, not the blast centre.
                item.GetComponent<IDamageable>().TakeDamage(_damage, item.transform.position);
                // AddExplosionForce scales the push down with distance from the blast centre,
                // reaching nothing at _blastRadius.
                item.GetComponent<Rigidbody>().AddExplosionForce(_explosionForce, transform.position, _blastRadius);
            }

            gameObject.SetActive(false);
            Destroy(gameObject, 5);
        }
    }
}
