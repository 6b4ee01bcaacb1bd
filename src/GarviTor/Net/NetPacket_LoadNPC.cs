/*
 * Serializes a counted batch of character records of twenty-four values each and keys them by
 * nCharacterID in a Hashtable. OnRead clears the table and then adds each decoded record.
 * InsertNPC lets a sender add records one at a time while ignoring repeated IDs, and OnWrite emits
 * the table's count followed by every stored record. Each record begins with the same twenty
 * values NetPacket_LoadPlayer uses, then adds strIcon, bResetPos, strImageUrl and strTitle.
 */
using System.Collections;
using GarviTor.Common;

namespace GarviTor.Net
{
    public class NetPacket_LoadNPC : NetPacket
    {
        public NetPacket_LoadNPC(ushort id)
            : base(id)
        {
            Clear();
        }

        public NetPacket_LoadNPC()
        {
            Clear();
        }

        /// <summary>
        /// Keys are the boxed nCharacterID values and values are CharacterInfo objects. Hashtable
        /// enumeration order is unspecified, so records need not come out in the order they went
        /// in.
        /// </summary>
        public Hashtable htblCharacters;

        public void Clear()
        {
            // Builds a new table on each Clear, so a table obtained from an earlier packet is not
            // emptied.
            htblCharacters = new Hashtable();
        }

        public override bool OnRead(SerialStream stream)
        {
            int nCount = 0;
            // Unlike the list-based packets, reading empties the table itself, so a reused packet
            // does not accumulate records across reads.
            htblCharacters.Clear();

            stream.value_serial(ref (nCount), false);
            for (int i = 0; i < nCount; i++)
            {
                CharacterInfo info = new CharacterInfo();
                stream.value_serial(ref (info.strCharacterName), false);
                stream.value_serial(ref (info.nCharacterID), false);
                stream.value_serial(ref (info.nFaceModelID), false);
                stream.value_serial(ref (info.nUpperBodyModelID), false);
                stream.value_serial(ref (info.nLowerBodyModelID), false);
                stream.value_serial(ref (info.nHairModelID), false);
                stream.value_serial(ref (info.nFaceImageID), false);
                stream.value_serial(ref (info.nBodyImageID), false);
                stream.value_serial(ref (info.nUpperClothesImageID), false);
                stream.value_serial(ref (info.nLowerClothesImageID), false);
                stream.value_serial(ref (info.nHairColorImageID), false);
                stream.value_serial(ref (info.nSkinColorID), false);
                stream.value_serial(ref (info.nSexTypeID), false);
                stream.value_serial(ref (info.fPosX), false);
                stream.value_serial(ref (info.fPosY), false);
                stream.value_serial(ref (info.fPosZ), false);
                stream.value_serial(ref (info.fRotateX), false);
                stream.value_serial(ref (info.fRotateY), false);
                stream.value_serial(ref (info.fRotateZ), false);
                stream.value_serial(ref (info.fRotateW), false);
                stream.value_serial(ref (info.strIcon), false);
                stream.value_serial(ref( info.bResetPos ), false );
                stream.value_serial(ref( info.strImageUrl ), false );
                stream.value_serial(ref( info.strTitle ), false );
                
                // Hashtable.Add throws ArgumentException for a key already present, so a stream
                // carrying two records with the same nCharacterID stops the read here with that
                // exception.
                htblCharacters.Add(info.nCharacterID, info);
            }

            return true;
        }

        public override bool OnWrite(SerialStream stream)
        {
            // The count written is the number of distinct IDs, which equals the number of records
            // the loop below emits. Their order follows Hashtable enumeration, and OnRead does not
            // depend on it because it rekeys each record by ID.
            int nCount = htblCharacters.Count;
            stream.value_serial(ref nCount, true);
            foreach (CharacterInfo info in htblCharacters.Values)
            {
                stream.value_serial(ref (info.strCharacterName), true);
                stream.value_serial(ref (info.nCharacterID), true);
                stream.value_serial(ref (info.nFaceModelID), true);
                stream.value_serial(ref (info.nUpperBodyModelID), true);
                stream.value_serial(ref (info.nLowerBodyModelID), true);
                stream.value_serial(ref (info.nHairModelID), true);
                stream.value_serial(ref (info.nFaceImageID), true);
                stream.value_serial(ref (info.nBodyImageID), true);
                stream.value_serial(ref (info.nUpperClothesImageID), true);
                stream.value_serial(ref (info.nLowerClothesImageID), true);
                stream.value_serial(ref (info.nHairColorImageID), true);
                stream.value_serial(ref (info.nSkinColorID), true);
                stream.value_serial(ref (info.nSexTypeID), true);
                stream.value_serial(ref (info.fPosX), true);
                stream.value_serial(ref (info.fPosY), true);
                stream.value_serial(ref (info.fPosZ), true);
                stream.value_serial(ref (info.fRotateX), true);
                stream.value_serial(ref (info.fRotateY), true);
                stream.value_serial(ref (info.fRotateZ), true);
                stream.value_serial(ref (info.fRotateW), true);
                stream.value_serial(ref (info.strIcon), true);
                stream.value_serial(ref (info.bResetPos), true);
                stream.value_serial(ref (info.strImageUrl), true);
                stream.value_serial(ref (info.strTitle), true);
            }

            return true;
        }

        /// <summary>
        /// Adds a record only if its ID is new. A repeated ID keeps the first record and drops the
        /// later one without an exception, unlike the Add in OnRead.
        /// </summary>
        public void InsertNPC(CharacterInfo info)
        {
            if (!htblCharacters.ContainsKey(info.nCharacterID))
            {
                htblCharacters.Add(info.nCharacterID, info);
            }
        }
    }
}
