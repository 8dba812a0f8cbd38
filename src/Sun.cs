/*
 * Rotates the sun around the x axis, easing toward 360 degrees and jumping back to 0 once past
 * 180.
 */
using UnityEngine;

public class Sun : MonoBehaviour
{
    [SerializeField, Range(0, 0.1f)]
    private float speed = 0.1f;

    private Vector3 angle = new Vector3(45, 0, 0);
    private float targetAngle = 360;

    //------------------------------------------------------------------------------
    private void Start()
    {
    }

    //------------------------------------------------------------------------------
    private void Update()
    {
        if (angle.x >= 180)
        {
            angle.x = 0;
        }

        // Each frame moves a deltaTime times speed share of the remaining gap. At speed 0.1 and
        // 0.02 s per frame from 45 degrees, the step is 0.002 × 315, about 0.63 degrees.
        angle.x = Mathf.Lerp(angle.x, targetAngle, Time.deltaTime * speed);

        transform.eulerAngles = angle;
    }
}
