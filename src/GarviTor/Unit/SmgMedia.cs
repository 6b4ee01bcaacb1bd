using UnityEngine;
using GarviTor.Net;

namespace GarviTor.Unit
{
    /// <summary>
    /// Wraps the Android voice plugin classes SmgHttpApi (upload and download) and SmgMediaApi
    /// (record and play). Every call catches AndroidJavaException, logs it and returns false, so a
    /// missing plugin shows up as failed calls rather than a crash.
    /// </summary>
    public class SmgMedia
    {
        /// <summary>
        /// Starts at -1; StopRecorder and StopPlay set it to 120 each time they are called.
        /// </summary>
        public int m_nDelayTimes = -1;

        public AndroidJavaClass m_smgHttp;
        public AndroidJavaClass m_smgMedia;

        public SmgMedia()
        { 
        }

        /// <summary>
        /// Sets up the HTTP plugin before the media plugin, because both are given the same root
        /// path from GetValidRootPath.
        /// </summary>
        public void Init()
        {
            // Stays empty if the HTTP plugin fails, and the media plugin is then initialised with
            // an empty path.
            string strRootPath = string.Empty;

            string apkPM = Game.Instance().UnitManager.Image.GetApkPackageName();
            string subPath = "SmgMedia";

            try
            {
                m_smgHttp = new AndroidJavaClass("com.mojing.smgmedia.SmgHttpApi");
                strRootPath = m_smgHttp.CallStatic<string>("GetValidRootPath", apkPM, subPath);
                Debug.Log("=================MediaRootPath:" + strRootPath);

                // Gives the plugin the media PHP address, the uploads address and the local root
                // path from the game settings.
                bool bInitWithPath = m_smgHttp.CallStatic<bool>("InitWithPath", Game.Instance().GameSettingsManager.httpAddress_media_php, Game.Instance().GameSettingsManager.httpAddress_uploads_media, strRootPath);
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access SmgHttpApi. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }


            try
            {
                m_smgMedia = new AndroidJavaClass("com.mojing.smgmedia.SmgMediaApi");
                bool bInitWithPath = m_smgMedia.CallStatic<bool>("InitWithPath", strRootPath);
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access SmgMediaApi. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }

#if SMGMEDIA_RECORDER_TEST
            //start recorder test
            string strTestType = "type";
            string strTestPara1 = "1";
            string strTestPara2 = "2";
            string strTestPara3 = "3";
            string strTestSavePath = string.Empty;
            bool bStartRecorderRet = StartRecorder(strTestType, strTestPara1, strTestPara2, strTestPara3);
            bool bStopRecorderRet = StopRecorder(ref strTestType, ref strTestPara1, ref strTestPara2, ref strTestPara3, ref strTestSavePath);
#endif

        }

        public void Release()
        {
            try
            {
                m_smgHttp.CallStatic("Release");
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access Release. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }
        }



        /// <summary>
        /// Meant to be polled regularly. Each call handles at most one finished upload and at most
        /// one finished download.
        /// </summary>
        public void Update()
        {
            string strType = string.Empty;
            string strPara1 = string.Empty;
            string strPara2 = string.Empty;
            string strPara3 = string.Empty;
            string strPath = string.Empty;
            // The same five strings are reused for the download below, so they hold the upload's
            // values until OnDownloadOk overwrites them.
            bool bUploadOk = OnUploadOk(ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath);
            if (bUploadOk)
            {
                string strURL = strPath;
                if (!string.IsNullOrEmpty(strURL))
                {
                    // After a successful upload, the uploaded file's URL is sent to the server so
                    // that it can forward the clip.
                    NetPacket_VoiceChatMsg pPacket = new NetPacket_VoiceChatMsg((ushort)NetPacketDef.VoiceChat);

                    // Clip type to packet type: "private" is 1 and also carries the receiver from
                    // para1; "owner" is 2; "feeling" is 3; any other type is 0.
                    if (strType == "private")
                    {
                        pPacket.nType = 1;
                        pPacket.strReciever = strPara1;
                    }
                    else if (strType == "owner")
                    {
                        pPacket.nType = 2;
                    }
                    else if (strType == "feeling")
                    {
                        pPacket.nType = 3;
                    }
                    else
                    {
                        pPacket.nType = 0;
                    }

                    pPacket.strUrl = strURL;
                    
                    Game.Instance().SendPacket(pPacket);
                }
            }

            // A download is only collected when nothing is playing or recording, so clips never
            // overlap and playback never interrupts a recording. The order of the checks means
            // OnDownloadOk is not even polled while busy.
            if (!IsPlay() && !IsRecorder() && OnDownloadOk(ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath))
            {
                // For chatroom clips, the player's ReceiveVoice component is told who sent it
                // (para1 to para3). This is skipped in the cinema scene when CinemaSilence is on.
                if (strType == "chatroom")
                {
                    if (Application.loadedLevelName == GarviTor.Manager.GameSceneManager.SCENE_LEVEL_NAME_CINEMA &&
                        Game.Instance().PlayerSettingManager.CinemaSilence)
                    {
                    } 
                    else
                    {
                        if( GameObject.FindGameObjectWithTag("Player") &&
                            GameObject.FindGameObjectWithTag("Player").GetComponent<global::ReceiveVoice>())
                        {
                            GameObject.FindGameObjectWithTag("Player").GetComponent<global::ReceiveVoice>().SomebodySendVoice(strPara1, strPara2, strPara3);
                        }   
                    }
                    
                }
                

                // Playback still starts in the cinema silence case; only the sender notification
                // is suppressed.
                string strDownloadURL = strPath;
                if (!string.IsNullOrEmpty(strDownloadURL))
                {
                    StartPlay(strDownloadURL);
                }
            }

        }

