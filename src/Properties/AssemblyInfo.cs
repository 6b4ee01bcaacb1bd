// Lets the game server stand-in (stubs/GameServer) and the tests use the client's internal packet ids (NetPacketDef).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GameServer")]
[assembly: InternalsVisibleTo("GarviTor.Tests")]
