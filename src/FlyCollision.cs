/*
 * Makes an edible fly vanish when the player touches it. The player's stamina rises by one, and
 * the fly's mesh and collider switch off at once. Its particle system stops looping, and two
 * seconds later Update destroys the whole object.
 */
using UnityEngine;

public class FlyCollision : MonoBehaviour {

    private BoxCollider myCol;
    private MeshRenderer myRend;
    private ParticleSystem mySys;

    private bool hasDied;
    private float deathTimer;    // How long particle systems run after dying

    private const float MAX_DEATH_TIMER = 2;

    // Use this for initialization
    void Start () {
        myRend = transform.GetComponent<MeshRenderer>(); 
        mySys = transform.GetComponent<ParticleSystem>();
        myCol = transform.GetComponent<BoxCollider>();
    }
	
	// Update is called once per frame
	void Update () {
		if(hasDied)
        {
            deathTimer += Time.deltaTime;
            if(deathTimer > MAX_DEATH_TIMER)
            {
                Destroy(gameObject);
            }
        }
	}

	/// <summary>
	/// Disabling the collider here stops any further trigger, so each fly grants stamina only once.
	/// </summary>
	private void destroyFly()
	{
		if (!hasDied)
		{
			hasDied = true;
		}

		myCol.enabled = false;
		myRend.enabled = false;
		mySys.loop = false;
		mySys.startLifetime = 5;
	}

    private void OnTriggerEnter(Collider col)
    {
        Debug.Log(col.name);
        if (col.gameObject.tag.Equals("Player"))
        {
            Debug.Log("Found Player!");

            col.transform.Find("Player Camera").GetComponent<HungerSystem>().IncreaseStamina(1);

            destroyFly();
        }
    }
}
