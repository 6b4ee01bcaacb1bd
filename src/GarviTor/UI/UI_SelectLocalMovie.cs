/*
 * Lists the locally found movies six per page and lets the user page through them. Once a movie
 * URL is handed in through SelectMovieType, it swaps to a second panel where picking a 2D or 3D
 * layout configures the cinema's media controller and starts playback. Start works out the last
 * page index and finds the PrivateCinemaController by tag. ShowMovieInfo and ShowPage redraw the
 * cells, arrows and page label whenever the page index changes. StartPlayMovie needs the stored
 * URL and the layout applied first, then closes this UI and may open the resume prompt.
 */
using UnityEngine;
using System.Collections;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UI_SelectLocalMovie : UIBase
    {
        /// <summary>
        /// Display cells for one page; ShowMovieInfo writes to units[i % 6], so at least six are
        /// needed.
        /// </summary>
        public UILocalCinemaInfo[] units;

        public UILabel m_labelPage;
        public UISprite m_sptitePriousPage;
        public UISprite m_spriteNextPage;

        public GameObject m_gSelectMovie;
        public GameObject m_gSelectMovieType;

        /// <summary>
        /// Zero-based current page, kept between 0 and m_nTotalPage by the paging methods.
        /// </summary>
        private int m_nPage;
        /// <summary>
        /// Zero-based index of the last page, not a page count.
        /// </summary>
        private int m_nTotalPage;
        private static int INFO_COUNT = 6;
        /// <summary>
        /// Movie URL set by SelectMovieType; it is both the file that gets loaded and the
        /// PlayerPrefs key for the saved resume time.
        /// </summary>
        private string m_strMovieUrl;
        private PrivateCinemaController controller;

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            // Each opening starts on the movie list, hiding the layout panel that an earlier
            // SelectMovieType may have left showing.
            m_gSelectMovie.SetActive(true);
            m_gSelectMovieType.SetActive(false);
        }

        void Start()
        {
            m_nPage = 0;
            // Integer division truncates toward zero: 13 movies give 12/6 = 2 (pages 0 to 2), 6
            // give 0, and an empty list gives -1/6 = 0, so one page is still drawn and ShowPage
            // shows the empty-list message.
            m_nTotalPage = (Game.Instance().UnitManager.Image.m_movieInfoList.Count - 1) / 6;
            if (m_nTotalPage >= 0)
            {
                ShowMovieInfo(m_nPage);
            }

            // StartPlayMovie and the layout buttons need this controller; SetMovieType looks it up
            // again if a button arrives before this runs.
            GameObject goController = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME);
            controller = goController.GetComponent<PrivateCinemaController>();
        }

        private void ShowMovieInfo(int nPage)
        {
            // Clearing every cell first leaves the unused cells blank on a short last page.
            for (int i = 0; i < units.Length; ++i)
            {
                units[i].Clear();
            }

            // With 14 movies, page 2 covers indices 12 to Min(18, 14) - 1 = 13, drawn into cells 0
            // and 1.
            for (int i = nPage * INFO_COUNT; i < Mathf.Min((nPage + 1) * INFO_COUNT, Game.Instance().UnitManager.Image.m_movieInfoList.Count); ++i)
            {
                units[i % 6].ShowInfo(Game.Instance().UnitManager.Image.m_movieInfoList[i]);
            }

            this.ShowPage();
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();

            Game.Instance().UIController.CloseUI(UIType);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();

            Game.Instance().UIController.CloseUI(UIType);
        }

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            // Buttons 1 and 2 page; 3 to 6 pick a layout and start playing; 7 switches to the
            // private-cinema control UI without playing.
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                this.GetPriousPage();
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
            {
                this.GetNextPage();
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_3)
            {
                // The layout is applied before StartPlayMovie, so the media controller's play type
                // is set before Load.
                this.SetMovieType(LocalMovieType.is2D);
                StartPlayMovie();
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_4)
            {
                this.SetMovieType(LocalMovieType.is3DLR);
                StartPlayMovie();
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_5)
            {
                this.SetMovieType(LocalMovieType.is3DUD);
                StartPlayMovie();
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_6)
            {
                this.SetMovieType(LocalMovieType.is3DRB);
                StartPlayMovie();
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_7)
            {
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_PrivateCinemaCtrl, null, controller.m_transUIPos);
            }
        }

        private void GetPriousPage()
        {
            if (m_nPage <= 0)
            {
                return;
            }

            --m_nPage;

            this.ShowMovieInfo(m_nPage);
        }

        private void GetNextPage()
        {
            // m_nTotalPage is the last page index, so paging stops on the final page.
            if (m_nPage >= m_nTotalPage)
            {
                return;
            }

            ++m_nPage;

            this.ShowMovieInfo(m_nPage);
        }

        private void ShowPage()
        {
            // Arrows are hidden rather than dimmed at either end; with a single page both are
            // hidden.
            if (m_nPage <= 0)
            {
                m_sptitePriousPage.gameObject.SetActive(false);
            }
            else
            {
                m_sptitePriousPage.gameObject.SetActive(true);
            }

            if (m_nPage >= m_nTotalPage)
            {
                m_spriteNextPage.gameObject.SetActive(false);
            }
            else
            {
                m_spriteNextPage.gameObject.SetActive(true);
            }

            if (Game.Instance().UnitManager.Image.m_movieInfoList.Count <= 0)
            {
                m_labelPage.text = "本地没有搜索到视频文件";
            }
            else
            {
                // Shown one-based: page index 1 with last index 2 reads "2/3".
                m_labelPage.text = "" + (m_nPage + 1) + "/" + (m_nTotalPage + 1);
            }
        }

        public void SelectMovieType(string strMovieUrl)
        {
            // Switches to the layout panel; buttons 3 to 6 then play this URL, so this has to be
            // called before them.
            m_strMovieUrl = strMovieUrl;

            m_gSelectMovie.SetActive(false);
            m_gSelectMovieType.SetActive(true);
        }


        private void StartPlayMovie()
        {
            controller.mediaController.m_strFileName = m_strMovieUrl;
            controller.mediaController.Load(m_strMovieUrl, 0);

            // Volume is applied right away below and again one second later by SetV.
            StartCoroutine(SetV());

            controller.mediaController.SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);

            Game.Instance().UIController.CloseUI(GarviTor.UI.UIType.UIT_SelectLocalMovie);

            // A saved position above zero for this URL opens the resume prompt with that value;
            // with nothing stored the default 0 skips it.
            int nPreTime = PlayerPrefs.GetInt(m_strMovieUrl,0);
            if (nPreTime > 0)
            {
                Game.Instance().UIController.OpenUI(GarviTor.UI.UIType.UIT_ContinuePlayMovie, new UI_ContinuePlayMovie_Parameter(nPreTime), GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<PrivateCinemaController>().m_transUIPos);
            }
        }


        IEnumerator SetV()
        {
            yield return new WaitForSeconds(1f);
            controller.mediaController.SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);

        }

        private void SetMovieType(LocalMovieType type)
        {
            // Lazy lookup in case a layout button arrives before Start has stored the controller.
            if (controller == null)
            {
                controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<PrivateCinemaController>();
            }

            // Each layout is saved to the player settings and mapped to a SetPlayType flag pair:
            // 3DLR (true, true), 3DUD (true, false), 2D (false, false), 3DRB (false, true).
            if (type == LocalMovieType.is3DLR)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DLR;
                controller.mediaController.SetPlayType(true, true);
            }
            else if (type == LocalMovieType.is3DUD)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DUD;
                controller.mediaController.SetPlayType(true, false);
            }
            else if (type == LocalMovieType.is2D)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is2D;
                controller.mediaController.SetPlayType(false, false);
            }
            else if (type == LocalMovieType.is3DRB)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DRB;
                controller.mediaController.SetPlayType(false, true);
            }
        }
    }
}
