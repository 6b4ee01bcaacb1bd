/*
 * One friend row showing the friend's name, sex icon, unread marker and head image, plus an alpha
 * overlay. UIFriendList sets that overlay to 0.7 for offline rows, and Clear resets it to 0. The
 * head image comes from a built-in picture when the friend has no image address, or from a local
 * file when one already exists. Otherwise it comes from a download whose completion event
 * DealDownHeadTexture matches against this row's file name.
 */
using UnityEngine;
using GarviTor.Common;
using System.IO;
using GarviTor.Unit;

namespace GarviTor.UI
{
    public class UIfriendUnit : UIListUnit
    {
        public UITexture m_textureIcon;        //角色头像
        public UILabel m_labelName;            //角色姓名
        public UISprite m_spriteSex;           //性别
        public UISprite m_spriteRed;           //红色感叹号
        public UISprite m_spriteAlpha;

        public override void Clear()
        {
            base.Clear();
            m_strKeyword = string.Empty;
			m_spriteAlpha.alpha = 0.0f;
            m_spriteRed.gameObject.SetActive(false);
        }

        //声明字符串，用来保存图片的url地址
        private string strImageUrl = string.Empty;
        public void DealDownHeadTexture(Texture2D texHead, string strImage, string strType)
        {
            // Completions for other rows or for earlier data carry a different name and are
            // skipped. The subscription stays until a matching completion arrives.
            if (strImage != strImageUrl)
            {
                return;
            }
            //判断拿到的头像url地址与当前的url是否相同
            Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
            m_textureIcon.mainTexture = texHead;
        }

        public override void Activity(GarviTor.Common.Infobase o = null)
        {
            base.Activity(o);

			FriendInfo friend = o as FriendInfo;
            m_strKeyword = friend.strCharacterName;
            // name
            m_labelName.text = friend.strCharacterName;
			// 红点
			if( friend.bNoRead )
				m_spriteRed.gameObject.SetActive(true);
			else
				m_spriteRed.gameObject.SetActive(false);
            // sex
            if (friend.bFlag == (byte)ePlayerSex_Enum.Sex_Woman)
            {
                m_spriteSex.spriteName = "UI_Common_TuBiao_Nv";
            }
            else
            {
                m_spriteSex.spriteName = "UI_Common_TuBiao_Nan";
            }

            // Computed before the branches so that a download started below can be matched to this
            // row by file name.
            strImageUrl = Game.Instance().UnitManager.Image.GetImageNameByUrl(friend.strImage);

            if (friend.strImage == string.Empty)
            {
                m_textureIcon.mainTexture = Game.Instance().GetCharacterHeadPic(friend.strIcon);
            }
            else if(File.Exists(strImageUrl))
            {
                byte[] datapng = File.ReadAllBytes(strImageUrl);

                if (datapng != null)
                {
                    // LoadImage replaces the 255x255 starting size with the decoded image's size.
                    Texture2D texturepng = new Texture2D(255, 255);
                    texturepng.LoadImage(datapng);
                    m_textureIcon.mainTexture = texturepng;
                }	             
            }
            else
            {
                Game.Instance().UnitManager.Image.DoDownload("friend", string.Empty, string.Empty, string.Empty, friend.strImage);
                // Unsubscribing first keeps a single subscription however many times the row is
                // filled.
                Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
                Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
            }            
        }
    }


}
