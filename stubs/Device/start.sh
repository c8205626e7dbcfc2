#!/usr/bin/env bash
# Starts the web service replacement on a loopback port, then the device (the app's start) with
# http_proxy pointing at it; the service stops when the device ends. Usage: start.sh [DATA_FOLDER]
set -euo pipefail
cd "$(dirname "$0")/../.."
port=${PORT:-5077}
dotnet build EvriMex.sln -v q -nologo >&2
dotnet stubs/TourApi/bin/Debug/net10.0/TourApi.dll --urls "http://127.0.0.1:$port" >/dev/null &
api=$!
trap 'kill $api' EXIT
for _ in $(seq 100); do
    curl -sf -o /dev/null -x "http://127.0.0.1:$port" 'http://tourmaps.example/defaultapi/news?lang=en&take=1&last=' && break
    sleep 0.2
done
http_proxy="http://127.0.0.1:$port" dotnet stubs/Device/bin/Debug/net10.0/Device.dll "$@"
