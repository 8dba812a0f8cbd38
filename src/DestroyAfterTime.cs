/*
 * Destroys its GameObject lifeTime seconds after Awake, with the time set in the inspector.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    [SerializeField]
    float lifeTime = 5; //lifetime in seconds

    //------------------------------------------------------------------------------
    private void Awake()
    {
        Destroy(gameObject, lifeTime);
    }
}
