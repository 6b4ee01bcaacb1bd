// The game server stand-in, login area state: what a connection's pings did.
namespace GarviTor.GameServer
{
    public partial class ClientSession
    {
        /// <summary>
        /// Pings received on this connection (each answered with the server time).
        /// </summary>
        public int Pings { get; internal set; }
    }
}
