// The game server stand-in: bodies written with the client's SerialStream, in the field order the client's OnRead expects, for replies whose packet class only reads.
using System;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    /// <summary>
    /// Chainable writers over the client's SerialStream (the same encodings the client reads:
    /// 4-byte ints, 8-byte longs, length-prefixed UTF-8 strings, 1-byte bools).
    /// </summary>
    internal static partial class Wire
    {
        /// <summary>
        /// Big enough for every reply (a frame is at most 65535 bytes).
        /// </summary>
        public static SerialStream NewBody()
        {
            return new SerialStream(65536);
        }

        public static SerialStream Int(this SerialStream s, int value)
        {
            s.value_serial(ref value, true);
            return s;
        }

        public static SerialStream UInt(this SerialStream s, uint value)
        {
            s.value_serial(ref value, true);
            return s;
        }

        public static SerialStream Long(this SerialStream s, long value)
        {
            s.value_serial(ref value, true);
            return s;
        }

        public static SerialStream ULong(this SerialStream s, ulong value)
        {
            s.value_serial(ref value, true);
            return s;
        }

        public static SerialStream Byte(this SerialStream s, byte value)
        {
            s.value_serial(ref value, true);
            return s;
        }

        public static SerialStream Bool(this SerialStream s, bool value)
        {
            s.value_serial(ref value, true);
            return s;
        }

        public static SerialStream Float(this SerialStream s, float value)
        {
            s.value_serial(ref value, true);
            return s;
        }

        public static SerialStream Str(this SerialStream s, string value)
        {
            value = value ?? string.Empty;
            s.value_serial(ref value, true);
            return s;
        }

        /// <summary>
        /// The avatar block shared by LoadPlayer, PlayerEnterScene, LoadNPC, CharacterInfo and
        /// CharacterInfoArray: name, id, the eleven model/image ids, position, rotation.
        /// </summary>
        public static SerialStream Core(this SerialStream s, CharacterInfo c)
        {
            s.Str(c.strCharacterName).UInt(c.nCharacterID);
            s.UInt(c.nFaceModelID).UInt(c.nUpperBodyModelID).UInt(c.nLowerBodyModelID).UInt(c.nHairModelID);
            s.UInt(c.nFaceImageID).UInt(c.nBodyImageID).UInt(c.nUpperClothesImageID).UInt(c.nLowerClothesImageID);
            s.UInt(c.nHairColorImageID).UInt(c.nSkinColorID).UInt(c.nSexTypeID);
            s.Float(c.fPosX).Float(c.fPosY).Float(c.fPosZ);
            s.Float(c.fRotateX).Float(c.fRotateY).Float(c.fRotateZ).Float(c.fRotateW);
            return s;
        }

        /// <summary>
        /// A copy of a character record (the packet classes keep the object they are given).
        /// </summary>
        public static CharacterInfo Copy(CharacterInfo c)
        {
            CharacterInfo copy = new CharacterInfo();
            copy.strCharacterName = c.strCharacterName;
            copy.nCharacterID = c.nCharacterID;
            copy.nSexTypeID = c.nSexTypeID;
            copy.nFaceModelID = c.nFaceModelID;
            copy.nUpperBodyModelID = c.nUpperBodyModelID;
            copy.nLowerBodyModelID = c.nLowerBodyModelID;
            copy.nHairModelID = c.nHairModelID;
            copy.nFaceImageID = c.nFaceImageID;
            copy.nBodyImageID = c.nBodyImageID;
            copy.nUpperClothesImageID = c.nUpperClothesImageID;
            copy.nLowerClothesImageID = c.nLowerClothesImageID;
            copy.nHairColorImageID = c.nHairColorImageID;
            copy.nSkinColorID = c.nSkinColorID;
            copy.fPosX = c.fPosX;
            copy.fPosY = c.fPosY;
            copy.fPosZ = c.fPosZ;
            copy.fRotateX = c.fRotateX;
            copy.fRotateY = c.fRotateY;
            copy.fRotateZ = c.fRotateZ;
            copy.fRotateW = c.fRotateW;
            copy.nSceneID = c.nSceneID;
            copy.strScenePossession = c.strScenePossession;
            copy.bResetPos = c.bResetPos;
            copy.strVoiceUrl = c.strVoiceUrl;
            copy.strIcon = c.strIcon;
            copy.strImageUrl = c.strImageUrl;
            copy.strPlayerState = c.strPlayerState;
            copy.strTitle = c.strTitle;
            return copy;
        }

        /// <summary>
        /// Error 9 code for an ErrorDef member: Failed (bit 31) | code.
        /// </summary>
        public static int ErrorCode(ErrorDef code)
        {
            return unchecked((int)((uint)ErrorDef.Failed | (uint)code));
        }

        public static ulong UnixSeconds()
        {
            return (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
