using UnityEngine;

public class RevealTrigger : MonoBehaviour {

	public GameObject ToBeRevealed;
	public bool Trigger;
	ActivateMaterial act_mat;

	// Use this for initialization
	void Start () {
		// With no target assigned, the object reveals itself.
		if (ToBeRevealed == null) {
			ToBeRevealed = this.gameObject;
		}

		// This is null if the target has no ActivateMaterial.
		act_mat = ToBeRevealed.GetComponent<ActivateMaterial>();

	}

	// Update is called once per frame
	void Update () {
		if (Trigger) {
			act_mat.Change = true;
		}
	}
}