        public void SetPlayerID(string strPlayerID)
        {
            try
            {
                m_smgMedia.CallStatic("SetPlayerID", strPlayerID);
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access SetPlayerID. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }

        }

        /// <summary>
        /// Parses the plugin's user data, formatted as "type,para1,para2,para3,path". Splitting
        /// stops after the fourth comma, so the path may itself contain commas. For example,
        /// "private,42,a,b,/x/y.amr" gives type "private", para1 "42" and path "/x/y.amr". It
        /// returns false on null, empty, or fewer than four commas. Fields already assigned before
        /// a failure keep their new values.
        /// </summary>
        bool _GetMediaUserData(string strUserData, ref string strType, ref string strPara1, ref string strPara2, ref string strPara3, ref string strPath)
        {
            if (string.IsNullOrEmpty(strUserData))
            {
                return false;
            }

            int nSplit;

            //type
            nSplit = strUserData.IndexOf(",");
            if (nSplit < 0)
            {
                return false;
            }
            strType = strUserData.Substring(0, nSplit);
            strUserData = strUserData.Substring(nSplit + 1);

            //para1
            nSplit = strUserData.IndexOf(",");
            if (nSplit < 0)
            {
                return false;
            }
            strPara1 = strUserData.Substring(0, nSplit);
            strUserData = strUserData.Substring(nSplit + 1);

            //para2
            nSplit = strUserData.IndexOf(",");
            if (nSplit < 0)
            {
                return false;
            }
            strPara2 = strUserData.Substring(0, nSplit);
            strUserData = strUserData.Substring(nSplit + 1);

            //para3
            nSplit = strUserData.IndexOf(",");
            if (nSplit < 0)
            {
                return false;
            }
            strPara3 = strUserData.Substring(0, nSplit);
            strUserData = strUserData.Substring(nSplit + 1);

            //path
            strPath = strUserData;

            return true;
        }


        /// <summary>
        /// Pauses the background music, and in the cinema scene mutes the film, before recording
        /// starts. Neither is restored here.
        /// </summary>
        public bool StartRecorder(string strType//type
        , string strPara1
        , string strPara2
        , string strPara3)
        {
            Debug.Log("=================StartRecorder");

            if (Game.Instance().AudioController != null)
            {
                Game.Instance().AudioController.BGM_Pause();
            }

            if (Application.loadedLevelName == GarviTor.Manager.GameSceneManager.SCENE_LEVEL_NAME_CINEMA)
            {
                // This assumes the scene controller object and its CinemaController exist in the
                // cinema scene; otherwise it throws a NullReferenceException, which is not caught.
                GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<global::CinemaController>().SetVolume(0);
            }

            // The trailing comma leaves an empty path slot, so the data returned later parses with
            // the same five-field layout.
            string strFinalParam = strType + "," + strPara1 + "," + strPara2 + "," + strPara3 + ",";

            try
            {
                string strRetUserData = m_smgMedia.CallStatic<string>("StartRecorder", strFinalParam);
                // Success means the plugin returned non-empty user data.
                return !string.IsNullOrEmpty(strRetUserData);
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access StartRecorder. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }
            return false;
        }


