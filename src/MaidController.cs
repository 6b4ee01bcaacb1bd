/*
 * A ray-targeted maid that, while targeted, shows a speech bubble with a random line, chosen from
 * a pool that depends on whether the current territory belongs to the player.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Common;
using GarviTor.Scene;

public class MaidController : RayRecrive
{
    public GameObject maidMask;
    public Transform UIPos;

    protected override void EnableEvent(Transform sender)
    {
        if (this.isActivity)
        {
            return;
        }
        base.EnableEvent(sender);
        this.maidMask.SetActive(true);
        this.maidMask.GetComponentInChildren<UILabel>().text = Game.Instance().TableManager.m_MaidTalkTable.GetRandTalk(this.IsMyMaid());
    }

    protected override void DisableEvent()
    {
        if (!this.isActivity)
        {
            return;
        }
        base.DisableEvent();
        this.maidMask.SetActive(false);
    }

    /// <summary>
    /// True only when an EnterPos-tagged object exists, has a NormalScene, and its territory equals
    /// the chief player's character name.
    /// </summary>
    public bool IsMyMaid()
    {
        return ((GameObject.FindGameObjectWithTag("EnterPos") != null) && (GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>() != null)) && (GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>().territory == Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName);
    }

    public override void OnKeyOkKeyRelease()
    {
        base.OnKeyOkKeyRelease();
    }
}
