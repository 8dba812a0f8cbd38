/*
 * Gives each fly a random parent heading and a random starting point in its Fly animation.
 */
using UnityEngine;

public class RandomizeAnimationStart : MonoBehaviour {

    // Use this for initialization
    void Start () {
        transform.parent.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
        GetComponent<Animator>().Play("Fly", -1, Random.Range(0f, 11f));
	}
}
