/*
 * Turns Android head tracking and gamepad input, or desktop mouse and keyboard, into a look
 * direction, a forward/back move value and per-key UnityEvents, once per frame. Update calls
 * UpdateContorAction. It first applies look (SDK or mouse), then polls the platform's buttons,
 * whose handlers record held keys in OnDirKeyList or mnkeystate. Last, OnButtonAction turns that
 * state into MoveDirection, yaw turning, menu selection calls and On events for held buttons. The
 * Down, Up and On events for each MnKeyType come from the BnEventList entries indexed in Start,
 * and input handlers need mnkeystate, which Start creates. The public Down/Up methods also let
 * other scripts inject presses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class MnInputManager : MonoBehaviour
{
	/// <summary>
	/// Set to the last instance whose Awake ran; other scripts reach the manager through it.
	/// </summary>
	public static MnInputManager MnInputNode;
	/// <summary>
	/// Held state of the non-directional buttons; it is created in Start, so it stays null until
	/// then.
	/// </summary>
	public MnKeyState mnkeystate ;
	
	//MoveDirection
	private float RotateValue =0;
	/// <summary>
	/// Per-frame 0 or 1 flags rebuilt from OnDirKeyList in OnButtonAction; the key move vector and
	/// RotateValue are their differences.
	/// </summary>
	private float RotateL = 0;
	private float RotateR =0;
	private float MoveL =0;
	private float MoveR =0;
	private float MoveU =0;
	private float MoveD =0;
	/// <summary>
	/// Local position the neck drifts to while NeckOn is false, see Update.
	/// </summary>
	public Vector3 NeckPos = new Vector3(0, 1.5f, 0);
	public Vector3 NeckAngale = new Vector3(0, 0, 0);
	/// <summary>
	/// When false, OnButtonAction ignores held direction keys and zeroes rotation.
	/// </summary>
	public bool MoveOn =true;
	public bool NeckOn =true;
	/// <summary>
	/// Sum of key and joypad input. OnButtonAction uses its x for turning and selection, then
	/// clears it, so readers after Update only see y.
	/// </summary>
	public Vector2 MoveDirection = Vector2.zero;
	private Vector2 JoypadMoveDirection = Vector2.zero;
	private Vector2 KeyMoveDirection = Vector2.zero;
	//Neck
	public Transform PlayerRootObj;
	public Transform PlayerNeckObj;
	public float minimumY = -60F;
	public float maximumY = 60F;
	/// <summary>
	/// Last yaw read from the head tracker. PlayerAddAngle is the offset added to it to give the
	/// root's yaw, and mouse look and turning input change only that offset.
	/// </summary>
	float PlayerSDKAngle=0;
	float PlayerAddAngle = -90;
	public float sensitivity = 15f;
	/// <summary>
	/// Accumulated mouse pitch, kept inside minimumY..maximumY.
	/// </summary>
	float rotationY = 0F;
	public enum MnKeyType
	{
		Left,
		Right,
		Up,
		Down,
		RotateL,
		RotateR,
		Ok,
		Back,
		Menu,
		DirUp,
		DirDown
	}
	/// <summary>
	/// Per-button held flags; DirUp and DirDown are derived from neck pitch rather than from a
	/// physical button.
	/// </summary>
	public class MnKeyState
	{
		public bool Ok;
		public bool Back;
		public bool Menu;
		public bool DirUp;
		public bool DirDown;
	}
	/// <summary>
	/// One inspector entry per key; any of its three events may be left empty.
	/// </summary>
	[Serializable]
	public class BnEvent
	{
		public MnKeyType KeyType;
		public UnityEngine.Events.UnityEvent BnDown;
		public UnityEngine.Events.UnityEvent BnOn;
		public UnityEngine.Events.UnityEvent BnUp;
	}
	private Dictionary<MnKeyType, BnEvent> BnEventDictionary;
	public List<BnEvent> BnEventList;
	/// <summary>
	/// Direction keys currently held, oldest first; AddOnDir keeps it at two entries at most.
	/// </summary>
	private List<MnKeyType> OnDirKeyList = new List<MnKeyType>();
	/// <summary>
	/// Rolling text of the last 16 messages joined by newlines, built by AddOutTexts.
	/// </summary>
	private string OutText = string.Empty;
	private List<string> OutTexts = new List<string>();
	void Awake()
	{
		MnInputManager.MnInputNode = this;
	}
	/// <summary>
	/// Reads the gamepad axes into JoypadMoveDirection and routes the named input-manager buttons
	/// to the same Down/Up handlers the keyboard uses.
	/// </summary>
	private void MnJoypadAction()
	{
		float HorizontalCommon = Input.GetAxis("HorizontalCommon");
		float VerticalCommon = Input.GetAxis("VerticalCommon");
		if (VerticalCommon < -0.3f || VerticalCommon > 0.3f || HorizontalCommon < -0.3f || HorizontalCommon > 0.3f || MoveOn)
		{
			JoypadMoveDirection = new Vector2(HorizontalCommon, VerticalCommon);
		}
		else
		{
			JoypadMoveDirection = Vector2.zero;
		}
		if (Input.GetButtonDown("KeyU"))
		{
			DownKeyUp();
		}
		if (Input.GetButtonDown("KeyD"))
		{
			DownKeyDown();
		}
		if (Input.GetButtonDown("KeyL"))
		{
			DownKeyLeft();
		}
		if (Input.GetButtonDown("KeyR"))
		{
			DownKeyRight();
		}
		if (Input.GetButtonUp("KeyU"))
		{
			UpKeyUp();
		}
		if (Input.GetButtonUp("KeyD"))
		{
			UpKeyDown();
		}
		if (Input.GetButtonUp("KeyL"))
		{
			UpKeyLeft();
		}
		if (Input.GetButtonUp("KeyR"))
		{
			UpKeyRight();
		}
		if (Input.GetButtonDown("MenuJoystick"))
		{
			DownKeyMenu();
		}
		if (Input.GetButtonUp("MenuJoystick"))
		{
			UpKeyMenu();

		}
		if (Input.GetButtonDown("ConfirmJoystick"))
		{
			DownKeyOk();
		}
		if (Input.GetButtonUp("ConfirmJoystick"))
		{
			UpKeyOk();
		}
		if (Input.GetButtonDown("BackJoystick"))
		{
			DownKeyBack();
		}
		if (Input.GetButtonUp("BackJoystick"))
		{
			UpKeyBack();
		}
	}
	private void MnPcAction()
	{
		if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
		{
			DownKeyUp();
		}
		if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
		{
			DownKeyDown();
		}
		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			DownKeyLeft();
		}
		if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			DownKeyRight();
		}
		if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			DownKeyRotateLeft();
		}
		if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			DownKeyRotateRight();
		}
		if (Input.GetKeyUp(KeyCode.Q) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			UpKeyRotateLeft();
		}
		if (Input.GetKeyUp(KeyCode.E) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			UpKeyRotateRight();
		}
		if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
		{
			UpKeyUp();
		}
		if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
		{
			UpKeyDown();
		}
		if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
		{
			UpKeyLeft();
		}
		if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
		{
			UpKeyRight();
		}

		if (Input.GetKeyDown(KeyCode.K)||Input.GetMouseButtonDown(0))
		{
			DownKeyOk();
		}
		if (Input.GetKeyDown(KeyCode.J) || Input.GetMouseButtonDown(1))
		{
			DownKeyBack();
		}
		if (Input.GetKeyDown(KeyCode.L) || Input.GetMouseButtonDown(2))
		{
			DownKeyMenu();
		}
		if (Input.GetKeyUp(KeyCode.K) || Input.GetMouseButtonUp(0))
		{
			UpKeyOk();
		}
		if (Input.GetKeyUp(KeyCode.J) || Input.GetMouseButtonUp(1))
		{
			UpKeyBack();
		}
		if (Input.GetKeyUp(KeyCode.L) || Input.GetMouseButtonUp(2))
		{
			UpKeyMenu();
		}
	}
	/// <summary>
	/// Recomputes the yaw offset so the root keeps its current yaw under head tracking. For
	/// example, root yaw 30 and tracked yaw 10 give an offset of 20, and the next MnSdkLook sets
	/// the root to 10 + 20 = 30.
	/// </summary>
	public void SetStartAnagle()
	{
		PlayerAddAngle = PlayerRootObj.eulerAngles.y - PlayerSDKAngle;
	}
	/// <summary>
	/// Acts only when the SDK reports a fresh state. Without a root, the neck takes the whole head
	/// rotation. With one, pitch and roll stay on the neck while yaw moves to the root, so the body
	/// turns with the head.
	/// </summary>
	private void MnSdkLook()
	{
		if (NeckOn)
		{
			if (Cardboard.SDK.UpdateState())
			{
				Quaternion headRotation = Cardboard.SDK.HeadRotation;
				if (PlayerRootObj == null)
				{
					PlayerNeckObj.localRotation = headRotation;
				}
				else
				{
					PlayerNeckObj.localEulerAngles = new Vector3(headRotation.eulerAngles.x, 0, headRotation.eulerAngles.z);
					PlayerSDKAngle = headRotation.eulerAngles.y ;
					PlayerRootObj.eulerAngles = new Vector3(0, PlayerSDKAngle + PlayerAddAngle, 0);
				}
			}
		}

	}
	/// <summary>
	/// Mouse Y adds to the clamped pitch, which is applied negated so moving the mouse up tilts the
	/// view up. Mouse X adds yaw to the root through PlayerAddAngle, or straight to the neck when
	/// there is no root.
	/// </summary>
	private void MnMouseLook()
	{
		if (NeckOn )
		{
			if (PlayerNeckObj != null)
			{
				rotationY += Input.GetAxis("Mouse Y") * sensitivity;
				rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
				if (PlayerRootObj != null)
				{
					PlayerAddAngle += Input.GetAxis("Mouse X") * sensitivity;
					PlayerNeckObj.localEulerAngles = new Vector3(-rotationY, 0, 0);
					PlayerRootObj.eulerAngles = new Vector3(0, PlayerAddAngle, 0);
				}
				else
				{
					float PlayerAngleY = PlayerNeckObj.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivity;
					PlayerNeckObj.localEulerAngles = new Vector3(-rotationY, PlayerAngleY, 0);
				}
			}
		}
	}
	/// <summary>
	/// fN picks the event: 0 is Down, 1 is Up and 2 is On (held). Keys with no BnEventList entry,
	/// and entries whose event is null, are ignored.
	/// </summary>
	private void SetBnEventDown(MnKeyType fKyeType, int fN)
	{
		if (BnEventDictionary.ContainsKey(fKyeType))
		{
			if (fN == 0)
			{
				if (BnEventDictionary[fKyeType].BnDown != null)
				{
					BnEventDictionary[fKyeType].BnDown.Invoke();
				}
			}
			if (fN == 1)
			{
				if (BnEventDictionary[fKyeType].BnUp != null)
				{
					BnEventDictionary[fKyeType].BnUp.Invoke();
				}
			}
			if (fN == 2)
			{
				if (BnEventDictionary[fKyeType].BnOn != null)
				{
					BnEventDictionary[fKyeType].BnOn.Invoke();
				}
			}
		}
	}
	/// <summary>
	/// With two keys already listed, the oldest is dropped before adding. The Down event fires only
	/// if the key is not already listed, so a key pressed through two bindings fires once. For
	/// example, holding Up, then Right, then Left leaves [Right, Left].
	/// </summary>
	private void AddOnDir(MnKeyType fKey)
	{
		if (OnDirKeyList.Count > 1)
		{
			OnDirKeyList.RemoveAt(0);
		}
		if (!OnDirKeyList.Contains(fKey))
		{
			SetBnEventDown(fKey, 0);
		}
		OnDirKeyList.Add(fKey);
	}
	public void DownKeyLeft()
	{
		AddOnDir(MnKeyType.Left);
	}
	public void DownKeyRight()
	{
		AddOnDir(MnKeyType.Right);
	}
	public void DownKeyUp()
	{
		AddOnDir(MnKeyType.Up);
	}
	public void DownKeyDown()
	{
		AddOnDir(MnKeyType.Down);
	}
	public void DownKeyRotateLeft()
	{
		AddOnDir(MnKeyType.RotateL);
	}
	public void DownKeyRotateRight()
	{
		AddOnDir(MnKeyType.RotateR);
	}
	/// <summary>
	/// The flag check makes Down fire once per press, even when a key and a mouse button map to the
	/// same action.
	/// </summary>
	public void DownKeyOk()
	{
		if (!mnkeystate.Ok)
		{
			SetBnEventDown(MnKeyType.Ok, 0);
			mnkeystate.Ok = true;
		}
	}
	public void DownKeyBack()
	{
		if (!mnkeystate.Back)
		{
			SetBnEventDown(MnKeyType.Back, 0);
			mnkeystate.Back = true;
		}
	}
	public void DownKeyMenu()
	{
		if (!mnkeystate.Menu)
		{
			SetBnEventDown(MnKeyType.Menu, 0);
			mnkeystate.Menu = true;
		}
	}
	/// <summary>
	/// Raised by OnButtonAction when neck pitch enters or leaves a band; there is no repeat guard
	/// because that caller acts only on a change.
	/// </summary>
	private void DownKeyDirUp()
	{
		SetBnEventDown(MnKeyType.DirUp, 0);
		mnkeystate.DirUp = true;
	}
	private void DownKeyDirDown()
	{
		SetBnEventDown(MnKeyType.DirDown, 0);
		mnkeystate.DirDown = true;
	}
	/// <summary>
	/// OnButtonAction calls these every frame while the matching flag is set.
	/// </summary>
	public void OnKeyOk()
	{
		SetBnEventDown(MnKeyType.Ok, 2);
	}
	public void OnKeyBack()
	{
		SetBnEventDown(MnKeyType.Back, 2);
	}
	public void OnKeyMenu()
	{
		SetBnEventDown(MnKeyType.Menu, 2);
	}
	private void OnKeyDirUp()
	{
		SetBnEventDown(MnKeyType.DirUp, 2);
	}
	private void OnKeyDirDown()
	{
		SetBnEventDown(MnKeyType.DirDown, 2);
	}
	/// <summary>
	/// Removes up to two listed copies of the key, which covers the whole list since AddOnDir caps
	/// it at two. Releasing a direction key fires no Up event.
	/// </summary>
	private void DelOnDir(MnKeyType fKey)
	{
		if (OnDirKeyList.Contains(fKey))
		{
			OnDirKeyList.Remove(fKey);
		}if (OnDirKeyList.Contains(fKey))
		{
			OnDirKeyList.Remove(fKey);
		}
	}
	public void UpKeyLeft()
	{
		DelOnDir(MnKeyType.Left);
	}
	public void UpKeyRight()
	{
		DelOnDir(MnKeyType.Right);
	}
	public void UpKeyRotateLeft()
	{
		DelOnDir(MnKeyType.RotateL);
	}
	public void UpKeyRotateRight()
	{
		DelOnDir(MnKeyType.RotateR);
	}
	public void UpKeyUp()
	{
		DelOnDir(MnKeyType.Up);
	}
	public void UpKeyDown()
	{
		DelOnDir(MnKeyType.Down);
	}
	/// <summary>
	/// Up handlers clear the flag and fire Up without checking the flag first; this one also
	/// appends a marker to the rolling text.
	/// </summary>
	public void UpKeyOk()
	{AddOutTexts("---------------Ok-------------");
		mnkeystate.Ok = false;
		SetBnEventDown(MnKeyType.Ok, 1);
	}
	public void UpKeyBack()
	{
		mnkeystate.Back = false;
		SetBnEventDown(MnKeyType.Back, 1);
	}
	public void UpKeyMenu()
	{
		mnkeystate.Menu = false;
		SetBnEventDown(MnKeyType.Menu, 1);
	}
	private void UpKeyDirUp()
	{
		mnkeystate.DirUp = false;
		SetBnEventDown(MnKeyType.DirUp, 1);
	}
	private void UpKeyDirDown()
	{
		mnkeystate.DirDown = false;
		SetBnEventDown(MnKeyType.DirDown, 1);
	}
	/// <summary>
	/// Forgets every held direction key and zeroes the movement values at once, without firing any
	/// event.
	/// </summary>
	public void UpKeyDirection()
	{
		OnDirKeyList = new List<MnKeyType>();
		RotateL = 0;
		RotateR = 0;
		MoveL = 0;
		MoveR = 0;
		MoveU = 0;
		MoveD = 0;
		KeyMoveDirection = Vector2.zero;
	}
	/// <summary>
	/// Reads neck pitch into the DirUp/DirDown flags, compares them with the flags from before and
	/// fires Down or Up only on a change. With maximumY 60, a pitch of 45 degrees lies between 30
	/// and 120 and sets DirDown.
	/// </summary>
	private void OnButtonAction()
	{
		bool TDirDown = mnkeystate.DirDown;
		bool TDirUp = mnkeystate.DirUp;
		if (PlayerNeckObj.localEulerAngles.x < minimumY * 0.5f)
		{
			if (PlayerNeckObj.localEulerAngles.x >= minimumY * 2)
			{
				mnkeystate.DirUp = true;
			}
			else
			{
				mnkeystate.DirUp = false;
			}

		}
		else
		{
			mnkeystate.DirUp = false;
		}
		if (PlayerNeckObj.localEulerAngles.x > maximumY * 0.5f)
		{
			if (PlayerNeckObj.localEulerAngles.x <= maximumY * 2)
			{
				mnkeystate.DirDown = true;
			}
			else
			{
				mnkeystate.DirDown = false;
			}
		}
		else
		{
			mnkeystate.DirDown = false;
		}
		if (TDirDown != mnkeystate.DirDown)
		{
			if (mnkeystate.DirDown)
			{
				DownKeyDirDown();
			}
			else
			{
				UpKeyDirDown();
			}
		}
		if (TDirUp != mnkeystate.DirUp)
		{
			if (mnkeystate.DirUp)
			{
				DownKeyDirUp();
			}
			else
			{
				UpKeyDirUp();
			}
		}

		// Each held direction key becomes a 0/1 value. For example, Up and Right held give
		// KeyMoveDirection (1, 1), and RotateR alone gives RotateValue 1.
		if (MoveOn)
		{
		if (OnDirKeyList.Contains(MnKeyType.Up))
			{
				MoveU = 1;
			}
			else
			{
				MoveU = 0;
			}
			if (OnDirKeyList.Contains(MnKeyType.Down))
			{
				MoveD = 1;
			}
			else
			{
				MoveD = 0;
			}
			if (OnDirKeyList.Contains(MnKeyType.Left))
			{
				MoveL = 1;
			}
			else
			{
				MoveL = 0;
			}
			if (OnDirKeyList.Contains(MnKeyType.Right))
			{
				MoveR = 1;
			}
			else
			{
				MoveR = 0;
			}
			if (OnDirKeyList.Contains(MnKeyType.RotateL))
			{
				RotateL = 1;
			}
			else
			{
				RotateL = 0;
			}
			if (OnDirKeyList.Contains(MnKeyType.RotateR))
			{
				RotateR = 1;
			}
			else
			{
				RotateR = 0;
			}
			RotateValue = RotateR - RotateL;
			KeyMoveDirection = new Vector2(MoveR - MoveL, MoveU - MoveD);
		}
		else
		{
			KeyMoveDirection = Vector2.zero;
			RotateValue = 0;
		}
	MoveDirection = KeyMoveDirection + JoypadMoveDirection;

		// Beyond a 0.3 dead zone, sideways or rotate input calls the game manager's selection
		// step. It also turns the yaw offset at 90 degrees per unscaled second, wrapped to stay
		// near -180..180. Both happen every frame while the input is held.
		if (RotateValue < -0.3f || MoveDirection.x < -0.3f)
		{
			MnGameManager.GameNode.SeleL();
			PlayerAddAngle -= Time.unscaledDeltaTime * 90;
			if (PlayerAddAngle < -180)
			{
				PlayerAddAngle += 360;
			}
		}
		if (RotateValue > 0.3f || MoveDirection.x > 0.3f)
		{
			MnGameManager.GameNode.SeleR();
			PlayerAddAngle += Time.unscaledDeltaTime * 90;
			if (PlayerAddAngle > 180)
			{
				PlayerAddAngle -= 360;
			}
		}
		// Sideways input has been spent on turning, so only the forward/back part is published.
		MoveDirection = new Vector2(0, MoveDirection.y);
		// Held buttons raise their On event every frame, after any Down raised earlier in the same
		// frame.
		if (mnkeystate.Ok)
		{
			OnKeyOk();
		}
		if (mnkeystate.Back)
		{
			OnKeyBack();
		}
		if (mnkeystate.Menu)
		{
			OnKeyMenu();
		}
		if (mnkeystate.DirUp)
		{
			OnKeyDirUp();
		}
		if (mnkeystate.DirDown)
		{
			OnKeyDirDown();
		}
	}
	/// <summary>
	/// Android uses the head tracker and, unless VelneLorZeemoteManager.velneLorControllerEnable is
	/// set, the gamepad. iPhone polls nothing, and other platforms use mouse and keyboard.
	/// OnButtonAction runs on every platform and needs PlayerNeckObj.
	/// </summary>
	private void UpdateContorAction()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			MnSdkLook();

			if(!VelneLorZeemoteManager.velneLorControllerEnable){
				MnJoypadAction();
			}
		}
		else
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{

			}
			else
			{
				MnMouseLook();
				MnPcAction();
			}
		}
		OnButtonAction();
	}
	/// <summary>
	/// Appends a line, drops the oldest beyond 16, and rebuilds OutText with a newline after each
	/// line.
	/// </summary>
	public void AddOutTexts(string fText)
	{
		OutTexts.Add(fText);
		if (OutTexts.Count > 16)
		{
			OutTexts.RemoveAt(0);
		}
		OutText = string.Empty;
		for (int i = 0; i < OutTexts.Count; i++)
		{
			OutText += (OutTexts[i] + "\n");
		}
	}
	void OnGUI()
	{

	}
	/// <summary>
	/// Dictionary.Add throws if two BnEventList entries share a KeyType.
	/// </summary>
	void Start()
	{
		mnkeystate = new MnKeyState();
		BnEventDictionary = new Dictionary<MnKeyType, BnEvent>();
		foreach (BnEvent a in BnEventList)
		{
			BnEventDictionary.Add(a.KeyType, a);
		}
	}
	void Update()
	{
		UpdateContorAction();
		// While NeckOn is false, the neck moves toward NeckPos at 2 units per unscaled second and
		// its rotation is held at NeckAngale. The distance check stops the move once the neck is
		// within one step, so it does not overshoot and jitter.
		if (!NeckOn)
		{
			float moveSpeed = 2f;
			if (Vector3.Distance(PlayerNeckObj.localPosition, NeckPos) > moveSpeed * Time.unscaledDeltaTime)
			{
				PlayerNeckObj.localPosition += (NeckPos - PlayerNeckObj.localPosition).normalized * moveSpeed*Time.unscaledDeltaTime;
			}
			PlayerNeckObj.localEulerAngles=NeckAngale;
		}
	}
	void OnDestroy()
	{

	}
}
