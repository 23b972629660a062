#!/usr/bin/env bash
# The start: builds, starts the game server stand-in on 127.0.0.1, points the game at it through
# SI_SERVER_URL, and runs the host (optional first argument: the scene to start from). Commands are
# read from standard input; the server stops when the host ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build host/Host.csproj -v q -nologo >/dev/null
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
port=${SI_SERVER_PORT:-18080}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
export SI_SERVER_URL="http://127.0.0.1:$port/vs/"
export SI_PREFS_DIR="${SI_PREFS_DIR:-$PWD/.prefs}"
mkdir -p "$SI_PREFS_DIR"
dotnet host/bin/Debug/net10.0/Host.dll "$@"
