/*
 * Activates uiRoot 0.1 scaled-time seconds after this component's Start runs.
 */
using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.Manager;

public class creatRoleUI : MonoBehaviour {
	public GameObject uiRoot;
	// Use this for initialization
	void Start () {
        StartCoroutine(StartUI());
	}

	IEnumerator StartUI()
	{
		yield return new WaitForSeconds(0.1f);
		uiRoot.SetActive(true);
	}
}
