/*
 * Each LateUpdate, turns this object to face the object tagged MainCamera, found once in Start.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {

    Transform target;
    Transform mTrans;

	// Use this for initialization
	void Start () {
        mTrans = transform;
        target = GameObject.FindGameObjectWithTag("MainCamera").transform;
	}
	
	void LateUpdate () 
    {
        if (target != null)
        {
            float distance;
            Vector3 dir = target.position - mTrans.position;
            distance = dir.magnitude;

            // Skips the turn when the two are under 0.001 apart, where the direction is too short
            // to give a usable rotation.
            if (distance > 0.001f)
            {
                Quaternion qua = Quaternion.LookRotation(dir);
                mTrans.rotation = qua;
            }
        }
	}
}
