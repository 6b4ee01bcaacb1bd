/*
 * Carries the friend's name, avatar image URL, fallback icon key and sex value into
 * UI_FriendMessage, which shows the female icon only when m_nSex is 1.
 */
namespace GarviTor.UI
{
    public class UI_FriendMessageParameter : UIParameterBase
    {
        public string m_strName;
        public string m_strImage;
        public string m_strIcon;
        public int m_nSex;
        public UI_FriendMessageParameter(string strName, string strImage, string strIcon, int nSex)
        {
            m_strName = strName;
            m_strImage = strImage;
            m_strIcon = strIcon;
            m_nSex = nSex;
        }
    }
}
