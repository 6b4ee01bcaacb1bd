/*
 * Shows a list of upcoming movies in a preview window. The parameter carries the movie list and a
 * seek value. OpenUI hides every unit, then fills as many as both the list and the units allow
 * with a name, a start–end time range and an icon. It shows a "playing" marker when the seek value
 * is positive. ResetUI destroys the whole object rather than hiding it.
 */
using GarviTor.Manager;
using GarviTor.UI;
using UnityEngine;

namespace GarviTor.UI
{
    /*
     * Class: UI_Cinema_MoviePreviewParameter
     * 
     * UI_Cinema_MoviePreviewParameter
     */
    public class UI_Cinema_MoviePreviewParameter : UIParameterBase
    {
        public System.Collections.Generic.List<GarviTor.Common.MovieInfo> m_listMovieInfoes;

        /// <summary>
        /// Only compared with zero, to decide whether the playing marker shows.
        /// </summary>
        public int m_nSeek;

        /*
         * Function: UI_Cinema_MoviePreviewParameter.载入
         * 
         * 载入
         */
        public UI_Cinema_MoviePreviewParameter(System.Collections.Generic.List<GarviTor.Common.MovieInfo> listMovieInfoes, int nSeek)
        {
            m_listMovieInfoes = listMovieInfoes;

            m_nSeek = nSeek;
        }
    }

    /*
     * Cass: UI_Cinema_MoviePreview
     * 
     * UI_Cinema_MoviePreview
     */
    public class UI_Cinema_MoviePreview : UIBase
    {
        public UI_Cinema_MoviePreviewUnit[] units;

        public GameObject m_gMovieIsPlaying;

        /*
         * Function: UI_Cinema_MoviePreview.载入
         * 
         * 载入
         */
        public override void OpenUI(UIParameterBase parameter)
        {
            // An `as` cast; any other parameter type gives null and fails at m_listMovieInfoes
            // below.
            UI_Cinema_MoviePreviewParameter ss = (parameter as UI_Cinema_MoviePreviewParameter);

            base.OpenUI(parameter);

            // Hides every unit first so units beyond the list length stay hidden.
            for (int nIterUnit = 0; nIterUnit < units.Length; ++nIterUnit)
            {
                units[nIterUnit].gameObject.SetActive(false);
            }

            for (int nIterUnit = 0, nMaxCount = Mathf.Min(ss.m_listMovieInfoes.Count, units.Length); nIterUnit < nMaxCount; ++nIterUnit)
            {
                units[nIterUnit].m_labelName.text = ss.m_listMovieInfoes[nIterUnit].strName;
                // HH is 24-hour, so a 19:30 start with nDuration 5400 seconds shows "19:30-21:00".
                units[nIterUnit].m_labelTime.text = ss.m_listMovieInfoes[nIterUnit].tStartTime.ToString("HH:mm") + "-" + ss.m_listMovieInfoes[nIterUnit].tStartTime.AddSeconds(ss.m_listMovieInfoes[nIterUnit].nDuration).ToString("HH:mm");
                units[nIterUnit].gameObject.SetActive(true);
                units[nIterUnit].SetTexture(ss.m_listMovieInfoes[nIterUnit].strIconURL);
            }

            // Zero or a negative seek hides the marker.
            if (ss.m_nSeek > 0)
            {
                m_gMovieIsPlaying.SetActive(true);
            }
            else
            {
                m_gMovieIsPlaying.SetActive(false);
            }
        }

        /*
         * Function: UI_Cinema_MoviePreview.重置
         * 
         * 重置
         */
        public override void ResetUI()
        {
            base.ResetUI();

            // The window is destroyed on reset, so the next open needs a fresh instance.
            Destroy(this.gameObject);
        }
    }
}
