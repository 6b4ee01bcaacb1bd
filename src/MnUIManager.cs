/*
 * Holds the scene's UI screens: LoadUIDictionary instantiates each prefab in UINones as an
 * inactive child of UIRootTran and maps it to a UiType by its list index, so the list order must
 * follow the enum.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MnUIManager : MonoBehaviour
{
	public enum UiType
	{
		UI_Start,
		UI_Fight,
		UI_Pause,
		UI_HintText,
		UI_End
	}
	public static MnUIManager UiNode;
	public List<GameObject> UINones;
	public Dictionary<UiType, MnUIProperty> UIDictionary;
	public Transform UIRootTran;
	void Awake()
	{
		MnUIManager.UiNode = this;
	}
	/// <summary>
	/// A null slot is skipped but still uses up its index, so later screens keep their UiType.
	/// </summary>
	public void LoadUIDictionary()
	{
		MnUIManager.UiNode.UIDictionary = new Dictionary<UiType, MnUIProperty>();
		for (int i = 0; i < UINones.Count; i++)
		{
			GameObject UiObj = UINones[i];
			if (UiObj != null)
			{
				GameObject NewUIObj = Instantiate(UiObj) as GameObject;
				NewUIObj.gameObject.SetActive(false);
				NewUIObj.transform.SetParent( UIRootTran);
				NewUIObj.transform.localPosition = Vector3.zero;
				NewUIObj.transform.localRotation = Quaternion.identity;
				MnUIProperty UiProperty = NewUIObj.GetComponent<MnUIProperty>();
				UIDictionary.Add((UiType)i, UiProperty);
			}
		}
	}
	void OnGUI()
	{
	}
	void Update()
	{
	}
}
