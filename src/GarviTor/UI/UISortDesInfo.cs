/*
 * Fills one ranking row with the player name, reward text, head picture, rank badge and record
 * value. The caller sets the rank through SetPageIndex and the record type through SetNoteType
 * before Activity, which reads both. The head picture comes from the character head pictures when
 * there is no URL, or from a local file when the URL's file exists. Otherwise a download starts,
 * and DealDownHeadTexture applies the texture when the matching image arrives. The record shows as
 * hh:mm:ss for type 0, as "***" when the gold flag is 1, and as the raw value otherwise.
 */
using System.IO;
using UnityEngine;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.Unit;

namespace GarviTor.UI
{
    public class UISortDesInfo : MonoBehaviour
    {
        public UILabel sortName;
        public UILabel jilu;
        public UILabel jilutext;
        public UILabel award;
        public UILabel place;
        public UILabel awardtitle;
        public UITexture headPhoto;
        public UISprite headBianKuang;
        public UISprite headSort;
        public UISprite headplaceBack;
        public GameObject contains;
        public GameObject selectObj;
        public byte yNoteType;
        /// <summary>
        /// Gold flag from SetNoteType; a value of 1 masks the record, and Clear resets it.
        /// </summary>
        private byte bGold;
        /// <summary>
        /// Zero-based rank set by SetPageIndex; 0 to 2 pick the medal frames in Activity.
        /// </summary>
        private int nSort;
        /// <summary>
        /// Local image name for this row's URL, used to match download callbacks to this row.
        /// </summary>
        private string strImage = string.Empty;

        void Start()
        {
            if (contains == null)
            {
                contains = transform.GetChild(0).gameObject;
            }

            if (selectObj == null && contains.GetComponent<Collider>() != null)
            {
                selectObj = contains;
            }
        }

        public void SetPageIndex(int i)
        {
            // The place label is written only for ranks 3 and up: i = 4 shows "5" and stores nSort
            // 4, while i = 0 and 1 leave the label as it is.
            nSort = i + 1;
            if (nSort > 2)
            {
                place.text = string.Empty + nSort;
            }
            nSort = i;
        }

        public void SetIndex(int i)
        {
            // A UIChangePage on this object takes precedence; otherwise every one in the children
            // gets the index.
            if (GetComponent<UIChangePage>() != null)
            {
                GetComponent<UIChangePage>().index = i;
            }
            else if (GetComponentsInChildren<UIChangePage>() != null)
            {
                foreach (UIChangePage changePage in GetComponentsInChildren<UIChangePage>())
                {
                    changePage.index = i;
                }
            }
        }

        public void SetNoteType(byte yType, string strType, byte yGold)
        {
            yNoteType = yType;
            jilutext.text = strType;
            bGold = yGold;
        }

        /// <summary>
        /// yNoteType is kept, so a row keeps its record type across refills.
        /// </summary>
        public void Clear()
        {
            contains.SetActive(false);
            place.text = string.Empty;
            bGold = 0;
        }

        public void DealDownHeadTexture(Texture2D texHead, string strImageUrl, string strType)
        {
            // Every row listens to the same download event, so only an image whose name matches
            // strImage is applied; the handler then removes itself.
            if (strImageUrl != strImage)
            {
                return;
            }
            Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
            headPhoto.mainTexture = texHead;
        }

        public void Activity(SortDataBase ID)
        {
            contains.SetActive(true);
            sortName.text = ID.strPlayerName;  
            award.text = ID.strGiftDec;

            // The reward title hides when there is no reward text.
            if (ID.strGiftDec == string.Empty)
            {
                awardtitle.enabled = false;
            }
            else
            {
                awardtitle.enabled = true;
            }

            if (ID.strImageUrl == string.Empty)
            {
                // Without a URL, the head picture is chosen from strGiftIcon.
                headPhoto.mainTexture = Game.Instance().GetCharacterHeadPic(ID.strGiftIcon);
            }
            else
            {
                // 检查是否下载过，如果下载则读取修改，当没有下载则发起下载任务
                strImage = Game.Instance().UnitManager.Image.GetImageNameByUrl(ID.strImageUrl);

                if (File.Exists(strImage))
                {
                    // A cached file is decoded into a new texture; LoadImage replaces the initial
                    // 255x255 size with the image's own.
                    byte[] v = File.ReadAllBytes(strImage);
                    if (v != null)
                    {
                        Texture2D newTexture = new Texture2D(255, 255);
                        newTexture.LoadImage(v);
                        headPhoto.mainTexture = newTexture;
                    }
                }
                else
                {
                    // 发起下载请求
                    Game.Instance().UnitManager.Image.DoDownload("sortdesinfo", string.Empty, string.Empty, string.Empty, ID.strImageUrl);
                    // Removing before adding keeps one handler per row even after repeated
                    // Activity calls.
                    Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
                    Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
                }
            }

            // The place number and its backing start hidden; only ranks 4 and up show them.
            headplaceBack.enabled = false;
            place.enabled = false;
            // Ranks 0 to 2 get their own frame and badge sprites, and all other ranks get the
            // common frame with the badge hidden.
            if (nSort == 0)
            {
                headSort.enabled = true;
                headBianKuang.spriteName = "UI_PaiHangBang_1kuang";
                headSort.spriteName = "UI_PaiHangBang_1";
            }
            else if(nSort == 1)
            {
                headSort.enabled = true;
                headBianKuang.spriteName = "UI_PaiHangBang_2kuang";
                headSort.spriteName = "UI_PaiHangBang_2";
            }
            else if(nSort == 2)
            {
                headSort.enabled = true;
                headBianKuang.spriteName = "UI_PaiHangBang_3kuang";
                headSort.spriteName = "UI_PaiHangBang_3";
            }
            else
            {
                headBianKuang.spriteName = "UI_Common_TouXiangKuang";
                headSort.enabled = false;
                place.enabled = true;
                headplaceBack.enabled = true;
            }

            award.text = ID.strGiftDec;

            // Type 0 treats nValue1 as seconds: 3725 gives 1 hour, then 125 leaves 2 minutes and 5
            // seconds, shown as "01:02:05"; hours above 99 show every digit.
            if (yNoteType == 0)
            {
                int hour = 0;
                int minute = 0;
                int second = 0;
                int time = 0;
                time = (int)ID.nValue1;
                // 小时
                hour = time / 3600;
                time = time % 3600;
                // 分
                minute = time / 60;
                time = time % 60;
                // 秒
                second = time;

                jilu.text = string.Empty;
                if (hour >= 10)
                {
                    jilu.text += hour;
                }
                else
                {
                    jilu.text += "0" + hour;
                }
                jilu.text += ":";
                if (minute >= 10)
                {
                    jilu.text += minute;
                }
                else
                {
                    jilu.text += "0" + minute;
                }
                jilu.text += ":";
                if (second >= 10)
                {
                    jilu.text += second;
                }
                else
                {
                    jilu.text += "0" + second;
                }
            }
            else if (bGold == 1)
            {
                jilu.text = "***";
            }
            else
            {
                jilu.text = string.Empty + ID.nValue1;
            }
        }
    }
}
