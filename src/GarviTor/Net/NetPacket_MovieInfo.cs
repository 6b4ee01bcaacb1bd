/*
 * Three packets carry movie data from the server. NetPacket_MovieInfo reads and writes one
 * MovieInfo, whose start time travels as a 64-bit server value converted through Game helpers.
 * NetPacket_GetAdMovieInfo reads a counted list of shorter ad records. NetPacket_GetMoviePreview
 * reads a counted list of full MovieInfo records followed by a seek value. Each constructor calls
 * Clear, so the target object or list exists before OnRead fills it. Every read and write is
 * positional, so field order must match the other side exactly.
 */
using GarviTor.Common;
using GarviTor.UI;
using System;
using System.Collections.Generic;

namespace GarviTor.Net {
    public class NetPacket_MovieInfo : NetPacket {
        public MovieInfo m_MovieInfo;
        public int nValue;	//localvalue
        public NetPacket_MovieInfo() {
            Clear();
        }

        public NetPacket_MovieInfo( ushort id ) : base( id ) {
            Clear();
        }

        /// <summary>
        /// Replaces m_MovieInfo with a fresh instance and leaves nValue as it is.
        /// </summary>
        public void Clear() {
            m_MovieInfo = new MovieInfo();
        }

        override
        public bool OnRead( SerialStream stream ) {
            // Fields are consumed in wire order. OnWrite repeats the same sequence with the flag
            // set to true, so a field added here must be added there at the same position.
            stream.value_serial( ref m_MovieInfo.nID, false );
            stream.value_serial( ref m_MovieInfo.strName, false );
            stream.value_serial( ref m_MovieInfo.strLabel1, false );
            stream.value_serial( ref m_MovieInfo.strLabel2, false );
            stream.value_serial( ref m_MovieInfo.strLabel3, false );
            stream.value_serial( ref m_MovieInfo.strLabel4, false );
            stream.value_serial( ref m_MovieInfo.strScore, false );
            stream.value_serial( ref m_MovieInfo.strDescribe, false );
            stream.value_serial( ref m_MovieInfo.nPrice, false );
            // The start time arrives as an unsigned 64-bit server value and is converted to a
            // DateTime before it is stored; the raw value is not kept.
            UInt64 n64ServerTime = 0;
            stream.value_serial( ref n64ServerTime, false );
            m_MovieInfo.tStartTime = Game.ConvertServerTimeToDateTime( n64ServerTime );
            stream.value_serial( ref m_MovieInfo.nDuration, false );
            stream.value_serial( ref m_MovieInfo.nPlayType, false );
            stream.value_serial( ref m_MovieInfo.strURL, false );
            stream.value_serial( ref m_MovieInfo.strIconURL, false );
            stream.value_serial( ref nValue, false );
            return true;
        }

        override
        public bool OnWrite( SerialStream stream ) {
            stream.value_serial( ref m_MovieInfo.nID, true );
            stream.value_serial( ref m_MovieInfo.strName, true );
            stream.value_serial( ref m_MovieInfo.strLabel1, true );
            stream.value_serial( ref m_MovieInfo.strLabel2, true );
            stream.value_serial( ref m_MovieInfo.strLabel3, true );
            stream.value_serial( ref m_MovieInfo.strLabel4, true );
            stream.value_serial( ref m_MovieInfo.strScore, true );
            stream.value_serial( ref m_MovieInfo.strDescribe, true );
            stream.value_serial( ref m_MovieInfo.nPrice, true );
            // The DateTime is converted back to the 64-bit server form, so the written bytes line
            // up with what OnRead expects at this position.
            UInt64 n64ServerTime = Game.ConvertDateTimeToServerTime( m_MovieInfo.tStartTime );
            stream.value_serial( ref n64ServerTime, true );
            stream.value_serial( ref m_MovieInfo.nDuration, true );
            stream.value_serial( ref m_MovieInfo.nPlayType, true );
            stream.value_serial( ref m_MovieInfo.strURL, true );
            stream.value_serial( ref m_MovieInfo.strIconURL, true );
            stream.value_serial( ref nValue, true );	//localvalue
            return true;
        }
    }
    
