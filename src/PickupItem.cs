/*
 * Spins a pickup around its local up axis. With the default 10 degrees per second, one turn takes
 * 36 seconds. _pickupType is set in the inspector and read nowhere in this class.
 */
using UnityEngine;

public class PickupItem : MonoBehaviour
{
    enum PickupType {Health,Ammo,Grenade}
    [SerializeField]
    PickupType _pickupType;

    [SerializeField]
    private float _rotationSpeed = 10;

    //------------------------------------------------------------------------------
    private void Start()
    {

    }

    //------------------------------------------------------------------------------
    private void Update()
    {
        transform.Rotate(Vector3.up, _rotationSpeed * Time.deltaTime);
    }
}
