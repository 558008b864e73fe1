#!/usr/bin/env bash
# The start: the server stand-ins (stubs/GameServer: the game server and the update server, with
# its settings.txt and reply script replies.txt) and the example together. The example reads the
# console device's commands from standard input (click, type, key, wait, show, quit).
set -e
cd "$(dirname "$0")"
dotnet build -v q -nologo stubs/GameServer/GameServer.csproj >/dev/null
dotnet build -v q -nologo example/Example.csproj >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll stubs/GameServer/settings.txt &
server=$!
trap 'kill $server' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/Example.dll
