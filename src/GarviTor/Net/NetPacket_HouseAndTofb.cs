/*
 * Reads and writes several game-state messages through a SerialStream by calling value_serial on
 * each field in a fixed order, with the flag false when reading and true when writing. Each packet
 * class derives from NetPacket and has a parameterless constructor and an id constructor, which in
 * most classes both call Clear. Each class overrides OnRead and, in most cases, OnWrite. A
 * variable-length part is sent as an int count followed by that many fixed-layout records. The
 * seven-field TofbPlayerInfo record appears in the same order in three packets. No schema object
 * is shared between reading and writing, so the sequence of calls is itself the message layout and
 * must stay in step with the peer.
 */
using System;
using System.Collections.Generic;

using GarviTor.Common;

namespace GarviTor.Net
{
	public class NetPacket_TofbRoleAndHouseState : NetPacket
	{
		public uint					nRoleState;
		public int					nParameter1;
		public int					nParameter2;
		public int					nParameter3;
		public int					nParameter4;
		/// <summary>
		/// Filled by OnRead. Clear starts it empty, and OnRead only appends to it, so a second
		/// OnRead on the same instance adds to the earlier entries.
		/// </summary>
		public List<TofbPlayerInfo>	playerInfo;
		
		public NetPacket_TofbRoleAndHouseState()
		{
			Clear();
		}
		
		public NetPacket_TofbRoleAndHouseState(ushort id) : base(id)
		{
			Clear();
		}
		public override bool OnRead(SerialStream stream)
		{
			// Wire order is role state, four int parameters, then the player count and records;
			// moving any call shifts every field after it.
			stream.value_serial(ref nRoleState, false);
			
			stream.value_serial(ref nParameter1, false);
			stream.value_serial(ref nParameter2, false);
			stream.value_serial(ref nParameter3, false);
			stream.value_serial(ref nParameter4, false);
			
			int count = 0;
			// A count of 0 or below skips the loop and leaves the list as it was.
			stream.value_serial(ref count, false);
			
			for( int i = 0; i < count; ++i ) {
				TofbPlayerInfo tmpPlayerInfo = new TofbPlayerInfo();
			
				// Per-player layout is name, score, state, house id, camp id, uTeared, life. The
				// same seven calls appear in NetPacket_TofbPlayerInfo and
				// NetPacket_TofbPlayerArray, so a field change must be made in all three places.
				stream.value_serial(ref tmpPlayerInfo.strPlayerName, false);
				stream.value_serial(ref tmpPlayerInfo.uScore, false);
				stream.value_serial(ref tmpPlayerInfo.uState, false);
				stream.value_serial(ref tmpPlayerInfo.uHouseID, false);
				stream.value_serial(ref tmpPlayerInfo.uCampID, false);
				stream.value_serial(ref tmpPlayerInfo.uTeared, false);
				stream.value_serial(ref tmpPlayerInfo.uLife, false);
				
				playerInfo.Add(tmpPlayerInfo);
			}
			
			return true;
		}
		/// <summary>
		/// Allocates a new list instead of emptying the old one, so a list reference taken earlier
		/// keeps its contents.
		/// </summary>
		public void Clear()
		{
			nRoleState = 0;
			nParameter1 = 0;
			nParameter2 = 0;
			nParameter3 = 0;
			nParameter4 = 0;
			playerInfo = new List<TofbPlayerInfo>();
		}
	}

	/// <summary>
	/// Carries exactly one player record with no count prefix, preceded by a house state value.
	/// </summary>
	public class NetPacket_TofbPlayerInfo : NetPacket
	{
		public TofbPlayerInfo	playerInfo;
		public uint				nHouseState;
		
		public NetPacket_TofbPlayerInfo()
		{
			Clear();
		}
		
