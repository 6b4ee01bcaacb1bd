// Stands in for iTween (the tweening library): MoveTo, ScaleTo, RotateAdd, RotateBy, Stop and Hash as the game calls them.
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call puts a tween component on the target that changes it evenly over "time" seconds
/// (1 when not given) on the engine's frames, then sends "oncomplete" to "oncompletetarget" (or
/// the target). A new tween of the same kind on an object replaces the one running there.
/// </summary>
public partial class iTween : MonoBehaviour
{
    private enum Kind { Move, Scale, Rotate }

    private const float DefaultTime = 1f;

    private Kind kind;
    private bool isLocal;
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;
    private string onComplete;
    private GameObject onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Moves to "position" (local when "islocal" is true).
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = GetBool(args, "islocal");
        Vector3 start = local ? target.transform.localPosition : target.transform.position;
        Vector3 end = args.ContainsKey("position") ? (Vector3)args["position"] : start;
        end = Axes(args, end);
        Launch(target, Kind.Move, local, start, end, args);
    }

    /// <summary>
    /// Scales to "scale" (local scale).
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.localScale;
        Vector3 end = args.ContainsKey("scale") ? (Vector3)args["scale"] : start;
        end = Axes(args, end);
        Launch(target, Kind.Scale, true, start, end, args);
    }

    /// <summary>
    /// Turns by "amount" or "x"/"y"/"z" degrees added to the current angles.
    /// </summary>
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Vector3 start = GetBool(args, "islocal") ? target.transform.localEulerAngles : target.transform.eulerAngles;
        Vector3 amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
        amount = Axes(args, amount);
        Launch(target, Kind.Rotate, GetBool(args, "islocal"), start, start + amount, args);
    }

    /// <summary>
    /// Turns by amount given in whole turns (0.5 = half a turn) over time seconds.
    /// </summary>
    public static void RotateBy(GameObject target, Vector3 amount, float time)
    {
        Vector3 start = target.transform.eulerAngles;
        Launch(target, Kind.Rotate, false, start, start + amount * 360f, Hash("time", time));
    }

    /// <summary>
    /// Stops every tween running on target where it stands.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            running.enabled = false;
            Destroy(running);
        }
    }

    private static void Launch(GameObject target, Kind kind, bool local, Vector3 start, Vector3 end, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.kind == kind)
            {
                running.enabled = false;
                Destroy(running);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.isLocal = local;
        tween.from = start;
        tween.to = end;
        tween.duration = args.ContainsKey("time") ? GetFloat(args["time"]) : DefaultTime;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : target;
        if (tween.duration <= 0f)
        {
            tween.Finish();
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            Finish();
            return;
        }
        Apply(Vector3.Lerp(from, to, elapsed / duration));
    }

    private void Finish()
    {
        Apply(to);
        enabled = false;
        Destroy(this);
        if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
        {
            onCompleteTarget.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Apply(Vector3 value)
    {
        switch (kind)
        {
            case Kind.Move:
                if (isLocal)
                {
                    transform.localPosition = value;
                }
                else
                {
                    transform.position = value;
                }
                break;
            case Kind.Scale:
                transform.localScale = value;
                break;
            case Kind.Rotate:
                if (isLocal)
                {
                    transform.localEulerAngles = value;
                }
                else
                {
                    transform.eulerAngles = value;
                }
                break;
        }
    }

    private static Vector3 Axes(Hashtable args, Vector3 v)
    {
        if (args.ContainsKey("x"))
        {
            v.x = GetFloat(args["x"]);
        }
        if (args.ContainsKey("y"))
        {
            v.y = GetFloat(args["y"]);
        }
        if (args.ContainsKey("z"))
        {
            v.z = GetFloat(args["z"]);
        }
        return v;
    }

    private static bool GetBool(Hashtable args, string key)
    {
        return args.ContainsKey(key) && (bool)args[key];
    }

    private static float GetFloat(object value)
    {
        return System.Convert.ToSingle(value);
    }
}
