/*
 * Switches the camera between first and third person and eases its local z toward the chosen
 * distance each frame. SetCameraType sets the target distance and turns the eye raycast object to
 * face forward (FPS) or rotated 180° about y (TPS). With fB set, it snaps the position at once,
 * and in FPS it also moves the user controller. In TPS, Update takes the distance from the eye
 * raycast hit whenever Distance is below 2.
 */
using UnityEngine;

public class SydeNoCameraProperty : MonoBehaviour {

	/// <summary>
	/// Static instance assigned in Awake; the last instance to wake is the one published.
	/// </summary>
	public static SydeNoCameraProperty CameraNode;

	void Awake(){
		CameraNode = this;
	}

	public enum CameraType{
		FPS=0,
		TPS=1,
	}

	public CameraType Type;

	float Distance;

	float OutDistance;

	public void SwitchPS(){
		if(Type == CameraType.FPS){
			SetCameraType(CameraType.TPS,true);
		}else{
			SetCameraType(CameraType.FPS,true);
		}
	}


	public void SetCameraType(CameraType fType,bool fB){
		Type = fType;
		switch(Type){
		case CameraType.FPS:
			Distance = 0;
			SydeNoEyeRaycast.EyeRaycastNode.transform.localEulerAngles = new Vector3(0,0,0);
			if(fB){
				OutDistance = Distance;
				SydeNoUserController.UserNode.transform.position = transform.TransformPoint(-(transform.parent.localPosition + new Vector3(0,0.1f,0.06f)));
				transform.localPosition = new Vector3(0,0.1f,0.06f);
			}
			break;
		case CameraType.TPS:
			Distance = 2;
			SydeNoEyeRaycast.EyeRaycastNode.transform.localEulerAngles = new Vector3(0,180,0);
			if(fB){
				OutDistance = Distance;
				transform.localPosition = new Vector3(0,0.1f,-Distance + 0.06f);
			}
			break;
		}
	}

	void Start () {
		OutDistance = 0;
	}

	void Update () {
		if(Mathf.Abs(OutDistance - Distance) > 0.01f){
			// Exponential ease at rate 4: at 60 fps each frame closes about 6.7% of the gap, and
			// easing stops within 0.01. A snap with fB sets OutDistance equal to Distance, so no
			// easing follows.
			OutDistance += (Distance - OutDistance) * Time.unscaledDeltaTime * 4f;
			transform.localPosition = new Vector3(0,0.1f,-OutDistance + 0.06f);
		}

		if(Type == CameraType.TPS && Distance < 2){
			Distance = SydeNoEyeRaycast.EyeRaycastNode.TargetHit.distance;
		}
	}
}
