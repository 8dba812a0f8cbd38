/*
 * After startingShotPause, fires every minShotTimer to maxShotTimer seconds. Each shot is a random
 * prefab, parented to this object and placed at a random point on the edge of the rectangle
 * spanned by shotOriginMin and shotOriginMax. It is then fired at the player's position. The world
 * position is set after Instantiate, so the parent's transform does not shift the spawn point.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    public Transform player;
    public ShooterProjectile[] projectilePrefabs;
    float nextShot;
    public float startingShotPause = 5;
    public float minShotTimer = 1;
    public float maxShotTimer = 1.5f;
    public Vector3 shotOriginMin = new Vector3(-25, 2, -25);
    public Vector3 shotOriginMax = new Vector3(25, 1, 25);

    void Start()
    {
        nextShot = Time.time + startingShotPause;
    }

    void Update ()
    {
        if (Time.time > nextShot)
        {
            FireShot();
            nextShot = Time.time + minShotTimer + Random.value * (maxShotTimer - minShotTimer);
        }
    }

    void FireShot ()
    {
        var shot = Instantiate(GetRandomPrefab(), transform);
        shot.transform.position = GetRandomStartPos();
        shot.Fire(player.transform.position - shot.transform.position);
    }

    ShooterProjectile GetRandomPrefab ()
    {
        return projectilePrefabs[Random.Range(0, projectilePrefabs.Length)];
    }

    Vector3 GetRandomStartPos ()
    {
        // Picks one of four sides. Cases 0 and 1 fix x at its min or max with a random z, and
        // cases 2 and 3 fix z with a random x. With the default bounds, case 0 gives x = -25 and z
        // anywhere from -25 to 25.
        switch (Random.Range(0, 4))
        {
            case 0:
                return BuildVector(shotOriginMin.x, shotOriginMin.x, shotOriginMin.z, shotOriginMax.z);
            case 1:
                return BuildVector(shotOriginMax.x, shotOriginMax.x, shotOriginMin.z, shotOriginMax.z);
            case 2:
                return BuildVector(shotOriginMin.x, shotOriginMax.x, shotOriginMin.z, shotOriginMin.z);
            case 3:
            default:
                return BuildVector(shotOriginMin.x, shotOriginMax.x, shotOriginMax.z, shotOriginMax.z);
        }
    }

    Vector3 BuildVector(float minX, float maxX, float minZ, float maxZ)
    {
        // Each axis interpolates between its bounds by Random.value, so y always lies between the
        // two y bounds.
        return new Vector3(minX + Random.value * (maxX - minX),
            shotOriginMin.y + Random.value * (shotOriginMax.y - shotOriginMin.y),
            minZ + Random.value * (maxZ - minZ));
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(Vector3.Lerp(shotOriginMin, shotOriginMax, 0.5f), shotOriginMax - shotOriginMin);
    }
}
