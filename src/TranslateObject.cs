/*
 * Moves the object from MoveFrom to MoveTo over MovementTime seconds, then holds it at MoveTo.
 */
using UnityEngine;

public class TranslateObject : MonoBehaviour {

	public string Instructions = "Zeros = Start Position";
	public float MovementTime = 3f;
	public Vector3 MoveFrom;
	public Vector3 MoveTo;

	private float _timer;

	// Use this for initialization
	void Start () {
		if (MoveFrom != Vector3.zero) {
			transform.position = MoveFrom;
		} else {
			MoveFrom = transform.position;
		}
	}

	// Update is called once per frame
	void Update () {
		if (MovementTime > _timer) {
			// Slerp treats the positions as vectors from the world origin, so the path may arc
			// rather than run straight.
			transform.position = Vector3.Slerp(MoveFrom, MoveTo, _timer/MovementTime);
			_timer += Time.deltaTime;
		} else if(_timer >= MovementTime){
			transform.position = MoveTo;
		}
	}
}
