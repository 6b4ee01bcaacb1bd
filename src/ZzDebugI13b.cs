using UnityEngine;
public class ZzDebugI13b : MonoBehaviour
{
    int n;
    void Update()
    {
        if (n++ % 15 != 0) return;
        GameObject p = GameObject.FindGameObjectWithTag("Player");
        GameObject h = GameObject.FindGameObjectWithTag("Head");
        if (p != null) Debug.Log("ZZPOS " + p.transform.position + " fwd " + p.transform.forward + " head " + (h != null ? h.transform.forward.ToString() : "-") + " hm " + HoloMapControllerV2.enterHM + " hover " + HoloMapControllerV2.hoverTarget);
    }
}
