using UnityEngine;

/// <summary>
/// 子弹攻击碰撞体
/// </summary>
public class MnAttackCollProperty : MonoBehaviour
{
    /// <summary>
    /// 链接的节点
    /// </summary>
    public Transform LinkTran;
    /// <summary>
    /// 一枪多子弹
    /// </summary>
    public float fMultiple;


}
