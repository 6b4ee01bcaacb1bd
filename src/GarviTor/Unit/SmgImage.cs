/*
 * Bridges the game to Android Java plugin classes for image and movie-picture work: taking a
 * photo, keeping per-request user data, uploading and downloading images over HTTP, and reading
 * local movie info. Init resolves the Unity activity and the Java classes, asks the Java side for
 * a storage root, and initialises both plugin classes with it. DoUpload, DoDownload and
 * GetLocalMoviePic return at once. Their results are collected later when the owner calls Update,
 * which polls the Java side and passes finished work on through an upload packet,
 * EvnDownLoadTexture and EvnGetLocalMoviePic. Results travel as five comma-separated fields that
 * _GetMediaUserData splits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GarviTor.Unit
{
    public class SmgImage
    {
        /// <summary>
        /// Filled by GetLocalMovieInfo with one entry per '|'-terminated segment, and replaced by a
        /// new list on each call that gets a non-null result.
        /// </summary>
        public List<string> m_movieInfoList = new List<string>();
        /// <summary>
        /// Raised from Update with the texture decoded from a downloaded file, that file's path,
        /// and the type field of the download result.
        /// </summary>
        public delegate void Delegate_DownLoadTexture(Texture2D texHead,string strName,string strType);
        /// <summary>
        /// Raised from Update with the non-empty name the Java side returns once a requested movie
        /// picture is ready.
        /// </summary>
        public delegate void Delegate_GetLocalMoviePic(string strName);
        public Delegate_DownLoadTexture EvnDownLoadTexture;
        public Delegate_GetLocalMoviePic EvnGetLocalMoviePic;
        /// <summary>
        /// Java class handles created lazily by InitJavaClass. m_smgHttp takes the upload, download
        /// and root-path calls; m_smgImage takes the local image, device and movie calls.
        /// </summary>
        public AndroidJavaClass m_smgHttp = null;
        public AndroidJavaClass m_smgImage = null;
        public AndroidJavaClass m_javaUnityPlayer = null;
        /// <summary>
        /// Unity's current Android activity, passed to the Java calls that take it, such as
        /// TakePhoto, GetApkVersion and IsNetworkWIFI.
        /// </summary>
        public AndroidJavaObject m_javaActivity = null;
        /// <summary>
        /// Storage root stored by Init; empty until Init gets it. OpenPhoto asks the Java side for
        /// the root again rather than reading this field.
        /// </summary>
        public string m_strRootPath = string.Empty;
        /// <summary>
        /// URL of the player's own uploaded photo, set by Update when an upload result carries a
        /// non-empty path field.
        /// </summary>
        public string strSelfImageUrl = string.Empty;
        /// <summary>
        /// True from DoUpload until Update receives any upload result. IsUploadPhoto reports it.
        /// </summary>
        public bool bUploadPhoto = false;
        /// <summary>
        /// Last texture built from a download in Update. Each new download replaces the reference.
        /// </summary>
        public Texture2D tex = null;
        public bool IsUploadPhoto()
        {
            return bUploadPhoto;
        }
        /// <summary>
        /// Returns the Java side's name for the URL, or an empty string if the call throws. A null
        /// returned from Java is passed through as null.
        /// </summary>
        public string GetMoiveImageNameByUrl(string strUrl)
        {
            string strImage = string.Empty;

            try
            {
                strImage = m_smgHttp.CallStatic<string>("GetMoiveImageNameByUrl", strUrl);
                return strImage;
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access StartRecorder. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            return strImage;
        }
        /// <summary>
        /// Same pattern as GetMoiveImageNameByUrl, calling the Java method GetImageNameByUrl
        /// instead.
        /// </summary>
        public string GetImageNameByUrl(string strUrl)
        {
            string strImage = string.Empty;

            try
            {
                strImage = m_smgHttp.CallStatic<string>("GetImageNameByUrl", strUrl);
                return strImage;
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access StartRecorder. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            return strImage;
        }

        /// <summary>
        /// Creates each handle only while it is still null, so repeated calls keep the first
        /// objects. The activity comes from UnityPlayer.currentActivity, the standard way to reach
        /// the running Activity from Unity.
        /// </summary>
        private void InitJavaClass()
        {
            if (m_javaActivity==null)
            {
                m_javaUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                m_javaActivity = m_javaUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }

            if (m_smgImage==null)
            {
                m_smgImage = new AndroidJavaClass("com.mojing.smgmedia.SmgImageApi");
            }

            if (m_smgHttp == null)
            {
                m_smgHttp = new AndroidJavaClass("com.mojing.smgmedia.SmgImageHttpApi");
            }


        }

        /// <summary>
        /// Order matters: the package name is needed for the root path, and the root path is passed
        /// to both plugin initialisers. Each Java call has its own try block, so a failure in one
        /// still lets the later ones run. If the root-path call throws, strPath stays empty and the
        /// image class is initialised with an empty path.
        /// </summary>
        public void Init()
        {
            string strHttp = Game.Instance().GameSettingsManager.httpAddress_image_php;
            string strPath = string.Empty;
            string strPackageName = string.Empty;
            string strDirName = "SmgImage";

            try
            {
                InitJavaClass();
                strPackageName = this.GetApkPackageName();
                strPath = m_smgHttp.CallStatic<string>("GetValidRootPath", strPackageName, strDirName);
                m_strRootPath = strPath;
                Debug.Log("---------------MediaRootPath:" + strPath);
                // Passes the image PHP address and the uploads address from game settings,
                // together with the root path, to the HTTP class.
                bool bWait = m_smgHttp.CallStatic<bool>("InitWithPath", Game.Instance().GameSettingsManager.httpAddress_image_php, Game.Instance().GameSettingsManager.httpAddress_uploads_image, strPath);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access SmgHttpApi. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            try
            {
                bool bWait = m_smgImage.CallStatic<bool>("InitWithImagePath", strPath);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access SmgMediaApi. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            try
            {
                bool bWait = m_smgImage.CallStatic<bool>("InitThread");
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access SmgMediaApi. Verify that the jar is in Assets/Plugins/Android. " + e);
            }

            string strType = "type";
            string strPara1 = "1";
            string strPara2 = "2";
            string strPara3 = "3";
            string strPathName = string.Empty;
            // Saves a user-data string on the Java side and reads it straight back, using the same
            // pair of calls as the screenshot flow.
            StartRecorder(strType, strPara1, strPara2, strPara3);
            StopRecorder(ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPathName);
        }
        /// <summary>
        /// Asks the Java side for this package's storage root under the directory name SmgImage.
        /// GetApkPackageName runs InitJavaClass first, so m_smgHttp exists here even if Init never
        /// ran. Java exceptions are not caught.
        /// </summary>
        public string GetValidRootPath()
        {
            string path = string.Empty;

            string strPackageName = GetApkPackageName();
            string strDirName = "SmgImage";

            path = m_smgHttp.CallStatic<string>("GetValidRootPath", strPackageName, strDirName);

            return path;
        }
        /// <summary>
        /// The root lookup can come before InitJavaClass because GetValidRootPath already creates
        /// the handles through GetApkPackageName. The Java side receives the activity, a fixed name
        /// string and the root.
        /// </summary>
        public void OpenPhoto()
        {
            string strRootPath = GetValidRootPath();

            Debug.Log("-----------TakePhoto-------------" + strRootPath);

            this.InitJavaClass();
            m_smgImage.CallStatic("TakePhoto", m_javaActivity,"takeSave",strRootPath);
        }

        /// <summary>
        /// The default version string is replaced by whatever the Java call returns. Exceptions
        /// from that call reach the caller.
        /// </summary>
        public string GetApkVersion()
        {
            string version = "0.0.0";
            this.InitJavaClass();
            version = m_smgImage.CallStatic<string>("GetApkVersion", m_javaActivity);
            Debug.Log("-----------GetApkVersion-------------:" + version);

            return version;
        }
        public string GetApkPackageName()
        {
            string strPackageName = string.Empty;
            this.InitJavaClass();
            strPackageName = m_smgImage.CallStatic<string>("GetApkPackageName", m_javaActivity);
            Debug.Log("-----------GetApkPackageName-------------:" + strPackageName);

            return strPackageName;
        }
        /// <summary>
        /// The null check only skips the call while m_smgImage is still null. Exceptions from the
        /// Java call itself are not caught.
        /// </summary>
        public bool IsNetworkWIFI()
        {
            bool bWifi = false;

            this.InitJavaClass();
            if (m_smgImage!=null)
            {
                 bWifi = m_smgImage.CallStatic<bool>("IsNetworkWIFI", m_javaActivity);
            }
            Debug.Log("-----------IsNetworkWIFI-------------:"+bWifi.ToString());

            return bWifi;
        }
        /// <summary>
        /// Both Release calls share one try block, so if the HTTP class's call throws, the image
        /// class's Release does not run.
        /// </summary>
        public void Release()
        {
            try
            {
                m_smgHttp.CallStatic("Release");
                m_smgImage.CallStatic("Release");
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access Release. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
        }

        /// <summary>
        /// Each call polls the Java side once for each of three results, in this order: a finished
        /// upload, a finished download, and a ready movie picture. The same five locals receive the
        /// upload and the download fields.
        /// </summary>
        public void Update()
        {
            string strType = string.Empty;
            string strPara1 = string.Empty;
            string strPara2 = string.Empty;
            string strPara3 = string.Empty;
            string strPath = string.Empty;

            if (OnUploadOk(ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath))
            {
                // The upload flag clears on any parsed upload result, even when its path field is
                // empty.
                bUploadPhoto = false;
                string strImage = strPath;
                Debug.Log("------------------OnUploadOk:------" + strPath);

                if (!string.IsNullOrEmpty(strImage))
                {
                    // For an upload result, the fifth field is used as the image URL. It is
                    // stored, copied onto the chief player's info when that exists, and sent to
                    // the server in an UploadSelfPhoto packet.
                    strSelfImageUrl = strImage;
                    if (Game.Instance().CharacterManager.ChiefPlayerInfo!=null)
                    {
                        Game.Instance().CharacterManager.ChiefPlayerInfo.strImageUrl = strSelfImageUrl;
                    }
                    GarviTor.Net.NetPacket_String netPacket = new GarviTor.Net.NetPacket_String((ushort)GarviTor.Net.NetPacketDef.UploadSelfPhoto);
                    netPacket.strValue = strSelfImageUrl;
                    Game.Instance().SendPacket(netPacket);
                    Debug.Log("------------------OnUploadOk:" + strImage);
                }
            }
            bool bDown = OnDownloadOk(ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath);
            if (bDown)
            {
                string strImage = strPath;
                Debug.Log("------------------OnDownloadOk:" + strImage);

                if (!string.IsNullOrEmpty(strImage))
                {
                    // Downloads whose type field is exactly "moive" are not turned into textures
                    // here. Every other type is read from disk if the file exists.
                    if (strType != "moive")
                    {
                        if( System.IO.File.Exists(strImage) )
                        {
                            byte[] bytes = System.IO.File.ReadAllBytes(strImage);
                            if( bytes != null)
                            {
                                // 255x255 is only the starting size; Texture2D.LoadImage resizes
                                // the texture to match the decoded image.
                                tex = new Texture2D(255, 255);
                                tex.LoadImage(bytes);
                                if (EvnDownLoadTexture != null)
                                {
                                    EvnDownLoadTexture(tex, strImage, strType);
                                }
                            }
                        }
                    }
                }

            }
            // Any non-empty name is forwarded to EvnGetLocalMoviePic when a listener is attached.
            string strMoviePicName=OnGetLocalMoviePicOk();
            if (strMoviePicName!=string.Empty)
            {
                if (EvnGetLocalMoviePic!=null)
                {
                    EvnGetLocalMoviePic(strMoviePicName);
                }
            }
        }
        /// <summary>
        /// Forwards the player id to the image class. Java exceptions are logged, not rethrown.
        /// </summary>
        public void SetPlayerID(string strPlayerID)
        {
            try
            {
                m_smgImage.CallStatic("SetPlayerID", strPlayerID);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access SetPlayerID. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
        }

        #region 截图系统
        /// <summary>
        /// Splits a result string into five fields. The first four are cut at successive commas,
        /// and the path takes everything after the fourth comma, so the path may itself contain
        /// commas. Example: "photo,1,2,3,/a/b.png" gives type "photo", parameters "1", "2" and "3",
        /// and path "/a/b.png"; "type,1,2,3," gives an empty path. Null, empty, or fewer than four
        /// commas returns false, and fields already cut before the failure keep their new values.
        /// </summary>
        private bool _GetMediaUserData(string strUserData, ref string strType, ref string strPara1, ref string strPara2, ref string strPara3, ref string strPath)
        {
            if (string.IsNullOrEmpty(strUserData))
            {
                return false;
            }
            int nIndex = strUserData.IndexOf(",");
            if (nIndex < 0)
            {
                return false;
            }

            strType = strUserData.Substring(0, nIndex);
            strUserData = strUserData.Substring(nIndex + 1);

            nIndex = strUserData.IndexOf(",");
            if (nIndex < 0)
            {
                return false;
            }

            strPara1 = strUserData.Substring(0, nIndex);
            strUserData = strUserData.Substring(nIndex + 1);

            nIndex = strUserData.IndexOf(",");
            if (nIndex < 0)
            {
                return false;
            }

            strPara2 = strUserData.Substring(0, nIndex);
            strUserData = strUserData.Substring(nIndex + 1);

            nIndex = strUserData.IndexOf(",");
            if (nIndex < 0)
            {
                return false;
            }

            strPara3 = strUserData.Substring(0, nIndex);

            strPath = strUserData.Substring(nIndex + 1);

            return true;
        }

        /// <summary>
        /// Joins the type and three parameters with a trailing comma, so the stored string has the
        /// four commas _GetMediaUserData needs. Returns true when the Java call returns a non-empty
        /// string.
        /// </summary>
        public bool StartRecorder(string strType, string strPara1, string strPara2, string strPara3)
        {
            Debug.Log("-----------StartRecorder");

            string strUserData = strType + "," + strPara1 + "," + strPara2 + "," + strPara3 + ",";

            try
            {
                string userData = m_smgImage.CallStatic<string>("SaveImageUserData", strUserData);

                return !string.IsNullOrEmpty(userData);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access StartRecorder. Verify that the jar is in Assets/Plugins/Android. " + e);
            }

            return false;
        }

        /// <summary>
        /// Reads back the user data kept on the Java side and parses it. Returns false if the call
        /// throws or the string does not split into five fields.
        /// </summary>
        public bool StopRecorder(ref string strType, ref string strPara1, ref string strPara2, ref string strPara3, ref string strPath)
        {
            Debug.Log("=================StopRecorder");

            try
            {
                string userData = m_smgImage.CallStatic<string>("GetImageUserData");

                return _GetMediaUserData(userData, ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access StopRecorder. Verify that the jar is in Assets/Plugins/Android. " + e);
            }

            return false;
        }

        /// <summary>
        /// Writes the bytes to the path field of the stored user data, and writes nothing when
        /// StopRecorder returns false. Exceptions from the file write are not caught.
        /// </summary>
        public void SaveSelfImage(byte[] bytes)
        {
            string strType = string.Empty;
            string strPara1 = string.Empty;
            string strPara2 = string.Empty;
            string strPara3 = string.Empty;
            string strPath = string.Empty;
            if (StopRecorder(ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath))
            {
                System.IO.File.WriteAllBytes(strPath, bytes);
                Debug.Log(strPath);
            }
        }

        /// <summary>
        /// Asks the image class to start playing the given path. Returns false on a Java exception.
        /// </summary>
        public bool StartPlay(string strPathName)
        {
            Debug.Log("=================StartPlay" + strPathName);
            try
            {
                return m_smgImage.CallStatic<bool>("StartPlay", strPathName);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access StartPlay. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            return false;
        }
        #endregion

        #region 上传下载
        /// <summary>
        /// bUploadPhoto is raised before the call and stays raised even if the call fails or
        /// throws, until Update sees an upload result. The five fields are comma-joined in the
        /// layout _GetMediaUserData splits.
        /// </summary>
        public bool DoUpload(string strType, string strPara1, string strPara2, string strPara3, string strPath)
        {
            bUploadPhoto = true;
            Debug.Log("-----------DoUpload" + strPath);

            string strShowData = strType + "," + strPara1 + "," + strPara2 + "," + strPara3 + "," + strPath;

            try
            {
                return m_smgHttp.CallStatic<bool>("DoUpload", strShowData);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access DoUpload. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            return false;
        }

        /// <summary>
        /// Returns true and fills the refs only when the Java side has an upload result that parses
        /// into five fields.
        /// </summary>
        public bool OnUploadOk(ref string strType, ref string strPara1, ref string strPara2, ref string strPara3, ref string strPath)
        {
            try
            {
                string userData = m_smgHttp.CallStatic<string>("OnImageUploadOk");

                return _GetMediaUserData(userData, ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access OnUploadOk. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            return false;
        }

        /// <summary>
        /// Comma-joins the four fields and the URL and hands the string to the HTTP class. The
        /// outcome arrives later through OnDownloadOk, which Update polls.
        /// </summary>
        public bool DoDownload(string strType, string strPara1, string strPara2, string strPara3, string strURL)
        {
            Debug.Log("=================DoDownload"+strURL);
            string strShowData = strType + "," + strPara1 + "," + strPara2 + "," + strPara3 + "," + strURL;

            try
            {
                return m_smgHttp.CallStatic<bool>("DoDownload", strShowData);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access DoDownload. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            return false;
        }

        /// <summary>
        /// Polled by Update. The parsed type field then decides whether Update builds a texture
        /// from the path.
        /// </summary>
        public bool OnDownloadOk(ref string strType, ref string strPara1, ref string strPara2, ref string strPara3, ref string strPath)
        {
            try
            {
                string strCb = m_smgHttp.CallStatic<string>("OnImageDownloadOk");

                return _GetMediaUserData(strCb, ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access OnDownloadOk. Verify that the jar is in Assets/Plugins/Android. " + e);
            }

            return false;
        }

        #endregion

        #region 电影截图

        /// <summary>
        /// Each movie entry must end with '|': "a|b|" and "a|b|c" both give ["a", "b"], because
        /// text after the last '|' is not added. A null result leaves the previous list untouched.
        /// </summary>
        public void GetLocalMovieInfo()
        {
            try
            {
                string strCb = m_smgImage.CallStatic<string>("GetLocalMovieInfo");
                if (strCb != null)
                {
                    m_movieInfoList = new List<string>();
                    int strIndex = strCb.IndexOf("|");
                    while (strIndex >= 0)
                    {
                        m_movieInfoList.Add(strCb.Substring(0, strIndex));
                        strCb = strCb.Substring(strIndex + 1);
                        strIndex = strCb.IndexOf("|");
                    }
                }
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot Read LocalMovieInfo. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
        }
        /// <summary>
        /// Returns only the Java call's flag. The picture's name arrives later through
        /// OnGetLocalMoviePicOk, which Update polls.
        /// </summary>
        public bool GetLocalMoviePic(string strTextureUrl,string strMoviePath)
        {
            string strCb=string.Empty;
            try
            {
                bool bRet=m_smgImage.CallStatic<bool>("GetLocalMoviePic",strTextureUrl,strMoviePath);
                return bRet;
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot Read GetLocalMoviePic. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            Debug.Log("====LGTest====4_" + strCb);

            return false;
        }
        /// <summary>
        /// Returns an empty string when the call throws. Update treats an empty string as no
        /// picture ready.
        /// </summary>
        public string OnGetLocalMoviePicOk()
        {
            string strImagePicName = string.Empty;
            try
            {
                strImagePicName = m_smgImage.CallStatic<string>("OnGetLocalPicOk");
                return strImagePicName;
            }
            catch (AndroidJavaException e)
            {
                Debug.LogError("Cannot access OnGetLocalMoviePicOk. Verify that the jar is in Assets/Plugins/Android. " + e);
            }
            return strImagePicName;
        }
        #endregion
    }
}
