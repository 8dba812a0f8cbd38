/*
 * Turns the object to face the point RotateTo: slowly for RotationTime seconds, then up to one
 * radian per frame.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {

	public string Instructions = "Zeros = Start Rotation";
	public float RotationTime = 3f;
	public Vector3 RotateFrom;
	public Vector3 RotateTo;
	
	private float _timer;

	// Use this for initialization
	void Start(){
		// A zero RotateFrom keeps the scene rotation.
		if (RotateFrom != Vector3.zero) {
			transform.rotation = Quaternion.Euler (RotateFrom);
		}
	}
	
	void Update () {
		Vector3 relativePos = RotateTo - transform.position;
		// With RotationTime 3 this turns 0.045 radians per second, about 0.135 radians over the
		// timed phase.
		float step = RotationTime * 0.015f * Time.deltaTime;
		if(RotationTime > _timer){
			Vector3 newDirection  = Vector3.RotateTowards(transform.forward, relativePos, step, 0f);
            Debug.DrawRay(transform.position, newDirection, Color.red);
			transform.rotation = Quaternion.LookRotation(newDirection);
			_timer += Time.deltaTime;
		} else if(_timer >= RotationTime){
			transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(transform.forward, relativePos, 1f, 0f));
		}
    }
}
