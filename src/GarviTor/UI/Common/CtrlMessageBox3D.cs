/*
 * A message box that the UI controller opens through OpenUI with a UI_MessageBos_Parameter, or
 * that callers fill directly with PopupMessage. Both paths choose between an OK-only layout
 * (button 3) and an OK/Cancel layout (buttons 1 and 2), switch input to controller mode, store the
 * callbacks and show uiRoot. A click reaches Envent, which clears the text, hides the box and asks
 * the controller to close it. It then calls either the OK callback with the two stored integers or
 * the Cancel callback. Cancel and OnKeyBackThis give a back-key path.
 */
using UnityEngine;

namespace GarviTor.UI.Common {
	public class CtrlMessageBox3D :  UIBase
    {
        /// <summary>
        /// The two integers let a caller carry context through the box. OpenUI fills them from the
        /// parameter; PopupMessage leaves the previous values in place.
        /// </summary>
        public delegate void OnMessageBoxOK(int param1 = 0, int param2 = 0);
        public delegate void OnMessageBoxCancel();
        public event OnMessageBoxOK EvnOnMessageBoxOK;
        public event OnMessageBoxCancel EvnOnMessageBoxCancel;

        public GameObject button1;
        public GameObject button2;
        public GameObject button3;

        private UILabel labelCtrl;

        public int m_param1;
        public int m_param2;
         
        public void Awake()
        {
            this.UIType = UIType.UIT_MessageBoxCtrl3D;
            Game.Instance().UIManager.UITables[this.UIType] = this;

            labelCtrl = this.GetComponentInChildren<UILabel>();
        }

        public override void Envent(UIEventIndex idx)
        {
            switch (idx)
            {
                // Ok
                case UIEventIndex.UIEI_ButtonClicked_1:
                case UIEventIndex.UIEI_ButtonClicked_3:
                    {
                        if (labelCtrl != null)
                        {
                            labelCtrl.text = string.Empty;
                        }
                        SetEnable(false); 
                        // Callbacks run after SetEnable(false) has already asked the controller to
                        // close this UI.
                        if (EvnOnMessageBoxOK != null)
                        {
                            EvnOnMessageBoxOK(m_param1,m_param2);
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

        public void Cancel()
        {
            // When button 2 is active in the hierarchy, this counts as Cancel. Otherwise the event
            // for button 3 is raised, which is the OK path, so the OK callback fires with the
            // stored integers.
            if (this.button2.activeInHierarchy)
            {
                Envent(UIEventIndex.UIEI_ButtonClicked_2);
            }else
            {
                Envent(UIEventIndex.UIEI_ButtonClicked_3);
            }
        }

        public void PopupMessage(string strContent, string strType = "ok", OnMessageBoxOK EvnOk = null, OnMessageBoxCancel EvnCancel = null)
        {
            if (strType == "okcancel")
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;

                UICamera.selectedObject = this.button2;
                dafaultSelectObj = button2;
                button1.SetActive(true);
                button2.SetActive(true);
                button3.SetActive(false);
            }
            else
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;

                UICamera.selectedObject = this.button3;
                dafaultSelectObj = button3;
                button1.SetActive(false);
                button2.SetActive(false);
                button3.SetActive(true); 
            }
            SetEnable(true);
            this.EvnOnMessageBoxOK = EvnOk;
            this.EvnOnMessageBoxCancel = EvnCancel;

            if (labelCtrl != null)
            {
                labelCtrl.text = strContent;
            }
        }

        /// <summary>
        /// Panel depth grows with the number of showing UIs; for example, 2 showing gives 13 + 2 =
        /// 15.
        /// </summary>
        public override void OpenUI(UIParameterBase parameter)
        {
            //Depth
            this.uiRoot.GetComponent<UIPanel>().depth = 13 + Game.Instance().UIManager.Controller.ShowingUIs.Count;

            // parameter must be a UI_MessageBos_Parameter, because any other type yields null from
            // the as cast.
            UI_MessageBos_Parameter Parameter = parameter as UI_MessageBos_Parameter;
            if (Parameter.m_strType == "okcancel")
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;

                UICamera.selectedObject = this.button2;
                // UICamera.selectedObject still starts on Cancel, while dafaultSelectObj becomes
                // the confirm button 1 only when IsConfirmButtonGetFocus is true.
                dafaultSelectObj = Parameter.IsConfirmButtonGetFocus ? button1 : button2;
                button1.SetActive(true);
                button2.SetActive(true);
                button3.SetActive(false);
            }
            else
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;

                UICamera.selectedObject = this.button3;
                dafaultSelectObj = button3;
                button1.SetActive(false);
                button2.SetActive(false);
                button3.SetActive(true);
            }
            SetEnable(true);
            this.EvnOnMessageBoxOK = Parameter.m_EvnOk;
            this.EvnOnMessageBoxCancel = Parameter.m_EvnCancel;

            this.m_param1 = Parameter.m_param1;
            this.m_param2 = Parameter.m_param2;

            if (labelCtrl != null)
            {
                labelCtrl.text = Parameter.m_strContent;
            }
            UICamera.MouseDone = true;
        }

        public void SetEnable(bool bEnable)
        {
            if (uiRoot != null)
            {
                uiRoot.SetActive(bEnable);
            }

            // Hiding also asks the controller to close this UI type; ResetUI hides uiRoot without
            // that call.
            if(!bEnable)
            {
                Game.Instance().UIManager.Controller.CloseUI(this.UIType); 
            }
        }

        public override void ResetUI()
        {
            if (uiRoot != null)
                uiRoot.SetActive(false);
        }

        public override void OnKeyBackThis()
        {
            // The back key only acts when UIType equals UIT_MessageBoxCtrl3D_3; for any other
            // UIType it does nothing.
            if (this.UIType == UIType.UIT_MessageBoxCtrl3D_3)
            {
                Cancel();
            }             
        }
    }

    /// <summary>
    /// Carries everything OpenUI needs: the message text, the layout string, the callbacks, the two
    /// integers passed back on OK, and which button gets default focus.
    /// </summary>
    public class UI_MessageBos_Parameter : UIParameterBase
    {
        public string m_strContent;
        public string m_strType = "ok";
        public CtrlMessageBox3D.OnMessageBoxOK m_EvnOk;
        public CtrlMessageBox3D.OnMessageBoxCancel m_EvnCancel;
        public int m_param1;
        public int m_param2;
        public bool IsConfirmButtonGetFocus { get; set; }

        /// <summary>
        /// The defaults give an OK-only box with no callbacks and both integers 0. bConfirmGetFocus
        /// false leaves Cancel as the default focus in the OK/Cancel layout.
        /// </summary>
        public UI_MessageBos_Parameter(
            string strContent
            , string strType = "ok"
            , CtrlMessageBox3D.OnMessageBoxOK EvnOk = null
            , CtrlMessageBox3D.OnMessageBoxCancel EvnCancel = null
            , int param1 = 0
            , int param2 = 0
            , bool bConfirmGetFocus = false)
        {
            m_strContent = strContent;
            m_strType = strType;
            m_EvnOk = EvnOk;
            m_EvnCancel = EvnCancel;
            m_param1 = param1;
            m_param2 = param2;
            this.IsConfirmButtonGetFocus = bConfirmGetFocus;
        }
    }
}
