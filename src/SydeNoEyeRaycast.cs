/*
 * Casts a ray of unlimited length along this object's forward direction, filtered by RaycastMask.
 * The result goes into TargetHit, which other components, such as the camera, read through the
 * static EyeRaycastNode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SydeNoEyeRaycast : MonoBehaviour {

	public RaycastHit TargetHit;
	public static SydeNoEyeRaycast EyeRaycastNode;
	public LayerMask RaycastMask;

	void Awake(){
		EyeRaycastNode = this;
	}

	bool IsRaycast;

	IEnumerator NewRaycast(){
		// A coroutine body runs synchronously up to its first yield, so IsRaycast is already false
		// again when StartCoroutine returns, and a new ray is cast every frame.
		IsRaycast = true;
		if(Physics.Raycast(transform.position,transform.forward,out TargetHit,float.PositiveInfinity,RaycastMask)){
		}
		IsRaycast = false;
		yield return 0;
	}

	void Update () {
		if(!IsRaycast){
			StartCoroutine(NewRaycast());
		}
	}
}
