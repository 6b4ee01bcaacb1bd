/*
 * Reads and writes values in a byte array through a single cursor. Each writer (value_2_b or a
 * named x_2_b) stores bytes at m_Position and advances it, and each matching reader (b_2_value or
 * b_2_x) consumes the same layout from the same cursor. Each value_serial overload picks the
 * direction from its flag, so one routine can both save and load a structure. No type tags are
 * written, so reads must follow the exact order and method pairs used for writing. Position must
 * be reset to the start before reading back what was just written.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace GarviTor.Net
{
    public partial class SerialStream : Stream
    {
        public ulong[] keyPoint4 = new ulong[] { 0x7F,0x3FFF, 0x1FFFFF, 0xFFFFFFF, 0x7FFFFFFFF, 0x3FFFFFFFFFF, 0x1FFFFFFFFFFFF, 0xFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF };
        /// <summary>
        /// Backing array shared by every reader and writer. When resize_buffer grows it, it is
        /// replaced by a larger copy, so a caller still holding the old array stops seeing new
        /// writes.
        /// </summary>
        internal byte[] Buffer;
        /// <summary>
        /// Cursor for both reading and writing; each typed method advances it by the number of
        /// bytes it produced or consumed.
        /// </summary>
        internal int m_Position;
        /// <summary>
        /// Logical length reported by Length. Only the constructors set it; the writers below move
        /// m_Position alone.
        /// </summary>
        internal int m_Length;
        /// <summary>
        /// Capacity that resize_buffer compares against; it equals Buffer.Length after every
        /// constructor and every resize.
        /// </summary>
        internal int m_MaxLength;
        public SerialStream() : this(1024)
        {
        }
        /// <summary>
        /// Starts empty for writing: length 0, cursor 0 and capacity initSize.
        /// </summary>
        public SerialStream(int initSize)
        {
            this.Buffer = new byte[initSize];
            this.m_Length = 0;
            this.m_Position = 0;
            this.m_MaxLength = initSize;
        }

        public SerialStream(byte[] buffer) : this(buffer, 0, buffer.Length)
        {
        }

        /// <summary>
        /// Copies by default, so later changes to the caller's array are not seen.
        /// </summary>
        public SerialStream(byte[] buffer, int offset, int count) : this(buffer, offset, count, true)
        {
        }

        public SerialStream(byte[] buffer, bool cloneBuffer) : this(buffer, 0, buffer.Length, cloneBuffer)
        {
        }



        public SerialStream(byte[] buffer, int offset, int count, bool cloneBuffer)
        {
            // Copying takes only the count bytes starting at offset into a new array, so the
            // cursor restarts at 0 and capacity equals count. For example, offset 10 and count 20
            // from a 100-byte array give a 20-byte buffer read from index 0.
            if (cloneBuffer)
            {
                this.Buffer = new byte[count];
                this.m_Position = 0;
                this.m_Length = count;
                this.m_MaxLength = count;
                System.Buffer.BlockCopy(buffer, offset, this.Buffer, 0, count);
            }
            else
            {
                // Without copying, the caller's array is shared and the cursor starts at offset;
                // Length reports count and capacity is the whole array. The same 100-byte array
                // with offset 10 and count 20 reads from index 10, with Length 20 and capacity
                // 100.
                this.Buffer = buffer;
                this.m_Position = offset;
                this.m_Length = count;
                this.m_MaxLength = this.Buffer.Length;
            }
        }
        /// <summary>
        /// 0x1400000 is 20,971,520. The limit counts elements, so b_2_chars accepts up to twice
        /// that many bytes.
        /// </summary>
        private const int MaxArrayLength = 0x1400000;
        private const string MaxArrayLengthMessage = "数据大小超过预期！";
        /// <summary>
        /// One exception instance, created once, is thrown by both length checks.
        /// </summary>
        private static readonly Exception MaxArrayLengthException = new Exception(MaxArrayLengthMessage);

        #region Stream 类成员
        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        public override long Length
        {
            get
            {
                return this.m_Length;
            }
        }

        public override long Position
        {
            get
            {
                return this.m_Position;
            }
            // The setter casts to int and does no range check, so a bad cursor fails only at the
            // next access to Buffer.
            set
            {
                this.m_Position = (int)value;
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return 0;
        }

        public override void SetLength(long value)
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }
        #endregion

        
        /// <summary>
        /// Rejects lengths above 20,971,520. Negative lengths pass here, so b_2_bytes and b_2_chars
        /// screen them out before calling.
        /// </summary>
        public void CheckMaxArrayLength(int len)
        {
            if (len > MaxArrayLength)
            {
                throw (MaxArrayLengthException);
            }
        }

        /// <summary>
        /// Checks a byte count against the physical array end (Buffer.Length), not against Length.
        /// With a 1024-byte array and the cursor at 1000, 24 passes, while 25 or any negative size
        /// throws.
        /// </summary>
        private void CheckRemaining(long size)
        {
            if (size < 0 || size > (long)Buffer.Length - m_Position)
            {
                throw (MaxArrayLengthException);
            }
        }

        /// <summary>
        /// Makes room for size more bytes past Position by allocating twice the needed total and
        /// copying only the first m_Position bytes, so anything stored beyond the cursor is
        /// dropped. With capacity 1024, Position 1000 and size 100, the new array has 2200 bytes.
        /// </summary>
        public void resize_buffer(int size)
        {
            if (m_MaxLength < Position + size)
            {
                byte[] NewBuffer = new byte[(Position + size)<<1];
                System.Buffer.BlockCopy(Buffer, 0, NewBuffer, 0, m_Position);
                this.Buffer = NewBuffer;
                this.m_MaxLength = Buffer.Length;
            }
        }

        /// <summary>
        /// Each value_serial overload writes the ref value when serial is true; otherwise it
        /// overwrites the value with the next one read. The same call sequence therefore both saves
        /// and loads.
        /// </summary>
        public void value_serial(ref byte value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }
		/// <summary>
		/// Like every scalar writer here, it does not grow the buffer; writing at Buffer.Length
		/// throws IndexOutOfRangeException.
		/// </summary>
		public void value_2_b(byte value)
        {
            Buffer[m_Position++] = value;
        }

        public void b_2_value(out byte value)
        {
            value = Buffer[m_Position++];
        }

		/// <summary>
		/// Same one-byte layout as value_2_b(byte); b_2_byte reads it back.
		/// </summary>
		public void byte_2_b(byte value)
        {
            Buffer[m_Position++] = value;
        }

        public byte b_2_byte()
        {
			return Buffer[m_Position++];	
        }

        public void value_serial(ref SByte value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }
        /// <summary>
        /// The cast keeps the bit pattern, so -1 is stored as 0xFF and read back as -1 by the sbyte
        /// readers below.
        /// </summary>
        public void value_2_b(SByte value)
        {
            Buffer[m_Position++] = (byte)value;
        }

        public void b_2_value(out SByte value)
        {
            value = (SByte)Buffer[m_Position++];
        }

        public void sbyte_2_b(SByte value)
        {
            Buffer[m_Position++] = (byte)value;
        }

        public SByte b_2_sbyte()
        {
			return (SByte)Buffer[m_Position++];	
        }

        public void value_serial(ref bool value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        /// <summary>
        /// Stored as 1 or 0. The readers treat any nonzero byte as true, so a stored 2 also reads
        /// as true.
        /// </summary>
        public void value_2_b(bool value)
        {
            Buffer[m_Position++] = value ? (byte)1 : (byte)0;
        }


        public void b_2_value(out bool value)
        {
            value = Buffer[m_Position++] != 0;
        }

        public void bool_2_b(bool value)
        {
            Buffer[m_Position++] = value ? (byte)1 : (byte)0;
        }

        public bool b_2_bool()
        {
			return Buffer[m_Position++] != 0;	
        }

        public void value_serial(ref Char value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }


        public void value_serial(ref short value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }


        public void value_serial(ref UInt16 value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }


        public void value_serial(ref int value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        public void value_serial(ref uint value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        public void value_serial(ref long value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        public void value_serial(ref UInt64 value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        public void value_serial(ref float value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        /// <summary>
        /// Uses BitConverter's host byte order, so writer and reader must share endianness. Writes
        /// exactly four bytes with no capacity check.
        /// </summary>
        public void value_2_b(float value)
        {
            byte[] temp = System.BitConverter.GetBytes(value);
            Buffer[m_Position++] = temp[0];
            Buffer[m_Position++] = temp[1];
            Buffer[m_Position++] = temp[2];
            Buffer[m_Position++] = temp[3];
        }

        public void b_2_value(out float value)
        {
            // ToSingle reads four bytes at the cursor and throws if fewer than four remain in the
            // array; in that case the cursor does not move.
            value = System.BitConverter.ToSingle(Buffer, m_Position);
            m_Position += sizeof(float);
        }

        public void value_serial(ref double value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        public void value_serial(ref string value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        /// <summary>
        /// Strings go through the char[] overload and so use its UTF-8 layout.
        /// </summary>
        public void value_2_b(string value)
        {
            value_2_b(value == null ? null : value.ToCharArray());
        }

        public void b_2_value(out string value)
        {
            char[] valuechars;
            this.b_2_value(out valuechars);
            // A null array becomes a null string; otherwise the chars are copied into a new
            // string.
            value = valuechars == null ? null : new string(valuechars);
        }

        public void string_2_b(string value)
        {
            value_2_b(value == null ? null : value.ToCharArray());
        }

        public string b_2_string()
        {
            char[] valuechars;
            this.b_2_value(out valuechars);
			return valuechars == null ? null : new string(valuechars);
        }


        public void value_serial(ref DateTime value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        public void value_serial(ref Guid value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        public void value_serial(ref decimal value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        public void value_serial(ref IPAddress value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        /// <summary>
        /// Layout: one length byte (0 for null, 4 for IPv4, 16 for IPv6), then the address bytes.
        /// ip_2_b writes the same layout.
        /// </summary>
        public void value_2_b(IPAddress value)
        {
            if (value == null)
            {
                Buffer[m_Position++] = 0;
            }
            else
            {
                byte[] bip = value.GetAddressBytes();
                int len = bip.Length;
                Buffer[m_Position++] = (byte)len;
                System.Buffer.BlockCopy(bip, 0, Buffer, m_Position, len);
                m_Position += len;
            }
        }

        public void b_2_value(out IPAddress value)
        {
            byte len = Buffer[m_Position++];
            // Any length byte other than 4 or 16, including the 0 written for null, yields null
            // after consuming only that byte.
            if (len != 4 && len != 16)
            {
                value = null;
            }
            else
            {
                byte[] bip = new byte[len];
                System.Buffer.BlockCopy(Buffer, m_Position, bip, 0, len);
                m_Position += len;
                value = new IPAddress(bip);
            }
        }

        public void ip_2_b(IPAddress value)
        {
            if (value == null)
            {
                Buffer[m_Position++] = 0;
            }
            else
            {
                byte[] bip = value.GetAddressBytes();
                int len = bip.Length;
                Buffer[m_Position++] = (byte)len;
                System.Buffer.BlockCopy(bip, 0, Buffer, m_Position, len);
                m_Position += len;
            }
        }

        public IPAddress b_2_ip()
        {
            byte len = Buffer[m_Position++];
            if (len != 4 && len != 16)
            {
                return null;
            }
            else
            {
                byte[] bip = new byte[len];
                System.Buffer.BlockCopy(Buffer, m_Position, bip, 0, len);
                m_Position += len;
                return new IPAddress(bip);
            }
        }

        public void value_serial(ref IPEndPoint value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        /// <summary>
        /// Same layout as IPAddress with the port appended through int32_2_b. A null endpoint
        /// writes only the 0 byte and no port.
        /// </summary>
        public void value_2_b(IPEndPoint value)
        {
            if (value == null)
            {
                Buffer[m_Position++] = 0;
            }
            else
            {
                byte[] bip = value.Address.GetAddressBytes();
                int len = bip.Length;
                Buffer[m_Position++] = (byte)len;
                System.Buffer.BlockCopy(bip, 0, Buffer, m_Position, len);
                m_Position += len;
                int32_2_b(value.Port);
            }
        }

        public void b_2_value(out IPEndPoint value)
        {
            byte len = Buffer[m_Position++];
            if (len != 4 && len != 16)
            {
                value = null;
            }
            else
            {
                byte[] bip = new byte[len];
                System.Buffer.BlockCopy(Buffer, m_Position, bip, 0, len);
                m_Position += len;

                // The port is read only when an address was present, matching the writer, which
                // omits it for null.
                int port = b_2_int32();
                value = new IPEndPoint(new IPAddress(bip), port);
            }
        }

        public void ipep_2_b(IPEndPoint value)
        {
            if (value == null)
            {
                Buffer[m_Position++] = 0;
            }
            else
            {
                byte[] bip = value.Address.GetAddressBytes();
                int len = bip.Length;
                Buffer[m_Position++] = (byte)len;
                System.Buffer.BlockCopy(bip, 0, Buffer, m_Position, len);
                m_Position += len;
                int32_2_b(value.Port);
            }
        }

        public IPEndPoint b_2_ipep()
        {
            byte len = Buffer[m_Position++];
            if (len != 4 && len != 16)
            {
                return null;
            }
            else
            {
                byte[] bip = new byte[len];
                System.Buffer.BlockCopy(Buffer, m_Position, bip, 0, len);
                m_Position += len;

                int port = b_2_int32();
                return new IPEndPoint(new IPAddress(bip), port);
            }
        }

        public void value_serial(ref byte[] value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }

        /// <summary>
        /// A non-null array gets its length through uint64_2_b, and the buffer grows before copying
        /// when fewer than length bytes remain past the cursor. The null marker goes through
        /// int32_2_b instead.
        /// </summary>
        public void value_2_b(byte[] value)
        {
            if (value == null)
            {
                int32_2_b(-1);
                return;
            }

            int length = value.Length;
            this.uint64_2_b((ulong)length);
            if ((Buffer.Length - m_Position) < length)
            {
                this.resize_buffer(length + m_Position);
            }
            System.Buffer.BlockCopy(value, 0, Buffer, m_Position, length);
            m_Position += length;
        }

        /// <summary>
        /// Writes an int32 length (-1 for null) followed by the raw bytes. Unlike
        /// value_2_b(byte[]), this writer never grows the buffer.
        /// </summary>
        public void bytes_2_b(byte[] value)
        {
            if (value == null)
            {
                int32_2_b(-1);
                return;
            }

            int length = value.Length;
            this.int32_2_b(length);
            System.Buffer.BlockCopy(value, 0, Buffer, m_Position, length);
            m_Position += length;
        }

        public byte[] b_2_bytes()
        {
            // A negative length means null. Otherwise the length is checked against the element
            // limit and the remaining array before allocating; a length of 10 with 5 bytes left
            // throws.
            int length = this.b_2_int32();
            if (length < 0)
                return null;

            this.CheckMaxArrayLength(length);
            this.CheckRemaining(length);

            byte[] ret = new byte[length];
            System.Buffer.BlockCopy(Buffer, m_Position, ret, 0, length);
            m_Position += length;
            return ret;
        }


        public void value_serial(ref char[] value, bool serial)
        {
            if(serial)
				value_2_b(value);
            else
                b_2_value(out value);
        }
        /// <summary>
        /// Writes a uint64 byte count, then the UTF-8 bytes, so the count is in bytes, not chars:
        /// "é" is 1 char but 2 bytes. A null array and an empty one both write a count of 0 and
        /// look the same in the output.
        /// </summary>
        public void value_2_b(char[] value)
        {
            if (value == null)
            {
                this.uint64_2_b(0);
                return;
            }

            string _string = new string(value);
            byte[] b = System.Text.Encoding.UTF8.GetBytes(_string);

            int length = b.Length;
            this.uint64_2_b((ulong)length);
            System.Buffer.BlockCopy(b, 0, Buffer, m_Position, length);
            m_Position += length;
        }

        /// <summary>
        /// Uses a different layout from value_2_b(char[]): a uint32 char count, then two bytes per
        /// char copied as raw UTF-16 memory. Null writes -1 through int32_2_b. Pair it only with
        /// b_2_chars.
        /// </summary>
        public void chars_2_b(char[] value)
        {
            if (value == null)
            {
                this.int32_2_b(-1);
                return;
            }

            int length = value.Length;
            this.uint32_2_b((UInt32)length);
            System.Buffer.BlockCopy(value, 0, Buffer, m_Position, length << 1);
            m_Position += (length << 1);
        }

        public char[] b_2_chars()
        {
            uint length = this.b_2_uint32();
            // A stored -1 reads as 0xFFFFFFFF, whose int cast is negative, so the method returns
            // null. The same happens for any count with the high bit set.
            if ((int)length < 0)
                return null;

            this.CheckMaxArrayLength((int)length);
            // The room check uses twice the char count; 100 chars need 200 bytes left.
            this.CheckRemaining((long)length << 1);

            char[] ret = new char[length];
            System.Buffer.BlockCopy(Buffer, m_Position, ret, 0, (int)length << 1);
            m_Position += ((int)length << 1);
            return ret;
        }
    }
}
