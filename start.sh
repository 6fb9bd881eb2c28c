#!/usr/bin/env bash
# Starts the game: the server stand-in on localhost, then the Host (Unity's part), driven from this console.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
dotnet build Tehrun.sln -v q -nologo >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$PORT" </dev/null >/dev/null &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
sleep 1
GAME_SERVER="http://127.0.0.1:$PORT/" Host/bin/Debug/net10.0/Host "$@"
