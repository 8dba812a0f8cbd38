using UnityEngine;

public class SonarTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider coll)
    {
        // Every Food object must also have an InsectVisual, otherwise this throws.
        if(coll.tag == "Food")
        {
            coll.GetComponent<InsectVisual>().ShowVisual();
        }
    }
}
