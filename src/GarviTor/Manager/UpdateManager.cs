using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using GarviTor.Manager;

namespace GarviTor.Manager {

    public sealed class UpdateManager : MonoBehaviour {

        /// <summary>
        /// the singleton object of updatemanager
        /// </summary>
        private static UpdateManager singleton = null;

        /// <summary>
        /// update whether succeed
        /// </summary>
        private bool bInited = false;

        #region download,related values.

        /// <summary>
        /// get the front end downloading numbers
        /// </summary>
        private int nFrontEndNum = 0;

        /// <summary>
        /// is download mode or not
        /// </summary>
        private bool bDownloadMode = false;

        private bool bDownloadBackend = false;

        /// <summary>
        /// download site url
        /// </summary>
        private string strDownloadUrl;

        /// <summary>
        /// two tables store version information
        /// </summary>
        private Hashtable htblLocalVersion = new Hashtable();
        private Hashtable htblRemoteVersion = new Hashtable();

        private Dictionary<EDownloadFileType, List<string>> dictNeedDownload = new Dictionary<EDownloadFileType, List<string>>();
        private int[] needDownload = new int[3];
        
        private bool[] bDownloadFlag = new bool[3];
        private WWW[] wwwDownload = new WWW[3];

        private Dictionary<string, EDownloadType> dictDowloading = new Dictionary<string, EDownloadType>();
        private List<string> listDownloaded = new List<string>();

        private float fLastTime;
        private float fWaitSeconds = 30;

        private Dictionary<string, TextureDownloadInfo> dictTexture = new Dictionary<string, TextureDownloadInfo>();
        #endregion

        public bool DownloadMode {
            get { return bDownloadMode; }
        }


        public string DownloadUrl {
            get {
                string urlBase = "Windows";
#if UNITY_IPHONE
                urlBase = "iOS";
#elif UNITY_ANDROID
                urlBase = "Android";
#endif
                string url = strDownloadUrl + urlBase + "/";
                return url;
            }
        }

        public bool DownloadBackend {
            get { return bDownloadBackend; }
            set { bDownloadBackend = value; }
        }

        public bool Init {
            get { return bInited; }
            set { bInited = value; }
        }

        /// <summary>
        /// The one on the GameController object of the first scene.
        /// </summary>
        public static UpdateManager NewInstance() {
            if (singleton == null)
                singleton = GameObject.FindGameObjectWithTag(Game.GAME_CONTROLLER_TAG_NAME).GetComponent<UpdateManager>();
            return singleton;
        }

        #region init operation
        public bool Initialize() {
            try {
                LoadSettings();

                if (DownloadMode) {
                    InitDownload();
                    PrepareDownload();
                    fLastTime = Time.time;
                }

            } catch (Exception e) {
                Debug.Log("Catch Exception :" + e.Message);
                Init = false;
                return false;
            }
            Init = true;
            return true;
        }

        private void InitDownload() {
            htblLocalVersion.Clear();
            htblRemoteVersion.Clear();
            
            for (int i = 0; i < bDownloadFlag.Length; ++i) {
                bDownloadFlag[i] = true;
                wwwDownload[i] = null;
                needDownload[i] = 0;
            }
            nFrontEndNum = 0;
            dictDowloading.Clear();
            listDownloaded.Clear();
            dictNeedDownload.Clear();
        }

        private void LoadSettings() {

           BuildAllTable.DownloadInfo downloadInfo = Game.Instance().TableManager.getBuildAllTable.GetDownloadInfo(1);
           if (null == downloadInfo) {
                throw new Exception("check buildall.xml for valid");
            }

           this.bDownloadMode = downloadInfo.download;
           this.strDownloadUrl = downloadInfo.downloadUrl;
           this.bDownloadBackend = downloadInfo.downloadBackend;
           this.fWaitSeconds = downloadInfo.waitSecond;           
        }

        private void DownloadVersionFile() {
            string strUrl = DownloadUrl + "version.txt";
            WWW downloader = new WWW(strUrl);
            while (!downloader.isDone)
                ;

            if (string.IsNullOrEmpty(downloader.error)) {
                Debug.Log("-----------UpdateManager-------------:" + "download version file : " + strUrl);
                string strPath = Application.persistentDataPath + "/" + "remoteversion.txt";

                File.WriteAllBytes(strPath, downloader.bytes);

                Debug.Log("-----------UpdateManager-------------:" + "download version file : write_path is " + strPath);
            } else {
                throw new Exception("DownloadVersionFile failed! " + downloader.error);
            }

            downloader.Dispose();
            downloader = null;
        }

        private void ReadLocalVersion_StreamingAssets_Path() {
            string path = "VersionInfo/";
            string name = "localversion.txt";
            LoadFile(Application.streamingAssetsPath, path + name, htblLocalVersion, ELoadFileInfo.LoadFileInfo_Apk);
        }

