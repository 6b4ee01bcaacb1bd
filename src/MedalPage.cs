/*
 * Gaze-activated page button for the medal list. It shows the cursor while looked at and hides it
 * when the gaze leaves; pressing OK moves AchievementManager one page.
 */
using UnityEngine;

public class MedalPage : RayRecrive {
    public int m_bPrePage;
    // Use this for initialization
    void Start()
    {

    }

    //这个是被动地看到这个按钮时激活的
    protected override void EnableEvent(Transform sender)
    {
        if (isActivity)
        {
            return;
        }

        base.EnableEvent(sender);
        GarviTor.RayCast.ShowCursor();
    }

    protected override void DisableEvent()
    {
        if (!isActivity)
        {
            return;
        }
        //被动离开的时候关闭激活项
        base.DisableEvent();
        GarviTor.RayCast.HideCursor();
    }

    //这个是主动地点击Ok时的归掉函数
    public override void OnKeyOkKeyRelease()
    {
        base.OnKeyOkKeyRelease();
        // Any positive m_bPrePage means the previous page; zero or a negative value means the next
        // page.
        if (m_bPrePage>0)
        {
            GarviTor.Game.Instance().AchievementManager.OnPreMedalPage();
        }
        else
        {
            GarviTor.Game.Instance().AchievementManager.OnNextMedalPage();
        }
    }

}
