/*
 * On enable, switches NGUI's control scheme, then selects target once after 0.1 scaled seconds, or
 * clears the selection at once if target is null.
 */
using UnityEngine;
using System.Collections;

public class UIOnEnableSelect : MonoBehaviour {
	
	public GameObject target;
	public UICamera.ControlScheme controlScheme = UICamera.ControlScheme.Controller;
	
	void OnEnable()
	{
		UICamera.currentScheme = controlScheme;

        if (target == null)
        {
            UICamera.selectedObject = null;
        }
        else
        {
            StartCoroutine(SelectObj());
        }
	}
	
    IEnumerator SelectObj()
    {
        yield return new WaitForSeconds(0.1f);
		
        UICamera.selectedObject = target;
    }
}
