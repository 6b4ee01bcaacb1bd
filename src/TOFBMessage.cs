using UnityEngine;

/// <summary>
/// Shows a short notice that names two players, in a red or a blue layout chosen by camp. It stays
/// for five seconds and then fades out. GetMessage resets the notice and turns the chief player's
/// name into "你" ("you"). It fills the layout's labels, picks the icon from ActivityMode, places
/// the notice at y=160 and starts Delay. MoveDown pushes a visible notice up to 210, then to 260,
/// and hides it on the third call, using pos as the step counter.
/// </summary>
public class TOFBMessage : MonoBehaviour
{
    public GameObject MessageRed;
    public UILabel MessageRed_RedName;
    public UILabel MessageRed_BlueName;

    public GameObject MessageBlue;
    public UILabel MessageBlue_RedName;
    public UILabel MessageBlue_BlueName;

    public UISprite SpriteRedIcon;
    public UISprite SpriteRedIcon2;

    /// <summary>
    /// Slot counter for MoveDown: 0 at 160, 1 at 210, 2 at 260.
    /// </summary>
    uint pos = 0;

    public void GetMessage(uint CampID, string strName1, string strName2)
    {
        // Stops the previous Delay so an old timer cannot hide this new notice early.
        StopAllCoroutines();

        gameObject.SetActive(true);
        // Snaps alpha back to 1 in case a fade-out was under way.
        TweenAlpha.Begin(gameObject, 0, 1);

        // Only one name is replaced, and strName1 is checked first.
        if (GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName == strName1)
        {
            strName1 = "你";
        }
        else if (GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName == strName2)
        {
            strName2 = "你";
        }

        // Camp 0 puts the names in order; camp 1 swaps them so strName2 goes to the red label. Any
        // other CampID leaves both layouts as they were.
        if (CampID == 0)
        {
            MessageRed.SetActive(true);
            MessageBlue.SetActive(false);
            MessageRed_RedName.text = strName1;
            MessageRed_BlueName.text = strName2;
            if (SpriteRedIcon != null)
            {
                // ActivityMode 1 uses the boss icon; any other mode uses the red icon.
                if (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode == 1)
                    SpriteRedIcon.spriteName = GarviTor.UI.UI_TOFBStatus.STATUS_BOARD_PLAYER_ICON_BOSS;
                else
                    SpriteRedIcon.spriteName = GarviTor.UI.UI_TOFBStatus.STATUS_BOARD_PLAYER_ICON_RED;
            }

        }
        else if (CampID == 1)
        {
            MessageRed.SetActive(false);
            MessageBlue.SetActive(true);
            MessageBlue_RedName.text = strName2;
            MessageBlue_BlueName.text = strName1;
            if (SpriteRedIcon2 != null)
            {
                if (GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode == 1)
                    SpriteRedIcon2.spriteName = GarviTor.UI.UI_TOFBStatus.STATUS_BOARD_PLAYER_ICON_BOSS;
                else
                    SpriteRedIcon2.spriteName = GarviTor.UI.UI_TOFBStatus.STATUS_BOARD_PLAYER_ICON_RED;
            }

        }

        pos = 0;
        transform.localPosition = new Vector3(0, 160f, 0);

        StartCoroutine(Delay());
    }

    /// <summary>
    /// Does nothing while the notice is inactive.
    /// </summary>
    public void MoveDown()
    {
        if (gameObject.activeInHierarchy)
        {
            if (pos == 0)
            {
                pos = 1;
                transform.localPosition = new Vector3(0, 210f, 0);

            }
            else if (pos == 1)
            {
                pos = 2;
                transform.localPosition = new Vector3(0, 260f, 0);
            }
            else if (pos == 2)
            {
                gameObject.SetActive(false);
            }
        }
    }

    System.Collections.IEnumerator Delay()
    {
        // After 5 seconds, starts a 0.5-second fade and waits 0.6 seconds so the fade finishes
        // before the object is deactivated.
        yield return new WaitForSeconds(5f);
        TweenAlpha.Begin(gameObject, 0.5f, 0);
        yield return new WaitForSeconds(0.6f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves alpha at 1 so the next GetMessage starts fully visible.
    /// </summary>
    public void Reset()
    {
        StopAllCoroutines();
        TweenAlpha.Begin(gameObject, 0, 1);
        gameObject.SetActive(false);
    }
}
