/*
 * Fills a profile panel from the other character's record held by the character manager: name,
 * title, level, age, home, the six most recent achievements and a row of level icons. OpenUI
 * drives everything: DealShowMyPage fills the text and achievements, and ClearAchieveShow hides
 * every slot before DealShowLevel turns the needed ones back on. SetIcon then either loads the
 * head picture from a local file or starts a download. In that case the DealDownHeadTexture
 * callback applies the texture only when its URL argument matches strImage. A button starts a
 * feeling-audio download and a two-second fill animation that Update advances each frame.
 */
using UnityEngine;
using System.IO;

namespace GarviTor.UI
{
    //玩家形象展示类
    public class UI_OtherPlayerInfo : UIBase
    {

        public UITexture    texture;                //头像图片
        public UILabel      labChenghao;            //称号
        public UILabel      m_labelCharacterName;   //name
        public UILabel      labLevelTip;            //等级显示
        public UILabel      labAge;                 //年龄
        public UILabel      labAddress;             //家乡
        /// <summary>
        /// Indexed 0..5 by ClearAchieveShow and DealShowMyPage, so it needs at least six elements;
        /// picAchieve below has the same requirement.
        /// </summary>
        public UILabel[]    labAchieveTip;          //最近获取成就显示信息
        public UISprite[]   picAchieve;             //成就图标
        /// <summary>
        /// Indexed 0..8 by ClearAchieveShow and DealShowLevel, so it needs at least nine elements.
        /// </summary>
        public UISprite[]   picLevel;               //等级图标
        public UISprite     picSpeek;               //话痨度图标
        public UISprite     picListen;              //声音

        //播放声音时间控制
        private bool        bListen;
        /// <summary>
        /// Realtime clock value at the previous Update frame; each frame's elapsed time is measured
        /// from it.
        /// </summary>
        private float       fSpeekTime;
        /// <summary>
        /// Seconds accumulated since the feeling button was pressed; the animation stops at 2.0.
        /// </summary>
        private float       fListenTime;

        public UIRecording  m_recording;

        /// <summary>
        /// Set by SetIcon to the value GetImageNameByUrl returns; DealDownHeadTexture compares its
        /// URL argument with this to ignore downloads meant for other panels.
        /// </summary>
        private  string     strImage;                   //玩家头像本地路径



        public UI_OtherPlayerInfo()
        {

        }

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            m_labelCharacterName.text = Game.Instance().CharacterManager.otherselfCharacterInfo.m_strName;
            labChenghao.text = Game.Instance().CharacterManager.otherselfCharacterInfo.m_strTitle;
            // Runs before SetIcon, so the text and icons are filled even if the head picture has
            // to wait for a download.
            DealShowMyPage();
            SetIcon( Game.Instance().CharacterManager.otherselfCharacterInfo.m_strIcon, Game.Instance().CharacterManager.otherselfCharacterInfo.m_strImageUrl);


            // Points the recording widget at the shown character's name.
            m_recording.strReciver = Game.Instance().CharacterManager.otherselfCharacterInfo.m_strName;
        }
        //处理下载头像回调
        public void DealDownHeadTexture( Texture2D texHead , string strImageUrl, string strType)
        {
            // The download event is shared, so any completed download reaches this handler; only
            // the one matching strImage is used.
            if (strImageUrl != strImage)
            {
                return;
            }
            // Unsubscribes after the match so later downloads cannot replace this head picture.
            Game.Instance().UnitManager.Image.EvnDownLoadTexture -= new Unit.SmgImage.Delegate_DownLoadTexture(DealDownHeadTexture);
            texture.mainTexture = texHead;
        }
        //设置头像
        public void SetIcon(string iconName, string strImageUrl)
        {

            // With no texture widget, neither a file read nor a download is started.
            if (texture != null)
            {
                //如果头像为空，则是系统头像
                if (strImageUrl == string.Empty)
                {
                    texture.mainTexture = Game.Instance().GetCharacterHeadPic(iconName);
                }
                else
                {
                    //获取本地文件目录
                    strImage = Game.Instance().UnitManager.Image.GetImageNameByUrl(strImageUrl);
                    

                    //判断是否存在，如果存在， 则乜有网络的
                    if (File.Exists(strImage))
                    {
                        //直接载入坐头像
                        byte[] bytes = File.ReadAllBytes(strImage);
                        if (bytes != null)
                        {
                            // The 255x255 size is provisional; Texture2D.LoadImage resizes the
                            // texture to the decoded image.
                            Texture2D tex = new Texture2D(255, 255);
                            tex.LoadImage(bytes);
                            texture.mainTexture = tex;
                        }
                    }
                    else
                    {
                        // The texture arrives later through EvnDownLoadTexture, not from this
                        // call.
                        Game.Instance().UnitManager.Image.DoDownload("viewboard", string.Empty, string.Empty, string.Empty, strImageUrl);
                        // Removing before adding keeps one subscription even if SetIcon runs
                        // several times; removing a delegate that is not subscribed does nothing.
                        Game.Instance().UnitManager.Image.EvnDownLoadTexture -= new GarviTor.Unit.SmgImage.Delegate_DownLoadTexture(DealDownHeadTexture);
                        Game.Instance().UnitManager.Image.EvnDownLoadTexture += new GarviTor.Unit.SmgImage.Delegate_DownLoadTexture(DealDownHeadTexture);
                    }

                }
            }
        }