		public NetPacket_TofbPlayerInfo(ushort id) : base(id)
		{
			Clear();
		}
		public override bool OnRead(SerialStream stream)
		{
			// nHouseState comes first on the wire, before the seven player fields, in both
			// directions.
			stream.value_serial(ref nHouseState, false);
			stream.value_serial(ref playerInfo.strPlayerName, false);
			stream.value_serial(ref playerInfo.uScore, false);
			stream.value_serial(ref playerInfo.uState, false);
			stream.value_serial(ref playerInfo.uHouseID, false);
			stream.value_serial(ref playerInfo.uCampID, false);
			stream.value_serial(ref playerInfo.uTeared, false);
			stream.value_serial(ref playerInfo.uLife, false);
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nHouseState, true);
			stream.value_serial(ref playerInfo.strPlayerName, true);
			stream.value_serial(ref playerInfo.uScore, true);
			stream.value_serial(ref playerInfo.uState, true);
			stream.value_serial(ref playerInfo.uHouseID, true);
			stream.value_serial(ref playerInfo.uCampID, true);
			stream.value_serial(ref playerInfo.uTeared, true);
			stream.value_serial(ref playerInfo.uLife, true);
			return true;
		}
		
		public void Clear()
		{
			// OnRead and OnWrite pass playerInfo's fields by ref, so playerInfo must be non-null
			// first; both constructors ensure that through this call.
			playerInfo = new TofbPlayerInfo();
			nHouseState = 0;
		}
	}

	public class NetPacket_TofbPlayerArray : NetPacket
	{
		public List<TofbPlayerInfo>	playerInfo;
		public int					nParameter;
		
		public NetPacket_TofbPlayerArray()
		{
			Clear();
		}
		
		public NetPacket_TofbPlayerArray(ushort id) : base(id)
		{
			Clear();
		}
		public override bool OnRead(SerialStream stream)
		{
			int count = 0;
			stream.value_serial(ref count, false);
			
			for( int i = 0; i < count; ++i ) {
				TofbPlayerInfo tmpPlayerInfo = new TofbPlayerInfo();
			
				stream.value_serial(ref tmpPlayerInfo.strPlayerName, false);
				stream.value_serial(ref tmpPlayerInfo.uScore, false);
				stream.value_serial(ref tmpPlayerInfo.uState, false);
				stream.value_serial(ref tmpPlayerInfo.uHouseID, false);
				stream.value_serial(ref tmpPlayerInfo.uCampID, false);
				stream.value_serial(ref tmpPlayerInfo.uTeared, false);
				stream.value_serial(ref tmpPlayerInfo.uLife, false);
				
				playerInfo.Add(tmpPlayerInfo);
			}
			
			// nParameter follows the player records instead of preceding them, so the reader must
			// consume the whole list before reaching it.
			stream.value_serial(ref nParameter, false);
			
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			// The count goes out first so the reader knows how many seven-field records follow,
			// matching what OnRead expects.
			int count = playerInfo.Count;
			stream.value_serial(ref count, true);
			
			foreach( TofbPlayerInfo info in playerInfo ) {
				if( info == null ) continue;
				stream.value_serial(ref info.strPlayerName, true);
				stream.value_serial(ref info.uScore, true);
				stream.value_serial(ref info.uState, true);
				stream.value_serial(ref info.uHouseID, true);
				stream.value_serial(ref info.uCampID, true);
				stream.value_serial(ref info.uTeared, true);
				stream.value_serial(ref info.uLife, true);
			}

			stream.value_serial(ref nParameter, true);
			return true;
		}
		
		public void Clear()
		{
			playerInfo = new List<TofbPlayerInfo>();
			// Starts at -1 rather than 0; OnRead replaces it with the value sent.
			nParameter = -1;
		}
	}
	
	/// <summary>
	/// Each record is five fields: character name, head icon name, state flag, sex type id and
	/// image URL. Two int parameters follow the list.
	/// </summary>
	public class NetPacket_ChatPlayerInfoArray : NetPacket
	{
		public List<ChatPlayerInfo>	playerInfo;
		public int					nParameter1;
		public int					nParameter2;

		public NetPacket_ChatPlayerInfoArray()
		{
			Clear();
		}
		
		override public bool OnWrite(SerialStream stream)
		{
			int count = playerInfo.Count ;
			stream.value_serial(ref count, true) ;
			
			foreach( ChatPlayerInfo info in playerInfo ) {
				if( info == null )
					continue ;
				stream.value_serial(ref info.strCharacterName, true);
				stream.value_serial(ref info.strHeadIconName, true);
				stream.value_serial(ref info.nStateFlag, true);
				stream.value_serial(ref info.uSexTypeID, true);
				stream.value_serial(ref info.strImageUrl, true);
			}
			
			stream.value_serial(ref nParameter1, true);
			stream.value_serial(ref nParameter2, true);

			return true ;
		}
		
		override public bool OnRead(SerialStream stream)
		{
			int nCount = 0;
			stream.value_serial(ref nCount, false);
			
			for (int i = 0; i < nCount; ++i)
			{
				ChatPlayerInfo info = new ChatPlayerInfo();
				
				stream.value_serial(ref info.strCharacterName, false);
				stream.value_serial(ref info.strHeadIconName, false);
				stream.value_serial(ref info.nStateFlag, false);
				stream.value_serial(ref info.uSexTypeID, false);
				stream.value_serial(ref info.strImageUrl, false);
				
				playerInfo.Add(info);
			}
			
			stream.value_serial(ref nParameter1, false);
			stream.value_serial(ref nParameter2, false);
			
			return true ;
		}

		/// <summary>
		/// Only the list is replaced; nParameter1 and nParameter2 keep their values until the next
		/// OnRead.
		/// </summary>
		public void Clear()
		{
			playerInfo = new List<ChatPlayerInfo>();
		}
	}
	
	/// <summary>
	/// Reads a house id followed by a count-prefixed list of uint chest indexes.
	/// </summary>
	public class NetPacket_TofbHouseChestInfo : NetPacket
	{
		public uint houseID;
		public List<uint> arrayChestIndex;

		public NetPacket_TofbHouseChestInfo()
		{
			Clear();
		}
		
		public NetPacket_TofbHouseChestInfo(ushort id) : base(id)
		{
			Clear();
		}

		private void Clear()
		{
			houseID = 0;
			arrayChestIndex = new List<uint>();
		}

		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref houseID, false);
			
			int count = 0;
			// With a count of 3 the stream holds houseID, 3, then three uints, which are appended
			// in arrival order.
			stream.value_serial(ref count, false);
			
			for( int i = 0; i < count; ++i )
			{
				uint tmpIndex = 0;
				stream.value_serial(ref tmpIndex, false);
				arrayChestIndex.Add(tmpIndex);
			}
			
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			
			return true;
		}
	}

	public class NetPacket_DmmCharacterNodeArray : NetPacket
	{
		public List<SydeNoCharacterProperty.CharacterNode> arrayChestIndex;
		public int	nParameter;
		
		public NetPacket_DmmCharacterNodeArray()
		{
			Clear();
		}
		
		public NetPacket_DmmCharacterNodeArray(ushort id) : base(id)
		{
			Clear();
		}

		private void Clear()
		{
			arrayChestIndex = new List<SydeNoCharacterProperty.CharacterNode>();
		}

		public override bool OnRead(SerialStream stream)
		{
			
			int count = 0;
			stream.value_serial(ref count, false);
			
			for( int i = 0; i < count; ++i )
			{
				SydeNoCharacterProperty.CharacterNode node = new SydeNoCharacterProperty.CharacterNode();
				
				// Node layout is Name, GroupN, Hp, IsLock, then Type as an int, then Gender.
				stream.value_serial(ref node.Name, false);
				stream.value_serial(ref node.GroupN, false);
				stream.value_serial(ref node.Hp, false);
				stream.value_serial(ref node.IsLock, false);
				// Type passes through an int local because the enum field cannot be handed to the
				// int overload by ref. The cast to CharacterType accepts any int, including values
				// with no named member.
				int tmp = 0;
				stream.value_serial(ref tmp, false);
				node.Type = (SydeNoCharacterProperty.CharacterType)tmp;
				
				stream.value_serial(ref node.Gender, false);

				arrayChestIndex.Add(node);
			}
			
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			
			return true;
		}
	}

	public class NetPacket_EnterMazeResponse : NetPacket
	{
		public List<SMazeInfo>	arrayMazeInfo; //返回一个迷宫的信息:地图,花费，奖励

		public NetPacket_EnterMazeResponse()
		{
			Clear();
		}
		
		public NetPacket_EnterMazeResponse(ushort id) : base(id)
		{
			Clear();
		}
		
		public override bool OnRead(SerialStream stream)
		{
			int nArraySize = 0;
			stream.value_serial(ref nArraySize, false);
			
			for (int i = 0; i < nArraySize; ++i)
			{
				// Each maze record has six fields: id, type id, cost, reward, time and
				// description.
				SMazeInfo itemData = new SMazeInfo();
				
				stream.value_serial(ref itemData.nMazeID, false);
				stream.value_serial(ref itemData.nMazeTypeID, false);
				stream.value_serial(ref itemData.nCost, false);
				stream.value_serial(ref itemData.nReward, false);
				stream.value_serial(ref itemData.nTime, false);
				stream.value_serial(ref itemData.strDesc, false);
				
				arrayMazeInfo.Add(itemData);
			}
			return true;
		}
		
		public override bool OnWrite(SerialStream stream)
		{
			// Writes the count and then the six fields per item in the same order OnRead consumes
			// them.
			int nArraySize = arrayMazeInfo.Count;
			stream.value_serial(ref nArraySize, true);
			
			foreach (var item in arrayMazeInfo)
			{
				if (item != null)
				{
					stream.value_serial(ref item.nMazeID, true);
					stream.value_serial(ref item.nMazeTypeID, true);
					stream.value_serial(ref item.nCost, true);
					stream.value_serial(ref item.nReward, true);
					stream.value_serial(ref item.nTime, true);
					stream.value_serial(ref item.strDesc, true);
				}
			}
			
			return true;
		}
		
		public void Clear()
		{
			arrayMazeInfo = new List<SMazeInfo>();
		}
	}

    //山公积 子游戏摇一摇数据发送流包结构
	public class NetPacket_SGJSendData : NetPacket
	{
		/// <summary>
		/// Fixed at eight ints, with no count on the wire, so both sides must agree on the length.
		/// OnRead fills the existing array in place.
		/// </summary>
		public int[] nSendData = null ;

		public NetPacket_SGJSendData()
		{
			Clear();
		}
		
		public NetPacket_SGJSendData(ushort id) : base(id)
		{
			Clear();
		}
		
		public override bool OnRead(SerialStream stream)
		{
			// The number of ints read equals nSendData.Length, so replacing the array with one of
			// a different size changes how much is consumed.
			for( int i = 0; i < nSendData.Length; ++i)
			{
				stream.value_serial(ref nSendData[i], false);
			}
			
			return true;
		}
		
		public override bool OnWrite(SerialStream stream)
		{
			for( int i = 0; i < nSendData.Length; ++i)
			{
				stream.value_serial(ref nSendData[i], true);
			}
			
			return true;
		}

		public void Clear()
		{
			nSendData = new int[8];
		}
	}

	public class NetPacket_EnterLastScene : NetPacket
	{
		public CharacterInfo	characterInfo ;
		public int 	isHouseScene ;
		public string m_strGuidReconnectPassword;
		
		public NetPacket_EnterLastScene()
		{
			Clear();
		}
		
		public NetPacket_EnterLastScene(ushort id) : base(id)
		{
			Clear();
		}

		public void Clear()
		{
			// Only characterInfo is reset. isHouseScene and m_strGuidReconnectPassword keep
			// earlier values until OnRead overwrites them.
			characterInfo = new CharacterInfo();
		}
		
		public override bool OnRead(SerialStream stream)
		{
			// 29 fields in fixed order: id, name and appearance ids, position and a four-part
			// rotation, scene data, then the two packet-level fields, then the remaining character
			// strings. OnWrite repeats exactly this sequence.
			stream.value_serial(ref characterInfo.nCharacterID, false);
			stream.value_serial(ref characterInfo.strCharacterName, false);
			stream.value_serial(ref characterInfo.nFaceModelID, false);
			stream.value_serial(ref characterInfo.nUpperBodyModelID, false);
			stream.value_serial(ref characterInfo.nLowerBodyModelID, false);
			stream.value_serial(ref characterInfo.nHairModelID, false);
			stream.value_serial(ref characterInfo.nFaceImageID, false);
			stream.value_serial(ref characterInfo.nBodyImageID, false);
			stream.value_serial(ref characterInfo.nUpperClothesImageID, false);
			stream.value_serial(ref characterInfo.nLowerClothesImageID, false);
			stream.value_serial(ref characterInfo.nHairColorImageID, false);
			stream.value_serial(ref characterInfo.nSkinColorID, false);
			stream.value_serial(ref characterInfo.nSexTypeID, false);
			stream.value_serial(ref characterInfo.fPosX, false);
			stream.value_serial(ref characterInfo.fPosY, false);
			stream.value_serial(ref characterInfo.fPosZ, false);
			stream.value_serial(ref characterInfo.fRotateX, false);
			stream.value_serial(ref characterInfo.fRotateY, false);
			stream.value_serial(ref characterInfo.fRotateZ, false);
			stream.value_serial(ref characterInfo.fRotateW, false);
			stream.value_serial(ref characterInfo.nSceneID, false);
			stream.value_serial(ref characterInfo.strScenePossession, false);
			stream.value_serial(ref characterInfo.bResetPos, false);
			// isHouseScene and the reconnect string are not part of characterInfo but sit between
			// bResetPos and strIcon on the wire.
			stream.value_serial(ref isHouseScene,false) ;
			stream.value_serial(ref m_strGuidReconnectPassword,false);
			stream.value_serial(ref characterInfo.strIcon,false);
			stream.value_serial(ref characterInfo.strVoiceUrl,false);
			stream.value_serial(ref characterInfo.strImageUrl,false);
			stream.value_serial(ref characterInfo.strTitle,false);
			
			return true ;
		}
		
		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref characterInfo.nCharacterID, true);
			stream.value_serial(ref characterInfo.strCharacterName, true);
			stream.value_serial(ref characterInfo.nFaceModelID, true);
			stream.value_serial(ref characterInfo.nUpperBodyModelID, true);
			stream.value_serial(ref characterInfo.nLowerBodyModelID, true);
			stream.value_serial(ref characterInfo.nHairModelID, true);
			stream.value_serial(ref characterInfo.nFaceImageID, true);
			stream.value_serial(ref characterInfo.nBodyImageID, true);
			stream.value_serial(ref characterInfo.nUpperClothesImageID, true);
			stream.value_serial(ref characterInfo.nLowerClothesImageID, true);
			stream.value_serial(ref characterInfo.nHairColorImageID, true);
			stream.value_serial(ref characterInfo.nSkinColorID, true);
			stream.value_serial(ref characterInfo.nSexTypeID, true);
			stream.value_serial(ref characterInfo.fPosX, true);
			stream.value_serial(ref characterInfo.fPosY, true);
			stream.value_serial(ref characterInfo.fPosZ, true);
			stream.value_serial(ref characterInfo.fRotateX, true);
			stream.value_serial(ref characterInfo.fRotateY, true);
			stream.value_serial(ref characterInfo.fRotateZ, true);
			stream.value_serial(ref characterInfo.fRotateW, true);
			stream.value_serial(ref characterInfo.nSceneID, true);
			stream.value_serial(ref characterInfo.strScenePossession, true);
			stream.value_serial(ref characterInfo.bResetPos, true);
			stream.value_serial(ref isHouseScene,true) ;
			stream.value_serial(ref m_strGuidReconnectPassword,true);
			stream.value_serial(ref characterInfo.strIcon,true);
			stream.value_serial(ref characterInfo.strVoiceUrl,true);
			stream.value_serial(ref characterInfo.strImageUrl,true);
			stream.value_serial(ref characterInfo.strTitle,true);
			return true ;
		}
	}
}
