using UnityEngine;

public class Billboard : MonoBehaviour {
    public GameObject traceTarget;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (traceTarget != null)
        {
            // The forward direction points away from the target, so the object's front faces the
            // target, as a camera-facing sprite needs.
            transform.forward = (traceTarget.transform.position - transform.position) * -1f;
        }
	}
}
