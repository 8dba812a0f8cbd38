/*
 * Fires a hitscan shot from the centre of the camera's view when Fire1 is pressed and the cooldown
 * has passed. The shot damages and pushes what it hits and spawns hit particles there. It also
 * draws a short tracer from the gun end to the hit point, or out to full range on a miss. Fire
 * sets the line positions before ShotEffect shows the line for 0.07 s with sound and animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireRaycast : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem smokeParticles;
    [SerializeField]
    private ParticleSystem hitParticles;
    [SerializeField]
    private GameObject shootFlare;
    [SerializeField]
    private Transform gunEnd;
    private Animator gunAnimator;

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip shotSoundEffect;

    private Camera fpsCam;

    private LineRenderer lineRenderer;
    /// <summary>
    /// One WaitForSeconds instance is reused by every shot rather than allocating a new one each
    /// time.
    /// </summary>
    private WaitForSeconds shotLength = new WaitForSeconds(.07f);
    private float nextFireTime;
    private Vector3 targetPoint;

    #region PublicVariables
    [SerializeField]
    private float fireRate = .25f;
    [SerializeField]
    private float range = 50f;
    [SerializeField]
    private int damage = 1;
    [SerializeField]
    private int primaryFireForceMultiplier = 100;
    #endregion

    //------------------------------------------------------------------------------
    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
       // The camera is looked up on this object or its parents, so the gun has to sit under a
       // Camera.
       fpsCam = GetComponentInParent<Camera>();
        gunAnimator = GetComponent<Animator>();
    }

    //------------------------------------------------------------------------------
    private void Update()
    {
        HandleInput();
    }

    //------------------------------------------------------------------------------
    private void HandleInput()
    {
            // The cooldown uses Time.time, so with fireRate 0.25 at most four shots pass per
            // second.
            if (Input.GetButtonDown("Fire1") && Time.time > nextFireTime)
            {
                Fire();
            }
    }

    //------------------------------------------------------------------------------
    private void Fire()
    {
        const int layer = 0;
        // 1 << 0 is 1, so the ray only hits colliders on layer 0.
        const int bitMask = (1 << layer);

        RaycastHit hit;
        // With a depth of 0 the viewport centre maps to the camera's own position, so the ray
        // starts at the camera and runs along its forward axis.
        Vector3 rayOrigin = fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
        var ray = new Ray(rayOrigin, fpsCam.transform.forward);
        // The cooldown starts before the raycast, so misses count against the fire rate too.
        nextFireTime = Time.time + fireRate;

        if (Physics.Raycast(ray, out hit, range, bitMask))
        {
            // IDamageable is searched on the hit collider and then its parents, so a child
            // collider of an enemy passes damage to the enemy's component.
            if (hit.collider.GetComponentInParent<IDamageable>() != null)
            {
                hit.collider.GetComponentInParent<IDamageable>().TakeDamage(damage,hit.point);
            }

            if (hit.rigidbody != null)
            {
                // Pushing along the negated surface normal drives the body into the surface at the
                // point of impact.
                hit.rigidbody.AddForce(-hit.normal * primaryFireForceMultiplier);
            }

            targetPoint = hit.point;

            Instantiate(hitParticles, targetPoint, Quaternion.identity);
        }
        else
        {
            // A miss draws the tracer out to the range.
            targetPoint = ray.GetPoint(range);
        }

        lineRenderer.SetPosition(0, gunEnd.position);
        lineRenderer.SetPosition(1, targetPoint);

        StartCoroutine(ShotEffect());
    }

    //------------------------------------------------------------------------------
    private IEnumerator ShotEffect()
    {
        // The line positions were already set by Fire, so enabling the line shows the tracer right
        // away.
        lineRenderer.enabled = true;
        audioSource.PlayOneShot(shotSoundEffect, audioSource.volume);
        gunAnimator.SetTrigger("Shoot");
        yield return shotLength;

        lineRenderer.enabled = false;
    }
}
