/*
 * Asks listeners, through EvnProcessEnable and its Index, whether this button should be enabled.
 * Enable reads and writes the component's enabled flag, which the controller uses to filter
 * buttons.
 */
using UnityEngine;

namespace GarviTor.UI.Common
{
    public class UIScrollImageButton : MonoBehaviour
    {
        public delegate void Delegate_ProcessEnable(int idx);

        public event Delegate_ProcessEnable EvnProcessEnable;

        public int Index = 0;

        public bool Enable
        {
            get { return enabled; }
            // Writes MonoBehaviour.enabled, so disabling the button also stops its Update.
            set { enabled = value; }
        }

        void Start()
        {
        }

        void Update()
        {


        }

        public bool ProcessEnable()
        {
            if (EvnProcessEnable != null)
                EvnProcessEnable(Index);

            // Returns true whether or not a listener handled the call.
            return true;
        }
    }
}
