/*
 * Keeps a food insect hidden until sonar reveals it. Start hides the placeholder mesh, and
 * ShowVisual activates the body and makes the highlight particles fully opaque while keeping their
 * colour.
 */
using UnityEngine;

public class InsectVisual : MonoBehaviour {

    public ParticleSystem highlightParticle;
    public GameObject flybody;

	// Use this for initialization
	void Start () {
        GetComponent<MeshRenderer>().enabled = false;
	}

    public void ShowVisual()
    {
        flybody.SetActive(true);
        highlightParticle.startColor = new Color(highlightParticle.startColor.r,
                                                 highlightParticle.startColor.g, 
                                                 highlightParticle.startColor.b, 
                                                 1);
    }
}
