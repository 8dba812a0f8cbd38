/*
 * Hides this object once play time passes a random moment between minTime and maxTime seconds
 * after Start.
 */
using UnityEngine;

public class DoorVanisher : MonoBehaviour
{
    float vanishTime;
    public float minTime = 120f;
    public float maxTime = 160f;

    private void Start()
    {
        vanishTime = Time.time + minTime + Random.value* (maxTime - minTime);
    }

    void Update ()
    {
        if (Time.time > vanishTime)
            gameObject.SetActive(false);
    }
}
