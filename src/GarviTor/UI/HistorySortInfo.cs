/*
 * Fills one row of a ranking list from a SortDataBase record. It shows the player name, picks a
 * head picture and formats the record value. The picture is a built-in character icon when the
 * record has no image URL, a local file when one exists at the path derived from that URL, and
 * otherwise a download that DealDownHeadTexture picks up when it finishes. SetNoteType must be
 * called before Activity, because the stored note type decides between a clock time and a plain
 * number.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.Common;

namespace GarviTor.UI {
    public class HistorySortInfo : MonoBehaviour {

        public UILabel sortName;                        // 排行榜记录者名字
        public UILabel jilutext;                      // 排行榜记录文本
        public UITexture headPhoto;                     // 记录者头像图片
        public string ImageURL;
        public GameObject contains;                       // 实例物体
        /// <summary>
        /// Note type 0 makes Activity format the value as hh:mm:ss; any other value prints the raw
        /// number.
        /// </summary>
        byte yNoteType = 0;
        int nSort = 0;

        void Start() {
            if (contains == null)
                contains = transform.GetChild(0).gameObject;
        }

        public void SetNoteType(byte yType) {
            yNoteType = yType;
        }

        public void Clear() {
            contains.SetActive(false);
        }
        /// <summary>
        /// The download event is shared by every listener, so the path check drops textures meant
        /// for other rows. The handler unsubscribes itself only once its own image arrives.
        /// </summary>
        public void DealDownHeadTexture(Texture2D texHead, string strImageUrl, string strType) {
            if (strImageUrl != ImageURL)
                return;
            Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
            headPhoto.mainTexture = texHead;
        }
        // 激活排行榜信息
        public void Activity(SortDataBase ID) {
            contains.SetActive(true);
            sortName.text = ID.strPlayerName;
            if (headPhoto != null) {
                headPhoto.enabled = true;
                // With no image URL, an empty gift icon is replaced by a default icon name, and
                // that name is written back into the record itself.
                if (ID.strImageUrl == string.Empty) {
                    if (ID.strGiftIcon == string.Empty) {
                        ID.strGiftIcon = "icon_liuyantishitiao_touxiang_001";
                    }
                    headPhoto.mainTexture = Game.Instance().GetCharacterHeadPic(ID.strGiftIcon);
                }
                else {

                    // ImageURL holds the local path derived from the URL, and DealDownHeadTexture
                    // compares against it to claim its texture.
                    ImageURL = Game.Instance().UnitManager.Image.GetImageNameByUrl(ID.strImageUrl);

                    if (System.IO.File.Exists(ImageURL)) {
                        byte[] buffer = System.IO.File.ReadAllBytes(ImageURL);

                        if (buffer != null) {
                            // The 255 by 255 size is provisional, because LoadImage resizes the
                            // texture to the decoded image.
                            Texture2D photoTexture = new Texture2D(255, 255);
                            photoTexture.LoadImage(buffer);
                            headPhoto.mainTexture = photoTexture;
                        }
                    }
                    else {
                        Game.Instance().UnitManager.Image.DoDownload("mail", string.Empty, string.Empty, string.Empty, ID.strImageUrl);
                        // Removing before adding keeps one subscription when Activity runs again
                        // on this row before the download ends.
                        Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
                        Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
                    }
                }

            }
            if (yNoteType == 0) {//时间类型
                int h = 0;
                int m = 0;
                int s = 0;
                int nTime = 0;
                nTime = (int)ID.nValue1;
                // Example: 3725 gives h = 1, m = 2 and s = 5, shown as 01:02:05, because each part
                // under 10 gets a leading zero.
                h = nTime / 3600;
                nTime = nTime % 3600;
                m = nTime / 60;
                nTime = nTime % 60;
                s = nTime;
                jilutext.text = "";
                if (h >= 10) {
                    jilutext.text += h;
                }
                else {
                    jilutext.text += "0" + h;
                }
                jilutext.text += ":";
                if (m >= 10) {
                    jilutext.text += m;
                }
                else {
                    jilutext.text += "0" + m;
                }
                jilutext.text += ":";
                if (s >= 10) {
                    jilutext.text += s;
                }
                else {
                    jilutext.text += "0" + s;
                }
            }
            else {
                jilutext.text = "" + ID.nValue1;
            }
        }
    }
}
