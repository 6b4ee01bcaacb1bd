/*
 * Shows frames per second on a label, recomputed every 30 frames from real time: 30 frames in 0.5
 * s shows 60. The label stays empty until the first 30 frames have passed.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour {
    public UILabel m_labelText;
    private int m_nCount;
    private float m_fMyTime;
    private string m_strText = "";
    float m_fDeltaTime = 0.00001f;
    
    
	void Start () 
    {
        m_fMyTime = Time.realtimeSinceStartup;
	}

    void Update()
    {
        m_nCount++;
        
        m_fDeltaTime = Time.realtimeSinceStartup - m_fMyTime;
        if (m_nCount == 30)
        {
            
            // Uses real time, so the rate is not affected by Time.timeScale.
            m_strText = "" + 30.0f / m_fDeltaTime;
            m_nCount = 0;
            m_fMyTime = Time.realtimeSinceStartup;
        }
        
        if (m_labelText)
        {
            m_labelText.text = m_strText;
        }
    }
}
