#!/usr/bin/env bash
# Shows the add-on's dashboard, opens the summary of the input's account and posts the input's statement
# line as a transfer voucher through ProcessHelper on the ERP's COM stand-in, printing what was posted.
# usage: examples/fenmeLia/run.sh [statement line JSON]   (default: examples/fenmeLia/statement-line.json)
set -e
here=$(dirname "$0")
bash "$here/../../.ci/setup"
dotnet build "$here" -c Release -nologo -v q >/dev/null
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
exec xvfb-run -a mono "$here/bin/Release/net48/fenmeLia.exe" "${1:-$here/statement-line.json}" "$port"
