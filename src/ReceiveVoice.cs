/*
 * Shows a speaking indicator for the player who sent voice. SomebodySendVoice shows the panel with
 * the name and head picture, then starts two coroutines: one cycles three animation frames and the
 * other hides the panel after three real-time seconds. Each call first stops all running
 * coroutines, so a new message restarts the three seconds instead of stacking timers. The head
 * picture comes from an icon, a local file or a download, and DealDownHeadTexture claims the
 * downloaded texture by path.
 */
using UnityEngine;
using System.Collections;

public class ReceiveVoice : MonoBehaviour {
    public GameObject sendPlayer;
    public UISprite sendPlayerAnimaion;
    public UILabel sendPlayerName;
    public UITexture sendPlayerIcon;

    /// <summary>
    /// This is the local path derived from the image URL, and DealDownHeadTexture compares
    /// downloads against it.
    /// </summary>
    string strImageUrl = string.Empty;

    int imageIndex = 0;
    string animationName = "UI_Common_ShuoHua_00";
    public float frameInterval = 0.2f;

    public void SomebodySendVoice(string strName, string strImage = "", string strIcon = "") {
        StopAllCoroutines();

        sendPlayer.SetActive(true);
        sendPlayerName.text = strName;

        strImageUrl = GarviTor.Game.Instance().UnitManager.Image.GetImageNameByUrl(strImage);

        // An empty image URL uses the icon name, and strIcon defaults to an empty string.
        if (strImage == string.Empty) {
            sendPlayerIcon.mainTexture = GarviTor.Game.Instance().GetCharacterHeadPic(strIcon);
        }
        else {
            if (System.IO.File.Exists(strImageUrl)) {
                byte[] buffer = System.IO.File.ReadAllBytes(strImageUrl);
                if (buffer != null) {
                    Texture2D photoTexture = new Texture2D(255, 255);
                    photoTexture.LoadImage(buffer);
                    sendPlayerIcon.mainTexture = photoTexture;
                }
            }
            else {
                GarviTor.Game.Instance().UnitManager.Image.DoDownload("friend", string.Empty, string.Empty, string.Empty, strImage);
                // Removing before adding keeps a single subscription across repeated calls.
                GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
                GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
            }
        }
        StartCoroutine(PlayAnimation());
        StartCoroutine(StopShowing());
    }

    void ChangeImage() {
        imageIndex++;
        // The index cycles 1, 2, 0 and selects frames 2, 3, 1. After index 2 the increment gives
        // 3, which wraps to 0.
        imageIndex = imageIndex % 3;
        sendPlayerAnimaion.spriteName = animationName + (imageIndex + 1);
    }

    IEnumerator PlayAnimation() {
        while (true) {
            ChangeImage();
            yield return new WaitForSeconds(frameInterval);
        }
    }
    IEnumerator StopShowing() {
        // The timer measures real time since the call, not scaled game time.
        float myTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - myTime < 3) {
            yield return new WaitForSeconds(0);
        }
        sendPlayer.SetActive(false);
    }


    public void DealDownHeadTexture(Texture2D texHead, string strImage, string strType) {
        if (strImage != strImageUrl)
            return;
        GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
        sendPlayerIcon.mainTexture = texHead;
    }
}
