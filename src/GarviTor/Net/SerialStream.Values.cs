using System;
using System.Text;

namespace GarviTor.Net
{
    /// <summary>
    /// The fixed-width numbers, the text and byte-array readers and the length prefixes. Every
    /// integer is written little-endian with exactly its own width: 2 bytes for char, short and
    /// ushort, 4 for int and uint, 8 for long and ulong.
    /// </summary>
    public partial class SerialStream
    {
        public void value_2_b(char value)
        {
            // One UTF-16 code unit, the same two bytes per char as chars_2_b.
            value_2_b((ushort)value);
        }

        public void b_2_value(out char value)
        {
            ushort code;
            b_2_value(out code);
            value = (char)code;
        }

        public void value_2_b(short value)
        {
            value_2_b((ushort)value);
        }

        public void b_2_value(out short value)
        {
            ushort bits;
            b_2_value(out bits);
            value = (short)bits;
        }

        /// <summary>
        /// Low byte first; the frame header is two of these, read back with BitConverter.ToUInt16.
        /// </summary>
        public void value_2_b(ushort value)
        {
            Buffer[m_Position++] = (byte)value;
            Buffer[m_Position++] = (byte)(value >> 8);
        }

        public void b_2_value(out ushort value)
        {
            value = (ushort)(Buffer[m_Position] | (Buffer[m_Position + 1] << 8));
            m_Position += sizeof(ushort);
        }

        public void value_2_b(int value)
        {
            uint32_2_b((uint)value);
        }

        public void b_2_value(out int value)
        {
            value = b_2_int32();
        }

        public void value_2_b(uint value)
        {
            uint32_2_b(value);
        }

        public void b_2_value(out uint value)
        {
            value = b_2_uint32();
        }

        public void value_2_b(long value)
        {
            value_2_b((ulong)value);
        }

        public void b_2_value(out long value)
        {
            ulong bits;
            b_2_value(out bits);
            value = (long)bits;
        }

        /// <summary>
        /// Always eight bytes, low byte first; only the length prefixes use the variable form of
        /// uint64_2_b.
        /// </summary>
        public void value_2_b(ulong value)
        {
            for (int i = 0; i < sizeof(ulong); i++)
            {
                Buffer[m_Position++] = (byte)(value >> (i << 3));
            }
        }

        public void b_2_value(out ulong value)
        {
            value = 0;
            for (int i = 0; i < sizeof(ulong); i++)
            {
                value |= (ulong)Buffer[m_Position++] << (i << 3);
            }
        }

        public void value_2_b(double value)
        {
            value_2_b(BitConverter.DoubleToInt64Bits(value));
        }

        public void b_2_value(out double value)
        {
            long bits;
            b_2_value(out bits);
            value = BitConverter.Int64BitsToDouble(bits);
        }

        /// <summary>
        /// Eight bytes from ToBinary, so the kind (local, UTC) comes back with the ticks.
        /// </summary>
        public void value_2_b(DateTime value)
        {
            value_2_b(value.ToBinary());
        }

        public void b_2_value(out DateTime value)
        {
            long bits;
            b_2_value(out bits);
            value = DateTime.FromBinary(bits);
        }

        /// <summary>
        /// The 16 bytes of ToByteArray, without a length.
        /// </summary>
        public void value_2_b(Guid value)
        {
            byte[] b = value.ToByteArray();
            System.Buffer.BlockCopy(b, 0, Buffer, m_Position, b.Length);
            m_Position += b.Length;
        }

        public void b_2_value(out Guid value)
        {
            byte[] b = new byte[16];
            System.Buffer.BlockCopy(Buffer, m_Position, b, 0, b.Length);
            m_Position += b.Length;
            value = new Guid(b);
        }

        /// <summary>
        /// The four ints of decimal.GetBits, 16 bytes.
        /// </summary>
        public void value_2_b(decimal value)
        {
            int[] bits = decimal.GetBits(value);
            for (int i = 0; i < bits.Length; i++)
            {
                int32_2_b(bits[i]);
            }
        }

        public void b_2_value(out decimal value)
        {
            int[] bits = new int[4];
            for (int i = 0; i < bits.Length; i++)
            {
                bits[i] = b_2_int32();
            }
            value = new decimal(bits);
        }

        /// <summary>
        /// Reads what value_2_b(char[]) writes: a uint64_2_b byte count, then that many UTF-8
        /// bytes. A count of 0 gives an empty array, so null and "" both come back as "".
        /// </summary>
        public void b_2_value(out char[] value)
        {
            ulong count = b_2_uint64();
            this.CheckRemaining((long)count);
            this.CheckMaxArrayLength((int)count);

            value = Encoding.UTF8.GetChars(Buffer, m_Position, (int)count);
            m_Position += (int)count;
        }

        /// <summary>
        /// Reads what value_2_b(byte[]) writes: a 4-byte -1 for null, otherwise a uint64_2_b
        /// length and the bytes. Four 0xFF bytes cannot start a length, because every length
        /// below the 20 MiB cap fits in four bytes whose last one has its top bit clear.
        /// </summary>
        public void b_2_value(out byte[] value)
        {
            if ((long)Buffer.Length - m_Position >= sizeof(int) && BitConverter.ToInt32(Buffer, m_Position) == -1)
            {
                m_Position += sizeof(int);
                value = null;
                return;
            }

            ulong length = b_2_uint64();
            this.CheckRemaining((long)length);
            this.CheckMaxArrayLength((int)length);

            value = new byte[length];
            System.Buffer.BlockCopy(Buffer, m_Position, value, 0, (int)length);
            m_Position += (int)length;
        }

        public void int32_2_b(int value)
        {
            uint32_2_b((uint)value);
        }

        public int b_2_int32()
        {
            return (int)b_2_uint32();
        }

        public void uint32_2_b(uint value)
        {
            Buffer[m_Position++] = (byte)value;
            Buffer[m_Position++] = (byte)(value >> 8);
            Buffer[m_Position++] = (byte)(value >> 16);
            Buffer[m_Position++] = (byte)(value >> 24);
        }

        public uint b_2_uint32()
        {
            uint value = (uint)(Buffer[m_Position]
                | (Buffer[m_Position + 1] << 8)
                | (Buffer[m_Position + 2] << 16)
                | (Buffer[m_Position + 3] << 24));
            m_Position += sizeof(uint);
            return value;
        }

        /// <summary>
        /// The variable-length count in front of strings and byte arrays: the smallest n with
        /// value &lt;= keyPoint4[n - 1] gives n bytes. Each of the first eight bytes carries 7 bits,
        /// lowest first, with the top bit set when another byte follows; a ninth byte carries the
        /// last 8 bits whole. So 0..127 is one byte, 300 is 0xAC 0x02.
        /// </summary>
        public void uint64_2_b(ulong value)
        {
            int count = 1;
            while (value > keyPoint4[count - 1])
            {
                count++;
            }

            for (int i = 1; i < count; i++)
            {
                Buffer[m_Position++] = (byte)((value & 0x7F) | 0x80);
                value >>= 7;
            }
            Buffer[m_Position++] = (byte)value;
        }

        private ulong b_2_uint64()
        {
            ulong value = 0;
            for (int i = 0; i < 8; i++)
            {
                byte b = Buffer[m_Position++];
                value |= (ulong)(b & 0x7F) << (7 * i);
                if ((b & 0x80) == 0)
                {
                    return value;
                }
            }
            // Eight bytes with the top bit set leave 8 bits, taken whole from the ninth.
            value |= (ulong)Buffer[m_Position++] << 56;
            return value;
        }
    }
}
