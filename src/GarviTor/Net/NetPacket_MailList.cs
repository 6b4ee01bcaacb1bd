/*
 * Decodes a paged mail listing. OnRead takes the page number, the total count and an item count,
 * then that many MailListUnit records read field by field in a fixed order, and finally a one-byte
 * friend flag. OnWrite emits nothing.
 */
using System.Collections.Generic;

namespace GarviTor.Net
{
	public class NetPacket_MailList : NetPacket {
		public List<MailListUnit> vec;
		public int m_nPage;
		public int m_nTotalCount;
        public byte m_bFriend;
		public NetPacket_MailList() {
            this.vec = new List<MailListUnit>();
			this.m_nPage = 0;
			this.m_nTotalCount = 0;
		}

        public NetPacket_MailList( ushort id ) : base( id ) {
            this.vec = new List<MailListUnit>();
			this.m_nPage = 0;
			this.m_nTotalCount = 0;
        }

        override
        public bool OnRead( SerialStream stream ) {
            uint nCount = 0;
            stream.value_serial( ref this.m_nPage, false );
			stream.value_serial( ref this.m_nTotalCount, false );
            // The item count is unsigned, so the loop runs exactly nCount times. With zero,
            // nothing is added and the friend byte is read at once.
            stream.value_serial(ref nCount, false);
            for ( uint i = 0; i < nCount; i++ ) {
                MailListUnit mail = new MailListUnit();
                stream.value_serial( ref mail.id, false );
                stream.value_serial( ref mail.strTitle, false );
                stream.value_serial( ref mail.strTypename, false );
                stream.value_serial( ref mail.strMsg, false );
                stream.value_serial( ref mail.eSenderSex, false );
                stream.value_serial( ref mail.strSenderName, false );
                stream.value_serial( ref mail.strIcon, false );
				stream.value_serial( ref mail.strImageUrl, false );
				stream.value_serial( ref mail.bRead , false );
				stream.value_serial( ref mail.m_tCreateTime, false );
                this.vec.Add( mail );
            }
            // This byte follows the whole list, so it is only correct once every record's fields
            // have been consumed in order.
            stream.value_serial(ref this.m_bFriend, false);
            return true;
        }


        public override bool OnWrite( SerialStream stream ) {
            return true;
        }


	}
}
