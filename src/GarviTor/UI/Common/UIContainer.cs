/*
 * Keeps a keyboard-driven selection among the UIItem objects found under Items, keyed by each
 * item's order value. Awake finds the child renderer named "Background", collects the items and
 * subscribes to the input manager's key-pressed event. OnDestroy removes that subscription. Up and
 * down keys move activeIndex with wrap-around, mark the selection dirty and raise
 * EvnButtonClicked. Left and right keys only raise the event, with 0 as the parameter. While
 * controlActive is true, Update applies a pending change by setting Active only on the item whose
 * order equals activeIndex.
 */
using UnityEngine;
using System.Collections;
using GarviTor.Manager;

namespace GarviTor.UI.Common
{
    public class UIContainer : MonoBehaviour
    {
        /// <summary>
        /// For up and down keys the int is activeIndex before wrapping. With 3 items and index 0,
        /// pressing up sends -1, and the index then wraps to 2.
        /// </summary>
        public delegate void Delegate_UIContainer_ButtonClicked(InputManager.GameKey key, int nParameters);

        public Texture2D Background;
        public GameObject Items;

        /// <summary>
        /// Becomes the x scale of the background object in UpdateControls. The Vector3(x, y)
        /// constructor used there sets the z scale to 0.
        /// </summary>
        public float BackgroundWidth = 1.0f;
        public float BackgroundHeight = 1.0f;

        /// <summary>
        /// Gates only the push of the selection to the items in Update. Key presses still change
        /// activeIndex while this is false.
        /// </summary>
        public bool controlActive = false;

        /// <summary>
        /// Maps the boxed order int to its UIItem. For duplicate orders, only the first item found
        /// is kept.
        /// </summary>
        private Hashtable subItems = new Hashtable();
        private MeshRenderer meshRendererBackground;
        private int activeIndex = 0;

        /// <summary>
        /// Starts true, so the first Update that runs with controlActive set marks the initial
        /// item.
        /// </summary>
        private bool selectedIndexChanged = true;

        public event Delegate_UIContainer_ButtonClicked EvnButtonClicked;
        
        void Awake ()
        {
            InitControls ();
            UpdateControls ();
        }

        public void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
        }

        // Update is called once per frame
        public void Update ()
        {
            if (controlActive && selectedIndexChanged)
            {
                IDictionaryEnumerator enumeratorSubItems = subItems.GetEnumerator();
                while (enumeratorSubItems.MoveNext())
                {
                    // Items are matched by order value, so only orders 0 through Count-1 can ever
                    // become active, because that is the range activeIndex wraps within.
                    if ((int)enumeratorSubItems.Key != activeIndex)
                    {
                        (enumeratorSubItems.Value as UIItem).Active = false;
                    }
                    else
                    {
                        (enumeratorSubItems.Value as UIItem).Active = true;
                    }
                }

                // Cleared only after every item has been set, so nothing runs again until the next
                // up or down key.
                selectedIndexChanged = false;
            }
        }

        void OnDestroy()
        {
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
        }

        void InitControls ()
        {
            // If several children are named "Background", the last one found is the one kept.
            MeshRenderer[] meshRenders = GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer render in meshRenders)
            {
                if (render != null && render.name.CompareTo("Background") == 0)
                {
                    meshRendererBackground = render;
                }
            }


            if (Items != null)
            {
                // Searches the Items object and all of its children.
                UIItem[] arrayItems = Items.GetComponentsInChildren<UIItem>();
                foreach (UIItem item in arrayItems)
                    if (item != null)
                        if (!subItems.Contains(item.order))
                            subItems.Add(item.order, item);
            }

            // Subscribed in Awake and removed in OnDestroy, so keys are handled for the whole life
            // of the component.
            Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
        }

        void HandleEvnOnGameKeyPressed (InputManager.GameKey key)
        {
            switch (key)
            {
                case InputManager.GameKey.GK_ArrowUp:
                    --activeIndex;
                    if (EvnButtonClicked != null)
                    {
                        EvnButtonClicked(key, activeIndex);
                    }
                    selectedIndexChanged = true;
                    break;
                case InputManager.GameKey.GK_ArrowDown:
                    ++activeIndex;
                    if (EvnButtonClicked != null)
                    {
                        EvnButtonClicked(key, activeIndex);
                    }
                    selectedIndexChanged = true;
                    break;
                case InputManager.GameKey.GK_ArrowLeft:
                    if (EvnButtonClicked != null)
                    {
                        EvnButtonClicked(key, 0);
                    }
                    break;
                case InputManager.GameKey.GK_ArrowRight:
                    if (EvnButtonClicked != null)
                    {
                        EvnButtonClicked(key, 0);
                    }
                    break;
            }
            // The wrap runs after the event has fired. With 4 items, pressing down at index 3
            // gives 4 and then 0, and pressing up at 0 gives -1 and then 3.
            if (activeIndex < 0)
            {
                activeIndex = subItems.Count - 1;
            }
            if (activeIndex >= subItems.Count)
            {
                activeIndex = 0;
            }
        }

        void UpdateControls()
        {
            if (Background != null)
            {
                // The texture is set on the shared material, so every renderer using that material
                // shows this background.
                meshRendererBackground.sharedMaterial.mainTexture = Background;
                meshRendererBackground.gameObject.transform.localScale = new Vector3(BackgroundWidth, BackgroundHeight);
            }
        }
    }
}
