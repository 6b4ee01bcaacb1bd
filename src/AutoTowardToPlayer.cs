/*
 * Turns an NPC to face the player while the player is inside its trigger, then turns it back
 * afterward. Start keeps only the yaw and stores the original forward. Trigger callbacks for
 * "Player"-tagged colliders that carry a ChiefRoleController set a target direction and a start
 * time. Update then blends forward toward that target for about one second of real time.
 */
using UnityEngine;

/// <summary>
/// NPC初始的移动方式
/// </summary>
public class AutoTowardToPlayer : MonoBehaviour 
{
	/// <summary>
	/// Zero means no turn is running; a positive value is the realtimeSinceStartup at which the
	/// current turn began.
	/// </summary>
	private float startAnimationTime = 0;
	private Vector3 oldForward = Vector3.zero;

	public float speed = 1f;
	private Vector3 targetDirection = Vector3.zero;
	
	void Start () 
	{
		Quaternion q = gameObject.transform.localRotation;
		q.x = 0.0f;
		q.z = 0.0f;
		gameObject.transform.localRotation = q;

		oldForward = gameObject.transform.forward;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(startAnimationTime > 0)
		{
			float curTime = Time.realtimeSinceStartup;
			float passedTime = curTime - startAnimationTime;
			
			// The factor grows with elapsed time, e.g. speed 1 after 0.5 s gives 0.5; since each
			// frame lerps from the current forward, the turn is nearly done well before the factor
			// reaches 1.
			transform.forward = Vector3.Lerp(transform.forward, targetDirection, passedTime * speed);
			
			if(passedTime >= 1)startAnimationTime = 0;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Player")
			TowardTarget(collider, true);
	}

	void OnTriggerStay(Collider collider)
	{
		// Stay re-aims only when no turn is running, so a moving player is tracked without
		// restarting the blend every frame.
		if(collider.tag=="Player" && startAnimationTime <= 0)
			TowardTarget(collider, true);
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.tag == "Player")
			TowardTarget(collider, false);
	}
	
	void TowardTarget(Collider collider, bool value)
	{
		if(true == value)
		{
			if(null != collider.gameObject.GetComponent<ChiefRoleController>()) 
			{
				Vector3 player = collider.gameObject.transform.position;
				Vector3 character = transform.position;
				// Levelling the player's height keeps the NPC from tilting up or down.
				player.y = character.y;
				targetDirection = player - character;
				startAnimationTime = Time.realtimeSinceStartup;
			}
		}
		else
		{
			if(null != collider.gameObject.GetComponent<ChiefRoleController>()) 
			{
				targetDirection = oldForward;
				startAnimationTime = Time.realtimeSinceStartup;
			}
		}
	}
}
