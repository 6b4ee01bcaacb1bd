/*
 * Shows target when this object becomes selected and hides it when it is deselected.
 */
using UnityEngine;

public class UIActivityOnSelect : MonoBehaviour {

	public GameObject target;
	public bool activity = true;

	void OnSelect (bool selected) {
		if(activity)
		{
			if(selected)
			{
				target.SetActive(true);
			}
			else
			{
				target.SetActive(false);
			}
		}
		else
		{
			if(selected)
			{
				target.SetActive(true);
			}
			else
			{
				target.SetActive(false);
			}
		}
	}
}
