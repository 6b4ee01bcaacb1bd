/*
 * Serializes one CharacterInfo as twenty values: the name, the character ID, eleven model, image,
 * skin and sex IDs, three position floats and four rotation floats. OnRead fills the object that
 * Clear created, and OnWrite emits the same fields in the same order. Other CharacterInfo members
 * that NetPacket_LoadNPC carries, such as strIcon, bResetPos and strTitle, are not part of this
 * packet, so after a read they hold whatever a new CharacterInfo holds.
 */
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.Net
{
	public class NetPacket_LoadPlayer : NetPacket
	{
		public NetPacket_LoadPlayer( ushort id )
			:base( id )
		{
			Clear();
		}
		
		public NetPacket_LoadPlayer()
		{
			Clear();
		}

		public CharacterInfo characterInfo;



		public void Clear()
		{
			// Each Clear swaps in a new CharacterInfo, so a reference taken from characterInfo
			// before a read keeps the old values and does not see the new ones.
			characterInfo = new CharacterInfo();
		}

		public override bool OnRead( SerialStream stream )
		{
			// The order here must stay identical to OnWrite and to the peer's layout. value_serial
			// receives no field names, so inserting or reordering one field shifts every value
			// after it.
			stream.value_serial( ref( characterInfo.strCharacterName ), false );
			stream.value_serial( ref( characterInfo.nCharacterID ), false );
			stream.value_serial( ref( characterInfo.nFaceModelID ), false );
			stream.value_serial( ref( characterInfo.nUpperBodyModelID ), false );
			stream.value_serial( ref( characterInfo.nLowerBodyModelID ), false );
			stream.value_serial( ref( characterInfo.nHairModelID ), false );
			stream.value_serial( ref( characterInfo.nFaceImageID ), false );
			stream.value_serial( ref( characterInfo.nBodyImageID ), false );
			stream.value_serial( ref( characterInfo.nUpperClothesImageID ), false );
			stream.value_serial( ref( characterInfo.nLowerClothesImageID ), false );
			stream.value_serial( ref( characterInfo.nHairColorImageID ), false );
			stream.value_serial( ref( characterInfo.nSkinColorID ), false );
			stream.value_serial( ref( characterInfo.nSexTypeID ), false );
			// Position comes as three floats and rotation as four, in X, Y, Z, then W order.
			stream.value_serial( ref( characterInfo.fPosX ), false );
			stream.value_serial( ref( characterInfo.fPosY ), false );
			stream.value_serial( ref( characterInfo.fPosZ ), false );
			stream.value_serial( ref( characterInfo.fRotateX ), false );
			stream.value_serial( ref( characterInfo.fRotateY ), false );
			stream.value_serial( ref( characterInfo.fRotateZ ), false );
			stream.value_serial( ref( characterInfo.fRotateW ), false );


			return true;
		}
		
		public override bool OnWrite( SerialStream stream )
		{
			// Mirrors OnRead exactly, field for field.
			stream.value_serial( ref( characterInfo.strCharacterName ), true );
			stream.value_serial( ref( characterInfo.nCharacterID ), true );
			stream.value_serial( ref( characterInfo.nFaceModelID ), true );
			stream.value_serial( ref( characterInfo.nUpperBodyModelID ), true );
			stream.value_serial( ref( characterInfo.nLowerBodyModelID ), true );
			stream.value_serial( ref( characterInfo.nHairModelID ), true );
			stream.value_serial( ref( characterInfo.nFaceImageID ), true );
			stream.value_serial( ref( characterInfo.nBodyImageID ), true );
			stream.value_serial( ref( characterInfo.nUpperClothesImageID ), true );
			stream.value_serial( ref( characterInfo.nLowerClothesImageID ), true );
			stream.value_serial( ref( characterInfo.nHairColorImageID ), true );
			stream.value_serial( ref( characterInfo.nSkinColorID ), true );
			stream.value_serial( ref( characterInfo.nSexTypeID ), true );
			stream.value_serial( ref( characterInfo.fPosX ), true );
			stream.value_serial( ref( characterInfo.fPosY ), true );
			stream.value_serial( ref( characterInfo.fPosZ ), true );
			stream.value_serial( ref( characterInfo.fRotateX ), true );
			stream.value_serial( ref( characterInfo.fRotateY ), true );
			stream.value_serial( ref( characterInfo.fRotateZ ), true );
			stream.value_serial( ref( characterInfo.fRotateW ), true );
			
			return true;
		}
	}
}
