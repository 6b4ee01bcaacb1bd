/*
 * Holds achievement, title, medal and daily-task data, and the packets that read them from the
 * server. SAchievementInfo and SDailyTaskInfoBase are plain records with empty-string and zero
 * defaults. The list packets read a signed count, then build one record per entry, reading its
 * fields in a fixed order. The title and medal packets share the SAchievementInfo layout, but the
 * medal packet stops before the three color bytes. The daily-task packet reads a nested list of
 * names for each task. NetPacket_FinishAchievement is the only packet here that also writes.
 */
using System;
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.Net {
	/// <summary>
	/// Record for one daily task; Clear resets the scalar and string fields but leaves the name
	/// list alone.
	/// </summary>
	public class SDailyTaskInfoBase
	{
		public uint nDailyTaskID;
		public uint nCount;// 次数
		public uint nGoldCount;// 已获得金币
		public uint nTotalGold;// 需要参加次数
		public string strIcon;
		public string strDesc;
		public string strTaskName;// 任务名字
		public List<string> m_vDailyTaskName;
		/// <summary>
		/// Clear runs first, then the name list is created. Clear never touches m_vDailyTaskName,
		/// so calling it later keeps any names already added.
		/// </summary>
		public SDailyTaskInfoBase()
		{
			Clear();
			m_vDailyTaskName = new List<string>();
		}
		public void Clear()
		{
			nDailyTaskID = 0;
			nCount = 0;
			nGoldCount = 0;
			nTotalGold = 0;
			strDesc = string.Empty;
			strIcon = string.Empty;
			strTaskName = string.Empty;
		}
	}

    /// <summary>
    /// One achievement, title or medal entry. The constructor zeroes the numeric fields and sets
    /// the strings to empty, except m_strGiftName, which stays null until a read fills it.
    /// </summary>
    public class SAchievementInfo : GarviTor.Common.Infobase
	{
        public uint m_dwAchieveID;
        public byte m_yType;
        public string m_strName;
        public string m_strDec;
        public string m_strIcon;
        public byte m_eAchieveType;
        public uint m_dwAchieveParameter;
        public uint m_dwGiftID;
        public UInt64 m_tGetTime;
        public uint m_dwPoint;
        public string m_strTitle;
        public byte m_yQulity;
        public byte m_yFenLei;
        public uint m_dwGetParameter;
		public string m_strGiftName;
        public byte m_yModelType;
		public byte m_yColorR;					//颜色R通道（0-255）
		public byte m_yColorG;					//颜色G通道（0-255）
		public byte m_yColorB;					//颜色B通道（0-255）
		public SAchievementInfo()
		{
            this.m_dwAchieveID = 0;
			this.m_yType = 0;
			this.m_strName = string.Empty;
			this.m_strDec = string.Empty;
			this.m_strIcon = string.Empty;
			this.m_eAchieveType = 0;
			this.m_dwAchieveParameter = 0;
			m_dwGiftID = 0;
			m_tGetTime = 0;
			m_dwPoint = 0;
			m_strTitle = string.Empty;
			m_yQulity = 0;
			m_yFenLei = 0;
            this.m_dwGetParameter = 0;
            this.m_yModelType = 0;
            m_yColorR = 0;
            m_yColorG = 0;
            m_yColorB = 0;
		}
	}

    /// <summary>
    /// Writes an achievement ID and reads back the ID together with a 64-bit time and a parameter.
    /// </summary>
    public class NetPacket_FinishAchievement : NetPacket {
		public uint m_dwAchievementID;
        public UInt64 m_nGetTime;
        public uint m_dwParameter;
        public NetPacket_FinishAchievement() {
            this.m_nGetTime = 0;
			this.m_dwAchievementID = 0;
            this.m_dwParameter = 0;
        }
        /// <summary>
        /// Reads the ID, then the unsigned 64-bit get time, then the parameter.
        /// </summary>
        override public bool OnRead( SerialStream stream ) {
			stream.value_serial( ref m_dwAchievementID, false );
            stream.value_serial( ref m_nGetTime, false );
            stream.value_serial( ref m_dwParameter, false );
            return true;
        }

        /// <summary>
        /// Only the achievement ID is written, while OnRead expects two more fields after it, so
        /// the outgoing and incoming layouts differ.
        /// </summary>
        override public bool OnWrite( SerialStream stream ) {
			stream.value_serial( ref m_dwAchievementID, true );
            return true;
        }

    }

    // 同步 称号信息
    public class NetPacket_SynchChengHaoInfo : NetPacket
    {
        public List<string> m_vChengJiu;
        public string m_strCurrentTitle;
		public byte m_yColorR;					//颜色R通道（0-255）
		public byte m_yColorG;					//颜色G通道（0-255）
		public byte m_yColorB;					//颜色B通道（0-255）
        public NetPacket_SynchChengHaoInfo()
        {
            this.m_vChengJiu = new List<string>();
        }
        /// <summary>
        /// UInt16 is the same type as the ushort taken by the other packets' constructors.
        /// </summary>
        public NetPacket_SynchChengHaoInfo(UInt16 id)
            : base(id)
        {
             m_vChengJiu = new List<string>();
        }
        override public bool OnRead(SerialStream stream)
        {
            // Reads a signed count of title strings; each string is appended to m_vChengJiu in
            // arrival order.
            int Count = 0;
            stream.value_serial(ref Count, false);
            for (int i = 0; i < Count;i++ )
            {
                string Name = string.Empty;
                stream.value_serial( ref Name, false );
                m_vChengJiu.Add(Name);
            }
            // After the list come the current title and its three color channels, in R, G, B
            // order.
            stream.value_serial(ref m_strCurrentTitle, false);
			
			stream.value_serial( ref m_yColorR, false );
			stream.value_serial( ref m_yColorG, false );
			stream.value_serial( ref m_yColorB, false );
            return true;
        }

        override public bool OnWrite(SerialStream stream)
        {
            return true;
        }
    }


    // 玩家自己的称号
    public class NetPkt_SAchievementInfo : NetPacket
    {
        public List<SAchievementInfo> m_vAchievement;//----vChengJiu
        public NetPkt_SAchievementInfo()
        {
            this.m_vAchievement = new List<SAchievementInfo>();
        }
        public NetPkt_SAchievementInfo(UInt16 id) : base( id ) {
            this.m_vAchievement = new List<SAchievementInfo>();
        }
        override public bool OnRead(SerialStream stream)
        {
            int Count = 0;
            stream.value_serial(ref Count, false);
            // Each entry reads nineteen fields, ending with the three color bytes; the medal
            // packet below reads the same sequence without those bytes.
            for (int i = 0; i < Count; i++)
            {
                SAchievementInfo info = new SAchievementInfo();
                stream.value_serial(ref info.m_dwAchieveID, false);
                stream.value_serial(ref info.m_yType, false);
                stream.value_serial(ref info.m_strName, false);
                stream.value_serial(ref info.m_strDec, false);
                stream.value_serial(ref info.m_strIcon, false);
                stream.value_serial(ref info.m_eAchieveType, false);
                stream.value_serial(ref info.m_dwAchieveParameter, false);
                stream.value_serial(ref info.m_dwGiftID, false);
                // m_tGetTime stays the raw 64-bit value; unlike the movie start time, it is not
                // converted to a DateTime here.
                stream.value_serial(ref info.m_tGetTime, false);
                stream.value_serial(ref info.m_dwPoint, false);
                stream.value_serial(ref info.m_strTitle, false);
                stream.value_serial(ref info.m_yQulity, false);
                stream.value_serial(ref info.m_yFenLei, false);
                stream.value_serial(ref info.m_dwGetParameter, false);
                stream.value_serial(ref info.m_strGiftName, false);
                stream.value_serial(ref info.m_yModelType, false);
                stream.value_serial(ref info.m_yColorR, false);
                stream.value_serial(ref info.m_yColorG, false);
                stream.value_serial(ref info.m_yColorB, false);
                m_vAchievement.Add(info);
            }
            return true;
        }
        override public bool OnWrite(SerialStream stream)
        {
            return true;
        }
    }
    // 同步勋章信息
    public class NetPacket_SynchMedalInfo : NetPacket
    {
        public List<SAchievementInfo> m_vAchievement;//----vChengJiu
        public NetPacket_SynchMedalInfo()
        {
            this.m_vAchievement = new List<SAchievementInfo>();
        }
        public NetPacket_SynchMedalInfo(UInt16 id)
            : base(id)
        {
            m_vAchievement = new List<SAchievementInfo>();
        }
        /// <summary>
        /// Reads a signed count; zero or a negative value leaves m_vAchievement empty.
        /// </summary>
        override public bool OnRead(SerialStream stream)
        {
            int Count = 0;
            stream.value_serial(ref Count, false);
            for (int i = 0; i < Count; i++)
            {
                SAchievementInfo info = new SAchievementInfo();
                stream.value_serial(ref info.m_dwAchieveID, false);
                stream.value_serial(ref info.m_yType, false);
                stream.value_serial(ref info.m_strName, false);
                stream.value_serial(ref info.m_strDec, false);
                stream.value_serial(ref info.m_strIcon, false);
                stream.value_serial(ref info.m_eAchieveType, false);
                stream.value_serial(ref info.m_dwAchieveParameter, false);
                stream.value_serial(ref info.m_dwGiftID, false);
                stream.value_serial(ref info.m_tGetTime, false);
                stream.value_serial(ref info.m_dwPoint, false);
                stream.value_serial(ref info.m_strTitle, false);
                stream.value_serial(ref info.m_yQulity, false);
                stream.value_serial(ref info.m_yFenLei, false);
                stream.value_serial(ref info.m_dwGetParameter, false);
                stream.value_serial(ref info.m_strGiftName, false);
                stream.value_serial(ref info.m_yModelType, false);
                // No color bytes are read here, so medal records keep the zero channels set by the
                // SAchievementInfo constructor.
                m_vAchievement.Add(info);
            }
            return true;
        }
        override public bool OnWrite(SerialStream stream)
        {
            return true;
        }
    }

    public class NetPkt_SDailyTaskInfo : NetPacket
    {
        public List<SDailyTaskInfoBase> m_vDailyTask;
        public NetPkt_SDailyTaskInfo()
        {
            this.m_vDailyTask = new List<SDailyTaskInfoBase>();
        }
        public NetPkt_SDailyTaskInfo(UInt16 id) : base( id ) {
            this.m_vDailyTask = new List<SDailyTaskInfoBase>();
        }
        override public bool OnRead(SerialStream stream)
        {
            int Count = 0;
            // A count of tasks, where each task is followed by its own name count, so the stream
            // nests one list inside the other.
            stream.value_serial(ref Count, false);
            for(int i=0;i<Count;i++)
			{
				// A fresh record per task gives each task its own name list, created in the
				// SDailyTaskInfoBase constructor.
				SDailyTaskInfoBase m_sInfo = new SDailyTaskInfoBase();
				stream.value_serial( ref m_sInfo.nDailyTaskID, false);
				stream.value_serial( ref m_sInfo.nCount, false);
				stream.value_serial( ref m_sInfo.nGoldCount, false);
				stream.value_serial( ref m_sInfo.nTotalGold, false);
                // strDesc is read before strIcon, the reverse of their declaration order in
                // SDailyTaskInfoBase.
                stream.value_serial( ref m_sInfo.strDesc, false); 
				stream.value_serial( ref m_sInfo.strIcon, false);
				stream.value_serial( ref m_sInfo.strTaskName, false);
				// Unsigned inner count; for example, 2 reads two strings into this task's
				// m_vDailyTaskName before the next task's ID.
				uint nCount = 0;
				stream.value_serial(ref nCount, false);// 任务名字数量
				for(uint j=0;j<nCount;j++)
				{
					string strDailyTaskName = string.Empty;
					stream.value_serial(ref strDailyTaskName, false);
					m_sInfo.m_vDailyTaskName.Add( strDailyTaskName );
				}
				m_vDailyTask.Add( m_sInfo );
			}
            return true;
        }
        override public bool OnWrite(SerialStream stream)
        {
            return true;
        }
    }

}
