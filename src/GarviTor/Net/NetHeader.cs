namespace GarviTor.Net
{
    /// <summary>
    /// The 4-byte frame header as TcpClient reads it: the packet id, then the total frame length
    /// including these 4 bytes. A struct, because it is boxed into the ReceiveData event.
    /// </summary>
    public struct NetHeader
    {
        public ushort packet_id;
        public ushort head_length;
    }
}
