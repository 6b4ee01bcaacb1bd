/*
 * Toggles target with hover. With activity true, target shows while hovered; with false, it hides
 * while hovered. Setting m_bEnable to false ignores hover.
 */
using UnityEngine;

public class UIActivityOnHoving : MonoBehaviour {

	public GameObject target;
	public bool activity = true;

    public bool m_bEnable = true;

	// Use this for initialization
	void OnEnable () 
	{
		// Starts in the not-hovered state for the chosen activity.
		target.SetActive(!activity);
	}
	
	void OnHover (bool isOver) 
	{
        if (!m_bEnable)
            return;

		if(activity)
		{
			if(isOver)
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
			if(isOver)
			{
				target.SetActive(false);
			}
			else
			{
				target.SetActive(true);
			}
		}
	}
}
