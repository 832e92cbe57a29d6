#!/usr/bin/env bash
# Starts the server stand-in and the host together; the host reads its input lines from this terminal
# (click <path>, touch <x> <y>, type <path> <text>, gm <command>, frames <n>, show, quit). Saves and logs go to .run/ (PORT sets the port).
set -euo pipefail
cd "$(dirname "$0")/.."
port="${PORT:-8081}"
mkdir -p .run
dotnet build Game.slnx -v q -nologo > .run/build.log || { grep -E " error " .run/build.log; exit 1; }
bin=bin/Debug/net10.0
dotnet "stubs/GameServer/$bin/GameServer.dll" "$port" .run/server "$PWD/Resources" > .run/server.log 2>&1 &
server=$!
trap 'kill "$server" 2>/dev/null' EXIT
for _ in $(seq 50); do
    curl -s "http://127.0.0.1:$port/res/status" >/dev/null 2>&1 && break
    sleep 0.1
done
dotnet "example/Host/$bin/Host.dll" --server "127.0.0.1:$port" --data .run/client --resources "$PWD/Resources" "$@" 2> .run/client.log
