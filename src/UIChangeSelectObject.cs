/*
 * On click, switches NGUI's control scheme and moves the selection to target, or clears the
 * selection when target is null.
 */
using UnityEngine;
using System.Collections;

public class UIChangeSelectObject : MonoBehaviour {
	
	public GameObject target;
	public UICamera.ControlScheme controlScheme = UICamera.ControlScheme.Controller;
	
	public void OnClick()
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
        // Retries every fixed update until target holds the selection, stopping early if target
        // becomes null or is destroyed.
        while (target != null && UICamera.selectedObject != target)
        {
            UICamera.selectedObject = target;
            yield return new WaitForFixedUpdate();
        }
    }
}
