#!/usr/bin/env bash
# Starts the stand-in server and the player together; the player reads its commands from standard input.
#   printf 'frames 300\nscreen\nquit\n' | ./run.sh [SCENE] [player options]
# Environment: RUN_DIR   the run's own folder: PlayerPrefs, the app's files, the server's state (default: run)
#              SERVER_ARGS   extra server settings, e.g. "--pkgver 1.1" or "--maintenance"
set -euo pipefail
cd "$(dirname "$0")"
RUN_DIR=${RUN_DIR:-run}
mkdir -p "$RUN_DIR"
dotnet build -nologo -v q tests/Tests.csproj > "$RUN_DIR/build.log" || { cat "$RUN_DIR/build.log"; exit 1; }
dotnet data/Builder/bin/Debug/net10.0/Builder.dll data data/build > /dev/null
coproc SERVER { exec dotnet stubs/Server/bin/Debug/net10.0/Server.dll --build data/build --state "$RUN_DIR/server.json" ${SERVER_ARGS:-}; }
trap 'kill ${SERVER_PID:-} 2>/dev/null || true' EXIT
read -r ready <&"${SERVER[0]}"
port=${ready##*:}
hosts=()
for h in api.game.example s3-ap-northeast-1.amazonaws.com web-game.example; do hosts+=(--host "$h=127.0.0.1:$port"); done
dotnet stubs/Player/bin/Debug/net10.0/Player.dll --data "$RUN_DIR/player" --resources data/build/Resources "${hosts[@]}" "$@"
