/*
 * Panel that only shows its root on open. CloseUI hides the root and destroys the GameObject, so
 * every later opening needs a new instance.
 */
using UnityEngine;
using GarviTor.UI;

namespace GarviTor.UI
{
    public class UI_TOFB_GetBuffer : UIBase
    {
        public GameObject UIRoot;
        public override void OpenUI(UIParameterBase parameter)
        {
            UIRoot.SetActive(true);
        }

        public void CloseUI()
        {
            UIRoot.SetActive(false);
            GameObject.Destroy(this.gameObject);
        }
    }
}
