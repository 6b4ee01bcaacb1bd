/*
 * Stops the assigned AudioSource on Start, plays it after delayTime seconds and, unless playTime
 * is zero, stops it again playTime seconds later. Without a source nothing runs.
 */
using System.Collections;
using UnityEngine;

public class ShengYinQiDongShiJian : MonoBehaviour
{
    public AudioSource m_sudioSource;
    public float delayTime;
    public float playTime;

    void Start()
    {
        if (m_sudioSource != null)
        {
            if (m_sudioSource.isPlaying)
            {
                m_sudioSource.Stop();
            }
            StartCoroutine(StartPlay());
        }
    }
    
    IEnumerator StartPlay()
    {
        yield return new WaitForSeconds(delayTime);
        m_sudioSource.Play();
        // A playTime of 0 lets the clip play on with no timed stop.
        if (playTime != 0)
        {
            yield return new WaitForSeconds(playTime);
            m_sudioSource.Stop();
        }
    }
}
