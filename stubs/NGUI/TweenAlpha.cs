// Stands in for NGUI's TweenAlpha: tweens the alpha of the object's widget or panel.
using UnityEngine;

public partial class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    [System.NonSerialized] float mValue = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : mValue;
        }
        set
        {
            mValue = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    /// <summary>
    /// Fades the object's alpha from its current value to `alpha`; at once when duration is 0.
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
