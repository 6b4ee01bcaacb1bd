/*
 * Interaction point that shows maidMask while enabled. On OK release while active, it opens the
 * TongTian UI at uiPos with nSortID and copies this object's finish marker and three label texts
 * into it.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Unit;
using GarviTor.Common;
using GarviTor.Net;
using GarviTor.UI;

public class TongTianController : RayRecrive 
{
    public GameObject maidMask;	
    public int nSortID;
    public Transform uiPos;
    public GameObject sTongTianFinish;

    public UILabel labTitle;
    public UILabel labContent1;
    public UILabel labContent2;

    protected override void EnableEvent(Transform sender)
    {
        // Same guard as in DisableEvent: a second enable while already active is ignored.
        if (isActivity)
        {
            return;
        }

        base.EnableEvent(sender);   //主要效果

        maidMask.SetActive(true);
    }

    protected override void DisableEvent()
    {
        if (isActivity == false)
        {
            return;
        }

        base.DisableEvent();        //主要效果

        maidMask.SetActive(false);
    }

    public override void OnKeyOkKeyRelease()
    {
        base.OnKeyOkKeyRelease();
        if (isActivity)
        {
            UI_TongTian_Info info = new UI_TongTian_Info();
            info.nSortID = nSortID;

            // Opening comes first, and the lines after it look the UI up again by type to copy in
            // the finish marker and the three label texts.
            Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_TongTian, info, uiPos);

            (Game.Instance().UIManager.Controller.GetUI(UIType.UIT_TongTian) as UI_TongTian).sTongFinish = sTongTianFinish;
            (Game.Instance().UIManager.Controller.GetUI(UIType.UIT_TongTian) as UI_TongTian).labTitle.text = labTitle.text;
            (Game.Instance().UIManager.Controller.GetUI(UIType.UIT_TongTian) as UI_TongTian).labContent1.text = labContent1.text;
            (Game.Instance().UIManager.Controller.GetUI(UIType.UIT_TongTian) as UI_TongTian).labContent2.text = labContent2.text;
        }
    }

}
