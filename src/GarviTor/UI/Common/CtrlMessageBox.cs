/*
 * Shows a modal message box with either an OK button alone or OK and Cancel buttons, and routes
 * the click back to caller callbacks. Awake registers the instance in the UI manager's table and
 * hides it. PopupMessage sets the text, buttons and callbacks, then shows the box. Envent, driven
 * by UI events, hides the box and calls the matching callback.
 */
using UnityEngine;

namespace GarviTor.UI.Common {
	public class CtrlMessageBox :  UIBase
    {
        public delegate void OnMessageBoxOK();
        public delegate void OnMessageBoxCancel();
        public event OnMessageBoxOK EvnOnMessageBoxOK;
        public event OnMessageBoxCancel EvnOnMessageBoxCancel;

        public GameObject GOMessageBox;

        private UILabel labelCtrl;

        public GameObject button1;
        public GameObject button2;
        public GameObject button3;

        public void Awake()
        {
            this.UIType = UIType.UIT_MessageBoxCtrl;
            // Registration is by type, so a later instance of the same type replaces this one in
            // UITables.
            Game.Instance().UIManager.UITables[this.UIType] = this;

            labelCtrl = this.GetComponentInChildren<UILabel>();

            SetEnable(false);
        }

        public override void Envent(UIEventIndex idx)
        {
            switch (idx)
            {
                // Ok
                case UIEventIndex.UIEI_ButtonClicked_1:
                case UIEventIndex.UIEI_ButtonClicked_3:
                    {
                        // The box is cleared and hidden before the callback runs, so a callback
                        // may open another popup without it being hidden again here.
                        if (labelCtrl != null)
                        {
                            labelCtrl.text = string.Empty;
                        }
                        SetEnable(false); 

                        if (EvnOnMessageBoxOK != null)
                        {
                            EvnOnMessageBoxOK();
                        }
                    }
                    break;

                // Cancel
                case UIEventIndex.UIEI_ButtonClicked_2:
                    { 
                        if (labelCtrl != null)
                        {
                            labelCtrl.text = string.Empty;
                        }
                        SetEnable(false);

                        if (EvnOnMessageBoxCancel != null)
                        {
                            EvnOnMessageBoxCancel();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        public void PopupMessage(string strContent, string strType = "ok", OnMessageBoxOK EvnOk = null,  OnMessageBoxCancel EvnCancel = null)
        {
            // Only the exact string "okcancel" shows buttons 1 and 2, with button 2 preselected.
            // Any other value, including the "ok" default, shows button 3 alone.
            if(strType == "okcancel")
            {
                UICamera.selectedObject = button2;
                button1.SetActive(true);
                button2.SetActive(true);
                button3.SetActive(false);
            }
            else
            {
                UICamera.selectedObject = button3;
                button1.SetActive(false);
                button2.SetActive(false);
                button3.SetActive(true);
            }
            SetEnable(true);
            // Plain assignment replaces any earlier handlers, so only the latest popup's callbacks
            // fire. Passing null means that click just closes the box.
            this.EvnOnMessageBoxOK = EvnOk;
            this.EvnOnMessageBoxCancel = EvnCancel;

            if (labelCtrl != null)
            {
                labelCtrl.text = strContent;
            }
        }

        public void SetEnable(bool bEnable)
        {
            if (this.GOMessageBox != null)
            {
                this.GOMessageBox.SetActive(bEnable);
            }
        }
    } 
}