        private void ReadLocalVersion_PersistentData_Path() {
            string name = "localversion.txt";
            LoadFile(Application.persistentDataPath, name, htblLocalVersion, ELoadFileInfo.LoadFileInfo_WebOrCache);
        }

        private void ReadRemoteVersion_PersistentData_Path() {
            string name = "remoteversion.txt";
            LoadFile(Application.persistentDataPath, name, htblRemoteVersion, ELoadFileInfo.LoadFileInfo_WebOrCache);
        }

        private void LoadFile(string path, string name, Hashtable htblVersion, ELoadFileInfo eType) {
            StreamReader sr = null;

            try {
                string urlPrefix = GetUrlPrefix(eType);
                string url = urlPrefix + path + "/" + name;
                WWW  downloader = new WWW(url);
                while (!downloader.isDone)
                    ;

                if (!string.IsNullOrEmpty(downloader.error)) {
                    throw new Exception("LoadFile failed!" + downloader.error);
                }

                MemoryStream ms = new MemoryStream(downloader.bytes);
                sr = new StreamReader(ms);
            } catch (Exception e) {
                Debug.Log("-----------UpdateManager-------------:" + path + " " + name + " LoadFile failed! " + e.Message);
                return;
            }

            string line;
            while ((line = sr.ReadLine()) != null) {
                string[] sVersion = line.Split(new Char[] { ',' });

                if (sVersion.Length < 4) {
                    continue;
                }

                string strAssetName = sVersion[0];
                string strCrc32 = sVersion[1];
                string strSize = sVersion[2];
                string strVersionNum = sVersion[3];

                VersionInfo version = new VersionInfo();
                version.strAssetName = strAssetName;
                version.nCrc = Convert.ToUInt32(strCrc32);
                version.nSize = Convert.ToInt32(strSize);
                version.nVersionNum = Convert.ToInt32(strVersionNum);

                AddCorrectionVersionInfo(ref htblVersion, ref version, eType);                

            }

            sr.Close();
            sr.Dispose();

            Debug.Log("-----------UpdateManager-------------:" + "LoadFile " + path + " " + name + " success!");
        }

        private void AddCorrectionVersionInfo(ref Hashtable htblVersion, ref VersionInfo version, ELoadFileInfo eType) {
            string strAssetName = version.strAssetName;

            switch (eType) {
                case ELoadFileInfo.LoadFileInfo_Apk:
                    version.bInApk = true;
                    htblVersion[strAssetName] = version;
                    break;
                case ELoadFileInfo.LoadFileInfo_WebOrCache:
                    if (htblVersion.ContainsKey(strAssetName)) {
                        VersionInfo info = htblVersion[strAssetName] as VersionInfo;
                        if (info.nVersionNum < version.nVersionNum) {
                            htblVersion.Remove(strAssetName);
                            version.bInApk = false;
                            htblVersion[strAssetName] = version;
                        }
                    } else {
                        version.bInApk = false;
                        htblVersion[strAssetName] = version;
                    }
                    break;
            }
        }

        #endregion //init operation


        #region statistic need download
        private void PrepareDownload() {
            /// 1.download remote version
            DownloadVersionFile();

            /// 2.load local version
            ReadRemoteVersion_PersistentData_Path();
            ReadLocalVersion_StreamingAssets_Path();
            ReadLocalVersion_PersistentData_Path();

            GenerateDownloadMap();

            StatisticsNeedDownload();
        }

        private void GenerateDownloadMap() {

            for (int i = 0; i < 3; ++i) {
                if (!dictNeedDownload.ContainsKey((EDownloadFileType)i)) {
                    dictNeedDownload.Add((EDownloadFileType)i, new List<string>());
                }
            }

            foreach (DictionaryEntry downloadItem in htblRemoteVersion) {
                string strAssetBundleName = downloadItem.Key as string;
                if (!IsNeedDownload(strAssetBundleName)) {
                    continue;
                }

                /// download
                EDownloadFileType eType = GetDownloadFileType(strAssetBundleName);
                dictNeedDownload[eType].Add(strAssetBundleName);
            }

            // for model download priority
            List<string> listDownloadPriority = new List<string>();
            foreach (BuildAllTable.DownloadPriorityInfo priorityInfo in Game.Instance().TableManager.getBuildAllTable.DownloadPriorityTable.Values) {
                listDownloadPriority.Insert(0, priorityInfo.assetbundleName);
            }

            for (int i = 0; i < listDownloadPriority.Count; ++i) {
                string strAssetBundleName = listDownloadPriority[i];
                EDownloadFileType type = GetDownloadFileType(strAssetBundleName);
                if (dictNeedDownload[type].Contains(strAssetBundleName)) {
                    dictNeedDownload[type].Remove(strAssetBundleName);
                    dictNeedDownload[type].Insert(0, strAssetBundleName);
                }
            }
        }

