using UnityEngine;

/// <summary>
/// While any collider stays in this trigger, sets ForceShowNameBoard on a TearOfFamousBrand found
/// on it or its children. TOFBScript is only stored here.
/// </summary>
public class NPC : MonoBehaviour {


    public TearOfFamousBrand TOFBScript;


    public void SetTOFBScript(TearOfFamousBrand tofbScript)
    {
        TOFBScript = tofbScript;
    }

    void OnColliderStay(Collider collider)
    {
    }

    void OnTriggerStay(Collider collider)
    {
        TearOfFamousBrand t = collider.gameObject.GetComponentInChildren<TearOfFamousBrand>();   //从NPC身上取得对应的角色信息
        if (t != null)
        {
            // Set on every stay frame and not cleared here.
            t.ForceShowNameBoard = true;
        }
    }


}
