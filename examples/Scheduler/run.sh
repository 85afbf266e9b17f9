#!/usr/bin/env bash
# Schedules a small plan with the algorithm plug-in and prints the schedule records and warnings.
# usage: examples/Scheduler/run.sh [plan file] [option=value ...]
set -e
here=$(dirname "$0")
bash "$here/../../.ci/setup"
dotnet build "$here" -c Release -nologo -v q >/dev/null
plan=${1:-$here/plan.txt}
shift || true
exec mono "$here/bin/Release/net48/Scheduler.exe" "$plan" "$@"
