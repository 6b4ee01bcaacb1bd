/*
 * Carries the saved playback position into UI_ContinuePlayMovie, which divides it by 1000 to get
 * seconds.
 */
namespace GarviTor.UI
{
    public class UI_ContinuePlayMovie_Parameter : UIParameterBase
    {
        public int m_nLastSeekPos;

        public UI_ContinuePlayMovie_Parameter(int nLastSeekPos)
        {
            m_nLastSeekPos = nLastSeekPos;
        }
    }
}
