/*
 * Camera setup for the character-creation rig: Start queues a yaw reset that runs after 0.1 s and
 * at once configures the stereo cameras for the current camera type.
 */
using UnityEngine;
using GarviTor.Common;

public class Player_CreatRole : MonoBehaviour
{
    public UnityEngine.Camera MainCamera;
    public UnityEngine.Camera LeftCamera;
    public Velnelor_Distortion LeftCameraSci;
    public UnityEngine.Camera RightCamera;
    public Velnelor_Distortion RightCameraSci;

    /// <summary>
    /// VelneLor2 turns off both distortion components and uses a 60 degree field of view; every
    /// other type turns them on at 95 degrees.
    /// </summary>
    private void SetCameraType()
    {
        if (GarviTor.Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor2)
        {
            this.LeftCameraSci.enabled = false;
            this.RightCameraSci.enabled = false;
            this.LeftCamera.fieldOfView = 60f;
            this.RightCamera.fieldOfView = 60f;
        }
        else
        {
            this.LeftCameraSci.enabled = true;
            this.RightCameraSci.enabled = true;
            this.LeftCamera.fieldOfView = 95f;
            this.RightCamera.fieldOfView = 95f;
        }
    }

    private void Start()
    {
        base.StartCoroutine(ResetCamera());
        this.SetCameraType();
    }

    /// <summary>
    /// Same yaw alignment as the in-game player rig, without storing a direction or hiding a
    /// loading UI.
    /// </summary>
    private System.Collections.IEnumerator ResetCamera()
    {
        yield return new WaitForSeconds(0.1f);
        base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y + GameObject.FindGameObjectWithTag("Head").transform.localEulerAngles.y * -1f, 0f);
        if (base.GetComponent<ChiefRoleController>() != null)
        {
            base.GetComponent<ChiefRoleController>().ResetRotation();
        }
    }
}
