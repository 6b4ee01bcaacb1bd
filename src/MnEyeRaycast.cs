/*
 * Casts one ray per frame from this object along its forward axis, with unlimited length and only
 * against RaycastMask layers. The result is stored in TargetHit for other code to read, and the
 * static EyeRaycastNode set in Awake gives access to the instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 眼睛射线检测
/// </summary>
public class MnEyeRaycast : MonoBehaviour
{
    //检测面板
    public RaycastHit TargetHit;
    //范围
    public LayerMask RaycastMask;
    public static MnEyeRaycast EyeRaycastNode;

    private bool IsRaycast = false;

    #region
    void Awake()
    {
        EyeRaycastNode = this;
    }

    IEnumerator NewRaycast()
    {
        IsRaycast = true;
        if (Physics.Raycast(transform.position, transform.forward, out TargetHit, float.PositiveInfinity, RaycastMask))
        {
        }
        IsRaycast = false;
        yield return 0;
    }

    /// <summary>
    /// 测试射线
    /// </summary>
    void Update()
    {
        // The coroutine runs up to its yield inside StartCoroutine, so IsRaycast is already false
        // again when Update next checks it.
        if (!IsRaycast)
        {
            StartCoroutine(NewRaycast());
        }
    }
    #endregion

}