        private void StatisticsNeedDownload() {
            for (int i = 0; i < 3; ++i) {
                CalculateNeedDownload((EDownloadFileType)i);
            }
        }

        private void CalculateNeedDownload(EDownloadFileType eType) {
            int nSize = 0;

            for (int i = 0; i < dictNeedDownload[eType].Count; ++i) {
                string strAssetBundleName = dictNeedDownload[eType][i];
                nSize += GetFileSize(strAssetBundleName);
            }

            needDownload[(int)eType] = nSize;
        }

        #endregion  // statistics need download

        #region gets operation
        public static string GetUrlPrefix(ELoadFileInfo eLoadFileType) {
            string urlPrefix = "file://";
            if (ELoadFileInfo.LoadFileInfo_Apk == eLoadFileType) {
                urlPrefix = string.Empty;
            }

            //extra processing for windows platform
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer) {
                urlPrefix = "file:///";
            }
            return urlPrefix;
        }

        public int GetFileSize(string strAssetBundleName) {
            int nFileSize = 0;

            if (htblRemoteVersion.Contains(strAssetBundleName)) {
                VersionInfo remote = htblRemoteVersion[strAssetBundleName] as VersionInfo;
                nFileSize = remote.nSize;
            }
            return nFileSize;
        }

        public static int CalculateFileSize(string path) {
            FileInfo fileInfo = new FileInfo(path);
            if (null != fileInfo) {
                return (int)fileInfo.Length;
            }
            return 0;
        }

        public static string GetVersionItemString(VersionInfo version) {
            string strAssetName = version.strAssetName;
            string strCrc32 = version.nCrc.ToString();
            string strSize = version.nSize.ToString();
            string strVersionNum = version.nVersionNum.ToString();
            string strItem = strAssetName + "," + strCrc32 + "," + strSize + "," + strVersionNum;
            return strItem;
        }

        public bool IsNeedDownload(string strAssetBundleName) {

            if (false == this.DownloadMode) {
                return false;
            }

            int nVersionNumLocal = -1;
            if (htblLocalVersion.Contains(strAssetBundleName)) {
                VersionInfo local = htblLocalVersion[strAssetBundleName] as VersionInfo;
                if (local.bInApk) {
                    return false;
                }
                nVersionNumLocal = local.nVersionNum;
            }

            int nVersionNumRemote = -1;
            if (htblRemoteVersion.Contains(strAssetBundleName)) {
                VersionInfo remote = htblRemoteVersion[strAssetBundleName] as VersionInfo;

                nVersionNumRemote = remote.nVersionNum;
            }

            if (nVersionNumLocal == nVersionNumRemote) {
                return false;
            }

            return true;
        }

        public static string GetDownloadFileExt(EDownloadFileType downloadFileType) {
            string strExt = string.Empty;
            switch (downloadFileType) {
                case EDownloadFileType.DownloadFileType_Scene:
                strExt = ".scenebundle";
                    break;
                case EDownloadFileType.DownloadFileType_Model:
                    strExt = ".assetbundle";
                    break;
                case EDownloadFileType.DownloadFileType_Texture:
                    strExt = ".texturebundle";
                    break;
            }
            return strExt;
        }

        private EDownloadFileType GetDownloadFileType(string strAssetbundleName) {
            EDownloadFileType eType = EDownloadFileType.DownloadFileType_Model;
            string strExt = strAssetbundleName.Substring(strAssetbundleName.LastIndexOf('.'));
            if (strExt == ".assetbundle") {
                eType = EDownloadFileType.DownloadFileType_Model;
            } else if (strExt == ".scenebundle") {
                eType = EDownloadFileType.DownloadFileType_Scene;
            } else if (strExt == ".texturebundle") {
                eType = EDownloadFileType.DownloadFileType_Texture;
            }
            return eType;
        }

        public static string ConvertTextureExt(string strAssetbundleName) {
            int idx = strAssetbundleName.LastIndexOf('.');
            if (idx > 0) {
                strAssetbundleName = strAssetbundleName.Substring(0, idx);
            } else {
                strAssetbundleName = strAssetbundleName.Substring(0);
            }
            strAssetbundleName += GetDownloadFileExt(EDownloadFileType.DownloadFileType_Texture);
            return strAssetbundleName;
        }


        public bool CanDownload(string strAssetbundleName) {
            if (Game.Instance().PlayerSettingManager.AutoDownloadWithWifi) {
                return true;
            }

            EDownloadFileType eType = GetDownloadFileType(strAssetbundleName);
            switch (eType) {
                case EDownloadFileType.DownloadFileType_Scene:
                    return Game.Instance().PlayerSettingManager.DownloadScene;
                case EDownloadFileType.DownloadFileType_Model:
                    return Game.Instance().PlayerSettingManager.DownloadJsZj;
                default:
                    return false;
            }
        }

