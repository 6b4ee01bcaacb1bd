// Stands in for NGUI's UIKeyNavigation: the arrow keys sent to the selected object move the selection.
using System.Collections.Generic;
using UnityEngine;

public partial class UIKeyNavigation : MonoBehaviour
{
    public enum Constraint
    {
        None,
        Vertical,
        Horizontal,
        Explicit,
    }

    /// <summary>
    /// The enabled navigation objects, searched when no explicit link is set.
    /// </summary>
    public static List<UIKeyNavigation> list = new List<UIKeyNavigation>();

    public Constraint constraint = Constraint.None;
    public bool startsSelected = false;
    public GameObject onUp;
    public GameObject onDown;
    public GameObject onLeft;
    public GameObject onRight;

    [System.NonSerialized] bool mStarted = false;

    bool isColliderEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
    }

    void OnEnable()
    {
        list.Add(this);
        if (mStarted) Start();
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        mStarted = true;
        if (startsSelected && isColliderEnabled) UICamera.selectedObject = gameObject;
    }

    void OnKey(KeyCode key)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
        GameObject go = null;
        switch (key)
        {
            case KeyCode.UpArrow: go = Pick(onUp, Constraint.Horizontal, Vector3.up); break;
            case KeyCode.DownArrow: go = Pick(onDown, Constraint.Horizontal, Vector3.down); break;
            case KeyCode.LeftArrow: go = Pick(onLeft, Constraint.Vertical, Vector3.left); break;
            case KeyCode.RightArrow: go = Pick(onRight, Constraint.Vertical, Vector3.right); break;
        }
        if (go != null) UICamera.selectedObject = go;
    }

    /// <summary>
    /// The explicit link if it is active; otherwise, unless the constraint forbids this direction,
    /// the nearest navigation object lying within 45 degrees of it (sideways distance counts double);
    /// the direction is this object's own (turned with it), as in NGUI.
    /// </summary>
    GameObject Pick(GameObject link, Constraint blocking, Vector3 dir)
    {
        if (NGUITools.GetActive(link)) return link;
        if (constraint == blocking || constraint == Constraint.Explicit) return null;

        Vector3 myDir = transform.TransformDirection(dir);
        Vector3 myCenter = transform.position;
        float min = float.MaxValue;
        GameObject best = null;
        foreach (UIKeyNavigation nav in list)
        {
            if (nav == this || nav.constraint == Constraint.Explicit || !nav.isColliderEnabled) continue;
            if (!NGUITools.GetActive(nav.gameObject)) continue;
            Vector3 delta = nav.transform.position - myCenter;
            if (delta.sqrMagnitude == 0f || Vector3.Dot(myDir, delta.normalized) < 0.707f) continue;
            delta = Quaternion.Inverse(transform.rotation) * delta;
            if (dir.x == 0f) delta.x *= 2f;
            else delta.y *= 2f;
            float mag = delta.sqrMagnitude;
            if (mag > min) continue;
            best = nav.gameObject;
            min = mag;
        }
        return best;
    }
}
