/*
 * On wake, enables CardboardHead and disables MouseLook_Old when present. Each LateUpdate turns
 * Forwards to this transform's local yaw only, dropping pitch and roll.
 */
using UnityEngine;

public class HeadController : MonoBehaviour
{
    public Transform Forwards;

    public Transform uiPos;
    public Transform uiPosBody;

    void Awake()
    {
        if (GetComponent<CardboardHead>() != null)
            GetComponent<CardboardHead>().enabled = true;

        if (GetComponent<MouseLook_Old>() != null)
            GetComponent<MouseLook_Old>().enabled = false;
    }

    void LateUpdate()
    {
        if (Forwards == null)
            return;

        Forwards.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
    }

}
