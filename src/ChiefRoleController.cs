/*
 * Moves the local player from game key events and reports its state for network sync. Key events
 * from InputManager set a rotate or a move input. Each frame UpdateController either turns the
 * body about the vertical axis or moves it along the flattened forward of the "Head" object,
 * timing each step in wall-clock milliseconds. It then hands position, velocity and head direction
 * to PlayerSynchronize. The static rotation fields can be read from outside and are reseeded from
 * the transform by ResetRotation.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Manager;
using GarviTor.Common;


/**
 * \brief 主角控制处理类
 * 
 * 简单处理输入的控制移动与旋转逻辑
 * 控制转动累加角度
 */
public class ChiefRoleController : MonoBehaviour
{
	/**
	 * \static RotateValue，主角当前旋转累加值
	 */
	public static Quaternion RotateValue;

	/**
	 * \float rotateInputValue，记录输入左右转向参数
	 *
	 */
	private float rotateInputValue = 0f;
	
	/**
	 * \float moveInputValue，记录输入的移动参数
	 */
	private float moveInputValue = 0f;

	/**
	 * \brief 当前角色朝向方向
	 */
	public static Vector3 vRotateDir = Vector3.zero;

	/**
	 * \brief 当前角色动画水平值
	 */
	public static float AxisValueHorizontal {get;set; }
	/**
	 * \brief 当前角色动画垂直值
	 */
	public static float AxisValueVertical { get; set; }

	/**
	 * \brief 主角控制移动[true|false]开关，true，接受控制，false禁止
	 */
	private bool bMoveEnable = true;
	public bool MoveEnable 
	{
		get { return bMoveEnable;}
		// Disabling first clears input and runs UpdateController while bMoveEnable is still true,
		// so one last zero-input update can settle state and send a forced sync before updates
		// stop.
		set 
		{
			if(!value)
			{
				needUpdate = true;
				rotateInputValue = 0f;
				moveInputValue = 0f;
				UpdateController();
			}
			bMoveEnable = value;
		}
	}

	/**
	 * \brief 移动速度缩放因子
	 */
	public float MoveScale = 1f;
	/**
	 * \brief 旋转速度缩放因子
	 */
	public float RotateScale = 1f;

	/**
	 * \bool needUpdate，数据刷新标识符
	 */
	private bool needUpdate = true;
	/**
	 * \bool needReset，数据重置标识符，与needUpdate配合使用
	 */
	private bool needReset = false;

	/**
	 * \bool forceSynchronize，强制同步标识符
	 */
	private bool forceSynchronize = false;

	/**
	 * \bool SendSyncMessage，发送包标识符
	 */
	public bool SendSyncMessage = true;   // send message.

	/**
	 * \brief 同步信息记录
	 */
	private PlayerSynchronize playerSynchronize = new PlayerSynchronize();

	/**
	 * \brief 移动速度记录
	 */
	private Vector3 velocity = Vector3.zero; // use for player synchronize message.

	/**
	 * \brief 视角控制
	 */
	private Transform transformHead = null;

	/**
	 * \brief 上次旋转的时间记录
	 */
	private long lLastRotateTime = -1;
	/**
	 * \brief 上次移动的时间记录
	 */
	private long lLastMoveTime = -1;

	void Start()
	{
		Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;

		ResetRotation();

		if(transformHead == null)
		{
			// The head transform supplies the move direction and the direction sent in sync;
			// UpdateController does nothing while it is null.
			transformHead = GameObject.FindGameObjectWithTag ("Head").transform;
		}
		// Going through the setter with true only stores the flag.
		MoveEnable = true;
	}

	public void ResetRotation()
	{
		RotateValue = transform.localRotation;
		vRotateDir = RotateValue.eulerAngles;
	}

	void OnDestroy()
	{
		Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
	}

	void HandleEvnOnGameKeyPressed (GarviTor.Manager.InputManager.GameKey key)
	{
		UpdatePlayer (key);
	}

