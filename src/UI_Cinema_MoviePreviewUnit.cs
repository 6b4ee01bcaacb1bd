/*
 * One movie slot in the preview. SetTexture first shows the default texture. It then loads the
 * picture from the local file that GetImageNameByUrl names, if that file exists. Otherwise it
 * starts a download and subscribes DealDownHeadTexture. That handler ignores events for other
 * images and unsubscribes once its own image arrives.
 */
using UnityEngine;
using System.IO;

/*
* MonoBehaviour: UI_Cinema_MoviePreviewUnit
* 
* UI_Cinema_MoviePreviewUnit
*/
public class UI_Cinema_MoviePreviewUnit : MonoBehaviour
{
    public UILabel m_labelName;
    public UILabel m_labelTime;
    public UITexture m_texturePic;
    public Texture2D m_textureDaultTexture;

    /// <summary>
    /// The local name of the latest requested image; downloads for any other name are ignored.
    /// </summary>
    private string strImage;

    /*
	 * MonoBehaviour:DealDownHeadTexture - 函数
	 * 
	 * 图片下载回调
	 */
    private void DealDownHeadTexture(Texture2D texHead, string strImageUrl, string strType)
    {
        // A reused slot ignores a finished download for its earlier image.
        if (strImage != strImageUrl) return;

        GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
        m_texturePic.mainTexture = texHead as Texture;
    }

    /*
	 * MonoBehaviour:UI_Cinema_MoviePreviewUnit.设置图片
	 * 
	 * 设置图片
	 */
    public void SetTexture(string strImageUrl)
    {
        m_texturePic.mainTexture = m_textureDaultTexture;

        // An empty URL keeps the default texture.
        if (strImageUrl == string.Empty)
            return;

        strImage = GarviTor.Game.Instance().UnitManager.Image.GetImageNameByUrl(strImageUrl);

        if (File.Exists(strImage))
        {
            byte[] fileData = File.ReadAllBytes(strImage);

            if (fileData != null)
            {
                // The size is only a starting value; LoadImage resizes the texture to the image.
                Texture2D texLoaded = new Texture2D(255, 255);
                texLoaded.LoadImage(fileData);
                m_texturePic.mainTexture = texLoaded;
            }
        }
        else
        {
            string strDownUrl = GarviTor.Game.Instance().GameSettingsManager.httpAddress_uploads_image + strImageUrl;

            GarviTor.Game.Instance().UnitManager.Image.DoDownload("movie", string.Empty, string.Empty, string.Empty, strDownUrl);
            // Removing before adding keeps one subscription when SetTexture is called again.
            GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
            GarviTor.Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
        }
    }
}
