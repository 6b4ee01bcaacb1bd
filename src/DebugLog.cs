/*
 * Any code can set a shared text through DebugLog3D; every frame each instance copies it to its
 * own label.
 */
using UnityEngine;

public class DebugLog : MonoBehaviour {

    public UILabel m_labelText;
    private static string m_strText;

    void Update()
    {
        m_labelText.text = m_strText;
    }

    public static void DebugLog3D(string strText)
    {
        m_strText = strText;
    }
}