        public bool CanDownload(EDownloadFileType eType) {
            switch (eType) {
                case EDownloadFileType.DownloadFileType_Scene:
                    return Game.Instance().PlayerSettingManager.DownloadScene;
                case EDownloadFileType.DownloadFileType_Model:
                    return Game.Instance().PlayerSettingManager.DownloadJsZj;
                default:
                    return false;
            }
        }

        public int GetNeedDownload(EDownloadFileType eType) {
            return needDownload[(int)eType];
        }

        public int GetDownloaded(EDownloadFileType eType) {
            int nDownloadedSize = 0;
            for (int i = 0; i < listDownloaded.Count; ++i) {
                string strAssetbundleName = listDownloaded[i];
                if (GetDownloadFileType(strAssetbundleName) == eType) {
                    nDownloadedSize += GetFileSize(strAssetbundleName);
                }
            }
            return nDownloadedSize;
        }

        public bool IsDownloadComplete(EDownloadFileType eType) {
            int nNeedDownload = GetNeedDownload(eType);
            int nDownloaded = GetDownloaded(eType);
            if (0 == nNeedDownload) {
                return true;
            }
            if (nNeedDownload <= nDownloaded) {
                return true;
            }
            return false;
        }

        public bool IsDownloadComplete() {
            for (int i = 0; i < 3; ++i) {
                if (!IsDownloadComplete((EDownloadFileType)i)) {
                    return false;
                }
            }
            return true;
        }

        public void AddToDownloading(string strAssetbundleName, EDownloadType eType = EDownloadType.DownloadType_FrontEnd) {
            bool bNeedDoAdd = IsNeedDownload(strAssetbundleName);
            if (bNeedDoAdd) {
                if (!dictDowloading.ContainsKey(strAssetbundleName)) {
                    dictDowloading.Add(strAssetbundleName, eType);
                    if (EDownloadType.DownloadType_FrontEnd == eType) {
                        nFrontEndNum++;
                    }
                }
                if (EDownloadType.DownloadType_FrontEnd == eType) {
                    DownloadBackend = false;
                }
            }
        }

        private bool IsDownloading(string strAssetbundleName) {
            return dictDowloading.ContainsKey(strAssetbundleName);
        }

        private void DownloadSuccess(string strAssetbundleName, EDownloadType eDownloadType) {
            EDownloadFileType eType = GetDownloadFileType(strAssetbundleName);
            dictNeedDownload[eType].Remove(strAssetbundleName);
            dictDowloading.Remove(strAssetbundleName);
            listDownloaded.Add(strAssetbundleName);
            if (EDownloadType.DownloadType_FrontEnd == eDownloadType) {
                nFrontEndNum--;

                if (nFrontEndNum == 0) {
                    DownloadBackend = true;
                }
            }
        }
        #endregion  // gets operation

        #region (create,delete) file
        private void CreateFile(string path, string name, string info) {
            StreamWriter sw;
            FileInfo t = new FileInfo(path + "//" + name);
            if (!t.Exists) {
                sw = t.CreateText();
            } else {
                sw = t.AppendText();
            }
            sw.WriteLine(info);
            sw.Close();
            sw.Dispose();
        }

        private void DeleteFile(string path, string name) {
            File.Delete(path + "//" + name);
        }
        #endregion  // (create,delete) file

        #region download operations

        #region assetbundle deal
        public ELoadFileInfo GetAssetbundleFile(string strAssetBundleName, out int nVersionNum) {
            nVersionNum = -1;

            if (false == DownloadMode) {
                return ELoadFileInfo.LoadFileInfo_Apk;
            }

            if (htblRemoteVersion.Contains(strAssetBundleName)) {
                VersionInfo remote = htblRemoteVersion[strAssetBundleName] as VersionInfo;
                nVersionNum = remote.nVersionNum;
            }

            if (htblLocalVersion.Contains(strAssetBundleName)) {
                VersionInfo local = htblLocalVersion[strAssetBundleName] as VersionInfo;
                if (local.bInApk) {
                    nVersionNum = local.nVersionNum;
                    return ELoadFileInfo.LoadFileInfo_Apk;
                }
            }

            if (-1 == nVersionNum) {
                Debug.LogError("GetAssetbundleFile " + strAssetBundleName + " failed");
                return ELoadFileInfo.LoadFileInfo_Invalid;
            }

            return ELoadFileInfo.LoadFileInfo_WebOrCache;
        }

