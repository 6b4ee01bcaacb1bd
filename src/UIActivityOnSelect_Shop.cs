/*
 * Shows target on select; on deselect, hides it unless the selection is moving to dontHide.
 */
using UnityEngine;

public class UIActivityOnSelect_Shop : MonoBehaviour {

	public GameObject target;
	public GameObject dontHide;

	void OnSelect (bool selected) {

		if(selected)
		{
			target.SetActive(true);
		}
		else
		{
			if (UICamera.nextSelection != dontHide)
				target.SetActive(false);
		}


	}
}
