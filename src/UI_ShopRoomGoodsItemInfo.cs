/*
 * Drives one goods cell in the shop room: name, image, price with a coin or crystal icon, owned
 * and equipped badges, and an optional buy button and description. The image is loaded through
 * UpdateManager and downloaded when needed. The buy button hides itself when NGUI reports that the
 * cell lost selection.
 */
using UnityEngine;
using System;
using GarviTor.Manager;

public class UI_ShopRoomGoodsItemInfo : MonoBehaviour
{
    public UILabel labelGoodsName;
    public UILabel labelGoodsPrice;

    public UISprite spriteIconCoin;
    public UISprite spriteIconCrystal;
    public UISprite spriteIconOwn;
    public UISprite spriteIconEquip;
    public UISprite spriteGoodsImage;
    public UITexture textureGoodsImage;
    public GameObject GOBuyNode;
    public GameObject GODescriptionNode;
    public GameObject GOPriceNode;
    public UILabel labelDesc;

    public static readonly string CLOTHES_IMAGE_PATH = "Texture/ClothesIcon/";

    private bool buyButtonVisible = false;

    void Start()
    {

    }

    // Visual information setup
    public void SetGoodsName(string strName)
    {
        labelGoodsName.text = strName;
    }

    public void SetGoodsImage(string strImageName)
    {
        // Only the texture target is used; without it the call does nothing.
        if (textureGoodsImage != null)
        {
            GarviTor.Game.Instance().UpdateManager.UpdateTexture(strImageName, textureGoodsImage);
            // After UpdateTexture, a download is started if UpdateManager reports that the
            // converted file name still needs one.
            if (GarviTor.Game.Instance().UpdateManager.IsNeedDownload(GarviTor.Manager.UpdateManager.ConvertTextureExt(strImageName)))
            {
                GarviTor.Game.Instance().UpdateManager.DownloadTexture(strImageName, textureGoodsImage);
            }
        }
    }

    public void SetDescriptionNodeVisible(bool bVisible)
    {
        if (GODescriptionNode != null)
        {
            GODescriptionNode.SetActive(bVisible);
        }
    }

    public void SetPriceNodeVisible(bool bVisible)
    {
        if (GOPriceNode != null)
        {
            GOPriceNode.SetActive(bVisible);
        }
    }

    public void SetDescription(string strDesc)
    {
        if (labelDesc != null)
        {
            labelDesc.text = strDesc;
        }
    }

    /// <summary>
    /// Owned and equipped badges exclude each other: showing one hides the other, but hiding one
    /// never shows the other.
    /// </summary>
    public void OwnGoods(bool bOwn)
    {
        spriteIconOwn.gameObject.SetActive(bOwn);
        if (bOwn && spriteIconEquip != null && spriteIconEquip.gameObject != null)
        {
            spriteIconEquip.gameObject.SetActive(false);
        }
    }

    public void EquipGoods(bool bEquip)
    {
        if (spriteIconEquip != null && spriteIconEquip.gameObject != null)
        {
            spriteIconEquip.gameObject.SetActive(bEquip);
        }
        if (bEquip && spriteIconOwn != null && spriteIconOwn.gameObject != null)
        {
            spriteIconOwn.gameObject.SetActive(false);
        }
    }

    public void SetPriceType(bool bIsCoin)
    {
        // Both icons are cleared first, so exactly one stays enabled.
        spriteIconCoin.enabled = false;
        spriteIconCrystal.enabled = false;
        if (bIsCoin)
        {
            spriteIconCoin.enabled = true;
        }
        else
        {
            spriteIconCrystal.enabled = true;
        }
    }
    public void SetPrice(int nPrice)
    {
        labelGoodsPrice.text = Convert.ToString(nPrice);
    }

    public void ShowBuyButton(bool bVisible)
    {
        if (GOBuyNode != null)
        {
            GOBuyNode.SetActive(bVisible);
            // Recorded only when the node exists, so GetBuyButtonVisible stays false for a cell
            // without a buy node.
            buyButtonVisible = bVisible;
        }
    }

    public bool GetBuyButtonVisible()
    {
        return buyButtonVisible;
    }

    /// <summary>
    /// NGUI sends OnSelect to the object; losing selection hides the buy button, and gaining it
    /// changes nothing.
    /// </summary>
    private void OnSelect(bool bSelected)
    {
        if (bSelected == false)
        {
            ShowBuyButton(false);
        }
    }
}
