// Stands in for the iTween Visual Editor's `iTweenEvent` component (a named tween set up on an object and played by name).
using UnityEngine;

/// <summary>
/// One named tween on its object. vector is the goal for the *To kinds (position, angles in
/// degrees, scale) and the change for the *By kinds (a move offset, or whole turns for RotateBy);
/// islocal picks local space. Play runs it after delay seconds, over time seconds.
/// </summary>
public partial class iTweenEvent : MonoBehaviour
{
    public enum TweenType
    {
        MoveTo, MoveBy, RotateTo, RotateBy, RotateAdd, ScaleTo
    }

    public string tweenName = string.Empty;
    public TweenType type;
    public Vector3 vector;
    public bool islocal;
    public float time = 1f;
    public float delay;

    /// <summary>
    /// The event of that name on the object; an object without one is a setup error.
    /// </summary>
    public static iTweenEvent GetEvent(GameObject obj, string tweenName)
    {
        foreach (iTweenEvent e in obj.GetComponents<iTweenEvent>())
        {
            if (e.tweenName == tweenName)
            {
                return e;
            }
        }
        throw new System.ArgumentException("No iTweenEvent named \"" + tweenName + "\" on " + obj.name);
    }

    public void Play()
    {
        if (delay > 0f)
        {
            StartCoroutine(RunLater());
        }
        else
        {
            Run();
        }
    }

    private System.Collections.IEnumerator RunLater()
    {
        yield return new WaitForSeconds(delay);
        Run();
    }

    private void Run()
    {
        Transform t = transform;
        switch (type)
        {
            case TweenType.MoveTo:
                iTween.MoveTo(gameObject, iTween.Hash("position", vector, "islocal", islocal, "time", time));
                break;
            case TweenType.MoveBy:
                Vector3 start = islocal ? t.localPosition : t.position;
                iTween.MoveTo(gameObject, iTween.Hash("position", start + vector, "islocal", islocal, "time", time));
                break;
            case TweenType.RotateTo:
                Vector3 angles = islocal ? t.localEulerAngles : t.eulerAngles;
                iTween.RotateAdd(gameObject, iTween.Hash("amount", vector - angles, "islocal", islocal, "time", time));
                break;
            case TweenType.RotateBy:
                iTween.RotateAdd(gameObject, iTween.Hash("amount", vector * 360f, "islocal", islocal, "time", time));
                break;
            case TweenType.RotateAdd:
                iTween.RotateAdd(gameObject, iTween.Hash("amount", vector, "islocal", islocal, "time", time));
                break;
            case TweenType.ScaleTo:
                iTween.ScaleTo(gameObject, iTween.Hash("scale", vector, "time", time));
                break;
        }
    }
}
