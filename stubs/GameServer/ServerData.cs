// The game server stand-in: its own small data (Data/*.txt, embedded), read once at start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public class DailyTaskDef
    {
        public uint ID;
        public uint Count;
        public uint Gold;
        public string Name;
        public string Desc;
        public string Icon;
    }

    /// <summary>
    /// Data/*.txt: one record per line, fields split by '|', '#' starts a comment line. The file
    /// heads say what each field is.
    /// </summary>
    public partial class ServerData
    {
        public int StartMoney = 1000;
        public int StartGold = 100;
        public List<CharacterDressInfo> Dress = new List<CharacterDressInfo>();
        public List<CharacterHeadIcon> HeadIcons = new List<CharacterHeadIcon>();
        public List<string> OpenScenes = new List<string>();
        public List<DailyTaskDef> DailyTasks = new List<DailyTaskDef>();
        public List<SAchievementInfo> Achievements = new List<SAchievementInfo>();

        public static ServerData Load()
        {
            ServerData data = new ServerData();
            foreach (string[] f in Records("settings.txt"))
            {
                if (f[0] == "start_money")
                {
                    data.StartMoney = ToInt(f[1]);
                }
                else if (f[0] == "start_gold")
                {
                    data.StartGold = ToInt(f[1]);
                }
            }
            foreach (string[] f in Records("dress.txt"))
            {
                CharacterDressInfo d = new CharacterDressInfo();
                d.nDressID = ToUInt(f[0]);
                d.nSexTypeID = ToUInt(f[1]);
                d.nCharacterIndex = ToUInt(f[2]);
                d.nPartID = ToUInt(f[3]);
                d.strCharacterName = f[4];
                d.strCategoryName = f[5];
                d.strElementName = f[6];
                d.strIcon = f[7];
                d.strBindPart = f[8];
                d.nSuitID = ToUInt(f[9]);
                d.uCreateVisible = ToUInt(f[10]);
                d.nHostID = 0;
                d.strDependtCondition = string.Empty;
                data.Dress.Add(d);
            }
            foreach (string[] f in Records("headicons.txt"))
            {
                CharacterHeadIcon icon = new CharacterHeadIcon();
                icon.strHeadIcon = f[0];
                icon.eSex = (byte)ToUInt(f[1]);
                data.HeadIcons.Add(icon);
            }
            foreach (string[] f in Records("scenes.txt"))
            {
                data.OpenScenes.Add(f[0]);
            }
            foreach (string[] f in Records("dailytasks.txt"))
            {
                DailyTaskDef t = new DailyTaskDef();
                t.ID = ToUInt(f[0]);
                t.Count = ToUInt(f[1]);
                t.Gold = ToUInt(f[2]);
                t.Name = f[3];
                t.Desc = f[4];
                t.Icon = f[5];
                data.DailyTasks.Add(t);
            }
            foreach (string[] f in Records("achievements.txt"))
            {
                SAchievementInfo a = new SAchievementInfo();
                a.m_dwAchieveID = ToUInt(f[0]);
                a.m_yType = (byte)ToUInt(f[1]);
                a.m_strName = f[2];
                a.m_strDec = f[3];
                a.m_strIcon = f[4];
                a.m_eAchieveType = (byte)ToUInt(f[5]);
                a.m_dwAchieveParameter = ToUInt(f[6]);
                a.m_dwGiftID = ToUInt(f[7]);
                a.m_dwPoint = ToUInt(f[8]);
                a.m_strTitle = f[9];
                a.m_yQulity = (byte)ToUInt(f[10]);
                a.m_yFenLei = (byte)ToUInt(f[11]);
                a.m_strGiftName = f[12];
                a.m_yModelType = (byte)ToUInt(f[13]);
                a.m_yColorR = (byte)ToUInt(f[14]);
                a.m_yColorG = (byte)ToUInt(f[15]);
                a.m_yColorB = (byte)ToUInt(f[16]);
                data.Achievements.Add(a);
            }
            return data;
        }

        /// <summary>
        /// The records of one embedded data file; a missing file has none.
        /// </summary>
        public static List<string[]> Records(string fileName)
        {
            List<string[]> records = new List<string[]>();
            Assembly assembly = typeof(ServerData).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("GameServer.Data." + fileName))
            {
                if (stream == null)
                {
                    return records;
                }
                using (StreamReader reader = new StreamReader(stream))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        line = line.Trim();
                        if (line.Length == 0 || line.StartsWith("#"))
                        {
                            continue;
                        }
                        string[] fields = line.Contains("=") && !line.Contains("|") ? line.Split(new char[] { '=' }, 2) : line.Split('|');
                        for (int i = 0; i < fields.Length; i++)
                        {
                            fields[i] = fields[i].Trim();
                        }
                        records.Add(fields);
                    }
                }
            }
            return records;
        }

        private static int ToInt(string s)
        {
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        private static uint ToUInt(string s)
        {
            return string.IsNullOrEmpty(s) ? 0u : uint.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