        public WWW GetAssetbundleWWW(ELoadFileInfo loadFileInfo, string strAssetbundleName, int nVersionNum) {
            string strUrl = string.Empty;
            switch (loadFileInfo) {
                case ELoadFileInfo.LoadFileInfo_Apk:
                    strUrl = UpdateManager.GetUrlPrefix(ELoadFileInfo.LoadFileInfo_Apk);
                    strUrl += Application.streamingAssetsPath + "/" +  "assetbundles" + "/";
                    return new WWW(strUrl + strAssetbundleName);
                case ELoadFileInfo.LoadFileInfo_WebOrCache:
                    strUrl = this.DownloadUrl;
                    /// frontend download
                    AddToDownloading(strAssetbundleName, EDownloadType.DownloadType_FrontEnd);

                    return LoadFromCacheOrDownload(strUrl, strAssetbundleName, nVersionNum);
               default:
                    break;
            }
            return null;
        }
        #endregion //assetbundle deal

        #region scene deal
        public ELoadFileInfo GetSceneFile(string strAssetBundleName, out int nVersionNum) {
            nVersionNum = 0;

            if (false == DownloadMode) {
                return ELoadFileInfo.LoadFileInfo_Apk;
            }

            if (htblLocalVersion.Contains(strAssetBundleName)) {
                VersionInfo local = htblLocalVersion[strAssetBundleName] as VersionInfo;
                if (local.bInApk) {
                    nVersionNum = local.nVersionNum;
                    return ELoadFileInfo.LoadFileInfo_Apk;
                }
            }

            if (htblRemoteVersion.Contains(strAssetBundleName)) {
                VersionInfo remote = htblRemoteVersion[strAssetBundleName] as VersionInfo;
                nVersionNum = remote.nVersionNum;
            }

            return ELoadFileInfo.LoadFileInfo_WebOrCache;
        }

        public WWW GetSceneWWW(ELoadFileInfo loadFileInfo, string strAssetbundleName, int nVersionNum) {
            string strUrl = string.Empty;
            switch (loadFileInfo) {
                case ELoadFileInfo.LoadFileInfo_Apk:
                    break;
                case ELoadFileInfo.LoadFileInfo_WebOrCache:
                    AddToDownloading(strAssetbundleName, EDownloadType.DownloadType_FrontEnd);

                    strUrl = this.DownloadUrl;
                    break;
            }
            return LoadFromCacheOrDownload(strUrl, strAssetbundleName, nVersionNum);
        }

        #endregion //scene deal



        #region texture deal
        public ELoadFileInfo GetTextureFile(string strAssetBundleName, out int nVersionNum) {
            nVersionNum = -1;

            if (false == DownloadMode) {
                return ELoadFileInfo.LoadFileInfo_Apk;
            }

            if (htblRemoteVersion.Contains(strAssetBundleName)) {
                VersionInfo remote = htblRemoteVersion[strAssetBundleName] as VersionInfo;
                nVersionNum = remote.nVersionNum;
            }

            if (htblLocalVersion.Contains(strAssetBundleName)) {
                VersionInfo local = htblLocalVersion[strAssetBundleName] as VersionInfo;
                if (local.bInApk) {
                    nVersionNum = local.nVersionNum;
                    return ELoadFileInfo.LoadFileInfo_Apk;
                }
            }

            if (-1 == nVersionNum) {
                Debug.LogError("GetAssetbundleFile " + strAssetBundleName + " failed");
                return ELoadFileInfo.LoadFileInfo_Invalid;
            }

            return ELoadFileInfo.LoadFileInfo_WebOrCache;
        }

        public WWW GetTextureWWW(ELoadFileInfo loadFileInfo, string strAssetbundleName, int nVersionNum) {
            string strUrl = string.Empty;
            switch (loadFileInfo) {
                case ELoadFileInfo.LoadFileInfo_Apk:
                    strUrl = UpdateManager.GetUrlPrefix(ELoadFileInfo.LoadFileInfo_Apk);
                    strUrl += Application.streamingAssetsPath + "/" + "ClothesIcon" + "/";

                    WWW www  = new WWW(strUrl + strAssetbundleName);
                    return www;
                case ELoadFileInfo.LoadFileInfo_WebOrCache:
                    strUrl = this.DownloadUrl;
                    /// frontend download
                    AddToDownloading(strAssetbundleName, EDownloadType.DownloadType_FrontEnd);

                    return LoadFromCacheOrDownload(strUrl, strAssetbundleName, nVersionNum);
                default:
                    break;
            }
            return null;
        }

        public void DownloadTexture(string strAssetbundleName, UITexture uiTexture) {
            strAssetbundleName = ConvertTextureExt(strAssetbundleName);
            if (dictTexture.ContainsKey(strAssetbundleName)) {
                TextureDownloadInfo info = dictTexture[strAssetbundleName];
                info.uiTexture = uiTexture;
            } else {
                TextureDownloadInfo info = new TextureDownloadInfo();
                info.uiTexture = uiTexture;
                dictTexture.Add(strAssetbundleName, info);
            }
        }

