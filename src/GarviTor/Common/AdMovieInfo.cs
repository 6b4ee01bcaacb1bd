using System;

namespace GarviTor.Common
{
    /// <summary>
    /// 软文影片信息
    /// </summary>
    public class AdMovieInfo
    {
        /// <summary>
        /// 影片ID
        /// </summary>
        public int nID;
        /// <summary>
        /// 影片名称
        /// </summary>
        public String strName;
        /// <summary>
        /// 影片放映时长
        /// </summary>
        public int nDuration;
        /// <summary>
        /// 影片播放方式
        /// </summary>
        public byte nPlayType;
        /// <summary>
        /// 下载路径
        /// </summary>
        public String strURL;

        /// <summary>
        /// Clear leaves strings empty and numbers zero.
        /// </summary>
        public AdMovieInfo()
        {
            Clear();
        }

        public void Clear()
        {
            nID = 0;
            strName = String.Empty;
            nDuration = 0;
            nPlayType = 0;
            strURL = String.Empty;
        }
    }
}