        //清楚成就展示数据
        private void ClearAchieveShow()
        {
            // Null entries are skipped, but the arrays must still be long enough for the fixed
            // counts 6 and 9.
            for (int i = 0; i < 6; i++)
            {
                if (null != labAchieveTip[i])
                {
                    labAchieveTip[i].text = string.Empty;
                }
                if (null != picAchieve[i])
                {
                    picAchieve[i].gameObject.SetActive(false);
                }
            }
            for (int j = 0; j < 9; j++)
            {
                if (null != picLevel[j])
                {
                    picLevel[j].gameObject.SetActive(false);
                }
            }
        }

        //显示等级
        private void DealShowLevel()
        {
            // Splits the level greedily into icons worth 16, 4 and 1, one icon per slot, up to
            // nine slots; e.g. level 21 gives a 16-icon, then a 4-icon (5 left), then a 1-icon,
            // three slots in all. Slots are only switched on here, so ClearAchieveShow must run
            // first to hide the ones from an earlier opening. A level above 144 fills the nine
            // slots and the rest is not shown.
            int level = (int)Game.Instance().CharacterManager.otherselfCharacterInfo.m_dwLevel;
            //按照不同等级步伐设置不同星星数量
            for (int i = 0; i < 9; i++)
            {
                if (level == 0)
                {
                    break;
                }
                if (level >= 16)
                {
                    level -= 16;
                    picLevel[i].spriteName = "UI_MingPian_TaiYang";
                }
                else if (level >= 4)
                {
                    level -= 4;
                    picLevel[i].spriteName = "UI_MingPian_YueLiang";
                }
                else
                {
                    picLevel[i].spriteName = "UI_MingPian_XingXing";
                    level -= 1;
                }
                picLevel[i].gameObject.SetActive(true);
            }
        }

        //处理主界面显示
        private void DealShowMyPage()
        {
            //用户等级
            labLevelTip.text = "等级：" + (int)Game.Instance().CharacterManager.otherselfCharacterInfo.m_dwLevel;

            //年龄
            labAge.text = string.Empty + Game.Instance().CharacterManager.otherselfCharacterInfo.m_dwAge;

            //家乡
            labAddress.text = Game.Instance().CharacterManager.otherselfCharacterInfo.m_strAddress;

            //对用户成就进行排序
            Game.Instance().AchievementManager.SortLastGetAchieve();

            //清楚显示信息
            ClearAchieveShow();
            //现实最近6个成就和他的图标
            int num =  Game.Instance().AchievementManager.m_vLastOhterAhcievelist.Count;
            // Caps the count at the six available slots; with fewer entries, the remaining slots
            // stay hidden from ClearAchieveShow.
            if (num > 6)
            {
                num = 6;
            }
            for (int i = 0; i < num; i++)
            {
                labAchieveTip[i].text = Game.Instance().AchievementManager.m_vLastOhterAhcievelist[i].m_strName;
                picAchieve[i].spriteName = Game.Instance().AchievementManager.m_vLastOhterAhcievelist[i].m_strIcon;
                picAchieve[i].gameObject.SetActive(true);
            }

            //显示等级图标
            DealShowLevel();
        }

        //响应按钮事件
        public override void Envent(UIEventIndex idx)
        {

            base.Envent(idx);

            // The base handler runs first; the panel's own buttons are handled only while it is
            // the active UI.
            if (!usingThis)
            {
                return;
            }

            //属性按钮
            if (idx == UIEventIndex.UIEI_ButtonClicked_2)
            {

            }
            //心情语音
            else if (idx == UIEventIndex.UIEI_ButtonClicked_3)
            {

                // Starts the two-second fill animation in Update; fSpeekTime is its starting point
                // on the realtime clock.
                bListen = true;
                fListenTime = 0.0f;

                fSpeekTime = Time.realtimeSinceStartup;

                // Only requests the audio; nothing here waits for the download or ties the
                // animation length to it.
                Game.Instance().UnitManager.Media.DoDownload("otherfeeling", string.Empty, string.Empty, string.Empty, Game.Instance().CharacterManager.otherselfCharacterInfo.m_strFeelingUrl);

            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(UIType);
        }

        //场景每帧刷新方法
        private void Update()
        {
            //是否在播放声音
            if (bListen)
            {
                //总时长限制
                if (fListenTime < 2.0f)
                {
                    //播放时长
                    fListenTime += Time.realtimeSinceStartup - fSpeekTime;
                    //播放单次达到最大值，就停止，如果没有达到，则继续播放
                    if (fListenTime < 1.0f)
                    {
                        // The fill rises from 0 to 1 over the first second and then again over the
                        // second; e.g. at 1.3 s the fill is 0.3.
                        picListen.fillAmount = fListenTime;
                    }
                    else
                    {
                        picListen.fillAmount = fListenTime - 1.0f;
                    }
                    fSpeekTime = Time.realtimeSinceStartup;

                }
                else
                {
                    // Once 2 s have passed, everything resets so the next press starts from zero.
                    bListen = false;
                    fListenTime = 0.0f;
                    fSpeekTime = 0.0f;

                }
            }
        }



    }

}
