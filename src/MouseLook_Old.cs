/*
 * Rotates its object from mouse motion scaled by the game's WndSensitivity, in one of three axis
 * modes. Pitch is kept in rotationY and clamped, while yaw is read back from the transform each
 * frame. F4 toggles the shop front page UI, and F3 calls RequestEnterGame on SydeNo.
 */
using UnityEngine;
using GarviTor;
using GarviTor.UI;
using GarviTor.Manager;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook_Old : MonoBehaviour 
{
	public enum RotationAxes {
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -60F;
	public float maximumY = 60F;
	/// <summary>
	/// Accumulated pitch, clamped to minimumY..maximumY and applied negated, so moving the mouse up
	/// tilts the view up.
	/// </summary>
	float rotationY = 0F;
	
	private bool showTestUI = false;

	void Update ()
	{
		if (axes == RotationAxes.MouseXAndY) 
		{
			float rotationX = transform.localEulerAngles.y + Input.GetAxis ("Mouse X") * Game.Instance().WndSensitivity;
			
			rotationY += Input.GetAxis ("Mouse Y") * Game.Instance().WndSensitivity;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			// Yaw is not clamped in this mode.
			transform.localEulerAngles = new Vector3 (-rotationY, rotationX, 0);
		} 
		else if (axes == RotationAxes.MouseX) 
		{
			transform.Rotate (0, Input.GetAxis ("Mouse X") * Game.Instance().WndSensitivity, 0);
		} 
		else 
		{
			rotationY += Input.GetAxis ("Mouse Y") * Game.Instance().WndSensitivity;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3 (-rotationY, transform.localEulerAngles.y, 0);
		}

		if (Input.GetKeyDown (KeyCode.F4))
		{
			if(!showTestUI)
				Game.Instance().UIController.OpenUI(UIType.UIT_ShopFrontPage, null, null);
			else
				Game.Instance().UIController.CloseUI(UIType.UIT_ShopFrontPage);
			
			// showTestUI follows what F4 last did, not whether the UI is actually open.
			showTestUI = !showTestUI;
		}
		if(Input.GetKeyDown (KeyCode.F3))
			Game.Instance().UnitManager.SydeNo.RequestEnterGame();
		
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;

	}
}
