/*
 * Keeps the Animator on this object off at Start and turns it on after m_fDelayTime seconds of
 * scaled game time, so its animation begins late.
 */
using UnityEngine;
using System.Collections;

public class AnimatorDelay : MonoBehaviour {

    public float    m_fDelayTime;   //动画延迟时间

	void Start () 
    {
        this.GetComponent<Animator>().enabled   = false;  //禁用主动启动状态
        StartCoroutine(StartAnimator());
	}

    IEnumerator StartAnimator()
    {
        yield return new WaitForSeconds(m_fDelayTime);
        this.GetComponent<Animator>().enabled = true;
    }
}
