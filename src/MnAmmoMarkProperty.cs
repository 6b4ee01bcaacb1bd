/*
 * A hit mark that registers itself with the shared mark mesh in ShowMark and destroys itself 1.6
 * seconds later. OnDestroy removes it from that mesh, which triggers a rebuild.
 */
using UnityEngine;

/// <summary>
/// 子弹击中特效撞击效果
/// </summary>
public class MnAmmoMarkProperty : MonoBehaviour
{
    private MnAmmoEffectProperty AmmoEffectNode;

    /// <summary>
    /// 显示痕迹
    /// </summary>
    /// <param name="fAmmoEffectNode"></param>
    public void ShowMark(MnAmmoEffectProperty fAmmoEffectNode)
    {
        AmmoEffectNode = fAmmoEffectNode;
        AmmoEffectNode.AddPoint(transform);
        Destroy(gameObject, 1.6f);
    }

    void OnDestroy()
    {
        AmmoEffectNode.DeletePoint(transform);
    }
}
