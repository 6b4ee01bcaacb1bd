/*
 * Drives a two-state idle on this object's Animator. Once state DongZuo1 is seen, it waits a
 * random 5, 4 or 3 seconds and then sets bool "switch" true; in DongZuo2 it clears "switch".
 */
using UnityEngine;

public class MaidServantIdle : MonoBehaviour {

	
    private Animator                animator;
    private bool                    bSwitchAnimation;
    private float                   fCountDownTimer;
    private float                   fSwitchBeginTime;
    /// <summary>
    /// Possible waits in seconds, one chosen at random on each entry into DongZuo1.
    /// </summary>
    private float[ ]                arrayWaitTime = { 5.0f, 4.0f, 3.0f };
    static readonly string          IdleState = "BaseLayer.DongZuo1";   //动作1
    static readonly string          IdleState2 = "BaseLayer.DongZuo2";  //动作2
	void Start()
    {
        animator                    = GetComponent<Animator>();
    }

	void Update () 
    {
        if (animator == null)
        {
            return;
        }
        if (!bSwitchAnimation)
        {
            AnimatorStateInfo stateInfo     = animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName(IdleState))        //动作1开始播放时启动计时器
            {
                // The integer overload excludes the upper bound, so the index is 0, 1 or 2.
                int nWaitTimer              = Random.Range(0, arrayWaitTime.Length);
                fCountDownTimer             = arrayWaitTime[nWaitTimer];
                // Real time since startup is used, so the wait ignores Time.timeScale.
                fSwitchBeginTime            = Time.realtimeSinceStartup + fCountDownTimer;
                bSwitchAnimation            = true;
            }
            if (stateInfo.IsName(IdleState2))
            {
                if (animator.GetBool("switch"))
                {
                    animator.SetBool("switch", false);  //禁用状态切换标志
                }
            }
        }
        else
        {
            // Fires once the deadline passes, then goes back to watching states, so the next
            // DongZuo1 starts a new wait.
            if ((Time.realtimeSinceStartup - fSwitchBeginTime) >= 0)
            {
                animator.SetBool("switch", true);       //启动状态切换标志
                bSwitchAnimation            = false;
            }
        }
	}
}