        public void DownloadTexture(string strAssetbundleName, WWW wwwTexture) {
            if (dictTexture.ContainsKey(strAssetbundleName)) {
                TextureDownloadInfo info = dictTexture[strAssetbundleName];
                info.wwwTexture = wwwTexture;
            } else {
                TextureDownloadInfo info = new TextureDownloadInfo();
                info.wwwTexture = wwwTexture;
                dictTexture.Add(strAssetbundleName, info);
            }
        }

        public void UpdateTexture(string strImageName, UITexture textureGoodsImage) {
            StartCoroutine(Game.Instance().UpdateManager.DoUpdateTexture(strImageName, textureGoodsImage));
        }

        IEnumerator DoUpdateTexture(string strImageName, UITexture textureGoodsImage) {
            Texture2D texture = null;

            WWW wwwTexture = GetWWW(ConvertTextureExt(strImageName));
            if (wwwTexture == null) {
                yield break;
            }
            while (!wwwTexture.isDone) {
                yield return 0;
            }

            string strNewImageName = strImageName;
            if (IsNeedDownload(UpdateManager.ConvertTextureExt(strImageName))) {
                strNewImageName = "null";
            }

            if (wwwTexture != null && (wwwTexture.assetBundle != null)) {
                Debug.Log("-----------UpdateManager-------------:" + "wwwTexture is valid:load texture from assetbundle for " + strImageName + " replaced with " + strNewImageName);
            } else {
                Debug.Log("-----------UpdateManager-------------:" + "wwwTexture is null:load texture from assetbundle for " + strImageName + " replaced with " + strNewImageName);
                yield break;
            }
            texture = wwwTexture.assetBundle.Load(strNewImageName, typeof(Texture2D)) as Texture2D;
            if (texture) {
                Debug.Log("-----------UpdateManager-------------:" + "GetTexture2D:texture is valid for " + strImageName + "replaced with " + strNewImageName);
            } else {
                Debug.Log("-----------UpdateManager-------------:" + "GetTexture2D:texture is null for " + strImageName + "replaced with " + strNewImageName);
            }
            wwwTexture.assetBundle.Unload(false);
            if (texture != null) {
                textureGoodsImage.mainTexture = texture;
            }
            yield return 1;
        }

        private void RefreshTexture(string strAssetbundleName) {
            EDownloadFileType eType = GetDownloadFileType(strAssetbundleName);
            if (EDownloadFileType.DownloadFileType_Texture == eType && dictTexture.ContainsKey(strAssetbundleName)) {
                TextureDownloadInfo info = dictTexture[strAssetbundleName];
                strAssetbundleName = strAssetbundleName.Substring(0, strAssetbundleName.LastIndexOf('.'));
                Debug.Log("-----------UpdateManager-------------:" + "RefreshTexture:" + strAssetbundleName);
                Game.Instance().UpdateManager.UpdateTexture(strAssetbundleName, info.uiTexture);
                Debug.Log("-----------UpdateManager-------------:" + "RefreshTexture:" + strAssetbundleName);
            }
        }
        #endregion //texture deal

        public WWW GetWWW(string strAssetbundleName) {
            EDownloadFileType eType = GetDownloadFileType(strAssetbundleName);
            switch (eType) {
                case EDownloadFileType.DownloadFileType_Scene: {
                        int nVersionNum;
                        ELoadFileInfo loadFileInfo = Game.Instance().UpdateManager.GetSceneFile(strAssetbundleName, out nVersionNum);
                        WWW www = GetSceneWWW(loadFileInfo, strAssetbundleName, nVersionNum);
                        return www;
                    }
                case EDownloadFileType.DownloadFileType_Model: {
                        int nVersionNum;
                        ELoadFileInfo loadFileInfo = GetAssetbundleFile(strAssetbundleName, out nVersionNum);
                        WWW www = GetAssetbundleWWW(loadFileInfo, strAssetbundleName, nVersionNum);
                        return www;
                    }
                case EDownloadFileType.DownloadFileType_Texture: {
                        int nVersionNum;
                        ELoadFileInfo loadFileInfo = GetTextureFile(strAssetbundleName, out nVersionNum);
                        WWW wwwTexture = GetTextureWWW(loadFileInfo, strAssetbundleName, nVersionNum);
                        if (wwwTexture != null) {
                            Debug.Log("-----------UpdateManager-------------:" + "GetWWW:wwwTexture is valid " + strAssetbundleName);
                        } else {
                            Debug.Log("-----------UpdateManager-------------:" + "GetWWW:wwwTexture is null " + strAssetbundleName);
                        }
                        return wwwTexture;
                    }
                default:
                    break;
            }
            return null;
        }

