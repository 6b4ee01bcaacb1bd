/*
 * UIParameterBase is the empty base for data handed to OpenUI, and screens cast it to their own
 * type. UIBase is the base for screens. OpenUI shows uiRoot, and ResetUI hides it and can destroy
 * the whole object. The virtual key and event hooks return early when usingThis is false and
 * otherwise do nothing in the base.
 */
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
    public class UIParameterBase
    {
        public UIParameterBase()
        { 
        
        }
    }

    public class UIBase:MonoBehaviour
    {

        /// <summary>
        /// Gates the virtual event and key handlers. It is hidden in the inspector, so only code
        /// sets it.
        /// </summary>
        [HideInInspector]
        public bool usingThis					= false;

        public GameObject uiRoot				= null;
        public GameObject dafaultSelectObj		= null;

        public bool destroyOnCloseUi			= false;
        public bool selectLastObjOnOpenUi		= false;

        public UIOperationType operationType = UIOperationType.None;
        public UIType UIType					= UIType.UIT_Unknown;
        public UIPosType posType				= UIPosType.Unknown;

        [HideInInspector]
        public GameObject lastSelectedObj = null;

        public UIBase()
        { 
        }
        
        public virtual void Envent(UIEventIndex idx)
        {
            if (!usingThis)
            {
                return;
            }
        }
        
        public virtual void SelectEvent(UIEventIndex idx)
        {
            if (!usingThis)
            {
                return;
            }
        }

        public virtual void ResetUI()
        {
            // Requires uiRoot to be assigned.
            uiRoot.SetActive(false);
            if (destroyOnCloseUi)
            {
                // Unity defers the destruction until the end of the current frame.
                Object.Destroy(gameObject);
            }
        }

        public virtual void OpenUI(UIParameterBase parameter)
        {
            uiRoot.SetActive(true);
        }

        public virtual void OnKeyBackThis()
        {
            if (!usingThis)
            {
                return;
            }

        }

        public virtual void OnKeyMenuThis()
        {
            if (!usingThis)
            {
                return;
            }

        }
    }
    
}
