/*
 * On click, opens the reset-camera UI with no extra arguments and hides m_gCtrlUI.
 */
using UnityEngine;
using GarviTor.UI;

namespace GarviTor.UI
{
    /// <summary>
    /// 打开私人影院角度恢复UI
    /// </summary>
    public class UIEvent_ResetScreen : MonoBehaviour {

        public GameObject m_gCtrlUI;

        void OnClick()
        {
            Game.Instance().UIController.OpenUI(UIType.UIT_ResetCamera,null,null);
            m_gCtrlUI.SetActive(false);
        }
    }
}
