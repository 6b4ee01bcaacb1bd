/*
 * Carries one SAchievementInfo record, in the field m_friendInfo, to the UI that receives it.
 */
using GarviTor.Net;
namespace GarviTor.UI
{
    public class UI_Disc_Achieve_Parameter : UIParameterBase
    {
        public SAchievementInfo m_friendInfo;

        public UI_Disc_Achieve_Parameter(SAchievementInfo friendInfo)
        {
            m_friendInfo = friendInfo;
        }
    }
}
