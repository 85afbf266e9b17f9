#!/usr/bin/env bash
# Validates the employee personal details in a JSON file and prints each error.
# usage: examples/ValidateEmployee/run.sh <employee.json>
set -e
here=$(dirname "$0")
bash "$here/../../.ci/setup"
dotnet build "$here" -c Release -nologo -v q >/dev/null
exec mono "$here/bin/Release/net48/ValidateEmployee.exe" "$@"
