#!/usr/bin/env bash
# Does the ERP's part for EFaturaFacade: reads a UBL-TR invoice, runs AfterCreateXml and writes the invoice back.
# usage: examples/EFaturaFacade/run.sh [invoice.xml] [output.xml]   (default examples/EFaturaFacade/invoice.xml, output to the console)
set -e
here=$(dirname "$0")
bash "$here/../../.ci/setup"
dotnet build "$here" -c Release -nologo -v q >/dev/null
exec mono "$here/bin/Release/net48/EFaturaFacade.exe" "${1:-$here/invoice.xml}" "${@:2}"
