/*
 * Hides target when this object is selected; deselection leaves it unchanged.
 */
using UnityEngine;

public class UIDisableOnSelect : MonoBehaviour {
	
	public GameObject target;
	
	void OnSelect(bool selected)
	{
		if(selected)
		{
			target.SetActive(false);
		}
	}
}
