/*
 * Makes the player ride this object: Player-tagged colliders become its children on enter and all
 * children are detached on exit. Any ChiefRoleController entering or leaving gets ResetRotation.
 */
using UnityEngine;

public class JiGuan : MonoBehaviour {

    void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            co.transform.SetParent(transform);
        }
        if (co.GetComponent<ChiefRoleController>() != null)
        {
            co.GetComponent<ChiefRoleController>().ResetRotation();
        }
    }

    void OnTriggerExit(Collider co)
    {
        if (co.tag == "Player")
        {
            transform.DetachChildren();
        }
        if (co.GetComponent<ChiefRoleController>() != null)
        {
            co.GetComponent<ChiefRoleController>().ResetRotation();
        }
    }
}
