/*
 * Chat panel for one friend. OpenUI sets the friend's name on the recorder, the message list and
 * each list unit's recorder, and then loads an avatar. The avatar is a head picture from the icon
 * key when there is no image URL, the locally cached image file when it exists, or else a download
 * whose result arrives through DealDownHeadTexture. A sex value of 1 selects the female icon, and
 * any other value selects the male icon. Button 1 plays the selected message's voice URL and marks
 * that unit as read. The back key closes the panel and refreshes any friend lists still open.
 */
using System.IO;
using UnityEngine;

namespace GarviTor.UI
{
    public class UI_FriendMessage : UIBase
    {
        private string strImageUrl = string.Empty;

        public UITexture m_textureIcon;

        public UILabel m_labelName;

        public UIFriendMessageList m_list;

        public UISprite m_spriteSex;

        public UIRecording m_recording;

        public override void OpenUI(UIParameterBase parameter)
        {
            UI_FriendMessageParameter paramter = parameter as UI_FriendMessageParameter;

            // The receiver name is set before base.OpenUI, so anything the base opening triggers
            // already sees this friend's name.
            m_recording.strReciver = paramter.m_strName;
            m_list.friendName = paramter.m_strName;

            m_labelName.text = paramter.m_strName;
            for (int i = 0; i < m_list.m_units.Length; i++)
            {
                (m_list.m_units[i] as UIFriendMessageUnit).m_recording.strReciver = paramter.m_strName;
            }
            base.OpenUI(parameter);

            // The URL is mapped to a local file name, which is used both to check the cache and to
            // match the download callback below.
            strImageUrl = GarviTor.Game.Instance().UnitManager.Image.GetImageNameByUrl(paramter.m_strImage);

            if (paramter.m_strImage == string.Empty)
            {
                m_textureIcon.mainTexture = GarviTor.Game.Instance().GetCharacterHeadPic(paramter.m_strIcon);
            }
            else if (File.Exists(strImageUrl))
            {
                byte[] imgBytes = File.ReadAllBytes(strImageUrl);
                if (null != imgBytes)
                {
                    // The 255x255 size is only a starting size; Texture2D.LoadImage resizes the
                    // texture to the decoded image.
                    Texture2D texTemp = new Texture2D(255, 255);
                    texTemp.LoadImage(imgBytes);
                    m_textureIcon.mainTexture = texTemp;
                }
            }
            else
            {
                Debug.Log("------------------Key DealDownHeadTexture: " + strImageUrl);
                GarviTor.Game.Instance().UnitManager.Image.DoDownload("friend", string.Empty, string.Empty, string.Empty, paramter.m_strImage);
                // Removing the handler before adding it keeps repeated opens from registering
                // DealDownHeadTexture more than once.
                GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
                GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
            }

            if (paramter.m_nSex == 1)
            {
                m_spriteSex.spriteName = "UI_Common_TuBiao_Nv";
            }
            else
            {
                m_spriteSex.spriteName = "UI_Common_TuBiao_Nan";
            }
        }

        public void DealDownHeadTexture(Texture2D texHead, string strImage, string strType)
        {
            Debug.Log("------------------Key DealDownHeadTexture: " + strImage);
            // The event reports every image download, so any image other than this friend's is
            // ignored, and the handler stays subscribed until the matching one arrives.
            if (strImage != strImageUrl)
                return;
            // The handler unsubscribes once the avatar arrives, so later downloads no longer reach
            // this panel.
            GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
            m_textureIcon.mainTexture = texHead;
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            GarviTor.Game.Instance().UIController.CloseUI(UIType);

            // After closing, whichever of the two friend panels is open reloads its list.
            if (Game.Instance().UIController.UIIsOpened(GarviTor.UI.UIType.UIT_FriendInfo))
            {
                (GarviTor.Game.Instance().UIController.GetUI(GarviTor.UI.UIType.UIT_FriendInfo) as UI_Friend).m_list.RefreshList();
            }

            if (Game.Instance().UIController.UIIsOpened(GarviTor.UI.UIType.UIT_MoreFriend))
            {
                (GarviTor.Game.Instance().UIController.GetUI(GarviTor.UI.UIType.UIT_MoreFriend) as UI_MoreFriend).m_list.RefreshList();
            }
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            GarviTor.Game.Instance().UIController.CloseUI(UIType);
        }

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            if (!usingThis) return;

            if (idx == UIEventIndex.UIEI_ButtonClicked_1)//播放音频消息
            {
                // For the message list, m_strKeyword holds the selected message's audio URL, and
                // an empty value means nothing is selected.
                if (!string.IsNullOrEmpty(m_list.m_strKeyword))
                {
                    Game.Instance().UnitManager.VoiceChatPlayer.SourceURL = m_list.m_strKeyword;
                    Game.Instance().UnitManager.VoiceChatPlayer.Play();
                    // Only the first selected unit is marked as read.
                    foreach (UIListUnit unit in m_list.m_units)
                    {
                        if (unit.selected)
                        {
                            (unit as UIFriendMessageUnit).ReadMessage();
                            break;
                        }
                    }
                }
            }
        }
    }
}
