using UnityEngine;

/// <summary>
/// Holds rotation speed and angle settings; no behaviour is defined in this class.
/// </summary>
public class Whale : MonoBehaviour
{
    /// <summary>
    /// 旋转速度
    /// </summary>
    public float fRotationSpeed = 1.0f;
    /// <summary>
    /// 旋转角度
    /// </summary>
    public float fRotationAngle = 180.0f;

    private Quaternion fNewRotation;
}
