/*
 * Loads the game catalogs and the player record from XML text assets under Resources into
 * dictionaries. Other scripts read them through the static DataNode. LoadData is the entry point:
 * it recreates the four catalog dictionaries, runs the weapon, prop, monster and task parsers in
 * that order, then loads the user record, logging one progress line through MnInputManager after
 * each step. Every parser reads a file's root children through GetXML and converts attribute text
 * with ToInt, ToFloat and ToBoll. Awake has to run before anyone calls LoadData, because callers
 * reach this object only through DataNode.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

public class MnGameData : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; MnGameManager.StartLoadData calls LoadData through it, so that call
    /// depends on Awake having already run.
    /// </summary>
    public static MnGameData DataNode;
    /// <summary>
    /// ParseXMLUser replaces this with a new object, so any reference taken before LoadData still
    /// points at the old record.
    /// </summary>
    public MnUserNode UserState = new MnUserNode();
    /// <summary>
    /// Each catalog is keyed by TypeID; when several elements share a TypeID, only the first one
    /// read is kept.
    /// </summary>
    public Dictionary<string, MnMonsterNode> MonsterDictionary = new Dictionary<string, MnMonsterNode>();
    public Dictionary<string, MnWeaponNode> WeaponDictionary = new Dictionary<string, MnWeaponNode>();
    public Dictionary<string, MnPropNode> PropDictionary = new Dictionary<string, MnPropNode>();
    public Dictionary<string, MnTaskNode> TaskDictionary = new Dictionary<string, MnTaskNode>();

    void Awake()
    {
        DataNode = this;
    }

    XmlNodeList GetXML(string fileName)
    {
        string dataPath = "DaJiangShi/Data/" + fileName + ".xml";
        // Resources.Load takes a path without an extension, so everything from the first dot on is
        // dropped: "DaJiangShi/Data/WeaponData.xml" becomes "DaJiangShi/Data/WeaponData".
        dataPath = dataPath.Split('.')[0];
        // ToString on the loaded asset gives the file text; if no asset is found, Resources.Load
        // returns null and this line throws.
        string text = Resources.Load(dataPath).ToString();
        XmlDocument myxmlDoc = new XmlDocument();
        myxmlDoc.LoadXml(text);
        // The root element must be named exactly like fileName, so WeaponData needs a WeaponData
        // root; otherwise SelectSingleNode returns null and reading ChildNodes throws.
        return myxmlDoc.SelectSingleNode(fileName).ChildNodes;
    }

    /// <summary>
    /// Only an empty string or "0" gives false; "1" or any other text gives true.
    /// </summary>
    bool ToBoll(string fT)
    {
        if (fT == string.Empty || fT == "0")
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// GetAttribute returns an empty string for a missing attribute, which maps to 0 here; any
    /// other text goes to int.Parse with the current culture, which throws on non-integer text such
    /// as "2.5".
    /// </summary>
    int ToInt(string fT)
    {
        if (fT != string.Empty)
        {
            return int.Parse(fT);
        }
        return 0;
    }
    /// <summary>
    /// float.Parse uses the invariant culture, so a decimal point in the XML does not depend on the
    /// device locale.
    /// </summary>
    float ToFloat(string fT)
    {
        // An empty or missing attribute gives 0 instead of a parse error.
        if (fT != string.Empty)
        {
            return float.Parse(fT, CultureInfo.InvariantCulture);
        }
        return 0;
    }

    void ParseXMLWeapon()
    {
        XmlNodeList temp = GetXML("WeaponData");
        // The foreach casts every child of the root to XmlElement, so the data file is expected to
        // hold only elements at that level.
        foreach (XmlElement Node in temp)
        {
            MnWeaponNode AddNode = new MnWeaponNode();
            AddNode.TypeID = Node.GetAttribute("TypeID");
            AddNode.TypeName = Node.GetAttribute("TypeName");
            AddNode.AmmoID = Node.GetAttribute("AmmoID");
            AddNode.Attack = ToInt(Node.GetAttribute("Attack"));
            AddNode.AmmoInfinite = ToBoll(Node.GetAttribute("AmmoInfinite"));
            AddNode.AmmoAllCountMax = ToInt(Node.GetAttribute("AmmoAllCountMax"));
            AddNode.AmmoOnceCountMax = ToInt(Node.GetAttribute("AmmoOnceCountMax"));
            AddNode.AttackSpeed = ToFloat(Node.GetAttribute("AttackSpeed"));
            AddNode.ReloadTime = ToFloat(Node.GetAttribute("ReloadTime"));
            // The ContainsKey check keeps the first entry for a TypeID; a later duplicate is
            // dropped silently rather than throwing.
            if (!WeaponDictionary.ContainsKey(AddNode.TypeID))
            {
                WeaponDictionary.Add(AddNode.TypeID, AddNode);
            }
        }
    }
    void ParseXMLProp()
    {
        XmlNodeList temp = GetXML("PropData");
        foreach (XmlElement Node in temp)
        {
            MnPropNode AddNode = new MnPropNode();
            AddNode.TypeID = Node.GetAttribute("TypeID");
            AddNode.TypeName = Node.GetAttribute("TypeName");
            if (!PropDictionary.ContainsKey(AddNode.TypeID))
            {
                PropDictionary.Add(AddNode.TypeID, AddNode);
            }
        }
    }
    void ParseXMLMonster()
    {
        XmlNodeList temp = GetXML("MonsterData");
        foreach (XmlElement Node in temp)
        {
            MnMonsterNode AddNode = new MnMonsterNode();
            AddNode.TypeID = Node.GetAttribute("TypeID");
            AddNode.TypeName = Node.GetAttribute("TypeName");
            AddNode.HpMax = ToInt(Node.GetAttribute("HPMax"));
            AddNode.Speed = ToFloat(Node.GetAttribute("Speed"));
            AddNode.Attack = ToInt(Node.GetAttribute("Attack"));
            AddNode.AttackDis = ToFloat(Node.GetAttribute("AttackDis"));
            AddNode.AttackSpeed = ToFloat(Node.GetAttribute("AttackSpeed"));
            AddNode.VisibleRan = ToFloat(Node.GetAttribute("VisibleRan"));
            AddNode.Score = ToInt(Node.GetAttribute("Score"));
            if (!MonsterDictionary.ContainsKey(AddNode.TypeID))
            {
                MonsterDictionary.Add(AddNode.TypeID, AddNode);
            }
        }
    }
    void ParseXMLTask()
    {
        XmlNodeList temp = GetXML("TaskData");
        foreach (XmlElement Node in temp)
        {
            MnTaskNode AddNode = new MnTaskNode();
            AddNode.TypeID = Node.GetAttribute("TypeID");
            AddNode.TypeName = Node.GetAttribute("TypeName");
            AddNode.TaskType = Node.GetAttribute("TaskType");
            // IsCount and IsTime are runtime progress counters that MnGameManager advances on its
            // copy of the task, so catalog entries always start them at zero.
            AddNode.IsCount = 0;
            AddNode.IsTime = 0;
            AddNode.Count = ToInt(Node.GetAttribute("Count"));
            AddNode.Target = Node.GetAttribute("Target");
            AddNode.LimitTime = ToFloat(Node.GetAttribute("LimitTime"));
            // NextID names the task that MnGameManager.GetNewTask starts once this one is
            // completed.
            AddNode.NextID = Node.GetAttribute("NextID");
            if (!TaskDictionary.ContainsKey(AddNode.TypeID))
            {
                TaskDictionary.Add(AddNode.TypeID, AddNode);
            }
        }
    }
    //保存用户数据
    void SaveXMLUser(string filePath, XmlDocument xmlDoc)
    {
        // XmlDocument.Save writes the whole document to filePath, replacing any existing file
        // there.
        xmlDoc.Save(filePath);
    }
    //加载用户数据
    void ParseXMLUser(string UserID)
    {
        XmlNodeList temp = GetXML("UserData");
        UserState = new MnUserNode();
        // Only the first child of the root is read; if the file has no children, temp[0] is null
        // and this line throws.
        UserState.UserID = (temp[0] as XmlElement).GetAttribute("UserID");
        UserState.UserName = (temp[0] as XmlElement).GetAttribute("UserName");
        UserState.Rank = ToInt((temp[0] as XmlElement).GetAttribute("Rank"));
        UserState.HpMax = ToInt((temp[0] as XmlElement).GetAttribute("HpMax"));
        UserState.WeaponID = (temp[0] as XmlElement).GetAttribute("WeaponID");
        UserState.TaskID = (temp[0] as XmlElement).GetAttribute("TaskID");
    }
    // Load data
    public void LoadData()
    {
        // The parsers skip keys that already exist, so without these fresh dictionaries a second
        // LoadData would keep the old entries instead of the reloaded ones.
        MonsterDictionary = new Dictionary<string, MnMonsterNode>();
        WeaponDictionary = new Dictionary<string, MnWeaponNode>();
        PropDictionary = new Dictionary<string, MnPropNode>();
        TaskDictionary = new Dictionary<string, MnTaskNode>();
        ParseXMLWeapon();
        MnInputManager.MnInputNode.AddOutTexts("武器数据加载完成");
        ParseXMLProp();
        MnInputManager.MnInputNode.AddOutTexts("道具数据加载完成");
        ParseXMLMonster();
        MnInputManager.MnInputNode.AddOutTexts("怪物数据加载完成");
        ParseXMLTask();
        MnInputManager.MnInputNode.AddOutTexts("任务数据加载完成");
        // tUserID is a fixed non-empty value, so the user record is loaded on every call.
        string tUserID = "ddd";
        if (tUserID != string.Empty)
        {
            ParseXMLUser(tUserID);
            MnInputManager.MnInputNode.AddOutTexts("用户数据加载完成");
        }
    }

}
