/*
 * Holds one UI screen's switchable object groups and a row of buttons with a single selection.
 * SetDynamicUIStateN shows and hides the objects of one state. SetSeleBnN, SeleL and SeleR move
 * the selection and recolor every button, and OnSeleBn fires the selected button's event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MnUIProperty : MonoBehaviour
{
	[Serializable]
	public class DynamicUIProperty
	{
		public List<GameObject> ShowObjs;
		public List<GameObject> HideObjs;
	}
	[Serializable]
	public class ButtonProperty
	{
		public string Name;
		public UISprite BnObj;
		public ButtonState State;
		public UnityEngine.Events.UnityEvent BnDown;
	}
	public enum ButtonState
	{
		None,
		Sele,
		On
	}
	public int DynamicUIStateN;
	public List<DynamicUIProperty> DynamicUIList;
	public List<ButtonProperty> BnList;
	public UILabel DynamicText;
	public UILabel DynamicText2;
	public int SelectButtonN;
	/// <summary>
	/// An index past the list resets the stored index to 0 without touching any object. A valid
	/// state only shows and hides its own lists and never undoes a previous state.
	/// </summary>
	public void SetDynamicUIStateN(int fN)
	{
		if (fN < DynamicUIList.Count)
		{
			DynamicUIStateN = fN;
			foreach (GameObject a in DynamicUIList[fN].ShowObjs)
			{
				a.SetActive(true);
			}
			foreach (GameObject a in DynamicUIList[fN].HideObjs)
			{
				a.SetActive(false);
			}
		}
		else
		{
			DynamicUIStateN = 0;
		}
	}
	/// <summary>
	/// Resets every button to None, including any in On, then selects fN and gives each button the
	/// color for its state; fN must be a valid index.
	/// </summary>
	public void SetSeleBnN(int fN)
	{
		foreach (ButtonProperty a in BnList)
		{
			a.State = ButtonState.None;
		}
		SelectButtonN = fN;
		BnList[fN].State = ButtonState.Sele;

		foreach (ButtonProperty a in BnList)
		{
			switch (a.State)
			{
			case ButtonState.None:
				a.BnObj.color = new Color32(0, 100, 150, 255);
				break;
			case ButtonState.Sele:
				a.BnObj.color = new Color32(210, 180, 0, 255);
				break;
			case ButtonState.On:
				a.BnObj.color = new Color32(220, 60, 0, 255);
				break;
			}
		}

	}
	/// <summary>
	/// Stops at the ends of the row instead of wrapping.
	/// </summary>
	public void SeleL()
	{
		if (SelectButtonN > 0)
		{
			SetSeleBnN(SelectButtonN - 1);
		}
	}
	public void SeleR()
	{
		if (SelectButtonN < (BnList.Count - 1))
		{
			SetSeleBnN(SelectButtonN + 1);
		}
	}
	public void OnSeleBn()
	{
		BnList[SelectButtonN].BnDown.Invoke();
	}
	public void HideUI()
	{
		gameObject.SetActive(false);
	}
	void Start() 
	{
	}
	void Update()
	{
	}
}
