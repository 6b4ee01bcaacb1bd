/*
 * When OnFinish is called, sets target's UIPanel depth to depth if target has a UIPanel.
 */
using UnityEngine;

public class UIChangePanelDepthAfterPlay : MonoBehaviour {

	public GameObject target;
	public int depth;
	
	public void OnFinish()
	{
		if(target.GetComponent<UIPanel>())
		{
			target.GetComponent<UIPanel>().depth = depth;
		}
	}
}
