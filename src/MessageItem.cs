/*
 * One row of a message list, shown as a voice message, a friend request or an info message, each
 * with its own child node and content label. SetType picks the visible node and remembers it as
 * the target for SetButtonEnable. SetContent then fills the head photo and that type's label, so
 * SetType should come first. When a head photo's local file is missing, it is downloaded, and
 * Update keeps checking for the file and loads it once it appears.
 */
using UnityEngine;
using System.IO;

public class MessageItem : MonoBehaviour
{
    public enum MessageItemType
    {
        MIT_Voice,
        MIT_FriendRequest,
        MIT_Info,
        Unknown,
    };

    public GameObject goVoiceNode;
    public GameObject goFriendMsgNode;
    public GameObject goInfoNode;

    public string HeadIcon { get; set; }

    public UILabel lblContentVoice;
    public UILabel lblContentInterest;
    public UILabel lblContentOther;
    public UILabel lblFansCount;

    public UITexture headPhoto;

    public string ImageURL = string.Empty;

    private bool bNeedLoad = false;
    private string voiceURL = string.Empty;
    public string VoiceURL { get { return voiceURL; } }

    public string SenderName {get; set;}
    private string parameter = string.Empty;
    public string Parameter { get { return parameter; } }

    /// <summary>
    /// Holds the node chosen by the last SetType whose node existed; SetButtonEnable looks for
    /// buttons under it.
    /// </summary>
    private GameObject goTargetNode = null;

    public long m_nMailID = 0;

    public MessageItemType type = MessageItemType.Unknown;
    public void SetType(MessageItemType t)
    {
        type = t;

        if (goVoiceNode != null)
            goVoiceNode.SetActive(false);

        if (goFriendMsgNode != null)
            goFriendMsgNode.SetActive(false);

        if (goInfoNode != null)
            goInfoNode.SetActive(false);

        // goTargetNode is only reassigned when the chosen node exists, so for Unknown or a missing
        // node it keeps its earlier value.
        switch (type)
        {
            case MessageItemType.MIT_Voice:
                {
                    if (goVoiceNode != null)
                    {
                        goVoiceNode.SetActive(true);
                        goTargetNode = goVoiceNode;
                    }
                }
                break;

            case MessageItemType.MIT_FriendRequest:
                {
                    if (goFriendMsgNode != null)
                    {
                        goFriendMsgNode.SetActive(true);
                        goTargetNode = goFriendMsgNode;
                    }
                }
                break;

            case MessageItemType.MIT_Info:
                {
                    if (goInfoNode != null)
                    {
                        goInfoNode.SetActive(true);
                        goTargetNode = goInfoNode;
                    }
                }
                break;
        }
    }


	void Update ()
    {
        // This runs every frame while a download is pending and does nothing until the file
        // exists, so a download that never finishes leaves bNeedLoad set.
        if (bNeedLoad && File.Exists(ImageURL))
        {
            byte[] imageBytes = File.ReadAllBytes(ImageURL);
            if (imageBytes != null)
            {
                // LoadImage replaces the 255x255 placeholder size with the image's own size.
                Texture2D texture = new Texture2D(255, 255);
                texture.LoadImage(imageBytes);
                this.headPhoto.mainTexture = texture;
                bNeedLoad = false;
            }
        }
	}

    //激活，非激活
    public void Active(bool bActive)
    {
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(bActive);
        }
    }

    public void SetContent(string strContent, string strIcon, string strImageUrl)
    {
        bNeedLoad = false;
        // An empty image URL means a built-in head picture is used, with a fixed default icon name
        // when strIcon is empty too.
        if (strImageUrl == string.Empty)
        {
            if (strIcon == string.Empty)
                strIcon = "icon_liuyantishitiao_touxiang_001";
            this.headPhoto.mainTexture = GarviTor.Game.Instance().GetCharacterHeadPic(strIcon);
        }
        else
        {
            // The URL is mapped to a local file name. If that file is already on disk it is loaded
            // at once; otherwise a download starts and Update finishes the job.
            ImageURL = GarviTor.Game.Instance().UnitManager.Image.GetImageNameByUrl(strImageUrl);
            if(File.Exists(ImageURL)) 
            {
                byte[] imageBytes = File.ReadAllBytes(ImageURL);
                if (imageBytes != null)
                {
                    Texture2D texture = new Texture2D(255, 255);
                     
                    texture.LoadImage(imageBytes);
                    this.headPhoto.mainTexture = texture;
                }
            }
            else
            {
                GarviTor.Game.Instance().UnitManager.Image.DoDownload("mail", string.Empty, string.Empty, string.Empty, strImageUrl);
                bNeedLoad = true;
            }
        }

        // The text goes to the label of the current type; for Unknown it is dropped.
        switch(this.type)
        {
            case MessageItemType.MIT_Voice:
                {
                    if (this.lblContentVoice != null)
                    {
                        lblContentVoice.text = strContent;
                    }
                }
                break;
            case MessageItemType.MIT_FriendRequest:
                {
                    if (this.lblContentInterest != null)
                    {
                        lblContentInterest.text = strContent;
                    }
                }
                break;
            
            case MessageItemType.MIT_Info:
                {
                    if (this.lblContentOther != null)
                    {
                        lblContentOther.text = strContent;
                    }
                }
                break;

            default:
                break;
        }
            
    }

    public void SetVoiceURL(string url)
    {
        // The URL is kept only for voice items, so SetType(MIT_Voice) must come before this call.
        if (this.type == MessageItemType.MIT_Voice)
        {
            this.voiceURL = url;
        }
    }

    //设置按钮激活态
    public void SetButtonEnable(bool bBtn1,  bool bBtn2)
    {
        if(goTargetNode != null)
        {
              // Inactive buttons are included, so a button hidden by an earlier call can be shown
              // again.
              UIButton[] btns=  goTargetNode.GetComponentsInChildren<UIButton>(true);
              UIButton btn1 = null;
              UIButton btn2 = null;

              foreach (UIButton btn in btns)
              {
                  if (btn != null)
                  {
                      // Only a node with exactly two buttons is handled. The button carrying
                      // UIMessageShowViewBoard becomes the second and the other the first; with
                      // any other count, neither button changes.
                      if (btns.Length != 2)
                          continue;
                      if (btn.gameObject.GetComponent<UIMessageShowViewBoard>() != null)
                      {
                          btn2 = btn;
                      }
                      else
                      {
                          btn1 = btn;
                      }
                  }
              }
              if (btn1 != null)
              {
                  btn1.gameObject.SetActive(bBtn1);
              }
              if (btn2 != null)
              {
                  btn2.gameObject.SetActive(bBtn2);
              }
        }
    }

    public void SetParameter(string p)
    {
        parameter = p;
        // The accept button of a friend request asks the sender to be friends.
        foreach (GarviTor.UI.Event.UIMakeFriend makeFriend in GetComponentsInChildren<GarviTor.UI.Event.UIMakeFriend>(true))
            makeFriend.FriendName = p;
    }

    public void SetHeadIcon(string iconName)
    {
        // Only the name is stored; the head photo itself is set by SetContent.
        this.HeadIcon = iconName;
    }
}