    //请求mini广告资源包信息
    public class NetPacket_GetAdMovieInfo : NetPacket {
        //广告资源
        public List<AdMovieInfo> arrayAdInfo;
        public NetPacket_GetAdMovieInfo() {
            Clear();
        }

        public NetPacket_GetAdMovieInfo( ushort id ) : base( id ) {
            Clear();
        }

        override
        public bool OnRead( SerialStream stream ) {
            // The count is signed: zero or a negative value leaves the loop unrun and the list
            // unchanged.
            int AdInfoValid = 0;
            stream.value_serial( ref AdInfoValid, false );
            // Each ad record reads only five fields, in this order: ID, name, duration, play type
            // and URL.
            for( int nIndex=0;nIndex < AdInfoValid;nIndex++ ) {
                AdMovieInfo m_Advertise = new AdMovieInfo();
                stream.value_serial( ref m_Advertise.nID, false );
                stream.value_serial( ref m_Advertise.strName, false );
                stream.value_serial( ref m_Advertise.nDuration, false );
                stream.value_serial( ref m_Advertise.nPlayType, false );
                stream.value_serial( ref m_Advertise.strURL, false );
                // Records are appended to the list that Clear created in the constructor; without
                // that call, Add would run on a null list.
                arrayAdInfo.Add( m_Advertise );
            }
            return true;
        }

        override
        public bool OnWrite( SerialStream stream ) {
            return true;
        }

        public void Clear() {
            arrayAdInfo = new List<AdMovieInfo>();
        }
    }
    
    /// 预告片
    public class NetPacket_GetMoviePreview : NetPacket {
        public List<MovieInfo> arrayMoviePreview;//预告片
        public int nSeek;
        public NetPacket_GetMoviePreview() {
            Clear();
        }

        public NetPacket_GetMoviePreview( ushort id ) : base( id ) {
            Clear();
        }

        override
        public bool OnRead( SerialStream stream ) {
            int MoviePreviewValid = 0;
            stream.value_serial( ref MoviePreviewValid, false );
            // Each preview uses the same field order as NetPacket_MovieInfo.OnRead, except that no
            // nValue follows the icon URL.
            for( int nIndex=0;nIndex < MoviePreviewValid;nIndex++ ) {
                MovieInfo m_MovieInfo = new MovieInfo();
                stream.value_serial( ref m_MovieInfo.nID, false );
                stream.value_serial( ref m_MovieInfo.strName, false );
                stream.value_serial( ref m_MovieInfo.strLabel1, false );
                stream.value_serial( ref m_MovieInfo.strLabel2, false );
                stream.value_serial( ref m_MovieInfo.strLabel3, false );
                stream.value_serial( ref m_MovieInfo.strLabel4, false );
                stream.value_serial( ref m_MovieInfo.strScore, false );
                stream.value_serial( ref m_MovieInfo.strDescribe, false );
                stream.value_serial( ref m_MovieInfo.nPrice, false );
                UInt64 n64ServerTime = 0;
                stream.value_serial( ref n64ServerTime, false );
                m_MovieInfo.tStartTime = Game.ConvertServerTimeToDateTime( n64ServerTime );
                stream.value_serial( ref m_MovieInfo.nDuration, false );
                stream.value_serial( ref m_MovieInfo.nPlayType, false );
                stream.value_serial( ref m_MovieInfo.strURL, false );
                stream.value_serial( ref m_MovieInfo.strIconURL, false );
                arrayMoviePreview.Add( m_MovieInfo );
            }
            // nSeek follows the whole list, so it can only be read once all preview records are
            // consumed.
            stream.value_serial( ref nSeek, false );
            return true;
        }

        override
        public bool OnWrite( SerialStream stream ) {
            return true;
        }

        /// <summary>
        /// Resets both the preview list and nSeek, whereas the single-movie Clear touches only one
        /// field.
        /// </summary>
        public void Clear() {
            arrayMoviePreview = new List<MovieInfo>();
            nSeek = 0;
        }
    }
}
