/*
 * Each button on the character-creation screen carries an operation type, a dress part and its
 * icons. Selecting a button copies these into the static current* fields, shared by all instances,
 * and deselecting resets them to Unknown and null. When CreateRole raises a dress-part change,
 * only the button whose index matches loads its clothes texture and hides its sprite icon.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.Net;

public class UICreatCharacter : MonoBehaviour
{
	public static UISprite currentIcon;
	public static UITexture currentClothesIcon;
	
	public CreateRole.CreateRoleOprationType oprationType;
	public RoleDressPart index;
	public UISprite Icon;
	public UITexture textureClothesIcon;
	
	public static RoleDressPart currentDressPart = RoleDressPart.Unknown;
	public static CreateRole.CreateRoleOprationType currentOprationType = CreateRole.CreateRoleOprationType.CROT_ChangeHeadIcon;

    /// <summary>
    /// Subscribes to a static event, which OnDestroy removes.
    /// </summary>
    void Start()
    {
        CreateRole.EvnOnCreateRoleChangeDressPart += HandleOnCreateRoleChangeDressPart;
    }

    void OnDestroy()
    {
        CreateRole.EvnOnCreateRoleChangeDressPart -= HandleOnCreateRoleChangeDressPart;
    }

    void HandleOnCreateRoleChangeDressPart(RoleDressPart part, string strIconName)
    {
        if (index == part)
        {
            if (textureClothesIcon != null)
            {
                // Applies the texture by name first, then also downloads it when the update
                // manager reports that the converted file name needs downloading.
                Game.Instance().UpdateManager.UpdateTexture(strIconName, textureClothesIcon);
                if (Game.Instance().UpdateManager.IsNeedDownload(UpdateManager.ConvertTextureExt(strIconName)))
                {
                    Game.Instance().UpdateManager.DownloadTexture(strIconName, textureClothesIcon);
                }

            }

            if (Icon != null && Icon.gameObject != null)
            {
                Icon.gameObject.SetActive(false);
            }
        }
    }

	void OnSelect(bool selected)
	{
		if(selected)
		{
			currentOprationType = oprationType;
			currentDressPart = index;
			currentIcon = Icon;
			currentClothesIcon = textureClothesIcon;
		}
		else
		{
			// Deselecting any button clears the shared fields, even values another button wrote.
			currentOprationType = CreateRole.CreateRoleOprationType.CROT_Unknown;
			currentDressPart = RoleDressPart.Unknown;
			currentIcon = null;
			currentClothesIcon = null;
		}
	}
}
