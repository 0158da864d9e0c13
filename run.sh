#!/usr/bin/env bash
# Builds, then starts the transcoding service replacement in the background and the broadcaster
# stand-in pointed at it; the service ends with the broadcaster.
set -euo pipefail
cd "$(dirname "$0")"
port=${BRIVAVAN_SERVICE_PORT:-8090}
dotnet build
mono stubs/TranscodingService/bin/Debug/net48/TranscodingService.exe --port "$port" &
service=$!
trap 'kill $service' EXIT
BRIVAVANAPIURL="http://127.0.0.1:$port/api/v1/token/transcoders/" mono stubs/Broadcaster/bin/Debug/net48/Broadcaster.exe
