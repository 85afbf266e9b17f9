#!/usr/bin/env bash
# Starts the SSO stand-in; it serves until stopped.
# usage: stubs/SsoService/run.sh [net.tcp://host:port/path]   (default net.tcp://localhost:2023/DorlevelSsoService)
set -e
here=$(dirname "$0")
bash "$here/../../.ci/setup"
dotnet build "$here" -c Release -nologo -v q >/dev/null
exec mono "$here/bin/Release/net48/SsoService.exe" "$@"
