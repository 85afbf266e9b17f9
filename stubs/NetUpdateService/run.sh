#!/usr/bin/env bash
# Starts the NetUpdate service stand-in; it serves until stopped.
# usage: stubs/NetUpdateService/run.sh [port (default 2027)] [clients.json]
set -e
here=$(dirname "$0")
bash "$here/../../.ci/setup"
dotnet build "$here" -c Release -nologo -v q >/dev/null
exec mono "$here/bin/Release/net48/NetUpdateService.exe" "$@"
