// Stands in for the iTween Visual Editor's `iTweenEvent` component (a named tween set up on an object and played by name).
using UnityEngine;

/// <summary>
/// One named tween on its object. vector is the goal for the *To kinds (position, angles in
/// degrees, scale) and the change for the *By kinds (a move offset, or whole turns for RotateBy);
/// islocal picks local space. Play runs it after delay seconds, over time seconds; at its end the
/// message oncomplete (when set) goes to oncompletetarget, or to the object itself.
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
    public string oncomplete;
    public GameObject oncompletetarget;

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
                iTween.MoveTo(gameObject, Args("position", vector));
                break;
            case TweenType.MoveBy:
                Vector3 start = islocal ? t.localPosition : t.position;
                iTween.MoveTo(gameObject, Args("position", start + vector));
                break;
            case TweenType.RotateTo:
                Vector3 angles = islocal ? t.localEulerAngles : t.eulerAngles;
                iTween.RotateAdd(gameObject, Args("amount", vector - angles));
                break;
            case TweenType.RotateBy:
                iTween.RotateAdd(gameObject, Args("amount", vector * 360f));
                break;
            case TweenType.RotateAdd:
                iTween.RotateAdd(gameObject, Args("amount", vector));
                break;
            case TweenType.ScaleTo:
                iTween.ScaleTo(gameObject, Args("scale", vector));
                break;
        }
    }

    private System.Collections.Hashtable Args(string name, Vector3 value)
    {
        return iTween.Hash(name, value, "islocal", islocal, "time", time, "oncomplete", oncomplete,
            "oncompletetarget", oncompletetarget != null ? oncompletetarget : gameObject);
    }
}