        public Texture2D GetTexture2D(string strImageName) {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
                WWW wwwTexture = GetWWW(UpdateManager.ConvertTextureExt(strImageName));
                if (!wwwTexture.isDone) {
                    //텍스쳬 다운로드가 끝나지 않았으면 돌려준다.
                    return null;
                }

                string strNewImageName = strImageName;
                if (IsNeedDownload(UpdateManager.ConvertTextureExt(strImageName))) {
                    strNewImageName = "null";
                }

                if (wwwTexture != null && (wwwTexture.assetBundle != null)) {
                    Debug.Log("-----------UpdateManager-------------:" + "wwwTexture is valid:load texture from assetbundle for " + strImageName + " replaced with " + strNewImageName);
                } else {
                    Debug.Log("-----------UpdateManager-------------:" + "wwwTexture is null:load texture from assetbundle for " + strImageName + " replaced with " + strNewImageName);
                    return null;
                }
                Texture2D texture = wwwTexture.assetBundle.Load(strNewImageName, typeof(Texture2D)) as Texture2D;
                if (texture) {
                    Debug.Log("-----------UpdateManager-------------:" + "GetTexture2D:texture is valid for " + strImageName + "replaced with " + strNewImageName);
                } else {
                    Debug.Log("-----------UpdateManager-------------:" + "GetTexture2D:texture is null for " + strImageName + "replaced with " + strNewImageName);
                }
                wwwTexture.assetBundle.Unload(false);
                return texture;
            } else {
                WWW wwwTexture = GetWWW(UpdateManager.ConvertTextureExt(strImageName));
                if (!wwwTexture.isDone) {
                    return null;
                }
                if (wwwTexture != null && (wwwTexture.texture != null)) {
                    Debug.Log("-----------UpdateManager-------------:" + "wwwTexture is valid:load texture from assetbundle for " + strImageName);
                } else {
                    Debug.Log("-----------UpdateManager-------------:" + "wwwTexture is null:load texture from assetbundle for " + strImageName);
                }
                Texture2D texture = wwwTexture.texture;
                if (texture) {
                    Debug.Log("-----------UpdateManager-------------:" + "GetTexture2D:texture is valid for " + strImageName);
                } else {
                    Debug.Log("-----------UpdateManager-------------:" + "GetTexture2D:texture is null for " + strImageName);
                }
                return texture;
            }
        }

        private WWW LoadFromCacheOrDownload(string strUrl, string strAssetbundleName, int nVersionNum) {
            bool bNeedDoAdd = IsNeedDownload(strAssetbundleName);

            if (bNeedDoAdd) {
                if (EDownloadFileType.DownloadFileType_Texture == GetDownloadFileType(strAssetbundleName)) {
                    this.DownloadTexture(strAssetbundleName, new WWW(strUrl + strAssetbundleName));
                    string strWWWUrl = UpdateManager.GetUrlPrefix(ELoadFileInfo.LoadFileInfo_Apk);
                    strWWWUrl += Application.streamingAssetsPath + "/" + "ClothesIcon" + "/null" + UpdateManager.GetDownloadFileExt(EDownloadFileType.DownloadFileType_Texture);
                    Debug.Log("-----------UpdateManager-------------:" + "LoadFromCacheOrDownload:" + strWWWUrl + " replace for " + strUrl + strAssetbundleName);
                    WWW www = new WWW(strWWWUrl);
                    return www;
                } else {
                    return new WWW(strUrl + strAssetbundleName);
                }
            } else {
                string strWWWUrl = UpdateManager.GetUrlPrefix(ELoadFileInfo.LoadFileInfo_WebOrCache);
                if (EDownloadFileType.DownloadFileType_Texture == GetDownloadFileType(strAssetbundleName)) {
                    Debug.Log("-----------UpdateManager-------------:" + "LoadFromCacheOrDownload:" + strWWWUrl + Application.persistentDataPath + "/" + strAssetbundleName);
                    WWW www = new WWW(strWWWUrl + Application.persistentDataPath + "/" + strAssetbundleName);
                    return www;
                } else {
                    return new WWW(strWWWUrl + Application.persistentDataPath + "/" + strAssetbundleName);
                }
            }
        }

        public void DoDownload() {
            if (!DownloadMode) {
                return;
            }

            /// wait until front end download complete then do backend download...
            if (!DownloadBackend) {
                return;
            }

            for (int i = 0; i < bDownloadFlag.Length; ++i) {
                bool bFlag = bDownloadFlag[i];

                // skip while a backend download is still running
                if ((wwwDownload[i] != null) && !wwwDownload[i].isDone) {
                    continue;
                }

                if ((wwwDownload[i] != null) && (dictNeedDownload[(EDownloadFileType)i].Count > 0)) {
                    string strAssetbundleName = wwwDownload[i].url.Substring(wwwDownload[i].url.LastIndexOf('/') + 1);
                    UpdateVersion(wwwDownload[i], strAssetbundleName, EDownloadType.DownloadType_BackEnd);
                }
                wwwDownload[i] = null;

                if (bFlag && dictNeedDownload[(EDownloadFileType)i].Count > 0) {
                    string strAssetbundleName = dictNeedDownload[(EDownloadFileType)i][0];

                    if (!IsDownloading(strAssetbundleName) && CanDownload(strAssetbundleName)) {
                        string strUrl = DownloadUrl + strAssetbundleName;
                        int nVersionNum = 0;
                        if (htblRemoteVersion.Contains(strAssetbundleName)) {
                            VersionInfo remote = htblRemoteVersion[strAssetbundleName] as VersionInfo;

                            nVersionNum = remote.nVersionNum;
                        }

                        AddToDownloading(strAssetbundleName, EDownloadType.DownloadType_BackEnd);

                        wwwDownload[i] = new WWW(strUrl);
                    }
                }
            }
        }

        public void UpdateVersion(WWW wwwAssetbundle, string strAssetbundleName, EDownloadType eType = EDownloadType.DownloadType_FrontEnd) {
            int nVersionNum = 0;
            ELoadFileInfo loadFileInfo = GetAssetbundleFile(strAssetbundleName, out nVersionNum);
            if (loadFileInfo == ELoadFileInfo.LoadFileInfo_Apk) {
                return;
            }

            if (loadFileInfo == ELoadFileInfo.LoadFileInfo_WebOrCache) {
                VersionInfo version = null;
                if (htblRemoteVersion.Contains(strAssetbundleName)) {
                    version = htblRemoteVersion[strAssetbundleName] as VersionInfo;
                    version.bInApk = false;
                }

                if (htblLocalVersion.Contains(strAssetbundleName)) {
                    VersionInfo local = htblLocalVersion[strAssetbundleName] as VersionInfo;
                    if (local.nVersionNum == version.nVersionNum) {
                        return;
                    }

                    htblLocalVersion.Remove(strAssetbundleName);
                }

                htblLocalVersion[strAssetbundleName] = version;

                DownloadSuccess(strAssetbundleName, eType);

                WriteAssetBundle(wwwAssetbundle, strAssetbundleName);
                WriteVersionFile();

                if (eType == EDownloadType.DownloadType_FrontEnd) {
                    if (EDownloadFileType.DownloadFileType_Texture != GetDownloadFileType(strAssetbundleName)) {
                        wwwAssetbundle = GetWWW(strAssetbundleName);
                    }
                }

                RefreshTexture(strAssetbundleName);
            }
        }

        void WriteAssetBundle(WWW wwwAssetbundle, string strAssetbundleName) {
            /// write asset bundle to persistent data path
            try {
                if (!IsInsideFolder(Application.persistentDataPath, strAssetbundleName)) {
                    Debug.Log("WriteAssetBundle skipped invalid name " + strAssetbundleName);
                    return;
                }
                string strPath = Application.persistentDataPath + "/" + strAssetbundleName;
                DeleteFile(Application.persistentDataPath, strAssetbundleName);
                File.WriteAllBytes(strPath, wwwAssetbundle.bytes);
            } catch (Exception e) {
                Debug.Log(e.Message);
            }
        }

        private static bool IsInsideFolder(string folder, string name) {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(folder, name));
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        void WriteVersionFile() {
            string name = "localversion.txt";

            DeleteFile(Application.persistentDataPath, name);

            foreach (VersionInfo version in htblLocalVersion.Values) {
                if (!version.bInApk) {
                    string strVersion = GetVersionItemString(version);
                    CreateFile(Application.persistentDataPath, name, strVersion);
                }
            }
        }

        private void CheckTextureDownloadList() {
            List<string> listComplete = new List<string>();
            foreach (string strAssetbundleName in dictTexture.Keys) {
                TextureDownloadInfo info = dictTexture[strAssetbundleName];
                if (info != null) {
                    WWW www = info.wwwTexture;
                    if (www != null) {
                        if (www.isDone && string.IsNullOrEmpty(www.error)) {
                            UpdateVersion(www, strAssetbundleName);
                            listComplete.Add(strAssetbundleName);
                        }
                    }
                }
            }
            for (int i = 0; i < listComplete.Count; ++i) {
                string strAssetbundleName = listComplete[i];
                dictTexture.Remove(strAssetbundleName);
            }
        }

        #endregion  // download operations

        #region unity msg handle
        // Update is called once per frame
        public void Update() {
            float fCurTime = Time.time;
            if (fCurTime >= fLastTime + fWaitSeconds) {
                fLastTime = fCurTime;
                Game.Instance().UpdateManager.DoDownload();
                CheckTextureDownloadList();
            }
        }
        #endregion
    }
}
