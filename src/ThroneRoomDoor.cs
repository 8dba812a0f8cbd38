/*
 * Once any collider enters this trigger, slides the two door panels apart along x each frame until
 * the left panel reaches x 17.8.
 */
using UnityEngine;

public class ThroneRoomDoor : MonoBehaviour {

	public GameObject LeftDoorPanel;
	public GameObject RightDoorPanel;

	private Vector3 LeftOpenPosition = new Vector3(17.8f,17.3f, 21.6f); 
	private Vector3 RightOpenPosition;
	private float DoorMovementSpeed = .0251f; 
	private bool Activate;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other){
		Activate = true;
	}

	// Update is called once per frame
	void Update () {
		if (Activate) {
			if (LeftDoorPanel.transform.position.x > LeftOpenPosition.x) {
				// Moves a fixed 0.0251 units per frame, so speed depends on frame rate.
				LeftDoorPanel.transform.position += -Vector3.right * DoorMovementSpeed;
				RightDoorPanel.transform.position += Vector3.right * DoorMovementSpeed;
			}
		}
	}
}
