/*
 * Drives one goods tile in the shop. Each setter writes its value into a widget and skips the
 * write when that widget is not assigned. IsHotGoods decides how SetPriceType lays out the
 * currency icons, so it should be set before that call. Hot goods show one icon; other goods show
 * icons for the current and the old price together.
 */
using System;
using UnityEngine;
using GarviTor;
using GarviTor.Manager;

public class UI_GoodsItemInfo : MonoBehaviour
{
    public UILabel labelGoodsName;
    public UILabel labelOldPrice;
    public UILabel labelSaledPrice;

    public UISprite spriteGoodsIcon;
    public UISprite spriteCoinIcon;
    public UISprite spriteCrystalIcon;
    public UISprite spriteOldCoinIcon;
    public UISprite spriteOldCrystalIcon;

    public UITexture textureGoodsImage;

    public UIButton buttonSelect;

    /// <summary>
    /// Defaults to hot goods, so a tile never told otherwise uses the single-icon layout.
    /// </summary>
    private bool isHotGoods = true;

    /// <summary>
    /// 区分商品为热卖商品还是活动商品
    /// </summary>
    public bool IsHotGoods
    {
        set { isHotGoods = value; }
        get { return isHotGoods; }
    }

    public void SetGoodsImage(string strImage)
    {
        if (textureGoodsImage != null )
        {
            // The texture is first applied from what UpdateManager already has. A download is
            // started only when IsNeedDownload reports the converted name as needed, and
            // DownloadTexture receives the raw name with the same target texture.
            Game.Instance().UpdateManager.UpdateTexture(strImage, textureGoodsImage);
            if (Game.Instance().UpdateManager.IsNeedDownload(UpdateManager.ConvertTextureExt(strImage)))
            {
                GarviTor.Game.Instance().UpdateManager.DownloadTexture(strImage, textureGoodsImage);
            }
        }
    }

    public void SetGoodsName(string strGoodsName)
    {
        if (labelGoodsName != null)
        {
            labelGoodsName.text = strGoodsName;
        }
    }

    /// <summary>
    /// 商城界面 - 热卖商品
    /// </summary>
    /// <param name="nPrice">价格</param>
    public void SetPrice(int nPrice)
    {
        if (labelOldPrice != null)
        {
            // Only labelOldPrice is written; labelSaledPrice keeps whatever text it had.
            labelOldPrice.text = Convert.ToString(nPrice);
        }
    }

    /// <summary>
    /// 商城界面 - 商品折扣信息显示
    /// </summary>
    /// <param name="nOldPrice">原始价格</param>
    /// <param name="nCurrPrice">现价格</param>
    public void SetPrice(int nOldPrice, int nCurrPrice)
    {
        // Both labels must be assigned; otherwise neither is written.
        if (labelOldPrice != null && labelSaledPrice != null)
        {
            labelSaledPrice.text = Convert.ToString(nOldPrice);
            labelOldPrice.text = Convert.ToString(nCurrPrice);
        }
    }

    /// <summary>
    /// 商城界面 - 商品价格类型
    /// </summary>
    /// <param name="bIsCoin">价格类型，true - 蜂蜜，false - 钻石(充能)</param>
    public void SetPriceType(bool bIsCoin)
    {
        if (isHotGoods)
        {
            if (spriteCoinIcon != null && spriteCrystalIcon != null)
            {
                // Hiding both icons first means repeated calls never leave the other currency's
                // icon showing; true shows the coin icon and false the crystal icon.
                spriteCoinIcon.gameObject.SetActive(false);
                spriteCrystalIcon.gameObject.SetActive(false);

                if (bIsCoin)
                {
                    spriteCoinIcon.gameObject.SetActive(true);
                }
                else
                {
                    spriteCrystalIcon.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // This layout needs all four icons assigned; if any is missing, no icon changes.
            if (spriteCoinIcon != null && spriteCrystalIcon != null && spriteOldCoinIcon != null && spriteOldCrystalIcon != null)
            {
                spriteCoinIcon.gameObject.SetActive(false);
                spriteCrystalIcon.gameObject.SetActive(false);
                spriteOldCoinIcon.gameObject.SetActive(false);
                spriteOldCrystalIcon.gameObject.SetActive(false);

                if (bIsCoin)
                {
                    spriteOldCoinIcon.gameObject.SetActive(true);
                    spriteCoinIcon.gameObject.SetActive(true);
                }
                else
                {
                    spriteOldCrystalIcon.gameObject.SetActive(true);
                    spriteCrystalIcon.gameObject.SetActive(true);
                }
            }
        }
    }
}
