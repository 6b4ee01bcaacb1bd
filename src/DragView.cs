/*
 * Turns an object about its vertical axis while the pointer drags over this object: Target if it
 * is set, otherwise this object itself.
 */
using UnityEngine;

public class DragView : MonoBehaviour {
	public Transform Target;
	public float speed = 1f;

	void Start () {

	}

	void OnDrag(Vector2 delta)
	{
		// Cancels the pending click so releasing after a drag does not also count as a click.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
		if (Target != null)
		{
			// A 20-pixel drag to the right at speed 1 gives -10 degrees about y, applied before
			// the current rotation.
			Target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * Target.localRotation;
		}
		else
		{
			transform.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * transform.localRotation;
		}
	}
}
