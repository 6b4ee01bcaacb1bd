/*
 * On click, sets target's UIPanel depth to depth if target has a UIPanel.
 */
using UnityEngine;

public class UIChangePanelDepth : MonoBehaviour {

	public GameObject target;
	public int depth;

	void OnClick () 
	{
		if(target.GetComponent<UIPanel>())
		{
			target.GetComponent<UIPanel>().depth = depth;
		}
	}
}
