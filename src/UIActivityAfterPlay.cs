/*
 * When OnFinish is called, sets a non-null target's active state to state.
 */
using UnityEngine;

public class UIActivityAfterPlay : MonoBehaviour {

	public GameObject target;
	public bool state = true;

	public void OnFinish()
	{
		if(target != null)
		{
			NGUITools.SetActive(target,state);
		}
	}
}
