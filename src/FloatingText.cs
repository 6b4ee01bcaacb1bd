/*
 * Animates a floating "+N" reward number that counts up from zero, with an optional second
 * friend-bonus number. StartAnimation records a start time. Update then waits DelayTime seconds,
 * sets costTime and restarts the clock, and from then on lerps each shown value toward its target
 * over TextAnimationTime seconds. While counting, it keeps the object's forward axis along the
 * head-to-object direction. SetFriendText must be called for the friend line to appear, and
 * AnimationDone destroys the object.
 */
using System;
using UnityEngine;

public class FloatingText : MonoBehaviour {

    public UILabel labelText;
    public UISprite spriteIcon;
    public float TextAnimationTime = 2.0f;
    [HideInInspector]
    public float targetValue = 100;
    [HideInInspector]
    public Transform head;
    public float DelayTime;
    [HideInInspector]
    public float targetFriendValue;

    public GameObject FriendAddition;
    public UILabel labelFriendText;
    public UISprite spriteFriendIcon;

    private float animationTimer;
    private float currentValue;
    private float costTime;

    private bool startAnimation;
    private bool m_bFriendAdd;
    private float currentFriendValue;
    void Awake()
    {
        // FriendAddition is used without a null check, so it must be assigned; the friend line
        // starts hidden.
        m_bFriendAdd = false;
        FriendAddition.SetActive(false);
    }
	public void StartAnimation ()
    {
        startAnimation = true;
        animationTimer = Time.realtimeSinceStartup;
	}
    public void SetFriendText(float value)
    {
        m_bFriendAdd = true;
        FriendAddition.SetActive(true);
        targetFriendValue = value;
        if (labelFriendText != null)
        { 
            labelFriendText.alpha = 1f;
        }
        if(spriteFriendIcon!=null)
        {
            spriteFriendIcon.alpha = 1f;
        }
    }
    public void SetIconImage(string iconName)
    {
        if(spriteIcon!=null)
        {
            spriteIcon.spriteName = iconName;
        }
        if(spriteFriendIcon!=null)
        {
            spriteFriendIcon.spriteName = iconName;
        }
    }
    // Update is called once per frame
    void Update ()
    {
        if (!startAnimation)
            return;
        float nowTime = Time.realtimeSinceStartup;
        // costTime is zero until the delay ends and is never reset afterwards, so a second
        // StartAnimation restarts the count-up at once without waiting DelayTime.
        if (costTime > 0)
        {
            if (costTime > (nowTime - animationTimer))
            {
                // For example, with targetValue 100, costTime 2 and 0.5 s elapsed, Lerp gives 25
                // and the text is "+25". Convert.ToInt32 rounds to the nearest integer, with ties
                // going to even.
                currentValue = Mathf.Lerp(0, targetValue, (nowTime - animationTimer) / costTime);
                if (labelText != null)
                {
                    labelText.text = string.Format("+{0}", System.Convert.ToInt32(currentValue));
                }
                if (m_bFriendAdd)
                {
                    currentFriendValue = Mathf.Lerp(0, targetFriendValue, (nowTime - animationTimer) / costTime);
                    if (labelFriendText != null)
                    {
                        labelFriendText.text = string.Format("+{0}", System.Convert.ToInt32(currentFriendValue));
                    }
                }
                if (head != null)
                {
                    this.transform.forward = (head.transform.position - this.gameObject.transform.position) * (-1);
                }
            }
            else
            {
                // Once the time is up, the exact targets are shown, so the last frame never leaves
                // a value short of its target.
                if (labelText != null)
                {
                    labelText.text = string.Format("+{0}", System.Convert.ToInt32(targetValue));
                }
                if (m_bFriendAdd)
                {
                    if (labelFriendText != null)
                    {
                        labelFriendText.text = string.Format("+{0}", System.Convert.ToInt32(targetFriendValue));
                    }
                }
            }                
        }
        else
        {
            // animationTimer is restarted here so the count-up is timed from the end of the delay,
            // not from StartAnimation.
            float timeDelta = nowTime - animationTimer;
            if (timeDelta >= DelayTime)
            {
                costTime = TextAnimationTime;
                animationTimer = Time.realtimeSinceStartup;
            }
        }
    }
    public void AnimationDone()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
