// The game server stand-in, profile state: birthday, hometown, mood voice note, level and experience of an account (GetPlayerSelfInfo 362), and the hometown lists.
using System;
using System.Collections.Generic;

namespace GarviTor.GameServer
{
    public partial class Account
    {
        /// <summary>
        /// Birthday; the client's own default is 1990-01-01.
        /// </summary>
        public uint Year = 1990;
        public uint Month = 1;
        public uint Day = 1;

        /// <summary>
        /// Hometown "province-city"; "--" (the client's default) while none is set.
        /// </summary>
        public string Address = "--";

        /// <summary>
        /// Address of the mood voice note (VoiceChat type 3), empty while there is none.
        /// </summary>
        public string FeelingUrl = string.Empty;

        public uint Level = 1;
        public uint TotalExp;
        public uint CurDayExp;
        public uint DayMaxExp = 100;

        /// <summary>
        /// Whole years from the birthday to the given day.
        /// </summary>
        public uint AgeOn(DateTime today)
        {
            int age = today.Year - (int)Year;
            if (today.Month < Month || (today.Month == Month && today.Day < Day))
            {
                age--;
            }
            return age < 0 ? 0u : (uint)age;
        }
    }

    public class ProvinceDef
    {
        public string Name;
        public List<string> Cities = new List<string>();
    }

    public partial class ServerData
    {
        private List<ProvinceDef> provinces;

        /// <summary>
        /// Data/provinces.txt: province|city,city,...
        /// </summary>
        public List<ProvinceDef> Provinces
        {
            get
            {
                if (provinces == null)
                {
                    List<ProvinceDef> list = new List<ProvinceDef>();
                    foreach (string[] f in Records("provinces.txt"))
                    {
                        ProvinceDef p = new ProvinceDef();
                        p.Name = f[0];
                        foreach (string city in f[1].Split(','))
                        {
                            if (city.Trim().Length > 0)
                            {
                                p.Cities.Add(city.Trim());
                            }
                        }
                        list.Add(p);
                    }
                    provinces = list;
                }
                return provinces;
            }
        }
    }
}
