/*
 * Serializes two counted lists over a SerialStream: dress records of thirteen values each, then
 * head-icon records of a string and an eSex value. Clear sets up empty lists, OnRead appends what
 * it decodes to them, and OnWrite emits each list as a count followed by its records, with the
 * dress list always first. Both methods drive the same value_serial call and switch direction with
 * its last argument (false in OnRead, true in OnWrite), so the field order in the two loops has to
 * match for a written packet to read back.
 */
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.Net
{
    public class NetPacket_CreateRoleDress : NetPacket
    {
		public List<CharacterDressInfo>		arrayDressInfo;
		public List<CharacterHeadIcon>		arrayHeadIcon;

		public NetPacket_CreateRoleDress()
        {
            Clear();
        }
        
        public NetPacket_CreateRoleDress( ushort id )
            :base( id )
        {
            Clear();
        }

		/// <summary>
		/// Replaces both lists with new instances rather than emptying them, so a caller still
		/// holding an old list keeps its contents; OnRead only appends, so call this before reading
		/// into a reused packet.
		/// </summary>
		public void Clear()
		{
			arrayDressInfo = new List<CharacterDressInfo>();
			arrayHeadIcon = new List<CharacterHeadIcon>();
		}
        
        public override bool OnRead( SerialStream stream )
        {
			int nCount = 0;
			// The dress count comes first. With the uint loop index compared against this int, a
			// count of zero or less runs no iterations and goes straight to the head-icon count.
			stream.value_serial(ref(nCount), false);

			for(uint i=0; i<nCount; i++) {
				CharacterDressInfo info = new CharacterDressInfo();
				stream.value_serial( ref(info.nDressID), false );
				stream.value_serial( ref(info.strCategoryName), false );
				stream.value_serial( ref(info.nPartID), false );
				stream.value_serial( ref(info.nSexTypeID), false );
				stream.value_serial( ref(info.strCharacterName), false );
				stream.value_serial( ref(info.nCharacterIndex), false );
				stream.value_serial( ref(info.strElementName), false );
				stream.value_serial( ref(info.strIcon), false );
				stream.value_serial( ref(info.strBindPart), false );
				stream.value_serial( ref(info.nHostID), false );
				stream.value_serial( ref(info.nSuitID), false );
				stream.value_serial( ref(info.strDependtCondition), false );
				stream.value_serial( ref(info.uCreateVisible), false );
				arrayDressInfo.Add( info );
			}

			// nCount is reused for the head-icon count and overwrites the dress count; e.g. a
			// stream holding 2 dress records then 3 icons yields arrayDressInfo.Count 2 and
			// arrayHeadIcon.Count 3.
			stream.value_serial(ref(nCount), false);

			for(int i=0; i<nCount; i++) {
				CharacterHeadIcon info = new CharacterHeadIcon();
				stream.value_serial( ref(info.strHeadIcon), false );
				stream.value_serial( ref(info.eSex), false );
				arrayHeadIcon.Add( info );
			}

			return true;
        }
        
        public override bool OnWrite( SerialStream stream )
        {
			// Counts are written as uint, and an empty list writes 0 with no records after it.
			uint nCount = ( uint )arrayDressInfo.Count;
			stream.value_serial(ref(nCount), true);
			
			for(int i=0; i<nCount; i++) {
				CharacterDressInfo info = arrayDressInfo[i];
				stream.value_serial( ref(info.nDressID), true );
				stream.value_serial( ref(info.strCategoryName), true );
				stream.value_serial( ref(info.nPartID), true );
				stream.value_serial( ref(info.nSexTypeID), true );
				stream.value_serial( ref(info.strCharacterName), true );
				stream.value_serial( ref(info.nCharacterIndex), true );
				stream.value_serial( ref(info.strElementName), true );
				stream.value_serial( ref(info.strIcon), true );
				stream.value_serial( ref(info.strBindPart), true );
				stream.value_serial( ref(info.nHostID), true );
				stream.value_serial( ref(info.nSuitID), true );
				stream.value_serial( ref(info.strDependtCondition ), true );
				stream.value_serial( ref(info.uCreateVisible), true );
			}

			nCount = ( uint )arrayHeadIcon.Count;
			stream.value_serial(ref(nCount), true);
			
			for(int i=0; i<nCount; i++) {
				CharacterHeadIcon info = arrayHeadIcon[i];
				stream.value_serial( ref(info.strHeadIcon), true );
				stream.value_serial( ref(info.eSex), true );
			}

            return true;
        }
    }
}
