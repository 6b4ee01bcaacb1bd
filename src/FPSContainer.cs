/*
 * Measures frame rate over real-time windows and writes it with two decimals to a child UILabel, a
 * child Text, or both, whichever exist. Update counts frames on every call and recomputes the rate
 * once updateInterval seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSContainer : MonoBehaviour
{
    /// <summary>
    /// 更新时间
    /// </summary>
    public float updateInterval = 0.5F;

    private Text textFPS;
    private UILabel labelFPS;

    private double lastInterval;
    private int frames;
    /// <summary>
    /// 当前的FPS
    /// </summary>
    private float currFPS;

    void Awake()
    {
        labelFPS = this.GetComponentInChildren<UILabel>();
        if (labelFPS != null)
        {
            labelFPS.text = string.Empty;
        }

        textFPS = this.GetComponentInChildren<Text>();
        if (textFPS != null)
        {
            textFPS.text = string.Empty;
        }
    }

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // The rate is frames divided by elapsed seconds, so 31 frames over 0.52 s gives about
            // 59.62. Until the first window closes, currFPS stays 0 and the labels show 0.00.
            currFPS = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }

        if (labelFPS != null)
        {
            labelFPS.text = currFPS.ToString("f2");
        }
        if (textFPS != null)
        {
            textFPS.text = currFPS.ToString("f2");
        }
    }
}
