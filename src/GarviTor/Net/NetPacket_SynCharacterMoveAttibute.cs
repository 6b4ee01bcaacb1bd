/*
 * Serializes one character's movement state as fifteen values: a name, three position floats, four
 * rotation floats, four further float values, two flags and a long time value. Clear zeroes every
 * field and sets the name to an empty string. OnRead and OnWrite pass the fields to value_serial
 * in one fixed order, which is also the declaration order.
 */
namespace GarviTor.Net
{
	public class NetPacket_SynCharacterMoveAttibute : NetPacket
	{
		public NetPacket_SynCharacterMoveAttibute( ushort id )
			:base( id )
		{
			Clear();
		}
		
		public NetPacket_SynCharacterMoveAttibute()
		{
			Clear();
		}

		public string strCharacterName;
		public float fPosX;
		public float fPosY;
		public float fPosZ;
		public float fRotateX;
		public float fRotateY;
		public float fRotateZ;
		public float fRotateW;
		/// <summary>
		/// These four floats follow the rotation on the wire in the order forward, turn, jump,
		/// jump-leg.
		/// </summary>
		public float fForwardValue;
		public float fTurnValue;
		public float fJumpValue;
		public float fJumpLegValue;
		public bool bCrouch;
		public bool bOnGround;
		/// <summary>
		/// lTime is the last value of the body and the only long in it.
		/// </summary>
		public long lTime;

		public void Clear()
		{
			strCharacterName = string.Empty;
			fPosX = 0f;
			fPosY = 0f;
			fPosZ = 0f;
			fRotateX = 0f;
			fRotateY = 0f;
			fRotateZ = 0f;
			fRotateW = 0f;
			fForwardValue = 0f;
			fTurnValue = 0f;
			fJumpValue = 0f;
			fJumpLegValue = 0f;
			bCrouch = false;
			bOnGround = false;
			lTime = 0L;
		}

		public override bool OnRead( SerialStream stream )
		{
			// Each call reads one field in declaration order, so a new field has to go in at the
			// same position in OnWrite.
			stream.value_serial( ref( strCharacterName ), false );
			stream.value_serial( ref( fPosX ), false );
			stream.value_serial( ref( fPosY ), false );
			stream.value_serial( ref( fPosZ ), false );
			stream.value_serial( ref( fRotateX), false);
			stream.value_serial( ref( fRotateY), false);
			stream.value_serial( ref( fRotateZ), false);
			stream.value_serial( ref( fRotateW), false);
			stream.value_serial( ref( fForwardValue ), false );
			stream.value_serial( ref( fTurnValue ), false );
			stream.value_serial( ref( fJumpValue ), false );
			stream.value_serial( ref( fJumpLegValue ), false );
			stream.value_serial( ref( bCrouch ), false );
			stream.value_serial( ref( bOnGround ), false );
			stream.value_serial( ref( lTime ), false );
			
			return true;
		}
		
		public override bool OnWrite( SerialStream stream )
		{
			stream.value_serial( ref( strCharacterName ), true );
			stream.value_serial( ref( fPosX ), true );
			stream.value_serial( ref( fPosY ), true );
			stream.value_serial( ref( fPosZ ), true );
			stream.value_serial( ref( fRotateX), true);
			stream.value_serial( ref( fRotateY), true);
			stream.value_serial( ref( fRotateZ), true);
			stream.value_serial( ref( fRotateW), true);
			stream.value_serial( ref( fForwardValue ), true );
			stream.value_serial( ref( fTurnValue ), true );
			stream.value_serial( ref( fJumpValue ), true );
			stream.value_serial( ref( fJumpLegValue ), true );
			stream.value_serial( ref( bCrouch ), true );
			stream.value_serial( ref( bOnGround ), true );
			stream.value_serial( ref( lTime ), true );
			
			return true;
		}
	}
}
