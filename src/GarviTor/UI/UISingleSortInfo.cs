/*
 * Fills one ranking row from a SortDataBase record, with a second label that SetNoteType fills
 * with the note name. The head picture is a character icon when the record has no image URL, the
 * local file derived from the URL when it exists, and otherwise a download that
 * DealDownHeadTexture claims by path when the shared event fires. SetNoteType must come before
 * Activity, because the stored note type picks hh:mm:ss or a plain number. SetPageIndex hands the
 * row index to page-change handlers on the row or its children.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.Common;
using GarviTor.Unit;

namespace GarviTor.UI {
	public class UISingleSortInfo : MonoBehaviour
	{
				
		public UILabel sortName;						// 排行榜记录者名字
		public UILabel jilu;							// 排行榜记录文本
        public UILabel jilutext;                      // 排行榜记录文本
		public UITexture headPhoto;						// 记录者头像图片
        public string ImageURL;

        
		public GameObject contains;						// 实例物体
        byte yNoteType = 0;

		void Start()
		{
			if (contains == null)
				contains = transform.GetChild(0).gameObject;
		}
		
		public void SetIndex(int i)
		{
		}

		public void SetPageIndex(int i)
		{
			// A handler on the row itself takes precedence, and handlers on children are set only
			// when the row has none.
			if (GetComponent<UIChangePage>() != null)
				GetComponent<UIChangePage>().index = i;
			else if (GetComponentsInChildren<UIChangePage>() != null)
				foreach (UIChangePage Event in GetComponentsInChildren<UIChangePage>())
					Event.index = i;
		}

        public void SetNoteType(byte yType,string strType) {
            yNoteType = yType;
            jilu.text = strType;
        }

		public void Clear()
		{
			contains.SetActive(false);
		}
        public void DealDownHeadTexture(Texture2D texHead, string strImageUrl,string strType) {
            // The download event is shared, so textures for other paths are ignored. The handler
            // unsubscribes only after its own image arrives.
            if (strImageUrl != ImageURL)
                return;
            Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
            headPhoto.mainTexture = texHead;
        }
		// 激活排行榜信息
        public void Activity(SortDataBase ID) {
			contains.SetActive(true);
			sortName.text = ID.strPlayerName;
			if (headPhoto != null){
				headPhoto.enabled = true;
                if (ID.strImageUrl == string.Empty) {
                    // The default icon name is written back into the record itself.
                    if (ID.strGiftIcon == string.Empty) {
                        ID.strGiftIcon = "icon_liuyantishitiao_touxiang_001";
                    }
                    headPhoto.mainTexture = Game.Instance().GetCharacterHeadPic(ID.strGiftIcon);
                }
                else {

                    // ImageURL keeps the local path that DealDownHeadTexture compares against.
                    ImageURL = Game.Instance().UnitManager.Image.GetImageNameByUrl(ID.strImageUrl);

                    if (System.IO.File.Exists(ImageURL)) {
                        byte[] buffer = System.IO.File.ReadAllBytes(ImageURL);

                        if (buffer != null) {
                            // LoadImage resizes the texture to the decoded image, so the initial
                            // size does not limit it.
                            Texture2D photoTexture = new Texture2D(255, 255);
                            photoTexture.LoadImage(buffer);
                            headPhoto.mainTexture = photoTexture;
                        }
                    }
                    else {
                        Game.Instance().UnitManager.Image.DoDownload("mail", string.Empty, string.Empty, string.Empty, ID.strImageUrl);
                        // Removing before adding leaves one subscription even if Activity repeats
                        // before the download ends.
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
                // Example: 43261 gives h = 12, m = 1 and s = 1, shown as 12:01:01. Parts under 10
                // get a leading zero.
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
                jilutext.text =  "" + ID.nValue1;
            }
		}
	}
}
