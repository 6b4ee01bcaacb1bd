/*
 * Holds tuning fields for a camera rig and a private Move helper that shifts the object one unit
 * along its own forward or right axis.
 */
using UnityEngine;

public class ThirdCameraController : MonoBehaviour
{
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float minimumX = -360F;
    public float maximumX = 360F;
    public float minimumY = -60F;
    public float maximumY = 60F;
    float moveScele = 1.0f;
    float rotationY = 0F;

    public float normalMoveScale = 0.01f;
    public float increaseSpeed = 0.04f;

    public Transform transformCamera;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// iDir 0 moves forward, 1 back, 2 left and 3 right, each by moveScele (1.0); any other value
    /// adds a zero vector and leaves the position unchanged.
    /// </summary>
    void Move(int iDir)
    {
        Vector3 moveDir = Vector3.zero;
        if (iDir == 0)
        {
            moveDir = this.transform.forward.normalized;
        }
        if (iDir == 1)
        {
            moveDir = this.transform.forward.normalized * -1;
        }
        if (iDir == 2)
        {
            moveDir = this.transform.right.normalized * -1;
        }
        if (iDir == 3)
        {
            moveDir = this.transform.right.normalized;
        }
        this.transform.localPosition = this.transform.localPosition + moveDir * moveScele;
    }
}
