/*
 * Medal display that reacts when the ray-based selection of RayRecrive looks at it. On enable it
 * shows the dialog and tweens the medal toward the viewer while enlarging it. It also spins
 * objSelMedal once and attaches a star effect. When the spin ends, OpenEffect adds a second
 * effect, but only if the medal is still active. On disable the medal tweens back to its saved
 * rest position and both effects are destroyed. Pressing OK finds the medal with m_dwAchieveID in
 * AchievementManager and opens the achievement info UI with its data.
 */
using UnityEngine;

namespace GarviTor.UI
{
public class MedalAchieve : RayRecrive
{
	public GameObject uiDialog;
	public UILabel labMedalName;
	public GameObject objMedal;
	public GameObject objSelMedal;
	public uint m_dwAchieveID;
	public GameObject effectPrefab;
	public GameObject effectStarPrefab;

    /// <summary>
    /// Rest local position of objMedal, which the disable tween returns to. Call ReSetPos after the
    /// medal is moved by layout, or it will go back to the old spot.
    /// </summary>
    private Vector3 vPosition;
    private Color cMedalColor = new Color(0, 0, 0);
    private GameObject effectStarInit;
    private GameObject effectInit;

	// Use this for initialization
	void Start () 
	{
		// Any ID set before Start is reset to 0, so the ID has to be assigned after Start has run.
		m_dwAchieveID = 0;
        if (objMedal != null)
        {
            vPosition = objMedal.transform.localPosition;
        }
	}

    public void ReSetPos()
    {
        if (objMedal != null)
        {
            vPosition = objMedal.transform.localPosition;
        }
    }

    void OnDestroy()
    {

    }
    
    //这个是被动地看到这个按钮时激活的
    protected override void EnableEvent(Transform sender)
    {
        // isActivity comes from the base class. Returning early keeps a repeated enable from
        // restarting the tweens.
        if (isActivity)
        {
            return;
        }
        
		if (objMedal == null )
			return;

        base.EnableEvent(sender);
		uiDialog.SetActive(true);

        // Moves 0.35 units toward negative local z over 1 second; from a rest position of (0, 0,
        // 1) the target is (0, 0, 0.65).
        iTween.MoveTo(objMedal, iTween.Hash("position", new Vector3(vPosition.x, vPosition.y, vPosition.z - 0.35f), "islocal", true, "time", 1f));
        iTween.ScaleTo(objMedal, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f)));

	    // After the 1 second spin, iTween calls OpenEffect by name on this object.
	    iTween.RotateAdd(objSelMedal, iTween.Hash("y", 360, "time", 1f, "oncomplete", "OpenEffect", "oncompletetarget",base.gameObject));

        // Only one star effect exists at a time. After DisableEvent destroys it, Unity treats the
        // reference as null, so the next enable creates a fresh one.
        if (effectStarPrefab != null && effectStarInit == null)
        {
            effectStarInit = Instantiate(effectStarPrefab) as GameObject;
        }

        if (effectStarInit != null && objMedal != null)
        {
            effectStarInit.transform.SetParent(objMedal.transform);
            effectStarInit.transform.localPosition = new Vector3(0, 0.063f, 0);
            effectStarInit.transform.localEulerAngles = new Vector3(-90, 0, 0);
        }

         RayCast.ShowCursor();
        Debug.Log(cMedalColor);
    }

    void OpenEffect()
    {
        // If the view left during the spin, DisableEvent has already cleared isActivity and no
        // glow effect is spawned.
        if (effectPrefab != null && effectInit == null && isActivity)
        {
            effectInit = Instantiate(effectPrefab) as GameObject;
        }

        if (effectInit != null && objMedal != null)
        {
            Color c = new Color(1f, 1f, 167f/255);
            c.a = 0.8f;
            
            effectInit.transform.SetParent(objMedal.transform);
            effectInit.transform.localPosition = new Vector3(0, 0.188f, 0);
            effectInit.transform.localEulerAngles = new Vector3(0, 90, 0);

        }
    }

    void ScaleEffect()
    {

    }

    protected override void DisableEvent()
    {
        if (!isActivity)
        {
            return;
        }
        
        if (objMedal == null)
			return;
       
        //被动离开的时候关闭激活项
        base.DisableEvent();
		uiDialog.SetActive(false);

        iTween.MoveTo(objMedal, iTween.Hash("position", vPosition, "islocal", true, "time", 1f));
        iTween.ScaleTo(objMedal, iTween.Hash("scale", new Vector3(1f, 1f, 1f)));

        // Destroying the effects here lets the next enable rebuild them, because of the null
        // checks in EnableEvent and OpenEffect.
        if (effectInit != null)
        {
            GameObject.Destroy(effectInit);
        }

        if (effectStarInit != null)
        {
            GameObject.Destroy(effectStarInit);
        }
        RayCast.HideCursor();
       
    }
    
    //这个是主动地点击Ok时的归掉函数
    public override void OnKeyOkKeyRelease()
    {
        base.OnKeyOkKeyRelease();

        UI_AchieveInfo_Parameter param = new UI_AchieveInfo_Parameter();
        int nMedalCount = Game.Instance().AchievementManager.m_vMedallist.Count;
        // Takes the first medal whose ID matches. When none matches, no UI opens.
        for (int i = 0; i < nMedalCount; ++i)
        {
            if (Game.Instance().AchievementManager.m_vMedallist[i].m_dwAchieveID == m_dwAchieveID)
            {
                param.m_nGetParameter = Game.Instance().AchievementManager.m_vMedallist[i].m_dwGetParameter;
                param.m_nGetTime = Game.Instance().AchievementManager.m_vMedallist[i].m_tGetTime;
                param.m_nParameter = Game.Instance().AchievementManager.m_vMedallist[i].m_dwAchieveParameter;
                // The point value is narrowed to int for the UI parameter.
                param.m_nPoint = (int)Game.Instance().AchievementManager.m_vMedallist[i].m_dwPoint;
                param.m_strDes = Game.Instance().AchievementManager.m_vMedallist[i].m_strDec;
                param.m_strGiftName = Game.Instance().AchievementManager.m_vMedallist[i].m_strGiftName;
                param.m_strName = Game.Instance().AchievementManager.m_vMedallist[i].m_strName;
                param.m_yShowType = Game.Instance().AchievementManager.m_vMedallist[i].m_eAchieveType;
                param.m_strSprite = Game.Instance().AchievementManager.m_vMedallist[i].m_strIcon;
                param.m_bClose = true;

                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_AchieveInfo, param, null);
                break;
            }
        }
    }
	
}
}
