/*
 * A selectable item that shows its child object named "ActiveBorder" only while Active is true.
 * Awake locates that child and starts the item inactive. UIContainer uses order as the key it
 * compares with its activeIndex. DrawActiveBorder sizes the border once from the item's combined
 * bounds plus a margin.
 */
using UnityEngine;

namespace GarviTor.UI.Common
{
    public class UIItem : MonoBehaviour {
        public int order;
        /// <summary>
        /// Added to both width and height of the combined bounds. Bounds of 2 by 1 with a margin of
        /// 0.1 give a border scale of 2.1 by 1.1.
        /// </summary>
        public float activeBorderSize = 0.1f;

        public bool debugActive = false;

        private GameObject activeBorder;
        private bool itemActive = false;

        private bool getBoundBox = false;
        private Bounds itemBounds;

        public bool Active
        {
            get { return itemActive; }
            // Without an ActiveBorder child, only the flag changes.
            set { 
                itemActive = value;
                if (activeBorder != null)
                {
                    activeBorder.SetActive(itemActive);
                }
            }
        }

        public void Awake () 
        {
            InitControls();
            // Hides the border at start, so no item looks selected until a container selects it.
            Active = false;
            if (activeBorder != null)
            {
            }
        }
        
        public void Update () 
        {
        }

        void DrawActiveState()
        {
            DrawActiveBorder();
        }


        public void OnDrawGizmos()
        {
        }

        private Bounds GetItemBound()
        {
            // Expects a Renderer on this object and on each direct child other than ActiveBorder.
            // The loop visits direct children only, and the bounds are in world space.
            Bounds newBounds = this.GetComponent<Renderer>().bounds;
            foreach (Transform child in this.transform)
            {
                if (child.name.CompareTo("ActiveBorder") == 0)
                    continue;

                newBounds.Encapsulate(child.gameObject.GetComponent<Renderer>().bounds);
            }

            return newBounds;
        }

        void InitControls()
        {
            MeshRenderer[] meshRenders = GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer render in meshRenders)
            {
                // If several children match, the last one found becomes the border.
                if (render != null && render.name.CompareTo("ActiveBorder") == 0)
                {
                    activeBorder = render.gameObject;
                }
            }
        }

        void DrawActiveBorder()
        {
            // Bounds are computed once and cached, so later size changes of the item do not resize
            // the border.
            if (!getBoundBox)
            {
                itemBounds = GetItemBound();
                getBoundBox = true;
            }
            if (activeBorder != null)
            {
                // A small z offset keeps the border just off the item's plane, and the z scale
                // stays thin.
                activeBorder.transform.localPosition = new Vector3(0.0f, 0.0f, 0.001f);
                activeBorder.transform.localScale = new Vector3(itemBounds.size.x + activeBorderSize, itemBounds.size.y + activeBorderSize, 0.01f);
            }
        }

    }
}
