using System;

namespace GarviTor.Common
{
    /// <summary>
    /// Catalogue film record; Clear resets every field so an instance can be reused.
    /// </summary>
    public class MovieInfo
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
        /// 典藏标签
        /// </summary>
        public String strLabel1;
        /// <summary>
        /// 最新上映 大片标签
        /// </summary>
        public String strLabel2;
        /// <summary>
        /// 动作标签
        /// </summary>
        public String strLabel3;
        /// <summary>
        /// 悲情
        /// </summary>
        public String strLabel4;
        /// <summary>
        /// 影片简介
        /// </summary>
        public String strDescribe;
        /// <summary>
        /// 影片评分
        /// </summary>
        public String strScore;
        /// <summary>
        /// 影片价格
        /// </summary>
        public int nPrice;
        /// <summary>
        /// 影片上映时间
        /// </summary>
        public DateTime tStartTime;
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
        /// 影片海报URL路径
        /// </summary>
        public String strIconURL;

        /// <summary>
        /// The constructor calls Clear so strings are never null.
        /// </summary>
        public MovieInfo()
        {
            Clear();
        }

        public void Clear()
        {
            nID = 0;
            strName = String.Empty;
            strLabel1 = String.Empty;
            strLabel2 = String.Empty;
            strLabel3 = String.Empty;
            strLabel4 = String.Empty;
            strScore = String.Empty;
            strDescribe = String.Empty;
            nPrice = 0;
            // DateTime.MinValue marks "no release time set", which differs from any real date.
            tStartTime = DateTime.MinValue;
            nDuration = 0;
            nPlayType = 0;
            strURL = String.Empty;
            strIconURL = String.Empty;
        }
    }
}