        /// <summary>
        /// Returns the fields of the stopped recording, with strPath holding the local file. It
        /// returns false if the plugin's reply does not parse.
        /// </summary>
        public bool StopRecorder(ref string strType//type
            , ref string strPara1
            , ref string strPara2
            , ref string strPara3
            , ref string strPath)
        {

            Debug.Log("=================StopRecorder");

            //多等一会再允许发送消息，防止急性子UI发送出问题
            m_nDelayTimes = 120;

            try
            {

                string strRetUserData = m_smgMedia.CallStatic<string>("StopRecorder");

                // Parsing failures return false and are not logged.
                return _GetMediaUserData(strRetUserData, ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath); ;
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access StopRecorder. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }

            return false;
        }

        public bool IsRecorder()
        {
            try
            {
                bool bIsRecorder = m_smgMedia.CallStatic<bool>("IsRecorder");
                return bIsRecorder;

            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access IsRecorder. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }

            return false;
        }

        public bool StartPlay(string strPathName)
        {
            Debug.Log("=================StartPlay" + strPathName);

            try
            {
                bool bStartRet = m_smgMedia.CallStatic<bool>("StartPlay", strPathName);
                return bStartRet;
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access StartPlay. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }
            return false;
        }

        public bool StopPlay()
        {
            //多等一会再允许发送消息，防止急性子UI发送出问题
            m_nDelayTimes = 120;

            try
            {
                bool bStopRet = m_smgMedia.CallStatic<bool>("StopPlay");
                return bStopRet;
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access StopPlay. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }
            return false;
        }

        public bool IsPlay()
        {
            try
            {
                bool bPlaying = m_smgMedia.CallStatic<bool>("IsPlay");
                return bPlaying;
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access IsPlay. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }
            return false;
        }



        /// <summary>
        /// Packs the fields into the same comma layout that _GetMediaUserData reads back from
        /// OnUploadOk, so none of type or para1 to para3 may contain a comma.
        /// </summary>
        public bool DoUpload(string strType//type
          , string strPara1
          , string strPara2
          , string strPara3
          , string strPath)
        {
            Debug.Log("=================DoUpload" + strPath);

            string strFinalParam = strType + "," + strPara1 + "," + strPara2 + "," + strPara3 + "," + strPath;

            try
            {
                bool uploadRet = m_smgHttp.CallStatic<bool>("DoUpload", strFinalParam);
                return uploadRet;
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access DoUpload. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }
            return false;
        }

        /// <summary>
        /// Polls for a finished upload. It returns false when nothing has finished or when the
        /// reply does not parse. On success, strPath holds the uploaded URL.
        /// </summary>
        public bool OnUploadOk(ref string strType//type
            , ref string strPara1
            , ref string strPara2
            , ref string strPara3
            , ref string strPath)
        {
            try
            {
                string strRetUserData = m_smgHttp.CallStatic<string>("OnUploadOk");

                return _GetMediaUserData(strRetUserData, ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath);
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access OnUploadOk. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }

            return false;
        }

        /// <summary>
        /// Uses the same comma rule as DoUpload. The finished result is picked up through
        /// OnDownloadOk in Update.
        /// </summary>
        public bool DoDownload(string strType//type
        , string strPara1
        , string strPara2
        , string strPara3
        , string strURL)
        {
            Debug.Log("=================DoDownload" + strURL);

            string strFinalParam = strType + "," + strPara1 + "," + strPara2 + "," + strPara3 + "," + strURL;

            try
            {                
                bool downloadRet = m_smgHttp.CallStatic<bool>("DoDownload", strFinalParam);
                return downloadRet;
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access DoDownload. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }
            return false;
        }

        /// <summary>
        /// Polls for a finished download. On success, strPath is the local file that Update passes
        /// to StartPlay.
        /// </summary>
        public bool OnDownloadOk(ref string strType//type
            , ref string strPara1
            , ref string strPara2
            , ref string strPara3
            , ref string strPath)
        {
            try
            {
                string strRetUserData = m_smgHttp.CallStatic<string>("OnDownloadOk");

                return _GetMediaUserData(strRetUserData, ref strType, ref strPara1, ref strPara2, ref strPara3, ref strPath);
            }
            catch (AndroidJavaException ex)
            {
                Debug.LogError("Cannot access OnDownloadOk. Verify that the jar is in Assets/Plugins/Android. " + ex);
            }

            return false;
        }

    }


}
