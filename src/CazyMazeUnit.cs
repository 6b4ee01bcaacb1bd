using UnityEngine;

/// <summary>
/// 单元
/// 设置障碍墙体
/// </summary>
public class CazyMazeUnit : MonoBehaviour
{
    public GameObject[] Units;
    //六个面的开关
    public bool door1 = true; //面0
    public bool door2 = true; //面1
    public bool door3 = true; //面2
    public bool door4 = true; //面3
    public bool door5 = true; //面4
    public bool door6 = true; //面5
    private bool[] doors;



    /// <summary>
    /// 构造
    /// </summary>
    public void Build()
    {
        // Snapshots the six flags, so later changes to door1..door6 take effect only on the next
        // Build.
        doors = new bool[6] { door1, door2, door3, door4, door5, door6 };

        // Units must hold at least six wall objects, one per hexagon face, in the same order as
        // the flags.
        for (int i = 0; i < 6; i++)
        {
            //停用相关面
            Units[i].SetActive(doors[i]);
        }
    }
}
