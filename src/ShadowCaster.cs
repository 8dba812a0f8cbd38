/*
 * Each frame moves this object to the ground below the player and resizes the crosshair by how far
 * ahead the camera looks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowCaster : MonoBehaviour {

    Transform playerTransform;
    RaycastHit hit;

    public Camera playerCamera;
    public Image crosshairImage;

	// Use this for initialization
	void Start () {
        Debug.Log("Start");
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
        CastShadow();
        ShowForwardProximity();
    }

    void ShowForwardProximity()
    {
        float distance = 0;
        if (Physics.Raycast(playerTransform.position, playerCamera.transform.forward, out hit, 1000))
        {
            distance = Vector3.Distance(playerTransform.position, hit.point);

            if(distance > 500)
            {
                distance = 500;
            }
        }
        else
        {
            // The longer the distance, the smaller the crosshair
            distance = 500;
        }

        // Distance is capped at 500, so the size runs from 25.05 at distance 0 down to 0.05 at
        // 500. At a distance of 100 it is 20.05.
        float newSize = 501 - distance;

        newSize = newSize / 20;

        crosshairImage.rectTransform.sizeDelta = new Vector2(newSize, newSize);
    }

    void CastShadow()
    {
        // If the ray misses within 1000 units, the shadow stays where it last was.
        if (Physics.Raycast(playerTransform.position, -transform.up, out hit, 1000))
        {
            transform.position = hit.point;
        }
    }
}