	private void UpdateController()
	{
		if(!MoveEnable)
		{
			return;
		}

		bool bMoving = false;
		float deltaTimeScale = 0f;
		if (needUpdate && transformHead != null)
		{
			// Steps are timed from DateTime.Now ticks rather than Time.deltaTime; a timestamp of
			// -1 means the step starts now, so the first frame of a press moves or turns by zero.
			System.TimeSpan ts1 = new System.TimeSpan(System.DateTime.Now.Ticks);
			long lNow = (long)ts1.TotalMilliseconds;
			
			if(Mathf.Abs(rotateInputValue)>0f)
			{
				lLastMoveTime = -1;
				if(lLastRotateTime <0)
				{
					lLastRotateTime = lNow;
				}
				// 旋转方向调整，旋转角度与时间的作用
				vRotateDir.y += rotateInputValue * 80f * (lNow - lLastRotateTime) * RotateScale * 0.001f;
				RotateValue = Quaternion.Euler (vRotateDir);
				
				transform.localRotation = RotateValue;
				// While turning, the velocity handed to sync is the normalized Euler angle vector,
				// and deltaTimeScale stays 0.
				velocity = vRotateDir;
				velocity.Normalize ();
				
				deltaTimeScale = 0;	// In non-current steps Delta time is zero.
				
				lLastRotateTime = lNow;
				lLastMoveTime = lNow;
				needReset = true;
			}
			else if (Mathf.Abs (moveInputValue) > 0f)
			{
				lLastRotateTime = -1;
				if(lLastMoveTime<0)
				{
					lLastMoveTime = lNow;
				}
				Vector3 xzMoveDirection = transformHead.forward;
				xzMoveDirection.y = 0;
				xzMoveDirection.Normalize();
				
				if (moveInputValue < 0)
				{
					xzMoveDirection *= -1;
				}
				
				Vector3 hMove = xzMoveDirection;
				hMove.y = 0;
				velocity = hMove;
				velocity.Normalize ();
				// Speed is 4 units per second times MoveScale, e.g. 100 ms at MoveScale 1 moves 4
				// * 100 * 0.001 = 0.4 units.
				velocity = velocity * 4f * MoveScale;
				
				Vector3 dvelocity = velocity;
				dvelocity = dvelocity.normalized * velocity.magnitude * (lNow - lLastMoveTime) * 0.001f;
				lLastMoveTime = lNow;
				transform.position += dvelocity;
				bMoving = true;
				
				needReset = true;
				
				deltaTimeScale = Time.deltaTime;
				
				lLastRotateTime = lNow;
			}
			else if (needReset)
			{
				// This branch runs once after input stops. It clears needUpdate so later frames
				// skip all work, and it forces a sync so the stop is sent.
				velocity.Normalize ();
				forceSynchronize = true;
				needUpdate = false;
				needReset = false;
				forceSynchronize = true;
			}

			if (SendSyncMessage && playerSynchronize != null)
			{
				Vector3 headDir = transformHead.forward;
				headDir.y = 0f;
				headDir.Normalize ();
				playerSynchronize.Update (transform, forceSynchronize, velocity, headDir, bMoving, deltaTimeScale);
				// The force flag is used by a single sync call and then cleared.
				forceSynchronize = false;
			}
		}
	}
	
	void Update ()
	{
		UpdateController();
	}
	

	/// <summary>
	/// Arrow keys are exclusive: each sets one input and clears the other. Release clears both
	/// inputs and both timestamps but sets needUpdate, so the next frame can take the needReset
	/// branch and send the stop.
	/// </summary>
	private void UpdatePlayer(InputManager.GameKey key)
	{	
		// 根据输入映射来调整参数
		switch(key)
		{
		case InputManager.GameKey.GK_ArrowLeft:
			rotateInputValue = -1.0f;
			moveInputValue = 0f;
			break;
		case InputManager.GameKey.GK_ArrowRight:
			rotateInputValue = 1.0f;
			moveInputValue = 0f;
			break;
		case InputManager.GameKey.GK_ArrowUp:
			moveInputValue = 1.0f;
			rotateInputValue = 0f;
			break;
		case InputManager.GameKey.GK_ArrowDown:
			moveInputValue = -1.0f;
			rotateInputValue = 0;
			break;
		case InputManager.GameKey.GK_AllKeyRelease:
			needUpdate = true;
			moveInputValue = 0f;
			rotateInputValue = 0;
			lLastRotateTime = -1;
			lLastMoveTime = -1;
			return;
		default:
			break;
		}
		
		// Other keys also reach this check and clear needUpdate when no input is held.
		if (Mathf.Abs(moveInputValue) > 0f || Mathf.Abs(rotateInputValue) > 0f) 
		{
			needUpdate = true;
		} else {
			needUpdate = false;
		}
	}
}
