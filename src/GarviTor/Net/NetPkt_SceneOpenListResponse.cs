/*
 * Reads which scenes are open. The list response reads a count and then one scene name per entry
 * into SceneOpenData, while the refresh packet reads a single scene name. Neither packet writes
 * anything.
 */
using GarviTor.Common;
using GarviTor.UI;

namespace GarviTor.Net {
    public  class NetPkt_SceneOpenListResponse : NetPacket {
        public SceneOpenList SceneOpenData;
        public NetPkt_SceneOpenListResponse() {
            SceneOpenData = new SceneOpenList();
        }
        public NetPkt_SceneOpenListResponse(ushort id) : base(id) {
            SceneOpenData = new SceneOpenList();
        }
        override
        public bool OnRead(SerialStream stream) {
            int Count = 0;
            stream.value_serial(ref Count, false);
            // Only strSceneName is read per entry. Entries are appended to the list held by
            // SceneOpenData, and a non-positive count adds none.
            for (int nIndex = 0; nIndex < Count; nIndex++) {
                SceneOpenInfo m_sSceneOpenInfo = new SceneOpenInfo();
                stream.value_serial(ref m_sSceneOpenInfo.strSceneName, false);
                SceneOpenData.arraySceneOpenData.Add(m_sSceneOpenInfo);
            }
            return true;
        }

        override
        public bool OnWrite(SerialStream stream) {
            return true;
        }

    
    }

    public  class NetPkt_RefreshSceneOpen : NetPacket {
         public SceneOpenInfo SceneOpenInfo = new SceneOpenInfo();
        public NetPkt_RefreshSceneOpen() {
         	// Clear runs on the instance made by the field initializer, before any OnRead fills
         	// the name.
         	SceneOpenInfo.Clear();
        }
        public NetPkt_RefreshSceneOpen(ushort id) : base(id) {
        	SceneOpenInfo.Clear();
        }
       override
        public bool OnRead(SerialStream stream) {
            stream.value_serial(ref SceneOpenInfo.strSceneName, false);
            return true;
        }

        override
        public bool OnWrite(SerialStream stream) {
            return true;
        }
    }

}
