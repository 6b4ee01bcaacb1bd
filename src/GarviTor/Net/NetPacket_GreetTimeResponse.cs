/*
 * Serializes a counted list of greet entries, each a character ID followed by a name, reading into
 * and writing from arrayGreetInfo.
 */
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.Net
{
    public class NetPacket_GreetTimeResponse : NetPacket
    {
        public NetPacket_GreetTimeResponse()
        {
            Clear();
        }

        public NetPacket_GreetTimeResponse(ushort id)
            : base(id)
        {
            Clear();
        }

        /// <summary>
        /// Initialized at declaration, so the constructors' Clear calls empty an existing list, and
        /// Clear keeps that same list instance.
        /// </summary>
        public List<SGreetInfo> arrayGreetInfo = new List<SGreetInfo>();

        public void Clear()
        {
            arrayGreetInfo.Clear();
        }

        public override bool OnRead(SerialStream stream)
        {
            int nCount = 0;
            // OnRead appends to whatever the list already holds, so a reused packet needs Clear
            // first; a count of 0 adds nothing.
            stream.value_serial(ref (nCount), false);

            for (int i = 0; i < nCount; i++)
            {
                SGreetInfo info = new SGreetInfo();
                stream.value_serial(ref (info.nCharacterID), false);
                stream.value_serial(ref (info.strCharacterName), false);
                arrayGreetInfo.Add(info);
            }
            return true;
        }

        public override bool OnWrite(SerialStream stream)
        {
            int nCount = arrayGreetInfo.Count;
            // The count goes first as int, then each entry's two fields in the order OnRead
            // expects them.
            stream.value_serial(ref nCount, true);
            for (int i = 0; i < nCount; i++)
            {
                stream.value_serial(ref (arrayGreetInfo[i].nCharacterID), true);
                stream.value_serial(ref (arrayGreetInfo[i].strCharacterName), true);
            }
            return true;
        }
    }
}
