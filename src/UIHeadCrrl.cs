using UnityEngine;

/// <summary>
/// 角色控制特效
/// </summary>
public class UIHeadCrrl : MonoBehaviour {
}
