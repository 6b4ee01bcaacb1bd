using UnityEngine;

/// <summary>
/// Shows target while a Player-tagged collider is inside and hides it again on exit; target starts
/// hidden and must be assigned.
/// </summary>
public class Trigger_ShowTarget : MonoBehaviour {
    public GameObject target;

	// Use this for initialization
	void Start () {
        target.SetActive(false);
	}

    void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            target.SetActive(true);
        }
    }

    void OnTriggerExit(Collider co)
    {
        if (co.tag == "Player")
        {
            target.SetActive(false);
        }
    }
}
