/*
 * Holds the editor's shared state in one lazily created DataHolder instance: the generated
 * character, the preview node, the animator and the editor mode, plus a Hashtable of dress item
 * records keyed by character, category and element name. LoadSuitInfoFile fills that table from an
 * XML file, AddNewSuitElement adds records with generated IDs, and SaveSuitInfoFile rewrites the
 * same file from the table. Two flags gate a cross-check between the table and
 * CharacterGenerator.Elements. One is set by a successful XML load and the other by
 * LoadCharacterDatabaseSuccessful, and the check runs once both are set, whichever comes last.
 * Static helpers map categories to key strings, array indices and dependence colors, and two
 * events pass element changes and border-color resets to UI components.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.IO;

/// <summary>
/// Reached through Singleton(); the private constructor stops other code from creating a second
/// copy with its own table and flags.
/// </summary>
public class DataHolder
{
    /// <summary>
    /// Read by UIButtonBorderColor.UpdateColor every frame to choose between the normal and the
    /// relationship border color; Unknown leaves the color as it was.
    /// </summary>
    public enum EditorState
    {
        ES_EditElementProperty = 0,
        ES_EditRelationshipProperty,
        Unknown
    }

    /// <summary>
    /// The enum order differs from GetCategoryIndexByType's order (CT_Upper is 3 here but index 2
    /// there). Cast values therefore must not be used as indices into suitCategoryBaseID; go
    /// through GetCategoryIndexByType instead.
    /// </summary>
    public enum CategoryType
    {
        CT_Hair = 0,
        CT_Head,
        CT_Eye,
        CT_Upper,
        CT_Body,
        CT_Lower,
        CT_Shoe,
        Unknown
    }

    /// <summary>
    /// Chooses a border color in GetDependenceRelationshipColorByType; Unknown and any other value
    /// fall back to black.
    /// </summary>
    public enum DependenceRelationshipType
    {
        DRT_Active = 0,
        DRT_Passive = 1,
        DRT_Both = 2,
        Unknown = 3
    }
    // 单实例
    private static readonly object syncLock = new object();
    /// <summary>
    /// Created on first use by Singleton(), which also runs Initialize on the new instance.
    /// </summary>
    private static DataHolder singleton = null;

    private DataHolder()
    {
    }

    public static DataHolder Singleton()
    {
        if (singleton == null)
        {
            lock (syncLock)
            {
                singleton = new DataHolder();
                singleton.Initialize();
            }
        }
        return singleton;
    }

    /// <summary>
    /// Puts a new instance into element-property editing mode, so button borders start with their
    /// normal color.
    /// </summary>
    public void Initialize()
    {
        CurrentEditorState = EditorState.ES_EditElementProperty;
    }

    /// <summary>
    /// Category key strings. They are compared with configuration keys in
    /// GetCurrentCharacterElementByCategory and form the middle part of every suit table key, so
    /// changing one stops existing XML entries and resources from matching.
    /// </summary>
    public static readonly string CATEGORY_NAME_HAIR = "toufa";
    public static readonly string CATEGORY_NAME_HEAD = "tou";
    public static readonly string CATEGORY_NAME_UPPER = "shangyi";
    public static readonly string CATEGORY_NAME_LOWER = "xiayi";
    public static readonly string CATEGORY_NAME_BODY = "shenti";
    public static readonly string CATEGORY_NAME_SHOE = "xie";
    public static readonly string CATEGORY_NAME_EYE = "yanjing";

    /// <summary>
    /// Default transform values for the preview node: no rotation, unit scale, placed 2.2 units
    /// along z.
    /// </summary>
    public static readonly Vector3 DEFAULT_PREVIEW_NODE_POSITION = new Vector3(0.0f, 0.0f, 2.2f);
    public static readonly Quaternion DEFAULT_PREVIEW_NODE_ROTATE = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
    public static readonly Vector3 DEFAULT_PREVIEW_NODE_SCALE = new Vector3(1.0f, 1.0f, 1.0f);

    /* Dependence Color Define */
    public static readonly Color DEPENDENCE_RELATIONSHIP_COLOR_ACTIVE = new Color(255, 0, 0);
    /// <summary>
    /// Passive and combined relationship colors; together with the active color above, these are
    /// the only non-black results of GetDependenceRelationshipColorByType.
    /// </summary>
    public static readonly Color DEPENDENCE_RELATIONSHIP_COLOR_PASSIVE = new Color(0, 255, 202);
    public static readonly Color DEPENDENCE_RELATIONSHIP_COLOR_MIX = new Color(255, 185, 0);
    /* ========================================================================= */


    // 角色资源是否已加载和配置文件是否加载
    private bool LoadXMLConfigSuccessful;
    /// <summary>
    /// Both flags start false and are only ever set to true. Once both are true, every later call
    /// to either setter runs CheckCharacterElementResource again.
    /// </summary>
    private bool LoadCharacterDBSuccessful;

    /// <summary>
    /// Set and read by other components; DataHolder itself only stores these values.
    /// </summary>
    public GameObject CurrentGeneratedCharacter { get; set; }
    public int CurrentGenerateCharacterIndex { get; set; }
    public string CurrentGeneratedCharacterName { get; set; }
    public string CurrentPlayingAnimationName { get; set; }

    public GameObject PreviewNode { get; set; }
    public Animator CurrentAnimator { get; set; }
    public RuntimeAnimatorController CurrentAnimatorController { get; set; }

    public CharacterGenerator CharacterGenerator { get; set; }
    public EditorState CurrentEditorState { get; set; }

    /// <summary>
    /// Per-category base IDs, indexed by the result of GetCategoryIndexByType (0 hair through 6
    /// eye). GetNewSuitDressID adds 1, plus 10000 per character index, so the first hair item for
    /// character 0 gets 100001.
    /// </summary>
    private int[] suitCategoryBaseID = new int[] { 100000, 100100, 100200, 100300, 100400, 100500, 100600 };

    /// <summary>
    /// Returns the live table, not a copy, so callers that add or clear entries change what
    /// SaveSuitInfoFile writes.
    /// </summary>
    public Hashtable SuitInfoTable
    {
        get { return htblSuitInfo; }
    }

    /// <summary>
    /// Per-element flags for editing dependence relationships; all three start false.
    /// </summary>
    public class DressDependenceInfo
    {
        public DressDependenceInfo()
        {
            EditDependenceEnable = false;
            ActiveRelationship = false;
            PassiveRelationship = false;
        }

        public bool EditDependenceEnable { get; set; }

        public bool ActiveRelationship { get; set; }

        public bool PassiveRelationship { get; set; }
    }
    /// <summary>
    /// One item of the suit XML. Each public property matches an XML_FIELDNAME_ attribute that
    /// LoadSuitInfoFile reads and SaveSuitInfoFile writes, except CheckState, which is never saved.
    /// </summary>
    public class DressItemInfo
    {
        private bool hasDependence;
        private bool selecedable = true;
        private string strDependentCondition = string.Empty;

        /// <summary>
        /// -1 means not yet matched to a loaded resource. CheckCharacterElementResource sets it to
        /// 0 when a matching resource exists and warns about every entry still not 0.
        /// </summary>
        private int nCheckState = -1;
        
        private bool isCreateRoleVisible;

        public DressItemInfo()
        {
        }

        /// <summary>
        /// Attribute names in the XML file; renaming one makes existing files no longer match on
        /// load.
        /// </summary>
        public static readonly string XML_FIELDNAME_DRESSID = "dressID";
        public static readonly string XML_FIELDNAME_CHARACTERNAME = "characterName";
        public static readonly string XML_FIELDNAME_CATEGORYNAME = "categoryName";
        public static readonly string XML_FIELDNAME_ELEMENTNAME = "elementName";
        public static readonly string XML_FIELDNAME_PARTID = "partID";
        public static readonly string XML_FIELDNAME_SEXTYPE = "sexType";
        public static readonly string XML_FIELDNAME_CHARACTERINDEX = "characterIndex";
        public static readonly string XML_FIELDNAME_ICON = "icon";
        public static readonly string XML_FIELDNAME_BINDPART = "bindPart";
        public static readonly string XML_FIELDNAME_ISHOST = "host";
        public static readonly string XML_FIELDNAME_SUITID = "suitID";
        public static readonly string XML_FIELDNAME_SELECTEDABLE = "selectedable";
        public static readonly string XML_FIELDNAME_HASDEPENDENCE = "hasDependence";
        public static readonly string XML_FIELDNAME_DEPENDENTCONDITION = "dependtCondition";
        public static readonly string XML_FIELDNAME_CREATE_VISIBLE = "createVisible";


        // 罗列出Xml节点的属性
        public int DressID { get; set; }
        public string CharacterName { get; set; }
        public string CategoryName { get; set; }
        public string ElementName { get; set; }
        public int PartID { get; set; }
        public int SexType { get; set; }
        public int CharacterIndex { get; set; }
        public string Icon { get; set; }
        public string BindPart { get; set; }
        public bool IsHost { get; set; }
        public int SuitID { get; set; }
        public bool Selectedable
        {
            get
            {
                return selecedable;
            }

            set
            {
                selecedable = value;
            }
        }
        public bool HasDependence
        {
            get
            {
                return hasDependence;
            }

            set
            {
                hasDependence = value;
            }
        }
        public string DependentCondition
        {
            get
            {
                return strDependentCondition;
            }

            set
            {
                strDependentCondition = value;
            }
        }
        public int CheckState
        {
            get
            {
                return nCheckState;
            }

            set
            {
                nCheckState = value;
            }
        }

        /// <summary>
        /// Read from the createVisible attribute; false when that attribute is missing or not a
        /// boolean.
        /// </summary>
        public bool CreateRoleVisible
        {
            get
            {
                return isCreateRoleVisible;
            }

            set
            {
                isCreateRoleVisible = value;
            }
        }

    }
    /// <summary>
    /// Keyed by CharacterName_CategoryName_ElementName, with DressItemInfo values. Loading keeps
    /// the first entry for a duplicate key, and AddNewSuitElement refuses duplicates.
    /// </summary>
    private Hashtable htblSuitInfo = new Hashtable();
    /// <summary>
    /// Path of the last existing file passed to LoadSuitInfoFile; SaveSuitInfoFile overwrites this
    /// path.
    /// </summary>
    private string suitInfoFileName = string.Empty;

    public DressItemInfo CurrentDressItemInfo { get; set; }

    /// <summary>
    /// Unknown gives an empty string, which is not one of the category key constants.
    /// </summary>
    static public string GetCategoryNameByType(CategoryType type)
    {
        switch (type)
        {
            case CategoryType.CT_Hair: return CATEGORY_NAME_HAIR;
            case CategoryType.CT_Head: return CATEGORY_NAME_HEAD;
            case CategoryType.CT_Upper: return CATEGORY_NAME_UPPER;
            case CategoryType.CT_Lower: return CATEGORY_NAME_LOWER;
            case CategoryType.CT_Body: return CATEGORY_NAME_BODY;
            case CategoryType.CT_Shoe: return CATEGORY_NAME_SHOE;
            case CategoryType.CT_Eye: return CATEGORY_NAME_EYE;
            default: return string.Empty;
        }
    }

    static public Color GetDependenceRelationshipColorByType(DependenceRelationshipType type)
    {
        Color color = Color.black;
        switch (type)
        {
            case DependenceRelationshipType.DRT_Active: color = DataHolder.DEPENDENCE_RELATIONSHIP_COLOR_ACTIVE; break;
            case DependenceRelationshipType.DRT_Passive: color = DataHolder.DEPENDENCE_RELATIONSHIP_COLOR_PASSIVE; break;
            case DependenceRelationshipType.DRT_Both: color = DataHolder.DEPENDENCE_RELATIONSHIP_COLOR_MIX; break;
            default: break;
        }
        return color;
    }

    /* for clear all button border color */
    public static event OnClearAllButtonBorderColor EvnOnClearAllButtonBorderColor = null;
    public delegate void OnClearAllButtonBorderColor();
    /// <summary>
    /// Raises the static reset to every subscriber synchronously; does nothing when there are none.
    /// </summary>
    static public void OnClearButtonBorderColor()
    {
        if (EvnOnClearAllButtonBorderColor != null)
        {
            EvnOnClearAllButtonBorderColor();
        }
    }

    /// <summary>
    /// Gives the array position in suitCategoryBaseID, which is also stored as PartID for new
    /// items. Unknown gives -1, and indexing suitCategoryBaseID with -1 in GetNewSuitDressID throws
    /// IndexOutOfRangeException when that path is taken.
    /// </summary>
    static public int GetCategoryIndexByType(CategoryType type)
    {
        int index = -1;
        switch (type)
        {
            case CategoryType.CT_Hair: index = 0; break;
            case CategoryType.CT_Head: index = 1; break;
            case CategoryType.CT_Upper: index = 2; break;
            case CategoryType.CT_Lower: index = 3; break;
            case CategoryType.CT_Shoe: index = 4; break;
            case CategoryType.CT_Body: index = 5; break;
            case CategoryType.CT_Eye: index = 6; break;
            default: break;
        }
        return index;
    }

    /// <summary>
    /// Returns null when no generator is assigned or no configuration entry has this category's
    /// key. Otherwise it returns the first matching entry's value cast to CharacterElement, which
    /// is null if the value is another type.
    /// </summary>
    public CharacterElement GetCurrentCharacterElementByCategory(CategoryType type)
    {
        if (this.CharacterGenerator == null)
        {
            return null;
        }
        IDictionaryEnumerator enumerator = (IDictionaryEnumerator)this.CharacterGenerator.CurrentConfiguration.GetEnumerator();

        while (((IDictionaryEnumerator)enumerator).MoveNext())
        {
            if ((enumerator.Key as string).CompareTo(GetCategoryNameByType(type)) == 0)
            {
                CharacterElement element = enumerator.Value as CharacterElement;
                return element;
            }
        }
        return null;
    }

    public delegate void OnChangedElement(string strCategory, string strElementName);
    public event OnChangedElement EvnOnChangedElement;
    /// <summary>
    /// Raises EvnOnChangedElement synchronously with the given names; without subscribers it does
    /// nothing.
    /// </summary>
    public void ChangeElement(string strCategoryName, string strElementName)
    {
        if (EvnOnChangedElement != null)
        {
            EvnOnChangedElement(strCategoryName, strElementName);
        }
    }

    /// <summary>
    /// Finds the largest DressID among table entries of this category, across all characters, and
    /// returns one more. Only when none is positive does it build an ID from the base table.
    /// Example: CT_Upper for character 1 with no upper items gives index 2, so 100200 + 1 = 100201,
    /// plus 1 * 10000 = 110201. If an upper item with DressID 110205 already exists, the result is
    /// 110206 whatever characterIndex is.
    /// </summary>
    private int GetNewSuitDressID(CategoryType type, int characterIndex)
    {
        int newid = -1;

        IDictionaryEnumerator enumerator = SuitInfoTable.GetEnumerator();
        int nMaxIDIndexByCategory = 0;
        string strCategoryName = GetCategoryNameByType(type);

        while (((IDictionaryEnumerator)enumerator).MoveNext())
        {
            DressItemInfo ditem = enumerator.Value as DressItemInfo;
            if (ditem != null)
            {
                if (ditem.CategoryName.CompareTo(strCategoryName) == 0)
                {
                    if (ditem.DressID > nMaxIDIndexByCategory)
                    {
                        nMaxIDIndexByCategory = ditem.DressID;
                    }
                }
            }
        }
        if (nMaxIDIndexByCategory > 0)
        {
            newid = nMaxIDIndexByCategory + 1;
        }

        if (newid == -1)
        {
            int categoryIndex = GetCategoryIndexByType(type);
            newid = suitCategoryBaseID[categoryIndex] + 1;
            newid = newid + characterIndex * 10000;
        }
        return newid;
    }

    /// <summary>
    /// Builds a record with defaults (selectable, no dependence, not host, SuitID 0), adds it under
    /// the standard key and returns it. If that character/category/element key already exists, it
    /// stores nothing and returns null. SexType and CharacterIndex both come from bMale (1 or 0);
    /// the characterIndex argument only affects the generated DressID.
    /// </summary>
    public DressItemInfo AddNewSuitElement(CategoryType type, string characterName, string iconName, string elementName,
        bool bMale, int characterIndex)
    {
        DressItemInfo dressItem = new DressItemInfo();
        dressItem.DressID = GetNewSuitDressID(type, characterIndex);
        dressItem.CategoryName = GetCategoryNameByType(type);
        dressItem.BindPart = string.Empty;
        dressItem.DependentCondition = string.Empty;
        dressItem.SuitID = 0;
        dressItem.Selectedable = true;
        dressItem.CharacterName = characterName;
        dressItem.Icon = iconName;
        dressItem.SexType = bMale ? 1 : 0;
        dressItem.CharacterIndex = bMale ? 1 : 0;
        dressItem.ElementName = elementName;
        dressItem.HasDependence = false;
        dressItem.IsHost = false;
        dressItem.PartID = GetCategoryIndexByType(type);

        // Same key format as LoadSuitInfoFile and CheckCharacterElementResource, so the resource
        // check can find the new entry.
        string key = dressItem.CharacterName + "_" + dressItem.CategoryName + "_" + dressItem.ElementName;
        if (!SuitInfoTable.ContainsKey(key))
        {
            SuitInfoTable.Add(key, dressItem);
            return dressItem;
        }

        return null;
    }
    /// <summary>
    /// Linear search on DressID, not SuitID; returns the first match in Hashtable order, or null.
    /// </summary>
    public DressItemInfo GetSuitItemInfoBySuitID(int id)
    {
        IDictionaryEnumerator enumerator = SuitInfoTable.GetEnumerator();
        while (((IDictionaryEnumerator)enumerator).MoveNext())
        {
            DressItemInfo info = enumerator.Value as DressItemInfo;
            if (info != null)
            {
                if (info.DressID == id)
                {
                    return info;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Either setter can be called first; the cross-check only runs once the second has been
    /// called.
    /// </summary>
    public void LoadCharacterDatabaseSuccessful()
    {
        LoadCharacterDBSuccessful = true;
        CheckCharacterElementResource();
    }

    public void LoadXMLConfigFileSuccessful()
    {
        LoadXMLConfigSuccessful = true;
        CheckCharacterElementResource();
    }

    /// <summary>
    /// Runs in two passes. The first walks every character, category and element in
    /// CharacterGenerator.Elements, marks the table entry with the same key as found (CheckState 0)
    /// and logs a warning for each resource with no entry. The second pass logs a warning for each
    /// entry never marked. Marks are never reset, so an entry keeps 0 until the table is reloaded
    /// with fresh records.
    /// </summary>
    private void CheckCharacterElementResource()
    {
        if (LoadCharacterDBSuccessful && LoadXMLConfigSuccessful)
        {
            // Resource
            Dictionary<string, Dictionary<string, List<CharacterElement>>> elements = global::CharacterGenerator.Elements;

            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)elements.GetEnumerator();
            while (((IDictionaryEnumerator)enumerator).MoveNext())
            {
                string strCharacterName = (string)(enumerator.Key as string);
                Dictionary<string, List<CharacterElement>> category = enumerator.Value as Dictionary<string, List<CharacterElement>>;

                // Skips characters whose value is not a category dictionary.
                if (category == null)
                {
                    continue;
                }

                IDictionaryEnumerator enumerator2 = (IDictionaryEnumerator)category.GetEnumerator();

                while (((IDictionaryEnumerator)enumerator2).MoveNext())
                {
                    string strCategoryName = (string)(enumerator2.Key as string);
                    List<CharacterElement> cElemets = enumerator2.Value as List<CharacterElement>;

                    foreach (CharacterElement elt in cElemets)
                    {
                        string key = strCharacterName + "_" + strCategoryName + "_" + elt.name;
                        if (SuitInfoTable.ContainsKey(key))
                        {
                            ((DressItemInfo)SuitInfoTable[key]).CheckState = 0;
                        }
                        else
                        {
                            Debug.LogWarning("CheckWarning[1]角色资源与配置表项不一致,有新的资源没有添加到配置表：" + elt.name);
                        }
                    }
                }
            }

            // 检查加载数据与资源不一致问题
            IDictionaryEnumerator enumerator1 = SuitInfoTable.GetEnumerator();
            while (((IDictionaryEnumerator)enumerator1).MoveNext())
            {
                DressItemInfo info = enumerator1.Value as DressItemInfo;
                if (info != null)
                {
                    if (info.CheckState != 0)
                    {
                        Debug.LogWarning("CheckWarning[2]角色资源与配置表项不一致,缺少资源:" + info.ElementName);
                    }
                }
            }

        }
    }
    
    /// <summary>
    /// Returns false and leaves the table alone when the file is missing. Once the file exists, the
    /// table is cleared and the path remembered before parsing, so a file that fails to parse
    /// leaves an empty table and returns false. Each child of the root becomes one record. Numeric
    /// and boolean attributes that are missing or malformed are logged and replaced by defaults: -1
    /// for the ID fields, 0 for SuitID, true for Selectedable and false otherwise. A successful
    /// parse sets the XML flag and may start the resource check.
    /// </summary>
    public bool LoadSuitInfoFile(string strFileName)
    {
        if (File.Exists(strFileName))
        {
            SuitInfoTable.Clear();
            suitInfoFileName = strFileName;

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(strFileName);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                return false;
            }

            if (xmlDoc.DocumentElement != null)
            {
                for (XmlNode node = xmlDoc.DocumentElement.FirstChild; node != null; node = node.NextSibling)
                {
                    DressItemInfo info = new DressItemInfo();
                    try
                    {
                        info.DressID = Convert.ToInt32(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_DRESSID).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.DressID = -1;
                    }

                    info.CharacterName = node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_CHARACTERNAME).Value;
                    info.CategoryName = node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_CATEGORYNAME).Value;
                    info.ElementName = node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_ELEMENTNAME).Value;

                    try
                    {
                        info.PartID = Convert.ToInt32(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_PARTID).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.PartID = -1;
                    }

                    try
                    {
                        info.SexType = Convert.ToInt32(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_SEXTYPE).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.SexType = -1;
                    }

                    try
                    {
                        info.CharacterIndex = Convert.ToInt32(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_CHARACTERINDEX).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.CharacterIndex = -1;
                    }

                    info.Icon = node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_ICON).Value;
                    info.BindPart = node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_BINDPART).Value;

                    try
                    {
                        info.IsHost = Convert.ToBoolean(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_ISHOST).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.IsHost = false;
                    }

                    try
                    {
                        info.SuitID = Convert.ToInt32(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_SUITID).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.SuitID = 0;
                    }

                    try
                    {
                        info.Selectedable = Convert.ToBoolean(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_SELECTEDABLE).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.Selectedable = true;
                    }

                    try
                    {
                        info.HasDependence = Convert.ToBoolean(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_HASDEPENDENCE).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.HasDependence = false;
                    }

                    try
                    {
                        // If this fails, DependentCondition keeps its empty default.
                        info.DependentCondition = node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_DEPENDENTCONDITION).Value;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                    }
                    // create 可见性
                    try
                    {
                        info.CreateRoleVisible = Convert.ToBoolean(node.Attributes.GetNamedItem(DressItemInfo.XML_FIELDNAME_CREATE_VISIBLE).Value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message);
                        info.CreateRoleVisible = false;
                    }

                    // Overrides the hasDependence attribute read above: a record has a dependence
                    // exactly when its condition string is non-empty.
                    info.HasDependence = !string.IsNullOrEmpty(info.DependentCondition);

                    string key = info.CharacterName + "_" + info.CategoryName + "_" + info.ElementName;
                    // For duplicate keys the first node wins, and later ones are dropped without a
                    // warning.
                    if (!SuitInfoTable.ContainsKey(key))
                    {
                        SuitInfoTable.Add(key, info);
                    }
                }
                LoadXMLConfigFileSuccessful();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes only to the path of the last loaded file; if that file no longer exists, it returns
    /// false and writes nothing. Otherwise it deletes the file and writes a new one. The new file
    /// has a root element dress with version 2 and one item element per record, in Hashtable order
    /// rather than the original file order. Booleans are written as True or False, which
    /// Convert.ToBoolean reads back.
    /// </summary>
    public bool SaveSuitInfoFile()
    {
        XmlDocument suitInfoXmlDoc = new XmlDocument();
        if (File.Exists(suitInfoFileName))
        {
            File.Delete(suitInfoFileName);
        }
        else
        {
            return false;
        }

        XmlElement xmlRoot = suitInfoXmlDoc.CreateElement("dress");
        xmlRoot.SetAttribute("version", "2");
        suitInfoXmlDoc.AppendChild(xmlRoot);

        IDictionaryEnumerator enumerator = htblSuitInfo.GetEnumerator();
        while (((IDictionaryEnumerator)enumerator).MoveNext())
        {
            DressItemInfo ditem = enumerator.Value as DressItemInfo;
            if (ditem != null)
            {
                XmlElement xmlNew = suitInfoXmlDoc.CreateElement("item");
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_DRESSID, Convert.ToString(ditem.DressID));
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_CHARACTERNAME, ditem.CharacterName);
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_CATEGORYNAME, ditem.CategoryName);
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_ELEMENTNAME, ditem.ElementName);
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_PARTID, Convert.ToString(ditem.PartID));
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_SEXTYPE, Convert.ToString(ditem.SexType));
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_CHARACTERINDEX, Convert.ToString(ditem.CharacterIndex));
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_ICON, ditem.Icon);
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_BINDPART, ditem.BindPart);
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_ISHOST, Convert.ToString(ditem.IsHost));
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_SUITID, Convert.ToString(ditem.SuitID));
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_SELECTEDABLE, Convert.ToString(ditem.Selectedable));
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_HASDEPENDENCE, Convert.ToString(ditem.HasDependence));
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_DEPENDENTCONDITION, ditem.DependentCondition);
                xmlNew.SetAttribute(DressItemInfo.XML_FIELDNAME_CREATE_VISIBLE, Convert.ToString(ditem.CreateRoleVisible));
                xmlRoot.AppendChild(xmlNew);
            }
        }

        suitInfoXmlDoc.Save(suitInfoFileName);
        return true;

    }
}
