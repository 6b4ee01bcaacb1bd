/*
 * Carries the FriendInfo that UI_Disc stores when it opens.
 */
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UI_Disc_Parameter : UIParameterBase
    {
        public FriendInfo m_friendInfo;

        public UI_Disc_Parameter(FriendInfo friendInfo)
        {
            m_friendInfo = friendInfo;
        }
    }
}
