/*
 * Fires a physics projectile toward the screen centre when Fire2 is pressed and the cooldown has
 * passed, with a sound and a gun animation for each shot.
 */
using UnityEngine;

public class FireProjectile: MonoBehaviour
{
    [SerializeField]
    private Rigidbody projectile;
    [SerializeField]
    private Transform bulletSpawn;
    [SerializeField]
    private Camera fpsCam;

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip grenadeLauncherSoundEffect;

    [SerializeField]
    private float projectileForce = 500;
    private Animator gunAnimator;
    private float nextFireTime;

    [SerializeField]
    private float fireRate = .25f;

    private void Awake()
    {
        gunAnimator = GetComponent<Animator>();
    }
    private void Update()
    {
        // The check is strict. A shot at 3.0 s with fireRate 0.25 allows the next shot only once
        // Time.time is past 3.25.
        if (Input.GetButtonDown("Fire2") && Time.time > nextFireTime)
        {
            Fire();
        }
    }

    private void Fire()
    {
        audioSource.PlayOneShot(grenadeLauncherSoundEffect, audioSource.volume);
        gunAnimator.SetTrigger("Shoot");

        Ray ray = fpsCam.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        // The aim point lies 100 units along the camera's centre ray. Steering the projectile
        // toward it from the offset spawn point makes it head for the crosshair.
        Vector3 targetPoint = ray.GetPoint(100);

        Rigidbody go = Instantiate(projectile, bulletSpawn.position, transform.rotation);

        Vector3 direction = targetPoint - bulletSpawn.position;
        // Dividing by the magnitude normalises the direction, so projectileForce alone sets the
        // strength of the launch.
        direction = direction/ direction.magnitude;

        go.AddForce(direction * projectileForce);
        nextFireTime = Time.time + fireRate;
    }
}
