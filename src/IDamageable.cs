using UnityEngine;

/// <summary>
/// Anything that can take damage.
/// </summary>
public interface IDamageable
{
    /// <summary>
    /// For any object that can take damage and show effects
    /// </summary>
    void TakeDamage(int damage, Vector3 hitPoint);
}
