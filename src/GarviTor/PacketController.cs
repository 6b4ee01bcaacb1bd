/*
 * Declares the delegate for a server message handler, which takes a ushort message type and the
 * packet bytes.
 */
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor
{
    public delegate void Delegate_ReceiveMessageFromServer(ushort uMsgType, byte[] packetData);
}
