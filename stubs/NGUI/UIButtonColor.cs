// Stands in for NGUI's UIButtonColor: a button's Normal/Hover/Pressed/Disabled state and its widget colour.
using UnityEngine;

public partial class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    [System.NonSerialized] protected State mState = State.Normal;
    [System.NonSerialized] protected Color mDefaultColor = Color.white;
    [System.NonSerialized] protected bool mInitDone = false;
    [System.NonSerialized] protected UIWidget mWidget;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    /// <summary>
    /// The colour of the Normal state; taken from the target widget when the button starts.
    /// </summary>
    public Color defaultColor
    {
        get
        {
            if (!mInitDone) OnInit();
            return mDefaultColor;
        }
        set
        {
            if (!mInitDone) OnInit();
            mDefaultColor = value;
            UpdateColor();
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected virtual void Awake()
    {
        if (!mInitDone) OnInit();
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    protected virtual void OnEnable()
    {
        if (mInitDone) OnHover(UICamera.IsHighlighted(gameObject));
    }

    protected virtual void OnDisable()
    {
        if (mInitDone && tweenTarget != null) SetState(State.Normal, true);
    }

    protected virtual void OnHover(bool isOver)
    {
        if (isEnabled)
        {
            if (!mInitDone) OnInit();
            if (tweenTarget != null) SetState(isOver ? State.Hover : State.Normal, false);
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            if (!mInitDone) OnInit();
            if (tweenTarget == null) return;
            if (isPressed) SetState(State.Pressed, false);
            else SetState(UICamera.IsHighlighted(gameObject) ? State.Hover : State.Normal, false);
        }
    }

    protected virtual void OnSelect(bool isSelected)
    {
        if (isEnabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller) && tweenTarget != null)
        {
            OnHover(isSelected);
        }
    }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState != state)
        {
            mState = state;
            UpdateColor();
        }
    }

    protected void UpdateColor()
    {
        if (mWidget == null) return;
        switch (mState)
        {
            case State.Hover: mWidget.color = hover; break;
            case State.Pressed: mWidget.color = pressed; break;
            case State.Disabled: mWidget.color = disabledColor; break;
            default: mWidget.color = mDefaultColor; break;
        }
    }
}
