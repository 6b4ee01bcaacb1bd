/*
 * Plays back role-sync updates from the server. SetSyncValue(RoleSyncInfo) queues each update.
 * Every frame Update lerps the character from where it stood when the update was dequeued toward
 * that update's pos, and it feeds moveSpeed to every child Animator. The next update is taken only
 * after the lerp factor reaches 1. The second SetSyncValue overload and UpdateCharacterAttribute
 * form a separate one-shot correction toward corretPosition, guarded by syncOnce.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GarviTor.Common;

public class SyncCharacter : MonoBehaviour 
{
	public float forwardAmount;       //移动同步量
	public bool crouch;                    //蹲下同步量
	public bool ground;                    //是否着地同步量
	public float turnAmount;             
	public float jumpAmount;
	public float jumpLegAmount;
	public Quaternion correctRotating = Quaternion.identity;
	public Vector3 corretPosition = Vector3.zero;

    private bool syncOnce = false;

    public uint characterID;

	public static string ANIMATOR_ITEM_FORWARD = "Forward";
	public static string ANIMATOR_ITEM_TURN = "Turn";
	public static string ANIMATOR_ITEM_JUMP = "Jump";
	public static string ANIMATOR_ITEM_JUMPLEG = "JumpLeg";
	public static string ANIMATOR_ITEM_ONGROUND = "OnGround";
	public static string ANIMATOR_ITEM_CROUCH = "Crouch";
    public static string ANIMATOR_ITEM_SPEED = "MoveSpeed";

    public string npcName = string.Empty;

    private bool characterMoveDone = false;

	/// <summary>
	/// Non-generic queue, so each dequeued item is cast back to RoleSyncInfo.
	/// </summary>
	private Queue queueSyncData = new Queue();
	private List<RoleSyncInfo> arraySyncData = new List<RoleSyncInfo>();
	/// <summary>
	/// Starts as a default-constructed RoleSyncInfo; if its roleName is empty, the first frame
	/// marks the move done so the queue is read.
	/// </summary>
	private RoleSyncInfo currentSyncInfo = new RoleSyncInfo();

	Vector3 lastMovePosition = Vector3.zero;
	private float lerpValue = 0.0f;
	float LERP_SCALE_RATE = 15.0f;
	
	/// <summary>
	/// The lerp factor grows by 15 * 0.3 = 4.5 per second, so at 60 fps it adds 0.075 per frame and
	/// one segment takes 14 frames.
	/// </summary>
	public float CharacterMoveSpeedScale = 0.3f; //人物移动速度系数

	void Awake()
	{
		this.queueSyncData.Clear();
        lastMovePosition = transform.position;
	}

	void Update()
	{
        ProcessCharacterMove();
	}

    /// <summary>
    /// Sets the target that UpdateCharacterAttribute eases toward.
    /// </summary>
    public void SetBurthPosition(Vector3 vPos)
    {
        this.corretPosition = vPos;
    }

    public void SetCharacterID(uint id)
    {
        this.characterID = id;
    }

    public void SetCharacterName(string name)
    {
        this.npcName = name;
    }

	#region sync server data

    void ProcessCharacterMove()
    {
        if (characterMoveDone)
        {
            if (this.queueSyncData.Count > 0)
            {
                currentSyncInfo = (RoleSyncInfo)this.queueSyncData.Dequeue();
                arraySyncData.RemoveAt(0);

                characterMoveDone = false;

                // Capturing the current position makes the new segment start where the character
                // actually is, not at the previous update's pos.
                this.lastMovePosition = transform.position;
            }
        }
        else
        {
            // An update with an empty roleName counts as finished at once and moves nothing.
            if (string.IsNullOrEmpty(currentSyncInfo.roleName))
            {
                characterMoveDone = true;
                return;
            }

            // While standing still the character keeps its previous facing.
            if (currentSyncInfo.moveSpeed != 0.0f)
            {
                transform.forward = currentSyncInfo.moveDir;
            }

            lerpValue += Time.deltaTime * LERP_SCALE_RATE * CharacterMoveSpeedScale;
            transform.position = Vector3.Lerp(this.lastMovePosition, currentSyncInfo.pos, lerpValue);

            Animator[] anims = GetComponentsInChildren<Animator>();
            foreach (Animator anim in anims)
            {
                if (anim != null)
                {
                    anim.SetFloat(SyncCharacter.ANIMATOR_ITEM_SPEED, currentSyncInfo.moveSpeed);
                }
            }

            // The factor can overshoot 1; Vector3.Lerp clamps it, so the character ends exactly on
            // pos, and the reset readies the next segment.
            if (lerpValue >= 1.0f)
            {
                characterMoveDone = true;
                lerpValue = 0.0f;
            }
        }
    }

	void UpdateCharacterAttribute()
	{
        if (this.syncOnce)
        {
            // Moves a fraction deltaTime * 15 of the remaining gap per call, and only once per
            // call to the overload below because syncOnce is cleared afterwards.
            transform.position = Vector3.Lerp(transform.position, this.corretPosition, Time.deltaTime * LERP_SCALE_RATE);

            Vector3 predictDir = (this.corretPosition - transform.position);

            Debug.DrawRay(transform.position, transform.forward, Color.red);
            Debug.DrawRay(transform.position, new Vector3(predictDir.x, transform.position.y, predictDir.z) * 5, Color.green);

            Animator[] anims = GetComponentsInChildren<Animator>();
            foreach (Animator anim in anims)
            {
                if (anim != null)
                {
                    anim.SetFloat(SyncCharacter.ANIMATOR_ITEM_SPEED, forwardAmount);
                }
            }

            this.syncOnce = false;
        }
	}

	public void SetSyncValue(RoleSyncInfo syncInfo)
	{
		this.queueSyncData.Enqueue(syncInfo);
        // Every update is also appended to this list, which drops its oldest entry whenever the
        // queue is dequeued, so it only holds updates still waiting.
        arraySyncData.Add(syncInfo);
	}

	/// <summary>
	/// Only pos, rot and forward are stored; setting syncOnce arms the next
	/// UpdateCharacterAttribute pass.
	/// </summary>
	public void SetSyncValue(Vector3 pos, Quaternion rot, float forward, float turn, float jump, float jumpleg, bool croch, bool ground)
    {
        this.corretPosition = pos;
        this.correctRotating = rot;

        this.forwardAmount = forward;

        this.syncOnce = true;
    }

	#endregion
}
