/*
 * Reads ranking data from the server in three packets. NetPacket_GetSortInfo fills one OneSortData
 * header and its entry list, then the player's own place. NetPaket_SortResultInfo copies a flat
 * sequence of result fields into a UI_GameResult_Info. NetPaket_SortListInfo reads a two-level
 * list of rank categories, each with its own counted children. All three only read, and their
 * field order must match the server's.
 */
using GarviTor.Common;
using GarviTor.UI;
using System.Collections.Generic;

namespace GarviTor.Net {
	public class NetPacket_GetSortInfo : NetPacket {
		public int m_nMyPlace;
		/// <summary>
		/// Created by the field initializer, so OnRead can write into its members directly. OnRead
		/// appends entries to its listSortInfo without clearing it first.
		/// </summary>
		public OneSortData m_sSortData = new OneSortData();
		public NetPacket_GetSortInfo() {
		}
		
		public NetPacket_GetSortInfo( ushort id ) : base( id ) {
		}
		
		override
			public bool OnRead( SerialStream stream ) {
			int Count = 0;
			stream.value_serial( ref m_sSortData.dwSortID, false);
			stream.value_serial( ref m_sSortData.yChildType, false);
			stream.value_serial( ref m_sSortData.strSortName, false);
			stream.value_serial( ref m_sSortData.yNoteType, false );
			stream.value_serial( ref m_sSortData.strNoteName, false );
			// The entry count sits between the header fields and the entries; a zero or negative
			// value yields no entries.
			stream.value_serial( ref Count, false );
			for( int nIndex = 0; nIndex < Count; nIndex++ ) {
				SortDataBase m_sSortDataBase = new SortDataBase();
				stream.value_serial( ref m_sSortDataBase.strPlayerName, false);
				stream.value_serial( ref m_sSortDataBase.nValue1, false);
				stream.value_serial( ref m_sSortDataBase.strGiftDec, false);
				stream.value_serial( ref m_sSortDataBase.strGiftIcon, false);
				stream.value_serial( ref m_sSortDataBase.strImageUrl, false );
				m_sSortData.listSortInfo.Add( m_sSortDataBase );
			}
			// The player's own place follows the list, so it is read only after every entry.
			stream.value_serial( ref m_nMyPlace, false );
			return true; 
		}

        override public bool OnWrite( SerialStream stream ) {
            return true;
        }
    }

    public class NetPaket_SortResultInfo : NetPacket {
        public UI_GameResult_Info m_sResultInfo;
        public NetPaket_SortResultInfo() {
            m_sResultInfo = new UI_GameResult_Info();
        }

        public NetPaket_SortResultInfo( ushort id ) : base( id ) {
            m_sResultInfo = new UI_GameResult_Info();
        }

        override
        public bool OnRead( SerialStream stream ) {
            // Fields are copied one by one, in the server's order, into the result info created in
            // the constructor.
            stream.value_serial( ref m_sResultInfo.strTitle, false );
            stream.value_serial( ref m_sResultInfo.nHistory, false );
            stream.value_serial( ref m_sResultInfo.nCurrentValue, false );
            stream.value_serial( ref m_sResultInfo.bHistory, false );
            stream.value_serial( ref m_sResultInfo.yJiluType, false );
            stream.value_serial( ref m_sResultInfo.strHistoryText, false );
            stream.value_serial( ref m_sResultInfo.bSort, false );
            stream.value_serial( ref m_sResultInfo.bResutl, false );
            stream.value_serial( ref m_sResultInfo.strDec, false );
            stream.value_serial( ref m_sResultInfo.nGetMoney, false );
            stream.value_serial( ref m_sResultInfo.nSortID, false );
            stream.value_serial( ref m_sResultInfo.ySortChildType, false );
            return true;
        }

        override
        public bool OnWrite( SerialStream stream ) {
            return true;
        }
    }
    //成就聊天室排行信息
    public class NetPaket_SortListInfo : NetPacket {
        public List<SortDataListDefine> listSort = new List<SortDataListDefine>();
        public NetPaket_SortListInfo() {
            // Field initializers run before the constructor body, so this Clear acts on the list
            // that was just created.
            listSort.Clear();
        }
        public NetPaket_SortListInfo( ushort id ) : base( id ) {
            listSort.Clear();
        }

        override
        public bool OnRead( SerialStream stream ) {
            int Count = 0;
            stream.value_serial( ref Count, false );
            // In the outer loop, each category carries an ID, a title and then its own count of
            // sub-entries.
            for( int nIndex = 0; nIndex < Count; nIndex++ ) {
                SortDataListDefine m_sSortListDefine = new SortDataListDefine();
                stream.value_serial( ref m_sSortListDefine.dwSortID, false );
                stream.value_serial( ref m_sSortListDefine.strSortTitle, false );
                int nDataCount = 0;
                stream.value_serial( ref nDataCount, false );
                // The inner loop reads nDataCount sub-entries. For example, an outer count of 2
                // with inner counts 3 and 0 reads three sub-entries for the first category and
                // none for the second.
                for( int nDateIndex = 0; nDateIndex < nDataCount; nDateIndex++ ) {
                    SortDataDefine m_sSortDataDefine = new SortDataDefine();
                    stream.value_serial( ref m_sSortDataDefine.dwSortID, false );
                    stream.value_serial( ref m_sSortDataDefine.yChildType, false );
                    stream.value_serial( ref m_sSortDataDefine.strSortTitle, false );
                    m_sSortListDefine.listSortDataDefine.Add( m_sSortDataDefine );
                }
                listSort.Add( m_sSortListDefine );
            }
            return true;
        }

        override
        public bool OnWrite( SerialStream stream ) {
            return true;
        }
     
    
    }


}
