/*
 * Shows the title screen over the game until the player starts. The crosshair is scaled to zero at
 * start, and pressing B or holding S hides the title, menu text and bat image and restores the
 * crosshair.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

    public Text menuText;
    public Image batImage;
    public Text titleText;
    public Image crosshair;
    private float defImgSize = 3.0f;

    // Use this for initialization
    void Start () {
        crosshair.rectTransform.localScale = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetButtonDown("B_Button"))
        {
            // Checking menuText makes this a one-time switch, so later presses change nothing.
            if (menuText.enabled == true)
            {
                menuText.enabled = false;
                batImage.enabled = false;
                titleText.enabled = false;
                crosshair.rectTransform.localScale = Vector2.one;
            }
        }
        else if (Input.GetKey(KeyCode.S))
        {
            if (menuText.enabled == true)
            {
                menuText.enabled = false;
                titleText.enabled = false;
                batImage.enabled = false;
                crosshair.rectTransform.localScale = Vector2.one;
            }
        }
	}
}
