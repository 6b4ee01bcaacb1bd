// Stands in for NGUI's NGUIDebug: Log writes its arguments to the console log.
using UnityEngine;

public partial class NGUIDebug : MonoBehaviour
{
    public static void Log(params object[] objs)
    {
        string text = "";
        for (int i = 0; i < objs.Length; ++i)
        {
            text += (i == 0) ? "" + objs[i] : ", " + objs[i];
        }
        Debug.Log(text);
    }
}
