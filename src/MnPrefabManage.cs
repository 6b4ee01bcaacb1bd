/*
 * Indexes a list of prefabs by object name; LoadNodeDictionary rebuilds the map, skips null slots
 * and throws if two prefabs share a name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MnPrefabManage : MonoBehaviour
{
	public static MnPrefabManage PrefabNode;
	public List<GameObject> NodeList;
	public Dictionary<string, GameObject> NodeDictionary;
	void Awake()
	{
		MnPrefabManage.PrefabNode = this;
	}
	public void LoadNodeDictionary()
	{
		NodeDictionary = new Dictionary<string, GameObject>();
		foreach(GameObject a in NodeList){
			if (a != null)
			{
				NodeDictionary.Add(a.name, a);
			}
		}
	}
} 
