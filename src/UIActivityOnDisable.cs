/*
 * When this component is disabled, sets a non-null target's active state to activity.
 */
using UnityEngine;

public class UIActivityOnDisable : MonoBehaviour {

	public GameObject target;
	public bool activity;
	
	void OnDisable()
	{
		if(target != null)
		{
			target.SetActive(activity);
		}
	}
}
