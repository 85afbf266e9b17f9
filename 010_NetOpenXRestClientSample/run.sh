#!/usr/bin/env bash
# Builds the sample and the REST stand-in, starts the stand-in in the background on port 7070 (the sample's
# http://localhost:7070), runs the sample against it and stops the stand-in. The stand-in logs each request.
# usage: 010_NetOpenXRestClientSample/run.sh
set -e
here=$(dirname "$0")
stub="$here/../stubs/NetOpenXRestService"
bash "$here/../.ci/setup"
dotnet build "$stub" -c Release -nologo -v q >/dev/null
dotnet build "$here" -c Release -nologo -v q >/dev/null
log=$(mktemp)
mono "$stub/bin/Release/net48/NetOpenXRestService.exe" 7070 >"$log" 2>&1 &
pid=$!
trap 'kill $pid 2>/dev/null; echo "stand-in log:"; cat "$log"; rm -f "$log"' EXIT
until grep -q listening "$log"; do kill -0 $pid; sleep 0.2; done
echo | mono "$here/bin/Release/net48/NetOpenX.Rest.Client.Sample.exe"
