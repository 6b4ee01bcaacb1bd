/*
 * Interaction point on an NPC. Being enabled shows Dialog and being disabled hides it. Releasing
 * OK while active, with no UI open, sends the request that matches the UI field for one of three
 * activity types.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Unit;
using GarviTor.Common;
using GarviTor.Net;
using GarviTor.UI;

public class NPCController : RayRecrive 
{
    public GameObject Dialog;
    public Transform uiPos;
    public UIType UI;
    protected override void EnableEvent(Transform sender)
    {
        // Returns at once if already active, so a repeated enable call neither reruns the base
        // effect nor touches Dialog.
        if (isActivity)
        {
            return;
        }

        base.EnableEvent(sender);   //主要效果

        Dialog.SetActive(true);
    }

    protected override void DisableEvent()
    {
        if (isActivity == false)
        {
            return;
        }

        base.DisableEvent();        //主要效果

        Dialog.SetActive(false);
    }

    public override void OnKeyOkKeyRelease()
    {
        base.OnKeyOkKeyRelease();
        if (isActivity)
        {
            // Nothing is requested while any UI is open.
            if (Game.Instance().UIManager.Controller.CurrentUI != null)
            {
                return;
            }
            switch (UI)
            {
                case UIType.UIT_TOFBEnter:
                    Game.Instance().UnitManager.TearOfFamousBrandLogic.RequestActivityOpen();
                    break;
                case UIType.UIT_TOFBBossModeEnter:
                    Game.Instance().UnitManager.TearOfFamousBrandLogic.RequestActivityOpenBossMode();
                    break;
                case UIType.UIT_SydeNoEnter:
                    Game.Instance().UnitManager.SydeNo.RequestEnterGame();
                    break;
                // Any other UI value does nothing.
                default:
                    break;

            }
        }
    }
}
