/*
 * One row of a chat-target list, showing a player's name, sex icon and head image. The head image
 * comes from a built-in picture, from a cached local file, or from an asynchronous download whose
 * completion event is handled by DealDownHeadTexture.
 */
using UnityEngine;
using GarviTor.Common;
using System.IO;
using GarviTor.Unit;

namespace GarviTor.UI
{
    //举报列表和临时悄悄话列表单元
    public class UIChatTargetUnit : UIListUnit
    {
        //角色头像
        public UITexture m_spriteIcon;
        //性别
        public UISprite m_spriteSex;
        //角色姓名
        public UILabel m_labelFriendName;

        public override void Clear()
        {
            base.Clear();
 
            m_strKeyword = string.Empty;
        }
        
        public override void Activity(GarviTor.Common.Infobase o = null)
        {
            base.Activity(o);

            ChatPlayerInfo target = o as ChatPlayerInfo;

            m_strKeyword = target.strCharacterName;

            // name
            m_labelFriendName.text = target.strCharacterName;

            // sex
            if (target.uSexTypeID == (uint)ePlayerSex_Enum.Sex_Woman)
            {
                m_spriteSex.spriteName = "UI_Common_TuBiao_Nv";
            }
            else
            {
                m_spriteSex.spriteName = "UI_Common_TuBiao_Nan";
            }

			// strImageUrl holds the local file name derived from the remote address. It is both
			// the file checked below and the key used to match download completions to this row.
			strImageUrl = Game.Instance().UnitManager.Image.GetImageNameByUrl(target.strImageUrl);

			if (target.strImageUrl == string.Empty)
			{
				m_spriteIcon.mainTexture = Game.Instance().GetCharacterHeadPic(target.strHeadIconName);
			}
			else if(File.Exists(strImageUrl))
			{
				byte[] datapng = File.ReadAllBytes(strImageUrl);
				
				if (datapng != null)
				{
					// LoadImage replaces the 255x255 starting size with the decoded image's size.
					Texture2D texturepng = new Texture2D(255, 255);
					texturepng.LoadImage(datapng);
					m_spriteIcon.mainTexture = texturepng;
				}	             
			}
			else
			{
				Game.Instance().UnitManager.Image.DoDownload("friend", string.Empty, string.Empty, string.Empty, target.strImageUrl);
				// Removing before adding keeps the handler subscribed at most once, however often
				// the row is reused.
				Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
				Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
			}
        }

		public void DealDownHeadTexture(Texture2D texHead, string strImage, string strType)
		{
			// Downloads started by other rows, or for data this row held earlier, carry a
			// different name and are ignored. The handler unsubscribes only on its own match.
			if (strImage != strImageUrl)
			{
				return;
			}
			//判断拿到的头像url地址与当前的url是否相同
			Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
			m_spriteIcon.mainTexture = texHead;
		}

	    //声明字符串，用来保存图片的url地址
	    private string strImageUrl = string.Empty;
    }
}
