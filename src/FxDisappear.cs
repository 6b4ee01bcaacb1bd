/*
 * Plays the configured sound once at start, then destroys its own GameObject after m_fDelay
 * seconds of real time since startup, checking once per fixed-update step.
 */
using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.Manager;

public class FxDisappear : MonoBehaviour {

    public float m_fDelay = 1.0f;

    public SoundType soundType;

    void Start()
    {
        StartCoroutine(DestoryThis());
        Game.Instance().AudioController.CreatSound(soundType, 0);
    }

    IEnumerator DestoryThis()
    {
        float myTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - myTime < m_fDelay)
        {
            yield return new WaitForFixedUpdate();
        }
        Destroy(gameObject);
    }
	
}
