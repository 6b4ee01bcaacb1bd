/*
 * Loads the game's XML configuration tables from the Tables folder under streaming assets and
 * keeps them in memory for lookup. TableManager.Initialize creates and loads StringTable,
 * MaidTalkTable, FpsLimitTable and BuildAllTable in turn. Each Load builds a URL from the shared
 * TableFolder, blocks until its WWW request is done, parses the bytes with XmlDocument and fills
 * hashtables or lists from each element's attributes. A parse or conversion error inside a Load is
 * caught and logged, so that table can end up empty or partly filled while the later tables still
 * load. BuildAllTable can also flip one download flag in its XML and save the document under
 * Assets/StreamingAssets.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using GarviTor;

namespace GarviTor.Manager
{
    /// <summary>
    /// 配置表Manager.
    /// </summary>
    public class TableManager
    {
        GameObject[] tableGameObjects;

        /// <summary>
        /// Rebuilt on every access from three parts: the prefix that UpdateManager returns for the
        /// Apk load kind, then Application.streamingAssetsPath, then "/Tables/". A table's URL is
        /// this value followed by its TABLE_NAME.
        /// </summary>
        static public string TableFolder
        {
            get
            {
                string url = UpdateManager.GetUrlPrefix(ELoadFileInfo.LoadFileInfo_Apk);
                url = url + Application.streamingAssetsPath + "/Tables/";
                return url;
            }
        }
        /// <summary>
        /// Null until Initialize runs. GetStringValueByID checks for that case; GetStringTable and
        /// _Table do not.
        /// </summary>
        StringTable stringTable;
        public StringTable _Table
        {
            get { return stringTable; }
        }

        /// <summary>
        /// Public fields assigned by Initialize; they stay null before it runs.
        /// </summary>
        public MaidTalkTable m_MaidTalkTable;
        public FpsLimitTable m_FpsLimitTable;
        public BuildAllTable m_BuildAllTable;

        public TableManager()
        {
        }

        //获取字符表
        public Hashtable GetStringTable()
        {
            // Returns the live hashtable keyed by scene name rather than a copy, so a caller that
            // adds or removes entries changes what GetItemInfo sees. Throws NullReferenceException
            // if Initialize has not run.
            return stringTable._StringTable;        
        }

        public FpsLimitTable getLimitTable
        {
            get { return m_FpsLimitTable; }
        }

        public BuildAllTable getBuildAllTable
        {
            get { return m_BuildAllTable; }
        }

        /// <summary>
        /// Each Load blocks the calling thread until its file has been fetched, so this runs four
        /// synchronous fetches in this order. Calling it again replaces all four table objects with
        /// freshly loaded ones.
        /// </summary>
        public void Initialize()
        {
            stringTable = new StringTable();
            stringTable.Load();

            m_MaidTalkTable = new MaidTalkTable();
            m_MaidTalkTable.Load();

            m_FpsLimitTable = new FpsLimitTable();
            m_FpsLimitTable.Load();

            m_BuildAllTable = new BuildAllTable();
            m_BuildAllTable.Load();

        }

        /// <summary>
        /// Returns string.Empty when Initialize has not run or when no row has this ID. The search
        /// is a linear scan inside StringTable.GetStringValue.
        /// </summary>
        public string GetStringValueByID(uint uID)
        {
            if (stringTable != null)
            {
                return stringTable.GetStringValue(uID);
            }

            return string.Empty;
        }

    }

    /// <summary>
    /// 字符串搜索表
    ///</summary>
    public class StringTable
    {
        /// <summary>
        /// 字符串对照表
        /// </summary>
        Hashtable stringTables = new Hashtable();


        /// <summary>
        /// 表格文件名.
        /// </summary>
        public static string TABLE_NAME = "scenedefine.xml";

        /// <summary>
        /// Fetches scenedefine.xml and adds one ItemInfo for each child element of the root, keyed
        /// by its scenename attribute. Every attribute read below is required: a missing one causes
        /// a NullReferenceException, which the catch logs. Rows read before the failing one stay in
        /// the table. The table is not cleared first, so a second Load keeps the rows from the
        /// first.
        /// </summary>
        public void Load()
        {
            string strPath = TableManager.TableFolder + TABLE_NAME;

            //URL不通对加载问题不大.
            WWW tempWWW = new WWW(strPath);
            // Waits here until the request finishes, with no timeout. The method does not continue
            // until the file has been read or the request has ended.
            while (!tempWWW.isDone)
            {
            }

            // If bytes is null, an empty stream is used instead. Loading an empty stream throws
            // XmlException inside the try, so the failure is logged rather than thrown to the
            // caller.
            MemoryStream ms = new MemoryStream(tempWWW.bytes ?? new byte[0]);

            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, DTDs or entities that point to other files or URLs are not fetched
            // during parsing.
            xmldoc.XmlResolver = null;

            try
            {
                xmldoc.Load(ms);

                XmlNode node = xmldoc.DocumentElement;
                // Walks the root's direct children in document order; each one is expected to be
                // an element that carries all nine attributes read below.
                for (XmlNode itemNode = node.FirstChild; itemNode != null; itemNode = itemNode.NextSibling)
                {
                    ItemInfo info = new ItemInfo();

                    // Parsed with Convert.ToUInt32, so a value such as -1 throws OverflowException
                    // and a non-numeric value throws FormatException. Either one ends the loading
                    // of this file.
                    info.itemID = Convert.ToUInt32(itemNode.Attributes.GetNamedItem("id").Value);
                    info.itemStringValue = itemNode.Attributes.GetNamedItem("scenename").Value;
                    info.name = itemNode.Attributes.GetNamedItem("name").Value;
                    info.desc = itemNode.Attributes.GetNamedItem("desc").Value;
                    info.unlockCondition = itemNode.Attributes.GetNamedItem("unlockcondition").Value;
                    info.itemStrGuid = itemNode.Attributes.GetNamedItem("itemstrguid").Value;
                    info.itemNum = Convert.ToUInt32(itemNode.Attributes.GetNamedItem("itemnum").Value);
                    info.moneyNum = Convert.ToUInt32(itemNode.Attributes.GetNamedItem("moneynum").Value);
                    info.goldNum = Convert.ToUInt32(itemNode.Attributes.GetNamedItem("goldnum").Value);

                    // When two rows share a scenename, the first one wins and later ones are
                    // dropped without a message. For example, rows named A with ids 3 and then 7
                    // leave id 7 out of the table.
                    if (!stringTables.Contains(info.itemStringValue))
                    {
                        stringTables.Add(info.itemStringValue, info);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log("Load " + TABLE_NAME + " error:" + ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// 得到取指定的字符串
        /// </summary>
        public string GetStringValue(uint uID)
        {
            // Linear scan over all rows, because the table is keyed by scene name rather than ID.
            // Hashtable enumeration order is not defined, so if two rows share an ID, either of
            // their strings may come back.
            foreach (ItemInfo info in stringTables.Values)
            {
                if (info.itemID == uID)
                    return info.itemStringValue;
            }
            return string.Empty;
        }

        public Hashtable _StringTable
        {
            get
            {
                return stringTables;
            }
        }

        /// <summary>
        /// Exact, case-sensitive key lookup by scene name. Returns null when the name is absent
        /// rather than throwing.
        /// </summary>
        public ItemInfo GetItemInfo(string strSceneName)
        {
            if (stringTables.Contains(strSceneName))
            {
                return stringTables[strSceneName] as ItemInfo;
            }
            return null;
        }

        /// <summary>
        /// One row of scenedefine.xml. Clear sets every field to zero or string.Empty, and Load
        /// then overwrites all nine of them.
        /// </summary>
        public class ItemInfo
        {
            public uint itemID;
            public string itemStringValue;
            public string name;
            public string desc;
            public string unlockCondition;
            public string itemStrGuid;
            public uint itemNum;
            public uint moneyNum;
            public uint goldNum;

            public ItemInfo()
            {
                Clear();
            }
            public void Clear()
            {
                this.itemID = 0;
                this.itemStringValue = string.Empty;
                this.name = string.Empty;
                this.desc = string.Empty;
                this.unlockCondition = string.Empty;
                this.itemStrGuid = string.Empty;
                this.itemNum = 0;
                this.moneyNum = 0;
                this.goldNum = 0;
            }
        }


    }

    /// <summary>
    /// Holds talk lines from maid_talk.xml, split into two lists by their type attribute;
    /// GetRandTalk picks text from one of the lists.
    /// </summary>
    public class MaidTalkTable
    {
        //talk表
        private List<TalkInfo> m_SelfList = new List<TalkInfo>();
        private List<TalkInfo> m_OtherList = new List<TalkInfo>();

        public class TalkInfo
        {
            public uint m_dwID;//对应的ID
            public string m_strType;//对话类型
            public string m_strText;//文本内容
            public TalkInfo()
            {
                Clear();
            }
            public void Clear()
            {
                this.m_dwID = 0;
                this.m_strType = string.Empty;
                this.m_strText = string.Empty;
            }
        }

        public static string TABLE_NAME = "maid_talk.xml";
        /// <summary>
        /// Uses the same fetch and parse steps as StringTable.Load. The two lists are emptied only
        /// after the document has parsed, so a file that fails to parse leaves the previous lines
        /// in place. A bad row stops the loop, and the rows before it are kept.
        /// </summary>
        public void Load()
        {
            string strPath = TableManager.TableFolder + TABLE_NAME;

            //URL不通对加载问题不大.
            WWW tempWWW = new WWW(strPath);
            while (!tempWWW.isDone)
            {
            }

            MemoryStream ms = new MemoryStream(tempWWW.bytes ?? new byte[0]);

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.Load(ms);

                XmlNode node = xmldoc.DocumentElement;
                XmlNode itemNode = node.FirstChild;
                m_SelfList.Clear();
                m_OtherList.Clear();
                for (; itemNode != null; itemNode = itemNode.NextSibling)
                {
                    TalkInfo info = new TalkInfo();
                    info.m_dwID = Convert.ToUInt32(itemNode.Attributes.GetNamedItem("id").Value);
                    info.m_strType = itemNode.Attributes.GetNamedItem("type").Value;
                    info.m_strText = itemNode.Attributes.GetNamedItem("text").Value;
                    // Exact, case-sensitive comparison: only the type "self" goes to the self
                    // list. Every other value, including "Self" or an empty type, goes to the
                    // other list.
                    if (info.m_strType == "self")
                    {
                        m_SelfList.Add(info);
                    }
                    else
                    {
                        m_OtherList.Add(info);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so with 3 lines the index is
        /// 0, 1 or 2. Returns string.Empty when the chosen list is empty, which includes the case
        /// where Load has not run.
        /// </summary>
        public string GetRandTalk(bool bIsSelf)
        {
            List<TalkInfo> array = bIsSelf? this.m_SelfList : this.m_OtherList;
            int nSize = array.Count;
            if (nSize <= 0)
                return string.Empty;

            int nRandInt = UnityEngine.Random.Range(0, nSize);
            return array[nRandInt].m_strText;
        }

    }

    /// <summary>
    /// Holds rows from fpscontroldata.xml, keyed by their integer id; each row gives fps, distance
    /// and shownum values.
    /// </summary>
    public class FpsLimitTable
    {
        /// <summary>
        /// 字符串对照表
        /// </summary>
        Hashtable stringTables = new Hashtable();

        /// <summary>
        /// 表格文件名.
        /// </summary>
        public static string TABLE_NAME = "fpscontroldata.xml";

        /// <summary>
        /// Follows the same fetch and parse pattern as StringTable.Load. Here all four attributes
        /// are parsed as Int32, so an empty or non-numeric value throws FormatException and ends
        /// the loop; earlier rows are kept.
        /// </summary>
        public void Load()
        {
            string strPath = TableManager.TableFolder + TABLE_NAME;

            //URL不通对加载问题不大.
            WWW tempWWW = new WWW(strPath);
            while (!tempWWW.isDone)
            {
            }

            MemoryStream ms = new MemoryStream(tempWWW.bytes ?? new byte[0]);

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;

            try
            {
                xmldoc.Load(ms);
                XmlNode node = xmldoc.DocumentElement;
                for (XmlNode itemNode = node.FirstChild; itemNode != null; itemNode = itemNode.NextSibling)
                {
                    ItemInfo info = new ItemInfo();

                    info.itemID = Convert.ToInt32(itemNode.Attributes.GetNamedItem("id").Value);
                    info.fpsLimit = Convert.ToInt32(itemNode.Attributes.GetNamedItem("fps").Value);
                    info.distance = Convert.ToInt32(itemNode.Attributes.GetNamedItem("distance").Value);
                    info.shownum = Convert.ToInt32(itemNode.Attributes.GetNamedItem("shownum").Value);

                    // The key is the boxed int id. The first row with a given id wins, and later
                    // duplicates are skipped.
                    if (!stringTables.Contains(info.itemID))
                    {
                        stringTables.Add(info.itemID, info);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log("Load scenedefine.xml error:" + ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Counts the distinct ids loaded, which can be fewer than the rows in the file when ids
        /// repeat.
        /// </summary>
        public int GetRecordNum()
        {
            return stringTables.Count;
        }

        public Hashtable _StringTable
        {
            get
            {
                return stringTables;
            }
        }

        /// <summary>
        /// Contains and the indexer compare boxed ints by value, so an int argument finds the row
        /// stored under the same id. Returns null when the id is absent.
        /// </summary>
        public ItemInfo GetItemInfo(int id)
        {
            if ( stringTables.Contains(id) )
            {
                return stringTables[id] as ItemInfo;
            }
            return null;
        }

        public class ItemInfo
        {
            public int itemID;
            public int fpsLimit;
            public int distance;
            public int shownum;

            public ItemInfo()
            {
                Clear();
            }
            public void Clear()
            {
                this.itemID = 0;
                this.fpsLimit = 0;
                this.distance = 0;
            }
        }
    }

    /// <summary>
    /// 一键出包表
    ///</summary>
    public class BuildAllTable
    {
        //下载配置表
        Hashtable stringTables_Downdown = new Hashtable();
        /// <summary>
        /// Each table property returns the live Hashtable rather than a copy. The download,
        /// download-priority and build tables are keyed by int id; the other four are keyed by
        /// assetbundle name.
        /// </summary>
        public Hashtable DownloadTable { get { return stringTables_Downdown; } }

        //下载优先级配置表
        Hashtable stringTables_DowndownPriority = new Hashtable();
        public Hashtable DownloadPriorityTable { get { return stringTables_DowndownPriority; } }

        //出包配置表
        Hashtable stringTables_Build = new Hashtable();
        public Hashtable BuildTable { get { return stringTables_Build; } }

        //场景配置表
        Hashtable stringTables_Scene = new Hashtable();
        public Hashtable SceneTable { get { return stringTables_Scene; } }

        //弹底挂具配置表
        Hashtable stringTables_BodyPart = new Hashtable();
        public Hashtable BodyPartTable { get { return stringTables_BodyPart; } }

        //贴图配置表
        Hashtable stringTables_Texture = new Hashtable();
        public Hashtable TextureTable { get { return stringTables_Texture; } }

        //更新场景表
        Hashtable stringTables_UpdateScene = new Hashtable();
        public Hashtable UpdateSceneTable { get { return stringTables_UpdateScene; } }

        public static string TABLE_NAME = "buildall.xml";
        /// <summary>
        /// Reads buildall.xml in seven sections, in this order, inside one try. An error in one row
        /// skips the rest of that section and every section after it. Unlike the other tables, a
        /// repeated key here replaces the earlier row, so the last one in the file wins. The tables
        /// are not cleared, so rows from an earlier Load stay unless a new row overwrites them.
        /// </summary>
        public void Load()
        {
            // The fetch and the null-bytes fallback work as in StringTable.Load.
            string strPath = TableManager.TableFolder + TABLE_NAME;
            WWW tempWWW = new WWW(strPath);
            while (!tempWWW.isDone)
            {
            }
            MemoryStream ms = new MemoryStream(tempWWW.bytes ?? new byte[0]);
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            try
            {
                //加载下载表
                xmldoc.Load(ms);
                // The XPath is relative to the document node, so it matches only when the root
                // element is named attribute. With any other root, every section comes back empty
                // and no error is logged.
                XmlNodeList attributeList = xmldoc.SelectNodes("attribute/download");
                foreach (XmlNode itemNodeList in attributeList)
                {
                    // Each section element is a group whose same-named children are the rows. For
                    // example, attribute containing download containing download id="1" yields one
                    // row with id 1.
                    XmlNodeList attributeSubList = itemNodeList.SelectNodes("download");
                    foreach (XmlNode itemNode in attributeSubList)
                    {
                        DownloadInfo info = new DownloadInfo();

                        info.itemID = Convert.ToInt32(itemNode.Attributes.GetNamedItem("id").Value);
                        // Convert.ToBoolean accepts true or false in any letter case, with
                        // surrounding spaces allowed. Values such as 1 or yes throw
                        // FormatException.
                        info.download = Convert.ToBoolean(itemNode.Attributes.GetNamedItem("download").Value);
                        info.downloadUrl = Convert.ToString(itemNode.Attributes.GetNamedItem("downloadUrl").Value);
                        info.downloadBackend = Convert.ToBoolean(itemNode.Attributes.GetNamedItem("downloadbackend").Value);
                        // Parsed with the invariant culture, so "2.5" means two and a half seconds
                        // under every device locale; the double is then narrowed to float.
                        info.waitSecond = (float)Convert.ToDouble(itemNode.Attributes.GetNamedItem("waitseconds").Value, System.Globalization.CultureInfo.InvariantCulture);
                        // Remove followed by Add lets the last row with a given id replace earlier
                        // ones, where Add alone would throw ArgumentException on the duplicate
                        // key.
                        if (stringTables_Downdown.Contains(info.itemID))
                        {
                            stringTables_Downdown.Remove(info.itemID);
                        }
                        stringTables_Downdown.Add(info.itemID, info);
                    }
                }

                //加载优先级表
                XmlNodeList attributeList_DowndownPriority = xmldoc.SelectNodes("attribute/downloadpriority");
                foreach (XmlNode itemNodeList_DowndownPriority in attributeList_DowndownPriority)
                {
                    XmlNodeList attributeSubList_DowndownPriority = itemNodeList_DowndownPriority.SelectNodes("downloadpriority");
                    foreach (XmlNode itemNode_DowndownPriority in attributeSubList_DowndownPriority)
                    {
                        DownloadPriorityInfo info_DowndownPriority = new DownloadPriorityInfo();
                        info_DowndownPriority.itemID = Convert.ToInt32(itemNode_DowndownPriority.Attributes.GetNamedItem("id").Value);
                        info_DowndownPriority.assetbundleName = Convert.ToString(itemNode_DowndownPriority.Attributes.GetNamedItem("assetbundle").Value);
                        if (stringTables_DowndownPriority.Contains(info_DowndownPriority.itemID))
                        {
                            stringTables_DowndownPriority.Remove(info_DowndownPriority.itemID);
                        }
                        stringTables_DowndownPriority.Add(info_DowndownPriority.itemID, info_DowndownPriority);
                    }
                }

                //加载出包表
                XmlNodeList attributeList_Build = xmldoc.SelectNodes("attribute/build");
                foreach (XmlNode itemNodeList_Build in attributeList_Build)
                {
                    XmlNodeList attributeSubList_Build = itemNodeList_Build.SelectNodes("build");
                    foreach (XmlNode itemNode_Build in attributeSubList_Build)
                    {
                        BuildInfo info_Build = new BuildInfo();

                        info_Build.itemID = Convert.ToInt32(itemNode_Build.Attributes.GetNamedItem("id").Value);
                        info_Build.mainVersion = Convert.ToBoolean(itemNode_Build.Attributes.GetNamedItem("mainversion").Value);
                        info_Build.buildScene = Convert.ToBoolean(itemNode_Build.Attributes.GetNamedItem("buildscene").Value);
                        info_Build.buildJsZj = Convert.ToBoolean(itemNode_Build.Attributes.GetNamedItem("buildjszj").Value);
                        info_Build.buildTexture = Convert.ToBoolean(itemNode_Build.Attributes.GetNamedItem("buildtexture").Value);
                        if (stringTables_Build.Contains(info_Build.itemID))
                        {
                            stringTables_Build.Remove(info_Build.itemID);
                        }
                        stringTables_Build.Add(info_Build.itemID, info_Build);
                    }
                }

                //加载场景表
                XmlNodeList attributeList_Scene = xmldoc.SelectNodes("attribute/scene");
                foreach (XmlNode itemNodeList_Scene in attributeList_Scene)
                {
                    XmlNodeList attributeSubList_Scene = itemNodeList_Scene.SelectNodes("scene");
                    foreach (XmlNode itemNode_Scene in attributeSubList_Scene)
                    {
                        SceneInfo info_Scene = new SceneInfo();
                        info_Scene.itemID = Convert.ToInt32(itemNode_Scene.Attributes.GetNamedItem("id").Value);
                        info_Scene.assetbundleName = Convert.ToString(itemNode_Scene.Attributes.GetNamedItem("assetbundle").Value);
                        // Scene rows are keyed by assetbundle name. Two rows with the same name
                        // and different ids keep only the later one, while two names that share an
                        // id both stay, and GetSceneInfo returns whichever it meets first.
                        if (stringTables_Scene.Contains(info_Scene.assetbundleName))
                        {
                            stringTables_Scene.Remove(info_Scene.assetbundleName);
                        }
                        stringTables_Scene.Add(info_Scene.assetbundleName, info_Scene);
                    }
                }

                //加载弹底挂具表
                XmlNodeList attributeList_BodyPart = xmldoc.SelectNodes("attribute/JsZj");
                // XPath element names are case-sensitive, so these sections must be spelled
                // exactly JsZj and, further down, Texture.
                foreach (XmlNode itemNodeList_BodyPart in attributeList_BodyPart)
                {
                    XmlNodeList attributeSubList_BodyPart = itemNodeList_BodyPart.SelectNodes("JsZj");
                    foreach (XmlNode itemNode_BodyPart in attributeSubList_BodyPart)
                    {
                        BodyPartInfo info_BodyPart = new BodyPartInfo();

                        info_BodyPart.itemID = Convert.ToInt32(itemNode_BodyPart.Attributes.GetNamedItem("id").Value);
                        info_BodyPart.assetbundleName = Convert.ToString(itemNode_BodyPart.Attributes.GetNamedItem("assetbundle").Value);
                        if (stringTables_BodyPart.Contains(info_BodyPart.assetbundleName))
                        {
                            stringTables_BodyPart.Remove(info_BodyPart.assetbundleName);
                        }
                        stringTables_BodyPart.Add(info_BodyPart.assetbundleName, info_BodyPart);
                    }
                }

                //加载贴图表
                XmlNodeList attributeList_Texture = xmldoc.SelectNodes("attribute/Texture");
                foreach (XmlNode itemNodeList_Texture in attributeList_Texture)
                {
                    XmlNodeList attributeSubList_Texture = itemNodeList_Texture.SelectNodes("Texture");
                    foreach (XmlNode itemNode_Texture in attributeSubList_Texture)
                    {
                        TextureInfo info_Texture = new TextureInfo();

                        info_Texture.itemID = Convert.ToInt32(itemNode_Texture.Attributes.GetNamedItem("id").Value);
                        info_Texture.assetbundleName = Convert.ToString(itemNode_Texture.Attributes.GetNamedItem("assetbundle").Value);
                        if (stringTables_Texture.Contains(info_Texture.assetbundleName))
                        {
                            stringTables_Texture.Remove(info_Texture.assetbundleName);
                        }
                        stringTables_Texture.Add(info_Texture.assetbundleName, info_Texture);
                    }
                }

                // updatescene rows follow the same name-keyed, last-wins rule as the scene
                // section.
                XmlNodeList attributeList_UpdateScene = xmldoc.SelectNodes("attribute/updatescene");
                foreach (XmlNode itemNodeList_UpdateScene in attributeList_UpdateScene)
                {
                    XmlNodeList attributeSubList_UpdateScene = itemNodeList_UpdateScene.SelectNodes("updatescene");
                    foreach (XmlNode itemNode_UpdateScene in attributeSubList_UpdateScene)
                    {
                        UpdateSceneInfo info_UpdateScene = new UpdateSceneInfo();
                        info_UpdateScene.itemID = Convert.ToInt32(itemNode_UpdateScene.Attributes.GetNamedItem("id").Value);
                        info_UpdateScene.assetbundleName = Convert.ToString(itemNode_UpdateScene.Attributes.GetNamedItem("assetbundle").Value);
                        if (stringTables_UpdateScene.Contains(info_UpdateScene.assetbundleName))
                        {
                            stringTables_UpdateScene.Remove(info_UpdateScene.assetbundleName);
                        }
                        stringTables_UpdateScene.Add(info_UpdateScene.assetbundleName, info_UpdateScene);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log("Load scenedefine.xml error:" + ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Reloads buildall.xml from the same URL and flips the download attribute of the row with
        /// id 1 in each download group. It then writes the whole document to
        /// Assets/StreamingAssets/Tables/buildall.xml, relative to the process working directory.
        /// The in-memory tables are not touched, so Load must run again to see the new value. Parse
        /// and save errors are reported with Debug.LogError.
        /// </summary>
        public void ModifyBuildAllXml()
        {
            string strPath = TableManager.TableFolder + TABLE_NAME;
            WWW tempWWW = new WWW(strPath);
            while (!tempWWW.isDone)
            {
            }
            MemoryStream ms = new MemoryStream(tempWWW.bytes);
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            try
            {
                //加载下载表
                xmldoc.Load(ms);
                XmlNodeList attributeList = xmldoc.SelectNodes("attribute/download");
                foreach (XmlNode itemNodeList in attributeList)
                {
                    XmlNodeList attributeSubList = itemNodeList.SelectNodes("download");
                    foreach (XmlNode itemNode in attributeSubList)
                    {
                        int nId = Convert.ToInt32(itemNode.Attributes.GetNamedItem("id").Value);
                        // Only id 1 is changed. The break leaves only this inner loop, so rows
                        // after it in the same group are skipped, but later download groups are
                        // still searched.
                        if (nId == 1)
                        {
                            // Reads the old value through Convert.ToBoolean, so a value other than
                            // true or false throws here and the document is not saved. For
                            // example, "True" becomes "false", and "false" becomes "true".
                            bool bDown = Convert.ToBoolean(itemNode.Attributes.GetNamedItem("download").Value);
                            if (bDown == false)
                                itemNode.Attributes.GetNamedItem("download").Value = "true";
                            else
                                itemNode.Attributes.GetNamedItem("download").Value = "false";
                            break;
                        }
                    }
                }

                xmldoc.Save("Assets/StreamingAssets/Tables/buildall.xml");
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Load " + TABLE_NAME + " error:" + ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Counts only the download table, not the other six.
        /// </summary>
        public int GetRecordNum()
        {
            return stringTables_Downdown.Count;
        }

        /// <summary>
        /// Keyed lookup by int id; returns null when the id is absent. The next two getters work
        /// the same way.
        /// </summary>
        public DownloadInfo GetDownloadInfo(int id)
        {
            if (stringTables_Downdown.Contains(id))
            {
                return stringTables_Downdown[id] as DownloadInfo;
            }
            return null;
        }

        public DownloadPriorityInfo GetDownloadPriorityInfo(int id)
        {
            if (stringTables_DowndownPriority.Contains(id))
            {
                return stringTables_DowndownPriority[id] as DownloadPriorityInfo;
            }
            return null;
        }

        public BuildInfo GetBuildInfo(int id)
        {
            if (stringTables_Build.Contains(id))
            {
                return stringTables_Build[id] as BuildInfo;
            }
            return null;
        }

        /// <summary>
        /// Uses a linear scan over the values because this table is keyed by assetbundle name. When
        /// ids repeat, the row returned depends on Hashtable enumeration order.
        /// </summary>
        public SceneInfo GetSceneInfo(int id)
        {
            foreach (SceneInfo info in stringTables_Scene.Values)
            {
                if (info.itemID == id)
                    return info;
            }
            return null;
        }

        /// <summary>
        /// Same linear scan as GetSceneInfo, over the JsZj rows.
        /// </summary>
        public BodyPartInfo GetBodyPartInfo(int id)
        {
            foreach (BodyPartInfo info in stringTables_BodyPart.Values)
            {
                if (info.itemID == id)
                    return info;
            }
            return null;
        }

        /// <summary>
        /// Same linear scan as GetSceneInfo, over the Texture rows.
        /// </summary>
        public TextureInfo GetTextureInfo(int id)
        {
            foreach (TextureInfo info in stringTables_Texture.Values)
            {
                if (info.itemID == id)
                    return info;
            }
            return null;
        }

        /// <summary>
        /// Same linear scan as GetSceneInfo, over the updatescene rows.
        /// </summary>
        public UpdateSceneInfo GetUpdateSceneInfo(int id)
        {
            foreach (UpdateSceneInfo info in stringTables_UpdateScene.Values)
            {
                if (info.itemID == id)
                    return info;
            }
            return null;
        }


        //下载属性表
        public class DownloadInfo
        {
            //唯一键属性
            public int itemID;

            //下载
            public bool download;

            //下载链接
            public string downloadUrl;

            //下载后台进行
            public bool downloadBackend;

            //等待时间
            public float waitSecond;

            /// <summary>
            /// The defaults are no download, an empty URL, no background download and a 5 second
            /// wait, but Load overwrites all of them from the row's attributes.
            /// </summary>
            public DownloadInfo()
            {
                Clear();
            }
            public void Clear()
            {
                this.download = false;
                this.downloadUrl = string.Empty;
                this.downloadBackend = false;
                this.waitSecond = 5f;
            }
        }

        //下载优先级表
        public class DownloadPriorityInfo
        {
            //唯一键属性
            public int itemID;

            //下载资源名字
            public string assetbundleName;

            public DownloadPriorityInfo()
            {
                Clear();
            }
            public void Clear()
            {
                this.assetbundleName = string.Empty;
            }
        }

        //出包属性表
        public class BuildInfo
        {
            //唯一键属性
            public int itemID;

            //是否包含主包资源
            public bool mainVersion;

            //是否包含场景资源
            public bool buildScene;

            //是否包含交互资源
            public bool buildJsZj;

            //是否包含贴图资源
            public bool buildTexture;

            /// <summary>
            /// By default every resource kind is included; Load overwrites all four flags from the
            /// row.
            /// </summary>
            public BuildInfo()
            {
                Clear();
            }
            public void Clear()
            {
                this.mainVersion = true;
                this.buildScene = true;
                this.buildJsZj = true;
                this.buildTexture = true;
            }
        }

        //场景属性表
        public class SceneInfo
        {
            //唯一键属性
            public int itemID;

            //场景名字
            public string assetbundleName;

            /// <summary>
            /// SceneInfo, BodyPartInfo, TextureInfo and UpdateSceneInfo keep their fields at 0 and
            /// null until Load assigns them.
            /// </summary>
            public SceneInfo()
            {
            }
            public void Clear()
            {
            }
        }

        //弹底挂具属性表
        public class BodyPartInfo
        {
            //唯一键属性
            public int itemID;

            //资源名字
            public string assetbundleName;

            public BodyPartInfo()
            {
            }
            public void Clear()
            {
            }
        }

        //贴图属性表
        public class TextureInfo
        {
            //唯一键属性
            public int itemID;

            //资源名字
            public string assetbundleName;

            public TextureInfo()
            {
            }
            public void Clear()
            {
            }
        }

        //更新场景属性表
        public class UpdateSceneInfo
        {
            //唯一键属性
            public int itemID;

            //场景名字
            public string assetbundleName;

            public UpdateSceneInfo()
            {
            }
            public void Clear()
            {
            }
        }
    }
}
