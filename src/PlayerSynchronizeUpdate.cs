/*
 * Replays another player's movement from queued RoleSyncInfo messages. SetSyncValue enqueues
 * messages, and each frame a three-state machine waits until the front message is 400 ms old in
 * server time, then dequeues it. If the object is more than 0.005 away, it slides to the reported
 * position first. It then moves along the reported direction at the reported speed until a newer
 * message is due or the speed is 1 or less. Facing is blended toward the message's face direction
 * every frame, and the Animator speed is set only when its integer part changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Common;

public class PlayerSynchronizeUpdate : MonoBehaviour
{
	public enum PlayerSynchronizeState
	{
		PSS_AdjustPosition,
		PSS_UpdateClient,
		PSS_Wait,
		Unknown,
	};

	public static string ANIMATOR_ITEM_FORWARD = "Forward";
	public static string ANIMATOR_ITEM_TURN = "Turn";
	public static string ANIMATOR_ITEM_JUMP = "Jump";
	public static string ANIMATOR_ITEM_JUMPLEG = "JumpLeg";
	public static string ANIMATOR_ITEM_ONGROUND = "OnGround";
	public static string ANIMATOR_ITEM_CROUCH = "Crouch";
	public static string ANIMATOR_ITEM_SPEED = "MoveSpeed";

	public float forwardAmount;
	public bool crouch;
	public bool ground;
	public float turnAmount;
	public float jumpAmount;
	public float jumpLegAmount;
	public Quaternion correctRotating = Quaternion.identity;
	public Vector3 corretPosition = Vector3.zero;
	public string npcName = string.Empty;
	public uint characterID;
	public float CharacterMoveSpeedScale = 0.3f;

	private RoleSyncInfo currentSyncInfo;
	private RoleSyncInfo nextSyncInfo;
	/// <summary>
	/// Negative means facing is settled and no blend runs; from 0 it grows by Time.deltaTime each
	/// frame and serves as the blend factor.
	/// </summary>
	private float lerpValue = 0;
	private Queue queueSyncData = new Queue();

	/// <summary>
	/// Each message takes effect this many milliseconds of server time after its timestamp.
	/// </summary>
	public readonly long CLIENT_SYNCHRONIZE_DELAY_TIME = 400; // ms
	public readonly float FORCE_ADJUST_DISTANCE = 0.005f;     // meter  
	public readonly float FORCE_ROTATE_FACEDIRCTION_ANGLE = 1; 

	private PlayerSynchronizeState syncState = PlayerSynchronizeState.PSS_Wait;
	private Vector3 lastAdjustPos = Vector3.zero;
	private RoleSyncInfo oldSyncInfo = new RoleSyncInfo ();

	private int lastAnimSpeed;
	private long lLastMoveTime = 0;
	private long lastAdjustTime = 0;

	void Awake()
	{
		oldSyncInfo.Clear ();
		oldSyncInfo.used = false;
		queueSyncData.Clear ();
	}

	void Update()
	{
		ProcessCharacterMove();
	}

	public void SetBurthPosition(Vector3 vPos)
	{
		corretPosition = vPos;
	}

	public void SetCharacterID(uint id)
	{
		characterID = (uint)id;
	}
	
	public void SetCharacterName(string name)
	{
		npcName = name;
	}

	private long GetCurrentTime()
	{
		return (long)(new System.TimeSpan(GarviTor.Game.Instance().GetServerTime().Ticks).TotalMilliseconds);
	}

	private void UpdateNextSyncInfo()
	{
		if (nextSyncInfo == null && currentSyncInfo != null) 
		{
			if(queueSyncData.Count > 0)
				nextSyncInfo = queueSyncData.Peek () as RoleSyncInfo;
		}
	}

	void ProcessState_Wait()
	{
		if (queueSyncData.Count > 0) 
		{
			RoleSyncInfo tempData = queueSyncData.Peek () as RoleSyncInfo;
			long currentTime = GetCurrentTime ();
			// E.g. timestamp 10000 at server time 10450 gives 10450 - 400 - 10000 = 50, so the
			// message is taken; at 10300 it keeps waiting.
			long deltaTime = currentTime - CLIENT_SYNCHRONIZE_DELAY_TIME - tempData.timestamp;
			if (deltaTime >= 0) {
				currentSyncInfo = queueSyncData.Dequeue () as RoleSyncInfo;
				
				float dis = Vector3.Distance (transform.position, currentSyncInfo.pos);
				
				if (dis > FORCE_ADJUST_DISTANCE) {
					syncState = PlayerSynchronizeState.PSS_AdjustPosition;
					lastAdjustTime = GetCurrentTime();
					lastAdjustPos = transform.position;
				} else {
					syncState = PlayerSynchronizeState.PSS_UpdateClient;
					lLastMoveTime = GetCurrentTime ();
				}
			}
		}
	}
	
	private void ProcessState_AdjustPosition()
	{
		if (currentSyncInfo != null) 
		{
			long currentTime = GetCurrentTime();
			// Correction finishes in 100 ms, because the factor rises by 0.01 per millisecond;
			// e.g. 60 ms gives 0.6 of the way from lastAdjustPos to the reported position.
			float correct_time = (currentTime - lastAdjustTime) * 0.01f;
			transform.position = Vector3.Lerp (lastAdjustPos, currentSyncInfo.pos, correct_time);
			
			if (correct_time > 1f) 
			{
				syncState = PlayerSynchronizeState.PSS_UpdateClient;
				lLastMoveTime = GetCurrentTime();
			}
		} 
	}
	
	private void ProcessState_UpdateClient()
	{
		if (currentSyncInfo != null) 
		{
			// Speeds of 1 or below count as stopped: the object snaps to the reported position and
			// the state returns to Wait.
			if (currentSyncInfo.moveSpeed > 1) 
			{
				Vector3 dvelocity = Vector3.zero;
				
				long time = GetCurrentTime ();
				// E.g. speed 4 over 50 ms moves 4 * 50 * 0.001 = 0.2 units.
				dvelocity = currentSyncInfo.moveDir.normalized * currentSyncInfo.moveSpeed * (time - lLastMoveTime) * 0.001f;
				transform.position += dvelocity;
				lLastMoveTime = time;
				
				// Facing more than 90 degrees from the move direction is shown as backward motion
				// with animator speed -2.
				if (Vector3.Angle(currentSyncInfo.faceDir, currentSyncInfo.moveDir) > 90f) 
				{
					UpdateCharacterAnimtion(-2);
				}
				else
				{
					UpdateCharacterAnimtion (currentSyncInfo.moveSpeed);
				}
			}
			else
			{
				syncState = PlayerSynchronizeState.PSS_Wait;
				transform.position = currentSyncInfo.pos;
				UpdateCharacterAnimtion(0);
			}
		}
	}

	private void UpdateSyncPacket()
	{
		if (queueSyncData.Count > 0 && currentSyncInfo != null) 
		{
			RoleSyncInfo tempData = queueSyncData.Peek () as RoleSyncInfo;
			if(tempData != null)
			{
				// Once the next message is due, any state falls back to Wait, which dequeues that
				// message on the next frame.
				long deltaTime = GetCurrentTime () - tempData.timestamp - CLIENT_SYNCHRONIZE_DELAY_TIME;
				if (deltaTime >= 0)
				{
					syncState = PlayerSynchronizeState.PSS_Wait;
				}
			}
		}
	}

	private void UpdateFaceDirection()
	{
		if (currentSyncInfo != null) 
		{
			float fAngle = Vector3.Angle(transform.forward, currentSyncInfo.faceDir);
			// Blending restarts when facing drifts more than 1 degree and stops once it is within
			// 1 degree.
			if ( lerpValue < 0 )
			{
				if(fAngle > FORCE_ROTATE_FACEDIRCTION_ANGLE )
				{
					lerpValue = 0;
				}
			}
			else
			{
				if(FORCE_ROTATE_FACEDIRCTION_ANGLE > fAngle)
				{
					lerpValue = -1;
				}
				transform.forward = Vector3.Lerp(transform.forward, currentSyncInfo.faceDir, lerpValue);
				lerpValue += Time.deltaTime;
			}
		}


	}
	
	private void ProcessCharacterMove()
	{		
		switch (syncState)
		{
		case PlayerSynchronizeState.PSS_Wait:
			ProcessState_Wait();
			break;
		case PlayerSynchronizeState.PSS_UpdateClient:
			ProcessState_UpdateClient();
			break;
		case PlayerSynchronizeState.PSS_AdjustPosition:
			ProcessState_AdjustPosition();
			break;
		default:
			break;
		}
		
		UpdateSyncPacket ();
		UpdateFaceDirection ();
	}	

	private void UpdateCharacterAnimtion(float fMoveSpeed)
	{	
		// Only the integer part is compared, so 4.2 followed by 4.8 sends nothing and the animator
		// keeps 4.2.
		if(lastAnimSpeed != (int)fMoveSpeed)
		{
			Animator[] animators = this.GetComponentsInChildren<Animator>();
			foreach(Animator anim in animators)
			{
				if(anim!=null)
				{
					anim.applyRootMotion = false;	// If don't set this item,delectable move itself.why?
					anim.SetFloat( ANIMATOR_ITEM_SPEED, fMoveSpeed);
				}
			}
			lastAnimSpeed = (int)fMoveSpeed;
		}
	}



	/// <summary>
	/// Messages are played in arrival order; only the front message's timestamp is checked.
	/// </summary>
	public void SetSyncValue(RoleSyncInfo syncInfo)
	{
        UnityEngine.Debug.Log("[" + System.DateTime.Now + "]SYNC! speed:" + syncInfo.moveSpeed + " type: " + syncInfo.uSyncType);
		queueSyncData.Enqueue(syncInfo);
	}

	public void SetSyncValue(Vector3 pos, Quaternion rot, float forward, float turn,                              
	                         float jump, float jumpleg, bool croch, bool ground)
	{
		corretPosition = pos;
		correctRotating = rot;
		
		forwardAmount = forward;
	}

}
