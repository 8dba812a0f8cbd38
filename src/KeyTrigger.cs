/*
 * Plays a tone and sets Trigger when Fire1 is released while any collider is inside this object's
 * trigger volume; this class never clears Trigger.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class KeyTrigger : MonoBehaviour {

	public bool Trigger;
	AudioSource audio;
	public AudioClip keyTone;

	private bool inProximity = false;

	// Use this for initialization
	void Start () {
		audio = GetComponent<AudioSource> ();
	}

	// Update is called once per frame
	void Update () {
		if (inProximity) {
			if (Input.GetButtonUp ("Fire1")) {
				audio.PlayOneShot(keyTone, 1f);
				Trigger = true;
				// Clearing proximity allows one press per entry.
				inProximity = false;
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		inProximity = true;
	}

	void OnTriggerExit(Collider other){
		inProximity = false;
	}
}
