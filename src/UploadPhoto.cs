/*
 * Receives a photo file name from a camera callback, loads that file into a UITexture and uploads
 * it as the player's image. LoadTexture reads the file, sets the static nUploadPhtoo flag to 1 and
 * calls UploadImage, which proceeds only while that flag is 1 and a texture is present. The upload
 * saves the PNG-encoded photo between the image unit's StartRecorder and StopRecorder calls, and
 * DoUpload runs only when StopRecorder returns true with the file details filled in.
 */
using UnityEngine;
using System.Collections;
using GarviTor;

public class UploadPhoto : MonoBehaviour
{	
    public UITexture texture;

    /// <summary>
    /// Static, so it is shared by all instances; LoadTexture sets it to 1 once a photo has loaded.
    /// </summary>
    public static int nUploadPhtoo = 0;
	// Update is called once per frame
	void Update () 
    {
	}

    void Start()
    {
    }

    public static void OpenPhoto()
    {
    }

    // 华硕摄像完毕以后会调用的函数
    private void messgae(string str)
    {
        // str is the photo's file name, which is loaded relative to the image unit's root path.
        Debug.Log("-----------TakePhoto  messgae-------------");
        StartCoroutine(LoadTexture(str));
    }

    private IEnumerator LoadTexture(string name)
    {
        string path = "file://" + Application.persistentDataPath + "/" + name;

        // This replaces the persistent-data path built just above, so the image unit's root path
        // is the one actually loaded.
        path = "file://" + Game.Instance().UnitManager.Image.GetValidRootPath() + "/" + name ;

        Debug.Log("-----------TakePhoto  LoadTexture -------------" + path);

        var www = new WWW(path);

        do
        {
        }
        while (!www.isDone);

        yield return www;
        texture.mainTexture = www.texture;

        // Marks a photo as ready before UploadImage checks the flag.
        nUploadPhtoo = 1;

        UploadImage();
    }

    //字符串转16进制字符串
    private string ChangeStrToHex(string str)
    {
        // Each UTF-16 little-endian byte is written as lowercase hex without padding, so "A"
        // (bytes 41 00) becomes "410" rather than "4100".
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);
        string hexStr = string.Empty;
        for (int i = 0; i < bytes.Length; i++)
        {
            hexStr += bytes[i].ToString("x");
        }

        return hexStr;
    }

    public void UploadImage()
    {
        Debug.Log("-----------TakePhoto  UploadImage -------------");
        if (nUploadPhtoo == 1)
        {
            if(texture.mainTexture != null)
            {
                Debug.Log("-----------TakePhoto  UploadImage1 -------------");

                string strPlayName = string.Empty;
                // For this user type the nickname is used, falling back to the character name when
                // the nickname is empty; every other user gets the account name.
                if (VelneLorZeemoteManager.m_bIsVelneLorUser)
                {
                    if (string.IsNullOrEmpty(Game.Instance().CharacterManager.PlayerInfo.NickName))
                    {
                        strPlayName = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName;
                    }
                    else
                    {
                        strPlayName = Game.Instance().CharacterManager.PlayerInfo.NickName;
                    }
                }
                else
                {
                    strPlayName = Game.Instance().CharacterManager.PlayerInfo.AccountName;
                }

                // The hex form of that name becomes the player ID handed to the image unit.
                string strPlayerID = ChangeStrToHex(strPlayName);

                Game.Instance().UnitManager.Image.SetPlayerID(strPlayerID);

                // 开始录音
                Game.Instance().UnitManager.Image.StartRecorder(
                    //filetype 文件类型
                    "image",
                    //tag 标签
                    string.Empty,
                    //name 名字
                    string.Empty,
                    //desc 描述
                    string.Empty
                );

                Texture2D thisPhoto = (Texture2D)texture.mainTexture;

                byte[] bytesFile = thisPhoto.EncodeToPNG();

                Game.Instance().UnitManager.Image.SaveSelfImage(bytesFile);

                string filename = string.Empty;
                string filetype = string.Empty;
                string tag      = string.Empty;
                string name     = string.Empty;
                string desc     = string.Empty;

                // StopRecorder fills the five ref strings, and the upload uses them only when it
                // returns true.
                if (Game.Instance().UnitManager.Image.StopRecorder(ref filename, ref filetype, ref tag, ref name, ref desc))
                {
                    Debug.Log("-----------TakePhoto  UploadImage2 -------------");

                    Game.Instance().UnitManager.Image.DoUpload(filename, filetype, tag, name, desc);

                }

                Debug.Log("-----------TakePhoto  UploadImage3 -------------");
            }           
        }
    }
}
