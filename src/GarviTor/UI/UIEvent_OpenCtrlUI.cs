/*
 * On click, opens the private cinema control UI at the scene controller's m_transUIPos and hides
 * m_gCtrlUI. Start finds the controller through the scene-controller tag.
 */
using UnityEngine;
using GarviTor;
using GarviTor.UI;

namespace GarviTor.UI
{
    /// <summary>
    /// 打开私人影院操作UI
    /// </summary>

    public class UIEvent_OpenCtrlUI : MonoBehaviour
    {
        PrivateCinemaController controller;

        public GameObject m_gCtrlUI;

        // Use this for initialization
        void Start () {
            controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<PrivateCinemaController>();
        }

        void OnClick()
        {
            Game.Instance().UIController.OpenUI(UIType.UIT_PrivateCinemaCtrl, null, controller.m_transUIPos);
            m_gCtrlUI.SetActive(false);
        }
    }
}
