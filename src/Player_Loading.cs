using UnityEngine;

public class Player_Loading : MonoBehaviour {

    public GameObject loadingUI;

    public Camera MainCamera;
    public Camera LeftCamera;
    public Velnelor_Distortion LeftCameraSci;
    public Camera RightCamera;
    public Velnelor_Distortion RightCameraSci;
    // Use this for initialization

    void Awake() {
        // VelneLor3 headsets get the loading UI scaled by a fixed factor; every other camera type
        // keeps unit scale. Awake runs before any Start, so the UI is sized before it is shown.
        if (GarviTor.Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor3) {
            loadingUI.transform.localScale = Vector3.one * 1.827261f;
        }
        else {
            loadingUI.transform.localScale = Vector3.one;
        }
        loadingUI.SetActive(true);
    }

    void Start() {	
        SetCameraType();
    }

    public void SetCameraType() {
        // Only the VelneLor2 camera type turns off the distortion scripts and uses a 60 degree field
        // of view; any other type turns them on and widens to 95.
        if (GarviTor.Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor2) {
            LeftCameraSci.enabled = false;
            RightCameraSci.enabled = false;
            LeftCamera.fieldOfView = 60;
            RightCamera.fieldOfView = 60;
        }
        else {
            LeftCameraSci.enabled = true;
            RightCameraSci.enabled = true;
            LeftCamera.fieldOfView = 95;
            RightCamera.fieldOfView = 95;
        }
    }
}
