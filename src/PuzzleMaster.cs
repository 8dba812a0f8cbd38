/*
 * Polls a KeyTrigger each frame and, once it fires, starts the dissolve on PuzzleMatter and
 * destroys the blocker.
 */
using UnityEngine;

public class PuzzleMaster : MonoBehaviour {

	public GameObject BlockerObject;
	public GameObject PuzzleMatter;
	public GameObject TriggerObject;
	public bool Trigger;

	void Update () {
		Trigger = TriggerObject.GetComponent<KeyTrigger>().Trigger;
		if (Trigger) {

			PuzzleMatter.GetComponent<ActivateMaterial>().Change = true;
			Destroy(BlockerObject); 
			Trigger = false;
		}
	}
}
