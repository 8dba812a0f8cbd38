/*
 * Flies the player forward at a constant speed once play begins, steering by keyboard, mouse or
 * gamepad and firing sonar. Update only latches one-frame input edges, and FixedUpdate acts on
 * them and clears them, so each edge is used by exactly one physics step. Before flight starts,
 * holding B or releasing S enables movement. Triggers play a bite sound for Food and a hit sound
 * for anything else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Movement : MonoBehaviour
{

	private Rigidbody myRigidbody;
	private Transform myTransform;

	private float speed = regSpeed;
	private float rotAmt = 2;
    private bool canMove;

	public AudioSource hitSound;
	public AudioSource biteSound;
    public SonarWave sonar;

	// Key and button edges last one frame, which may have no physics step, so Update keeps them
	// for the next one.
	private bool sReleased;
	private bool bPressed;
	private bool wasMoving;

	float maxSpeed;

    public const float regSpeed = 2.5f;
    public const float fastSpeed = 5f;

	// Use this for initialization
	void Start()
	{
		myTransform = gameObject.GetComponent<Transform>();
		myRigidbody = myTransform.GetComponent<Rigidbody>();

		maxSpeed = regSpeed;
	}

	void Update()
	{
		sReleased |= Input.GetKeyUp(KeyCode.S);
		// The B press that starts the flight sends no pulse.
		bPressed |= Input.GetButtonDown("B_Button") && wasMoving;
		wasMoving = canMove;
	}

	void FixedUpdate()
	{
        if (canMove) {
    
            // Velocity is overwritten every step along the current facing, so a rotation changes
            // the direction at once and speed is always either regSpeed or fastSpeed.
            myRigidbody.velocity = myTransform.forward * speed;

            // Keyboard runs first, so S held keeps fastSpeed, because the gamepad check slows down
            // only when S is not held.
            keyboardControls();
			xboxControls();
        }
        else
        {
			// The raw B axis is read here, so holding B also starts flight, not just a fresh
			// press.
			if (Input.GetAxis("B_Button") != 0)
			{
				canMove = true;
			}
			else if (sReleased)
			{
				canMove = true;
			}
        }		
		sReleased = false;
		bPressed = false;
	}

	/// <summary>
	/// Sticks must pass 0.9 to steer, and each steering call rotates 2 degrees per physics step,
	/// which is 100 degrees a second at a 0.02 s step.
	/// </summary>
	private void xboxControls()
	{
		if (Input.GetAxis("Vertical") > .9f)
		{
			moveUp();
		}
		else if (Input.GetAxis("Vertical") < -.9f)
		{
			moveDown();
		}
		if (Input.GetAxis("Horizontal") > .9f)
		{
			turnRight();
		}
		else if (Input.GetAxis("Horizontal") < -.9f)
		{
			turnLeft();
		}
		// The speed drops back to regSpeed on any step where neither AButton nor S is held.
		if (Input.GetAxis("AButton") != 0)
		{
			speedUp();
		}
		else if (!Input.GetKey(KeyCode.S))
		{
			slowDown();
		}
		if (bPressed)
		{
			sonar.EmitSonar();
		}
		if (Input.GetButtonDown("Start_Button"))
		{
			SceneManager.LoadScene(0);
		}
	}

	private void keyboardControls()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			moveUp();
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			moveDown();
		}
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			tiltLeft();
		}
		else if (Input.GetKey(KeyCode.RightArrow))
		{
			tiltRight();
		}
		// Mouse X must exceed 1 in either direction to turn, so small movements are ignored.
		if (Input.GetAxis("Mouse X") > 1)
		{
			turnRight();
		}
		else if (Input.GetAxis("Mouse X") < -1)
		{
			turnLeft();
		}
		// S boosts speed while held and fires sonar on the step that consumes its release.
		if (Input.GetKey(KeyCode.S))
		{
			speedUp();
		}
        else if (sReleased)
        {
            sonar.EmitSonar();
        }
	}
        
    private void turnLeft()
    {
        myTransform.Rotate(0, -rotAmt, 0);
    }

    private void turnRight()
    {
        myTransform.Rotate(0, rotAmt, 0);
    }

    private void tiltLeft()
    {
        myTransform.Rotate(0, 0, rotAmt);
    }

    private void tiltRight()
    {
        myTransform.Rotate(0, 0, -rotAmt);
    }

    private void moveUp()
    {
        myTransform.Rotate(rotAmt, 0, 0);
    }

    private void moveDown()
    {
        myTransform.Rotate(-rotAmt, 0, 0);
    }

    private void limitSpeed()
    {
        if (myRigidbody.velocity.z >= maxSpeed)
        {
            myRigidbody.AddForce(0, 0, -speed);
        }
    }

	private void speedUp()
	{
		if (speed != fastSpeed)
		{
            speed = fastSpeed;
		}
	}

	private void slowDown()
	{
        speed = regSpeed;
	}

	private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("Food"))
        {
            if (!biteSound.isPlaying)
            {
                biteSound.Play();
            }
        }
        else
        {
            if (!hitSound.isPlaying)
            {
                hitSound.Play();
            }
        }
        
    }
}
