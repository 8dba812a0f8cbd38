/*
 * Raises a shared material's dissolve float toward 1 while Change is set, then clears Change;
 * Start can first reset it to 0.
 */
using UnityEngine;

public class ActivateMaterial : MonoBehaviour {

	public bool Change;
	public float DissolveTime = 5f;
	public bool ZeroDissolve;

	string DISSOLVE_AMOUNT = "_DisolveAmount";
	Renderer rend;
	Material procMat;

	void Start() {
		rend = GetComponent<Renderer>();
		procMat = rend.sharedMaterial;
		if (ZeroDissolve)
			procMat.SetFloat( DISSOLVE_AMOUNT, 0f );
	}

	// Update is called once per frame
	void Update () {
		if (Change) {
			float value = procMat.GetFloat(DISSOLVE_AMOUNT);
			// With DissolveTime 5 the float rises 0.5 per second, and the last step can pass 1.
			if (value >= 1f)
				Change = false;
			else
				procMat.SetFloat(DISSOLVE_AMOUNT, value + ((DissolveTime * .1f) * Time.deltaTime));
		}
	}
}
