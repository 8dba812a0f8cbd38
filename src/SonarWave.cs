/*
 * Drives a sonar pulse on the player camera. EmitSonar spends one stamina, plays a sound and
 * starts emitting, after which each Update pushes the depth-of-field focal length toward
 * maxDistance and grows the trigger sphere. After five seconds of emitting, everything resets to
 * its starting values and a new pulse may be sent. A pulse is refused while one is running or when
 * stamina is zero.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent (typeof(Camera))]
public class SonarWave : MonoBehaviour
{
	public HungerSystem hunger;
	public DepthOfField dofComponent;
	private float currentDistance;
	public float minDistance = -17f;
	public float maxDistance = 200;
	public bool debugMode = true;
	
    bool emitting;
	float sonarEmissionRate = 10.01f;
    public Transform sonarTrigger;
    private int sonarState;
    private float startingAperture;
    public AudioSource audioSource;

    private float cooldownTimer;
    private float cooldownPeriod = 1;

    private float triggerRadius = 70;
    private bool invokingNextState;

    // Use this for initialization
    void Start()
    {
        startingAperture = dofComponent.aperture;

        sonarState = 0;

        currentDistance = minDistance;
		// The rate is scaled here by the first frame's delta time and again by each frame's delta
		// in ChangeFocalDistance.
		sonarEmissionRate *= Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        DebugSonar();
        ChangeFocalDistance();
        ExpandSonarTrigger();
    }

	private void DebugSonar()
	{
		if( !debugMode )
		{
			return;
		}
		else 
		{
		if( Input.GetKeyDown( KeyCode.Space ) && !emitting ) 
		{
			EmitSonar();
		}
		}
	}

    private void ChangeFocalDistance()
    {
        if (!emitting)
        {
            return;
        }

        float distEmitting = sonarEmissionRate * Time.deltaTime;

        cooldownTimer += Time.deltaTime;
        Debug.Log(cooldownTimer);
        // Lerp it
        currentDistance = Mathf.Lerp(currentDistance, maxDistance, distEmitting);

        if (sonarState == 2)
        {
            // Lerp  aperture
            dofComponent.aperture = Mathf.Lerp(dofComponent.aperture, 1, 1);
        }


        // currentDistance closes a fixed fraction of the remaining gap each frame, starting from
        // minDistance of -17, so it slows as it nears maxDistance.
        dofComponent.focalLength = currentDistance;

        if (cooldownTimer > 5)
        {
            emitting = false;
            currentDistance = minDistance;
            sonarTrigger.localScale = new Vector3(0, 0, 0);
            // Reset and begin lerping back in from the distance.
            sonarState = 0;
            dofComponent.aperture = startingAperture;
            CancelInvoke("NextState");
            cooldownTimer = 0;
        }
    }

    private void ExpandSonarTrigger()
    {
        if (!emitting)
        {
            return;
        }

        // The trigger grows 40 units a second, reaching the radius of 70 after 1.75 seconds.
        sonarTrigger.localScale = Vector3.MoveTowards(sonarTrigger.localScale, new Vector3(triggerRadius, triggerRadius, triggerRadius), 40 * Time.deltaTime);
    }

    public void EmitSonar()
    {
        if (emitting)
        {
			return;
        }
		// Stamina is checked before spending, so a request at zero stamina does nothing.
		if (hunger.m_currentStamina > 0)
		{
			hunger.DecreaseStamina(1);
			audioSource.Play();
			emitting = true;
		}
    }

    private void NextState()
    {
        invokingNextState = false;
        Debug.Log("CURRENT: " + sonarState + "  NEXT STATE: " + (sonarState + 1));
        sonarState++;
        if (sonarState == 2)
        {
            dofComponent.focalLength = 1e13f;
        }
    }
}
