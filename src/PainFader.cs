/*
 * Shows accumulated damage as the image's alpha. ShowFade adds damage capped at maxDamage. Each
 * frame sets alpha to damage/maxDamage, then lowers damage by damageDecay per second, never below
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PainFader : MonoBehaviour
{
    public Image image;

    float damage;
    public float maxDamage = 50f;
    public float damageDecay = 0.2f;

    public void ShowFade (float damage)
    {
        this.damage += damage;
        this.damage = Mathf.Min(maxDamage, this.damage);
    }
	
	void Update ()
    {
        image.canvasRenderer.SetAlpha(damage / maxDamage);
        damage -= damageDecay * Time.deltaTime;
        damage = Mathf.Max(0, damage);
    }
}
