/*
 * One entry in a local movie list. ShowInfo shows the file name and loads a thumbnail, and a click
 * passes the URL to the select-local-movie UI. The thumbnail comes from a path saved in
 * PlayerPrefs under the URL plus "_Snapshot" when that file exists. Otherwise the image unit is
 * asked to make one at a derived path. HandleEvnGetLocalMoviePic then loads the picture once the
 * event reports the same path, saves that path and unsubscribes.
 */
using UnityEngine;
using System.IO;
using GarviTor.Unit;
using GarviTor;

using GarviTor.Common;

namespace GarviTor.UI
{
    public class UILocalCinemaInfo : MonoBehaviour
    {

        void OnClick()
        {
            // The result of the "as" cast is null if the registered UI is of another type, and the
            // next line would then throw.
            UI_SelectLocalMovie ui = Game.Instance().UIController.GetUI(UIType.UIT_SelectLocalMovie) as UI_SelectLocalMovie;
            ui.SelectMovieType(m_strUrl);
        }

        [HideInInspector]
        public string m_strUrl;

        public Texture2D m_daultTexture;

        public UILabel m_labelName;
        public UITexture m_texturePic;

        public string m_strFileName;

        string m_strPicPath;


        public void Clear()
        {
            gameObject.SetActive(false);

            m_strUrl = string.Empty;

            m_labelName.text = string.Empty;

            m_texturePic.mainTexture = m_daultTexture;
        }

        public void ShowInfo( string strUrl)
        {
            gameObject.SetActive(true);

            m_strUrl = strUrl;

            // Takes the text after the last "/", so "a/b/film.mp4" gives "film.mp4". A URL without
            // "/" gives LastIndexOf -1 and is used whole.
            m_strFileName = strUrl.Substring(strUrl.LastIndexOf("/") + 1);

            m_labelName.text = m_strFileName;

            Debug.Log("====LGTest====1_" + m_strUrl);

            SetTexture();
            Debug.Log("====LGTest====5");
        }

        void HandleEvnGetLocalMoviePic(string strPath)
        {
            // The event is shared by every entry, so each one ignores paths other than the one it
            // asked for.
            if (m_strPicPath == strPath)
            {
                Debug.Log("====LGTest====6_" + m_strPicPath);
                if (File.Exists(m_strPicPath))
                {
                    byte[] tempImage = File.ReadAllBytes(m_strPicPath);
                    if (tempImage != null)
                    {
                        // The 53 by 30 size is only a starting size. LoadImage resizes the texture
                        // to the image's own dimensions.
                        Texture2D tempT2D = new Texture2D(53, 30);
                        tempT2D.LoadImage(tempImage);
                        m_texturePic.mainTexture = tempT2D;
                    }

                    // Stores the snapshot path under the film URL plus "_Snapshot" (the URL itself
                    // keeps the resume position) so later loads read the file directly.
                    PlayerPrefs.SetString(m_strUrl + "_Snapshot", m_strPicPath);
                }
                // Unsubscribes once its own path arrives, even if the file was not found. In that
                // case nothing is saved, and the next SetTexture asks again.
                Game.Instance().UnitManager.Image.EvnGetLocalMoviePic -= HandleEvnGetLocalMoviePic;
            }
        }

        void SetTexture()
        {
            m_texturePic.mainTexture = m_daultTexture;

            m_strPicPath = PlayerPrefs.GetString(m_strUrl + "_Snapshot", string.Empty);

            Debug.Log("====LGTest====2_" + m_strPicPath);

            if (File.Exists(m_strPicPath))
            {
                byte[] tempImage = File.ReadAllBytes(m_strPicPath);
                if (tempImage != null)
                {
                    Texture2D tempT2D = new Texture2D(53, 30);
                    tempT2D.LoadImage(tempImage);
                    m_texturePic.mainTexture = tempT2D;
                }
            }
            else
            {
                // Dots in the file name become underscores, so "film.mp4" leads to
                // ".../local_vodio_Snapshot/film_mp4.png".
                m_strPicPath = Game.Instance().UnitManager.Image.m_strRootPath + "/local_vodio_Snapshot/" + m_strFileName.Replace(".", "_") + ".png";

                Debug.Log("====LGTest====3_" + m_strPicPath);

                Game.Instance().UnitManager.Image.GetLocalMoviePic(m_strPicPath, m_strUrl);
                // Removing the handler before adding it keeps repeated SetTexture calls from
                // subscribing the same handler twice.
                Game.Instance().UnitManager.Image.EvnGetLocalMoviePic -= HandleEvnGetLocalMoviePic;
                Game.Instance().UnitManager.Image.EvnGetLocalMoviePic += HandleEvnGetLocalMoviePic;
            }
        }
    }
}
