/*
 * Moves along the normalized direction given to Fire at speed units per second. Each frame it
 * turns to face away from the main camera in the horizontal plane. It is destroyed after lifeTime
 * seconds or when it first hits a Player-tagged collider that has PlayerHealth, which receives
 * damage truncated to an int.
 */
using UnityEngine;

public class ShooterProjectile : MonoBehaviour
{

    Vector3 movementVector;
    public float lifeTime = 20f;
    bool wasUsed = false;
    float spawnTime;
    public float damage = 10f;
    public float speed = 5f;
    public AudioSource spawnSound;
    public float pitchVariation = 0.1f;

    public void Fire(Vector3 move)
    {
        movementVector = move.normalized;
        spawnTime = Time.time;
        // Shifts pitch by a random amount from -pitchVariation to +pitchVariation.
        spawnSound.pitch += -pitchVariation + Random.value * 2f * pitchVariation;
    }

    void Update ()
    {
        AlignToCamera();
        MoveForward();

        if (Time.time > spawnTime + lifeTime)
            DestroyProjectile();
    }

    void AlignToCamera ()
    {
        var rotation = transform.position - Camera.main.transform.position;
        rotation.y = 0f;
        transform.rotation = Quaternion.LookRotation(rotation);
    }

    void MoveForward ()
    {
        transform.position += movementVector * speed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
            DoDamage(other.GetComponent<PlayerHealth>());
    }

    void DoDamage(PlayerHealth player)
    {
        if (player == null || wasUsed)
            return;

        // This is set before dealing damage because Destroy takes effect at the end of the frame.
        // A second trigger arriving before then therefore deals no further damage.
        wasUsed = true;
        player.TakeDamage((int)damage, transform.position);
        DestroyProjectile();
    }

    void DestroyProjectile ()
    {
        Destroy(gameObject);
    }
}
