/*
 * Holds the prefabs set in the Inspector and indexes them by object name for prop spawning. It
 * also holds the two animator controllers that generated characters get by gender.
 */
using UnityEngine;
using System.Collections.Generic;

public class SydeNoPrefabManage : MonoBehaviour
{
    public static SydeNoPrefabManage PrefabNode;

    public List<GameObject> NodeList;
    public Dictionary<string, GameObject> NodeDictionary;

    //动画控制的路脚本
    public RuntimeAnimatorController Animator_M;
    public RuntimeAnimatorController Animator_F;

    private void Awake()
    {
        PrefabNode = this;
    }

    public void LoadNodeDictionary()
    {
        NodeDictionary = new Dictionary<string, GameObject>();
        // Null entries are skipped, and the first prefab with a given name wins.
        foreach (GameObject fNode in NodeList)
        {
            if (fNode != null)
            {
                if (!NodeDictionary.ContainsKey(fNode.name))
                {
                    NodeDictionary.Add(fNode.name, fNode);
                }
            }
        }
    }
}
