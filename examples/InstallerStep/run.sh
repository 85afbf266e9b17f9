#!/usr/bin/env bash
# Starts the SSO stand-in on a free local port, writes the registry value Sso (HKLM\Software\Dorlevel\8.0)
# that the installer step reads, and runs the host example; without a display it runs under xvfb-run and
# presses Next itself.
# usage: examples/InstallerStep/run.sh [--next]
set -e
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$(dirname "$here")")
bash "$root/.ci/setup"
for project in examples/InstallerStep/InstallerStep.csproj stubs/SsoService/SsoService.csproj; do
  dotnet build "$root/$project" -c Release -nologo -v q >/dev/null
done
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
SSO_ADDRESS=localhost:$port/DorlevelSsoService csharp -e '
Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Dorlevel\8.0").SetValue("Sso", Environment.GetEnvironmentVariable("SSO_ADDRESS"));'
mono "$root/stubs/SsoService/bin/Release/net48/SsoService.exe" "net.tcp://localhost:$port/DorlevelSsoService" >/dev/null &
sso=$!
trap 'kill $sso 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 0.5; done
exe=$here/bin/Release/net48/InstallerStep.exe
if [ -n "${DISPLAY:-}" ]; then mono "$exe" "$@"; else xvfb-run -a mono "$exe" --next "$@"; fi
