/*
 * Shakes the camera by moving this object's local position with Perlin noise and eases it back to
 * the origin afterwards. Awake keeps the first instance as the shared Instance, so other scripts
 * reach it without a reference. StartShaking sets the parameters and restarts the timer.
 * LateUpdate advances the timer and applies the offset while shaking. Update ends the shake once
 * the timer reaches the duration.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance { get; private set; }

    private float _timeShaking;
    private bool _isShaking;

    private float _magnitude = 1f;
    private float _frequency = 20f;
    private float _duration = 2f;

    //------------------------------------------------------------------------------
    private void Awake()
    {
        // The first instance to wake becomes Instance, and any later copy destroys its own
        // GameObject.
        if(Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    //------------------------------------------------------------------------------
    public void StartShaking(float magnitude, float frequency, float duration)
    {
        _magnitude = magnitude;
        _frequency = frequency;
        _duration = duration;

        _isShaking = true;
        _timeShaking = 0;
    }

    //------------------------------------------------------------------------------
    private void Update()
    {
        // Update runs before LateUpdate in the same frame, so this check sees the time added up to
        // the previous frame.
        if (_timeShaking >= _duration)
        {
            _isShaking = false;
            _timeShaking = 0;
        }
    }

    //------------------------------------------------------------------------------
    void LateUpdate()
    {
            if (_isShaking)
            {
                _timeShaking += Time.deltaTime;
                transform.localPosition = Shake();
            }
            else
            {
                // Each frame this closes a share of the remaining distance equal to deltaTime
                // times 3. At 60 fps that is about 5%, so the return slows as it nears zero.
                transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, Time.deltaTime * 3);
            }
    }

    //------------------------------------------------------------------------------
    private Vector3 Shake()
    {
        // Each noise sample is roughly 0 to 1, so the x and z offsets each fall roughly between 0
        // and _magnitude and y stays 0. Time is scaled by _frequency, so a higher frequency moves
        // faster through the noise.
        return new Vector3(Mathf.PerlinNoise(Time.time * _frequency, 0), 0, Mathf.PerlinNoise(0, Time.time * _frequency)) * _magnitude;
    }
}
