#!/usr/bin/env bash
# Démarre l'API des salons (stand-in, sur 127.0.0.1) puis l'application sur la console du téléphone.
set -e
cd "$(dirname "$0")"
port=${TELSADEX_API_PORT:-5080}
dotnet build telsadex.slnx -v q -nologo > /dev/null
dotnet stubs/ApiSalons/bin/Debug/net10.0/ApiSalons.dll "$port" > /dev/null &
api=$!
trap 'kill $api' EXIT
sleep 1
TELSADEX_URL_API=http://127.0.0.1:$port TELSADEX_URL_VERSION=http://127.0.0.1:$port \
  dotnet telsadex.Droid/bin/Debug/net10.0/telsadexDroid.dll
