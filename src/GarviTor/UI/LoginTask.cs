/*
 * Monthly login-reward panel. It fills one grid slot per reward, marks the days already claimed,
 * and selects today's slot for controller input. OpenUI reads the current month's data from
 * UnitManager.LandRewardData. A click on button 1 asks LandRewardData for the gift, and the
 * server's answer comes back through MessageProcessor to HandleEvnOnReceiveGetReward. After a
 * successful claim the panel closes itself one second later through the UIController.
 */
using UnityEngine;
using System.Collections;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class LoginTask : UIBase
    {
        public GameObject grid;
        private GameObject[] loginTasks;

        void Awake()
        {
            Game.Instance().MessageProcessor.EvnOnRececiveLandRewardGetReward += new MessageProcessor.Delegate_ReceiveLandRewardGetReward(HandleEvnOnReceiveGetReward);
            // The array is sized once, from the grid's child count at Awake. OpenUI then fills it
            // and indexes it by day, so the grid must not gain children later.
            loginTasks = new GameObject[grid.transform.childCount];
        }

        void OnDestroy()
        {
            Game.Instance().MessageProcessor.EvnOnRececiveLandRewardGetReward -= new MessageProcessor.Delegate_ReceiveLandRewardGetReward(HandleEvnOnReceiveGetReward);
        }

        /// <summary>
        /// OpenUI requires arrayLandRewardItemData to hold at least as many entries as the grid has
        /// children.
        /// </summary>
        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            Game.Instance().UnitManager.LandRewardData.Once = true;
            LandRewardMonthInfo monthReward = Game.Instance().UnitManager.LandRewardData.CurrentData;
            for (int i = 0; i < grid.transform.childCount; ++i)
            {
                loginTasks[i] = grid.transform.GetChild(i).gameObject;
                // Each slot takes its icon from the reward with the same index. Child 1 of the
                // slot is the label, and child 0 is the sprite tinted for a claimed day.
                loginTasks[i].GetComponent<UISprite>().spriteName = monthReward.arrayLandRewardItemData[i].strIconName;
                // The label shows gold if there is any, else money, else the item name. If all
                // three are empty, the label keeps whatever text it already had.
                if (monthReward.arrayLandRewardItemData[i].nGold > 0)
                {
                    loginTasks[i].transform.GetChild(1).GetComponent<UILabel>().text = "" + monthReward.arrayLandRewardItemData[i].nGold;
                }
                else if (monthReward.arrayLandRewardItemData[i].nMoney > 0)
                {
                    loginTasks[i].transform.GetChild(1).GetComponent<UILabel>().text = "" + monthReward.arrayLandRewardItemData[i].nMoney;
                }
                else if (monthReward.arrayLandRewardItemData[i].strItemName != string.Empty)
                {
                    loginTasks[i].transform.GetChild(1).GetComponent<UILabel>().text = "" + monthReward.arrayLandRewardItemData[i].strItemName;
                }
            }

            // Days already logged are tinted white, capped at 24. For example, LandDays 5 tints
            // slots 0 to 4, and LandDays 30 tints slots 0 to 23.
            for (int i = 0; i < Mathf.Min((int)(Game.Instance().UnitManager.LandRewardData.LandDays), 24); ++i)
            {
                loginTasks[i].transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
            }

            // Because LandDays counts claimed days, its value is the index of today's slot. With
            // LandDays 5, slot 5 is selected, and it becomes the default selection for the
            // controller.
            if (!Game.Instance().UnitManager.LandRewardData.GetGiftToday && Game.Instance().UnitManager.LandRewardData.LandDays < 24)
            {
				UICamera.currentScheme = UICamera.ControlScheme.Controller;
                UICamera.selectedObject = loginTasks[Game.Instance().UnitManager.LandRewardData.LandDays];
                dafaultSelectObj = loginTasks[Game.Instance().UnitManager.LandRewardData.LandDays];
            }
        }

        /// <summary>
        /// On flag 1, today's slot is tinted using LandDays before it is incremented, so the slot
        /// just claimed is marked. LandDays then goes up by one for the next open. The close is
        /// delayed, so the increment has already happened when the panel closes.
        /// </summary>
        private void HandleEvnOnReceiveGetReward(int flag, int reward)
        {
            if (flag == 1)
            {
                loginTasks[Game.Instance().UnitManager.LandRewardData.LandDays].transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
                Game.Instance().UnitManager.LandRewardData.GetGiftToday = true;
                StartCoroutine(CloseUI());
                ++Game.Instance().UnitManager.LandRewardData.LandDays;
            }
            else
            {
                // When flag is not 1, the server has refused today's gift, so it is not asked again.
                Game.Instance().UnitManager.LandRewardData.GetGiftToday = true;
            }
        }

        IEnumerator CloseUI()
        {
            // The one-second wait leaves the tinted slot visible before the panel closes.
            yield return new WaitForSeconds(1.0f);
            Game.Instance().UIManager.Controller.CloseUI(UIType);
        }

        public override void Envent(UIEventIndex idx)
        {
            // usingThis is set by UIController while this panel is on its stack. Clicks that
            // arrive at other times are ignored.
            if (usingThis)
            {
                if (idx == UIEventIndex.UIEI_ButtonClicked_1)//领取奖励
                {
                    Game.Instance().UnitManager.LandRewardData.RequestLandRewardGift();
                }
            }
        }

        /// <summary>
        /// The Back key closes this panel through the controller, so the controller's stack and
        /// input state are restored as well.
        /// </summary>
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(UIType);
        }
    }
}
