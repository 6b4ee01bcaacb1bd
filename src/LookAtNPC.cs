/*
 * Each LateUpdate, turns this object toward the MainCamera-tagged object, then clears the local X
 * angle so only yaw and roll remain and the object does not tilt up or down. If no camera exists
 * at Start, target stays null and nothing turns.
 */
using UnityEngine;

public class LookAtNPC : MonoBehaviour {

    Transform target;
    Transform mTrans;
	// Use this for initialization
	void Start () {
        mTrans = transform;
        if (GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
            target = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }
	}
	
	void LateUpdate () 
    {
        if (target != null)
        {
            float distance;
            Vector3 dir = target.position - mTrans.position;
            distance = dir.magnitude;

            if (distance > 0.001f)
            {
                Quaternion qua = Quaternion.LookRotation(dir);
                mTrans.rotation = qua;
                mTrans.localEulerAngles = new Vector3(0,mTrans.localEulerAngles.y,mTrans.localEulerAngles.z);
            }
        }
	}
}
