/*
 * Starts a cooldown each time the object is enabled. After coolDownTime seconds of real time, it
 * re-enables the TweenAlpha on labelTimer that OnEnable turned off.
 */
using UnityEngine;
using GarviTor.Common;

public class TearOfFamousBrandActiveEffect : MonoBehaviour
{
    public float coolDownTime = 5;

    public UILabel labelTimer;
    public UISprite spriteCooldown;

    private bool m_bActive = false;

    private float activeTime;

    private TweenAlpha tweenAlpha;

    void Update()
    {
        if (m_bActive)
        {
            // The check only runs when both labelTimer and spriteCooldown are assigned; otherwise
            // the tween is never re-enabled.
            if (labelTimer != null && spriteCooldown != null)
            {
                float timeNow = Time.realtimeSinceStartup;

                if (timeNow - activeTime >= coolDownTime)
                {
                    if (tweenAlpha != null)
                    {
                        tweenAlpha.enabled = true;
                    }

                    m_bActive = false;
                }
            }
        }
    }

    void OnEnable()
    {
        m_bActive = true;
        activeTime = Time.realtimeSinceStartup;
        if (tweenAlpha == null)
        {
            // labelTimer is read without a null check here, so it must be assigned.
            tweenAlpha = labelTimer.GetComponent<TweenAlpha>();
        }

        if (tweenAlpha != null)
        {
            tweenAlpha.enabled = false;
        }
        
    }

    void OnDisable()
    {
        m_bActive = false;
    }
}
