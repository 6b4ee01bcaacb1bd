/*
 * Lays out the maze cells. Build places each child along local x in steps of 5.196 units (child 2
 * lands at 10.392) and calls Build on its CazyMazeUnit, which every child must have.
 */
using UnityEngine;

/// <summary>
/// 单元集合
/// </summary>
public class CazyMazeParty : MonoBehaviour
{
    private GameObject[] Units;

    /// <summary>
    /// 构造
    /// </summary>
    public void Build()
    {
        //生成单元
        Units = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            Units[i] = transform.GetChild(i).gameObject;
            Units[i].transform.localPosition = new Vector3(i * 5.196f, 0, 0);
            Units[i].GetComponent<CazyMazeUnit>().Build();
        }
    }
}
