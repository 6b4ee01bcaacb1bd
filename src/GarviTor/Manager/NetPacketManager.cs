/*
 * Owns one TcpClient for the session and forwards connect and disconnect calls to it, reading the
 * server address and port from the game's settings manager at call time. Initialize must run
 * before connecting: it initializes the client and attaches the connected and error handlers. A
 * connection error raises the disconnect flag on realTime.SP.
 */
using UnityEngine;
using GarviTor.Net;
using GarviTor.Common;
using GarviTor.Manager;

namespace GarviTor.Manager
{
    public class NetPacketManager
    {
        private TcpClient tcpClient;

        public NetPacketManager()
        {
            tcpClient = new TcpClient();
        }

        public TcpClient GetTcpClient()
        {
            return tcpClient;
        }

        public void Connect()
        {
            if (tcpClient != null)
            {
                tcpClient.Connect(
                    Game.Instance().GameSettingsManager.ServerAddress,
                    Game.Instance().GameSettingsManager.ServerPort);
            }
        }

        public void Disconnect()
        {
            if (tcpClient != null)
            {
                tcpClient.Disconnect();
            }
        }

        public void Initialize()
        {
            if (tcpClient != null)
            {
                tcpClient.Init();
                // Remove-then-add keeps a single connected handler if Initialize runs more than
                // once.
                tcpClient.EvnNetConnected -= this.OnConnectedServer;
                tcpClient.EvnNetConnected += this.OnConnectedServer;
                tcpClient.EvnNetConnectedError += this.OnConnectError;
            }
        }
        private void OnConnectError(string strContent)
        {
            // The flag is written under a lock on the same object, which serialises this write
            // with any code that locks it.
            lock (realTime.SP)
            {
                realTime.SP.disconnect = true;
            }
        }
        private void OnConnectedServer()
        {

        }
        private void OnClientDisconnected()
        {
        }
    }
}
