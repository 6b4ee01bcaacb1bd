namespace GarviTor.Net
{
    /// <summary>
    /// 同步服务器时间请求包
    /// </summary>
    public class NetPacket_SynchronizeServerTime_Request : NetPacket
    {
        /// <summary>
        /// 构造一个新包
        /// </summary>
        public NetPacket_SynchronizeServerTime_Request()
        {
            Clear();
        }

        /// <summary>
        /// 构造一个新包
        /// </summary>
        /// <param name="id">数据包ID</param>
        public NetPacket_SynchronizeServerTime_Request(ushort id)
            : base(id)
        {
            Clear();
        }

        #region 成员

        /// <summary>
        /// 时间通知时间
        /// </summary>
        public ulong timeClient;

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            // Zero until the caller sets the client time before sending.
            timeClient = 0;
        }

        /// <summary>
        /// 读数据包
        /// </summary>
        /// <param name="stream">数据输入/输出</param>
        /// <returns>是否成功</returns>
        public override bool OnRead(SerialStream stream)
        {
            stream.value_serial(ref (timeClient), false);

            return true;
        }

        /// <summary>
        /// 写数据包
        /// </summary>
        /// <param name="stream">数据输入/输出</param>
        /// <returns>是否成功</returns>
        public override bool OnWrite(SerialStream stream)
        {
            stream.value_serial(ref (timeClient), true);

            return true;
        }

        #endregion 成员
    }
}
