#!/usr/bin/env bash
# Loads a delimited text file into an existing PostgreSQL table through NetSqlBulkInsert's Oracle path.
# usage: examples/BulkInsertFile/run.sh <file> <table> <host[:port]/database> <user> <password> <field terminator> <field count>
set -e
here=$(dirname "$0")
bash "$here/../../.ci/setup"
dotnet build "$here" -c Release -nologo -v q >/dev/null
exec mono "$here/bin/Release/net48/BulkInsertFile.exe" "$@"
