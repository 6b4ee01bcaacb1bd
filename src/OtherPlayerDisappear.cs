/*
 * Hides colliders tagged OtherPlayer that carry an NPCProcessor while they are inside this
 * trigger: Hide on enter, Show on exit.
 */
using UnityEngine;

public class OtherPlayerDisappear : MonoBehaviour {

    void OnTriggerEnter(Collider co)
    {
        if(co.tag == "OtherPlayer")
        {
            if(co.GetComponent<NPCProcessor>())
            co.GetComponent<NPCProcessor>().Hide();
        }
    }

    void OnTriggerExit(Collider co)
    {
        if (co.tag == "OtherPlayer")
        {
            if (co.GetComponent<NPCProcessor>())
            co.GetComponent<NPCProcessor>().Show();
        }
    }
}
