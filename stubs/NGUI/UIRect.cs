// Stands in for NGUI's UIRect: the base of widgets and panels, with its alpha and four anchor points.
using UnityEngine;

public abstract partial class UIRect : MonoBehaviour
{
    /// <summary>
    /// One side's anchor: a target, a relative point on it (0..1) and a pixel offset.
    /// </summary>
    [System.Serializable]
    public partial class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }
}
