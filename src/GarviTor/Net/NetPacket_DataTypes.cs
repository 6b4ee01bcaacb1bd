/*
 * Defines NetPacket wrappers that carry fixed sets of ints, strings, bools, a byte array and
 * nested lists, and moves them to and from a SerialStream. OnRead and OnWrite call
 * stream.value_serial on the fields one after another, passing false to read and true to write.
 * The sequence of those calls is therefore the wire layout, and sender and receiver must keep the
 * same sequence. Most wrappers call Clear from their constructors, which resets fields to zero,
 * false, empty strings or fresh lists before a read fills them. The ushort constructor passes a
 * packet id to the base NetPacket, and every OnRead and OnWrite shown returns true.
 */
using System;
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.Net
{
	/// <summary>
	/// Wrap packet without parameters
	/// </summary>
	public class NetPacket_Null : NetPacket
	{
		public NetPacket_Null()
			: base()
		{
		}

		public NetPacket_Null(ushort id)
			: base(id)
		{
		}

		/// <summary>
		/// No payload: OnRead takes nothing from the stream here, and OnWrite adds nothing, so
		/// whatever the base NetPacket does is all that moves.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			return true;
		}
	}

	/// <summary>
	/// Wrap packet that include an integer
	/// </summary>
	public class NetPacket_Int : NetPacket
	{
		public NetPacket_Int()
			: base()
		{
			Clear();
		}

		public NetPacket_Int(ushort id)
			: base(id)
		{
			Clear();
		}

		/// <summary>
		/// Puts the instance back into the state the constructors leave it in, so one object can be
		/// reused for another packet before its fields are set again.
		/// </summary>
		public void Clear()
		{
			nValue = 0;
		}

		public override bool OnRead(SerialStream stream)
		{
			// The false flag makes value_serial fill nValue from the stream through the ref
			// argument, and OnWrite passes true to emit the same field at the same position.
			stream.value_serial(ref nValue, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nValue, true);

			return true;
		}

		/// <summary>
		/// Public so callers set it before sending and read it after OnRead returns.
		/// </summary>
		public int nValue;
	};

	/// <summary>
	/// Wrap Int64
	/// </summary>
	public class NetPacket_Int64 : NetPacket
	{
		public NetPacket_Int64()
			: base()
		{
			Clear();
		}

		public NetPacket_Int64(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nValue = 0;
		}

		/// <summary>
		/// Same shape as NetPacket_Int, but the Int64 field type selects a different value_serial
		/// overload, so a reader must use this wrapper whenever the writer did.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref nValue, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nValue, true);

			return true;
		}

		public Int64 nValue;
	};

	/// <summary>
	/// Wrap packet that has two integer
	/// </summary>
	public class NetPacket_IntInt : NetPacket
	{
		public NetPacket_IntInt()
			: base()
		{
			Clear();
		}

		public NetPacket_IntInt(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
		}

		/// <summary>
		/// nFirst is moved before nSecond, and OnWrite repeats that order. Swapping one call
		/// without its mirror would put each value into the other field.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);

			return true;
		}

		public int nFirst;
		public int nSecond;
	};

	/// <summary>
	/// Wrap packet that has three integers
	/// </summary>
	public class NetPacket_IntIntInt : NetPacket
	{
		public NetPacket_IntIntInt()
			: base()
		{
			Clear();
		}

		public NetPacket_IntIntInt(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
			nThird = 0;
		}

		/// <summary>
		/// Three ints in declaration order, nFirst, nSecond, nThird, mirrored call for call in
		/// OnWrite.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);
			stream.value_serial(ref nThird, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);
			stream.value_serial(ref nThird, true);

			return true;
		}
		public int nFirst;
		public int nSecond;
		public int nThird;
	};

	/// <summary>
	/// Wrap packet that includes a string parameter
	/// </summary>
	public class NetPacket_String : NetPacket
	{
		public NetPacket_String()
			: base()
		{
			Clear();
		}

		public NetPacket_String(ushort id)
			: base(id)
		{
			Clear();
		}

		/// <summary>
		/// Empty rather than null, so a freshly built packet already holds a string before any
		/// value is assigned.
		/// </summary>
		public void Clear()
		{
			strValue = String.Empty;
		}

		public override bool OnRead(SerialStream stream)
		{
			// The ref argument lets value_serial replace strValue with the string taken from the
			// stream.
			stream.value_serial(ref strValue, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref strValue, true);

			return true;
		}

		public string strValue;
	};

	/// <summary>
	/// Wrap packet that includes two string parameters
	/// </summary>
	public class NetPacket_StringString : NetPacket
	{
		public NetPacket_StringString()
			: base()
		{
			Clear();
		}

		public NetPacket_StringString(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			strFirst = String.Empty;
			strSecond = String.Empty;
		}

		/// <summary>
		/// Two strings back to back, with strFirst consumed before strSecond.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref strFirst, false);
			stream.value_serial(ref strSecond, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref strFirst, true);
			stream.value_serial(ref strSecond, true);

			return true;
		}

		public string strFirst;
		public string strSecond;
	};

	/// <summary>
	/// Wrap packet that includes four string parameters
	/// </summary>
	public class NetPacket_4String : NetPacket
	{
		public NetPacket_4String()
			: base()
		{
			Clear();
		}

		public NetPacket_4String(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			strFirst = String.Empty;
			strSecond = String.Empty;
			strThird = String.Empty;
			strFourth = String.Empty;
		}

		/// <summary>
		/// Four strings in field order, strFirst through strFourth, and OnWrite uses the same
		/// order.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref strFirst, false);
			stream.value_serial(ref strSecond, false);
			stream.value_serial(ref strThird, false);
			stream.value_serial(ref strFourth, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref strFirst, true);
			stream.value_serial(ref strSecond, true);
			stream.value_serial(ref strThird, true);
			stream.value_serial(ref strFourth, true);

			return true;
		}

		public string strFirst;
		public string strSecond;
		public string strThird;
		public string strFourth;
	};

	/// <summary>
	/// Wrap packet that includes two integers and a string
	/// </summary>
	public class NetPacket_IntIntString : NetPacket
	{
		public NetPacket_IntIntString()
			: base()
		{
			Clear();
		}

		public NetPacket_IntIntString(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
			strValue = String.Empty;
		}

		/// <summary>
		/// Both ints come before the string on the wire, in the same order on write.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);
			stream.value_serial(ref strValue, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);
			stream.value_serial(ref strValue, true);

			return true;
		}

		public int nFirst;
		public int nSecond;
		public string strValue;
	};



	/// <summary>
	/// Carries three ints and a string, but its wire order is nFirst, nSecond, strValue, nThird,
	/// which is not the order the fields are declared in.
	/// </summary>
	public class NetPacket_IntIntIntString : NetPacket
	{
		public NetPacket_IntIntIntString()
			: base()
		{
			Clear();
		}

		public NetPacket_IntIntIntString(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
			nThird = 0;
			strValue = String.Empty;
		}

		/// <summary>
		/// strValue sits between nSecond and nThird here and in OnWrite. A peer that read the three
		/// ints first would misplace every value after nSecond.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);
			stream.value_serial(ref strValue, false);
			stream.value_serial(ref nThird, false);
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);
			stream.value_serial(ref strValue, true);
			stream.value_serial(ref nThird, true);
			return true;
		}

		public int nFirst;
		public int nSecond;
		public int nThird;
		public string strValue;
	};


	/// <summary>
	/// Four ints moved in field order, nFirst through nFourth, by both OnRead and OnWrite.
	/// </summary>
	public class NetPacket_IntIntIntInt : NetPacket
	{
		public NetPacket_IntIntIntInt()
			: base()
		{
			Clear();
		}

		public NetPacket_IntIntIntInt(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
			nThird = 0;
			nFourth = 0;
		}

		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);
			stream.value_serial(ref nThird, false);
			stream.value_serial(ref nFourth, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);
			stream.value_serial(ref nThird, true);
			stream.value_serial(ref nFourth, true);
			return true;
		}

		public int nFirst;
		public int nSecond;
		public int nThird;
		public int nFourth;
	};


	/// <summary>
	/// Four ints followed by a string, and the string is always the last item on the wire.
	/// </summary>
	public class NetPacket_IntIntIntIntString : NetPacket
	{
		public NetPacket_IntIntIntIntString()
			: base()
		{
			Clear();
		}

		public NetPacket_IntIntIntIntString(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
			nThird = 0;
			nFourth = 0;
			strValue = String.Empty;
		}

		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);
			stream.value_serial(ref nThird, false);
			stream.value_serial(ref nFourth, false);
			stream.value_serial(ref strValue, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);
			stream.value_serial(ref nThird, true);
			stream.value_serial(ref nFourth, true);
			stream.value_serial(ref strValue, true);

			return true;
		}

		public int nFirst;
		public int nSecond;
		public int nThird;
		public int nFourth;
		public string strValue;
	};


	/// <summary>
	/// Five ints moved in field order, nFirst through nFifth, by both directions.
	/// </summary>
	public class NetPacket_IntIntIntIntInt : NetPacket
	{
		public NetPacket_IntIntIntIntInt()
			: base()
		{
			Clear();
		}

		public NetPacket_IntIntIntIntInt(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
			nThird = 0;
			nFourth = 0;
			nFifth = 0;
		}

		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);
			stream.value_serial(ref nThird, false);
			stream.value_serial(ref nFourth, false);
			stream.value_serial(ref nFifth, false);
		

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);
			stream.value_serial(ref nThird, true);
			stream.value_serial(ref nFourth, true);
			stream.value_serial(ref nFifth, true);
	
			return true;
		}

		public int nFirst;
		public int nSecond;
		public int nThird;
		public int nFourth;
		public int nFifth;
	};

	/// <summary>
	/// Wrap packet that includes an integer and a string
	/// </summary>
	public class NetPacket_IntString : NetPacket
	{
		public NetPacket_IntString()
			: base()
		{
			Clear();
		}

		public NetPacket_IntString(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nValue = 0;
			strValue = String.Empty;
		}

		public override bool OnRead(SerialStream stream)
		{
			// The int comes before the string, in both reading and writing.
			stream.value_serial(ref nValue, false);
			stream.value_serial(ref strValue, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nValue, true);
			stream.value_serial(ref strValue, true);

			return true;
		}

		public int nValue;
		public string strValue;
	};

	/// <summary>
	/// Wrap packet that includes an integer and a boolean
	/// </summary>
	public class NetPacket_IntBool : NetPacket
	{
		public NetPacket_IntBool()
			: base()
		{
			Clear();
		}

		public NetPacket_IntBool(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nValue = 0;
			boolValue = false;
		}

		public override bool OnRead(SerialStream stream)
		{
			// boolValue follows nValue and goes through the bool overload of value_serial.
			stream.value_serial(ref nValue, false);
			stream.value_serial(ref boolValue, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nValue, true);
			stream.value_serial(ref boolValue, true);

			return true;
		}

		public int nValue;
		public bool boolValue;
	};

	/// <summary>
	/// Wrap packet that includes two integers and a boolean
	/// </summary>
	public class NetPacket_IntIntBool : NetPacket
	{
		public NetPacket_IntIntBool()
			: base()
		{
			Clear();
		}

		public NetPacket_IntIntBool(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
			boolValue = false;
		}

		public override bool OnRead(SerialStream stream)
		{
			// Two ints and then the bool, mirrored exactly by OnWrite.
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);
			stream.value_serial(ref boolValue, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);
			stream.value_serial(ref boolValue, true);

			return true;
		}

		public int nFirst;
		public int nSecond;
		public bool boolValue;
	};

	/// <summary>
	/// Wrap packet that includes an integer and two strings
	/// </summary>
	public class NetPacket_IntStringString : NetPacket
	{
		public NetPacket_IntStringString()
			: base()
		{
			Clear();
		}

		public NetPacket_IntStringString(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nValue = 0;
			strFirst = String.Empty;
			strSecond = String.Empty;
		}

		public override bool OnRead(SerialStream stream)
		{
			// The int comes first, then strFirst and strSecond.
			stream.value_serial(ref nValue, false);
			stream.value_serial(ref strFirst, false);
			stream.value_serial(ref strSecond, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nValue, true);
			stream.value_serial(ref strFirst, true);
			stream.value_serial(ref strSecond, true);

			return true;
		}

		public int nValue;
		public string strFirst;
		public string strSecond;
	};

	/// <summary>
	/// Wrap packet that includes two integers and two strings
	/// </summary>
	public class NetPacket_IntIntStringString : NetPacket
	{
		public NetPacket_IntIntStringString()
			: base()
		{
			Clear();
		}

		public NetPacket_IntIntStringString(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			nFirst = 0;
			nSecond = 0;
			strFirst = String.Empty;
			strSecond = String.Empty;
		}

		public override bool OnRead(SerialStream stream)
		{
			// Both ints come before both strings, each pair in field order.
			stream.value_serial(ref nFirst, false);
			stream.value_serial(ref nSecond, false);
			stream.value_serial(ref strFirst, false);
			stream.value_serial(ref strSecond, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nFirst, true);
			stream.value_serial(ref nSecond, true);
			stream.value_serial(ref strFirst, true);
			stream.value_serial(ref strSecond, true);

			return true;
		}

		public int nFirst;
		public int nSecond;
		public string strFirst;
		public string strSecond;
	};

	/// <summary>
	/// Wrap packet that includes three string parameters
	/// </summary>
	public class NetPacket_3String : NetPacket
	{
		public NetPacket_3String()
			: base()
		{
			Clear();
		}

		public NetPacket_3String(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			strFirst = String.Empty;
			strSecond = String.Empty;
			strThird = String.Empty;
		}

		public override bool OnRead(SerialStream stream)
		{
			// Three strings in field order, strFirst through strThird.
			stream.value_serial(ref strFirst, false);
			stream.value_serial(ref strSecond, false);
			stream.value_serial(ref strThird, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref strFirst, true);
			stream.value_serial(ref strSecond, true);
			stream.value_serial(ref strThird, true);
			return true;
		}

		public string strFirst;
		public string strSecond;
		public string strThird;
	};

	/// <summary>
	/// Reads a count-prefixed list of CharacterInfo records into arrayCharacterInfo.
	/// </summary>
	public class NetPacket_CharacterInfoArray : NetPacket
	{
		public NetPacket_CharacterInfoArray()
			: base()
		{
			Clear();
		}

		public NetPacket_CharacterInfoArray(ushort id)
			: base(id)
		{
			Clear();
		}
		
		/// <summary>
		/// Layout is an int count followed by that many records, each with the same fixed field
		/// sequence. For example, a count of 2 makes the loop build two CharacterInfo objects and
		/// append both.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			// If the count read is zero or negative, the loop does not run and the list keeps
			// whatever it already held.
			int nCount = 0;
			stream.value_serial(ref nCount, false);

			for(int i =0; i < nCount; i ++)
			{
				// A new CharacterInfo is made for each entry, so each list element is a separate
				// object rather than one instance overwritten by later records.
				CharacterInfo characterInfo = new CharacterInfo();
				// This per-entry sequence differs from the one in NetPacket_CharacterInfo. It has
				// no nResult, strImageUrl or strPlayerState, and strTitle comes straight after
				// strIcon.
				stream.value_serial(ref characterInfo.strCharacterName, false);
				stream.value_serial(ref characterInfo.nCharacterID, false);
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
				stream.value_serial(ref characterInfo.strVoiceUrl, false);
				stream.value_serial(ref characterInfo.strIcon, false);
				stream.value_serial(ref characterInfo.strTitle, false);
		  
				// Add appends without emptying the list first, so two OnRead calls on one instance
				// accumulate entries. Call Clear between reads.
				arrayCharacterInfo.Add(characterInfo);
			}
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
		

			return true;
		}

		public void Clear()
		{
			// Assigns a new list instead of clearing the old one, so a list reference taken
			// earlier keeps its contents.
			arrayCharacterInfo = new List<GarviTor.Common.CharacterInfo>();
		}


		public  List<GarviTor.Common.CharacterInfo> arrayCharacterInfo;

	
	};

	/// <summary>
	/// A plain holder, not a NetPacket. It is filled by NetPacket_GetPlayerSelHomeInfo.OnRead.
	/// </summary>
	public class NetPacket_ShengInfo
	{

		public NetPacket_ShengInfo()
		{
			// "-" stays only until OnRead overwrites strSheng from the stream, and vShiList starts
			// empty so entries can be added directly.
			strSheng = "-";
			vShiList = new List<string>();
		}

		public string strSheng;
		public List<string> vShiList;
	}


	public class NetPacket_GetPlayerSelHomeInfo : NetPacket
	{
		public NetPacket_GetPlayerSelHomeInfo()
			: base()
		{
			Clear();
		}

		public NetPacket_GetPlayerSelHomeInfo(ushort id)
			: base(id)
		{
			Clear();
		}

		public void Clear()
		{
			// Fresh lists each time, because OnRead only appends to vShengList.
			vShengList = new List<NetPacket_ShengInfo>();
			m_nEnd = 0;
		}


		/// <summary>
		/// Layout is an outer int count, then for each entry a string, an inner int count and that
		/// many strings, then one trailing int. For example, an outer count of 2 with 3 items in
		/// the first entry reads: 2, a string, 3, three strings, the second entry, then m_nEnd.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
			int nCount = 0;
			stream.value_serial(ref nCount, false);

			for(int i= 0; i < nCount; i ++)
			{
				NetPacket_ShengInfo shengInfo = new NetPacket_ShengInfo();
				stream.value_serial(ref shengInfo.strSheng, false);

				// The inner count is read separately for each entry, right after that entry's
				// strSheng.
				int nCount2 = 0;
				stream.value_serial(ref nCount2, false);
				for(int j = 0; j < nCount2; j ++)
				{
					// A fresh local on each pass is filled through ref and then added, so each
					// list slot gets its own string.
					string strShi = string.Empty;
					stream.value_serial(ref strShi, false);
					shengInfo.vShiList.Add(strShi);
				}
				vShengList.Add(shengInfo);
			}


			// m_nEnd is read only after all entries, so a wrong count anywhere above shifts this
			// value too.
			stream.value_serial(ref m_nEnd, false);

			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{


			return true;
	
		}
		public List<NetPacket_ShengInfo> vShengList;
		public int m_nEnd;
	};

	public class NetPacket_PlayerSelfInfo : NetPacket
	{
	
		public NetPacket_PlayerSelfInfo()
			: base()
		{
			Clear();
		}
	
		public NetPacket_PlayerSelfInfo(ushort id)
			: base(id)
		{
			Clear();
		}
		
		public void Clear()
		{
			// A new OCCharacterSelfInfo, so OnRead writes into an object that no earlier reference
			// shares.
			characterInfo = new OCCharacterSelfInfo();
			m_nSelf = 0;
		}

		public override bool OnRead(SerialStream stream)
		{
			// m_nSelf comes first, ahead of all self-info fields. The rest follow the fixed order
			// below, where numeric and string fields are interleaved.
			stream.value_serial(ref m_nSelf, false);
			stream.value_serial(ref characterInfo.m_dwTotalExp, false);
			stream.value_serial(ref characterInfo.m_dwCurDayExp, false);
			stream.value_serial(ref characterInfo.m_dwLoginExp, false);
			stream.value_serial(ref characterInfo.m_dwLevel, false);
			stream.value_serial(ref characterInfo.m_dwYear, false);
			stream.value_serial(ref characterInfo.m_dwMonth, false);
			stream.value_serial(ref characterInfo.m_dwDay, false);
			stream.value_serial(ref characterInfo.m_strAddress, false);
			stream.value_serial(ref characterInfo.m_strFeelingUrl, false);
			stream.value_serial(ref characterInfo.m_dwDayMaxExp, false);
			stream.value_serial(ref characterInfo.m_dwAge, false);
			stream.value_serial(ref characterInfo.m_strImageUrl, false);
			stream.value_serial(ref characterInfo.m_strIcon, false);
			stream.value_serial(ref characterInfo.m_strTitle, false);
			stream.value_serial(ref characterInfo.m_strName, false);
			stream.value_serial(ref characterInfo.m_strVoiceUrl, false);
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{


			return true;
	
		}

		public int m_nSelf;
		public uint nResult;
		public GarviTor.Common.OCCharacterSelfInfo characterInfo;
	}

	public class NetPacket_CharacterInfo : NetPacket
	{
		public NetPacket_CharacterInfo()
			: base()
		{
			Clear();
		}

		public NetPacket_CharacterInfo(ushort id) : base(id)
		{
			Clear();
		}

		public void Clear()
		{
			// A new CharacterInfo each time, so a reference taken before Clear keeps the earlier
			// values.
			characterInfo = new CharacterInfo();
		
		}
		public override bool OnRead(SerialStream stream)
		{
			stream.value_serial(ref characterInfo.strCharacterName, false);
			stream.value_serial(ref characterInfo.nCharacterID, false);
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
			// nResult is a field of the packet, not of characterInfo, and it sits between
			// bResetPos and strVoiceUrl. OnWrite puts it in the same slot.
			stream.value_serial(ref nResult, false);
			stream.value_serial(ref characterInfo.strVoiceUrl, false);
			stream.value_serial(ref characterInfo.strIcon, false);
			stream.value_serial(ref characterInfo.strImageUrl, false);
			stream.value_serial(ref characterInfo.strPlayerState, false);
			stream.value_serial(ref characterInfo.strTitle, false);
			
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{

			// Mirrors OnRead call for call with the flag true, so a packet written here is read
			// back by OnRead field for field.
			stream.value_serial(ref characterInfo.strCharacterName, true);
			stream.value_serial(ref characterInfo.nCharacterID, true);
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
			stream.value_serial(ref nResult, true);
			stream.value_serial(ref characterInfo.strVoiceUrl, true);
			stream.value_serial(ref characterInfo.strIcon, true);
			stream.value_serial(ref characterInfo.strImageUrl, true);
			stream.value_serial(ref characterInfo.strPlayerState, true);
			stream.value_serial(ref characterInfo.strTitle, true);

			return true;

		}
		public uint nResult;
		public CharacterInfo characterInfo;
	};


	public class NetPacket_Msg : NetPacket
	{
		/// <summary>
		/// Neither constructor calls Clear, so nType is 0 and the strings are null until Clear runs
		/// or OnRead fills them.
		/// </summary>
		public NetPacket_Msg(ushort id) : base(id)
		{

		}

		public NetPacket_Msg()
		{

		}

		public void Clear()
		{
			nType = 0;
			strMsg = String.Empty;
			strSender = string.Empty;
			strReciever = string.Empty;
		}

		public override bool OnRead(SerialStream stream)
		{
			// The uint nType comes before the three strings: strMsg, strSender, strReciever.
			stream.value_serial(ref nType, false);
			stream.value_serial(ref strMsg, false);
			stream.value_serial(ref strSender, false);
			stream.value_serial(ref strReciever, false);
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nType, true);
			stream.value_serial(ref strMsg, true);
			stream.value_serial(ref strSender, true);
			stream.value_serial(ref strReciever, true);
			return true;
		}

		public uint nType;
		public string strMsg;
		public string strSender;
		public string strReciever;
	}


	public class NetPacket_VoiceChatMsg : NetPacket
	{
		/// <summary>
		/// Channel values. CHATTYPE_UNKNOWN is -1, and CHATTYPE_MAX__ takes the next value after 3,
		/// which is 4, matching the number of channels from 0 to 3.
		/// </summary>
		public enum ChatType
		{
			CHATTYPE_UNKNOWN = -1,
			CHATTYPE_WORLD = 0,      //世界频道
			CHATTYPE_PRIVATE = 1,  //私聊频道
			CHATTYPE_GUILD = 2,      //公会频道
			CHATTYPE_SYSTEM = 3,      //系统消息
			CHATTYPE_MAX__,  
		}


		/// <summary>
		/// Like NetPacket_Msg, these constructors do not call Clear, so fields start at their
		/// language defaults.
		/// </summary>
		public NetPacket_VoiceChatMsg(ushort id) : base(id)
		{

		}

		public NetPacket_VoiceChatMsg()
		{

		}

		public void Clear()
		{
			nType = 0;
			strSender = string.Empty;
			strReciever = string.Empty; 
			strUrl = String.Empty;
			strImageUrl = String.Empty;
		}

		public override bool OnRead(SerialStream stream)
		{
			// Six fields: nType, then five strings ending with strIcon. OnWrite uses the same
			// sequence.
			stream.value_serial(ref nType, false);
			stream.value_serial(ref strSender, false);
			stream.value_serial(ref strReciever, false);
			stream.value_serial(ref strUrl, false);
			stream.value_serial(ref strImageUrl, false);
			stream.value_serial(ref strIcon, false);
			return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
			stream.value_serial(ref nType, true);
			stream.value_serial(ref strSender, true);
			stream.value_serial(ref strReciever, true);
			stream.value_serial(ref strUrl, true);
			stream.value_serial(ref strImageUrl, true);
			stream.value_serial(ref strIcon, true);
			return true;
		}


		public uint nType;
		public string strSender;
		public string strReciever;
		public string strUrl;
		public string strImageUrl;
		public string strIcon;
	}

	public class NetPacket_VoiceChat_RequestData : NetPacket
	{
		public NetPacket_VoiceChat_RequestData(ushort id)
			: base(id)
		{
			Clear();
		}

		public NetPacket_VoiceChat_RequestData()
		{
			Clear();
		}

		public void Clear()
		{
			voiceID = 0;
			type = 0;
			// null stands for no clip, and OnWrite then emits a length of 0 before the array.
			voiceData = null;
			recordTime = 0;

		}

		/// <summary>
		/// An explicit uint length comes before the byte array on the wire. Here it is consumed
		/// into a local so the stream is positioned at the voiceData bytes.
		/// </summary>
		public override bool OnRead(SerialStream stream)
		{
				stream.value_serial(ref voiceID, false);
				stream.value_serial(ref type, false);

				uint  nLength = 0;
				stream.value_serial(ref nLength, false);
				stream.value_serial(ref voiceData, false);
			
				stream.value_serial(ref recordTime, false);

				return true;
		}

		public override bool OnWrite(SerialStream stream)
		{
		
			stream.value_serial(ref voiceID, true);
			stream.value_serial(ref type, true);
			// The length is 0 when voiceData is null and the array length otherwise. For example,
			// a 320-byte clip writes 320 before the bytes.
			uint nLength = 0;
			if (voiceData != null)
			{
				nLength = (uint)voiceData.Length;
			}
			stream.value_serial(ref nLength, true);
		
			stream.value_serial(ref voiceData, true);
			stream.value_serial(ref recordTime, true);
			return true;
			
		}
		public uint voiceID;   //语音ID
		/// <summary>
		/// The values 0, 1 and 2 line up with CHATTYPE_WORLD, CHATTYPE_PRIVATE and CHATTYPE_GUILD
		/// in NetPacket_VoiceChatMsg.ChatType.
		/// </summary>
		public uint type;		//类型 0 世界 1私聊 2 公会
		public byte[] voiceData; //语音数据
		public uint   recordTime;//录音时长
	}
}
