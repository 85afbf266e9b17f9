#!/usr/bin/env bash
# Does the web host's part for UIBoilerplate.Semantic: registers its services and conventions and prints
# the HTML of a small model's fields and of a few Semantic helpers.
# usage: examples/UIBoilerplate/run.sh [--writer]   (--writer: the user may customise fields)
set -e
here=$(dirname "$0")
bash "$here/../../.ci/setup"
dotnet build "$here" -c Release -nologo -v q >/dev/null
exec mono "$here/bin/Release/net48/UIBoilerplateExample.exe" "$@"
