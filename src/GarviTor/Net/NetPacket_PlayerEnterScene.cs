/*
 * Serializes the scene a character enters together with that character's data: the scene name, the
 * same twenty CharacterInfo values as NetPacket_LoadPlayer, then a scene-change flag, the
 * character's bResetPos and its title. Clear resets the packet to an empty scene name, a new
 * CharacterInfo and a false flag. OnRead and OnWrite walk the fields in one shared order through
 * value_serial.
 */
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.Net
{
	public class NetPacket_PlayerEnterScene : NetPacket
	{
		public NetPacket_PlayerEnterScene( ushort id )
			:base( id )
		{
			Clear();
		}
		
		public NetPacket_PlayerEnterScene()
		{
			Clear();
		}

		public string					strSceneName;	// 角色进入的场景
		public CharacterInfo			characterInfo;	//角色信息
		/// <summary>
		/// Clear repeats this initializer, and both constructors call Clear, so a new packet starts
		/// with false either way.
		/// </summary>
		public bool changeScene = false; // 是否切换场景


		public void Clear()
		{
			strSceneName = string.Empty;
			// A new CharacterInfo on every Clear, so code holding the previous object is not
			// affected by later reads.
			characterInfo = new CharacterInfo();
			changeScene = false;
		}

		public override bool OnRead( SerialStream stream )
		{
			// The scene name leads the body, before any character field.
			stream.value_serial( ref( strSceneName ), false );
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
			stream.value_serial( ref( characterInfo.fPosX ), false );
			stream.value_serial( ref( characterInfo.fPosY ), false );
			stream.value_serial( ref( characterInfo.fPosZ ), false );
			stream.value_serial( ref( characterInfo.fRotateX ), false );
			stream.value_serial( ref( characterInfo.fRotateY ), false );
			stream.value_serial( ref( characterInfo.fRotateZ ), false );
			stream.value_serial( ref( characterInfo.fRotateW ), false );
			// changeScene belongs to the packet rather than to CharacterInfo, yet its slot is
			// fixed between fRotateW and bResetPos. Moving it in one method but not the other
			// misaligns bResetPos and strTitle.
			stream.value_serial( ref( changeScene ), false );
			stream.value_serial( ref( characterInfo.bResetPos ), false );
			stream.value_serial( ref( characterInfo.strTitle ), false );
			
			return true;
		}
		
		public override bool OnWrite( SerialStream stream )
		{
			stream.value_serial( ref( strSceneName ), true );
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
			// Keeps changeScene in the same slot as OnRead, right after fRotateW.
			stream.value_serial( ref( changeScene ), true );
			stream.value_serial( ref( characterInfo.bResetPos ), true );
			stream.value_serial( ref( characterInfo.strTitle ), true );
			
			return true;
		}
	}
}
