#!/usr/bin/env bash
# The start: the game server stand-in on the ports of Assets/StreamingAssets/settings.xml, then
# the game's first scene, which takes typed lines (see example/Program.cs).
cd "$(dirname "$0")"
dotnet build example/Example.csproj -v q -nologo >/dev/null && dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null || exit 1
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 7822 4538 &
server=$!
trap 'kill $server' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/Example.dll "$@"
