/*
 * Test target that flashes red when damaged and fades back toward white over about 4.5 seconds.
 */
using UnityEngine;

public class TestCube : MonoBehaviour, IDamageable
{
    [SerializeField]
    private GameObject _hitParticles;

    private MeshRenderer _meshRenderer;
    private bool _isHit;
    private float _colorLerpPercentage;
    private float _colorLerpDuration = 5;

    //------------------------------------------------------------------------------
    private void Start()
    {
        // Only the first MeshRenderer found on this object or its children is tinted.
        _meshRenderer = GetComponentInChildren<MeshRenderer>();
    }

    //------------------------------------------------------------------------------
    public void TakeDamage(int damage, Vector3 hitPoint)
    {
        Instantiate(_hitParticles, hitPoint, Quaternion.identity);
        _meshRenderer.material.color = Color.red;
        _isHit = true;
        // Resetting the counter restarts the fade from full red for each hit.
        _colorLerpPercentage = 0;
    }

    //------------------------------------------------------------------------------
    private void Update()
    {
        if (_isHit)
        {
            _meshRenderer.material.color = Color.Lerp(Color.red, Color.white, _colorLerpPercentage);
        }

        // The counter stops at 0.9, so the cube ends at 90% white and not pure white. With the 5 s
        // duration it reaches 0.9 after 4.5 s. It keeps cycling from 0 even when no hit is
        // pending.
        if (_colorLerpPercentage >= .9)
        {
            _isHit = false;
            _colorLerpPercentage = 0;

        }
        else
        {
            _colorLerpPercentage += Time.deltaTime / _colorLerpDuration;

        }
    }
}
