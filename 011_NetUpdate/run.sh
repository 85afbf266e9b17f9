#!/usr/bin/env bash
# Starts NetUpdate on an installation folder of one's own, against the SSO and NetUpdate service
# stand-ins on this machine (SSO login admin / admin).
# usage: 011_NetUpdate/run.sh <installation folder> [user password]
# The installation folder holds the patch folders (e.g. 9_0_40); NetUpdate runs from its NetUpdate
# subfolder, as in an installation, and backs up replaced files under Update<date>.
set -e
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")
install=$(mkdir -p "${1:?usage: run.sh <installation folder> [user password]}" && cd "$1" && pwd)
shift
bash "$root/.ci/setup"
for project in 011_NetUpdate/NetUpdate.csproj stubs/SsoService/SsoService.csproj stubs/NetUpdateService/NetUpdateService.csproj; do
  dotnet build "$root/$project" -c Release -nologo -v q >/dev/null
done
mkdir -p "$install/NetUpdate" "$install/TemelSet"
cp -r "$here/bin/Release/net48/." "$install/NetUpdate/"
NETUPDATE_INSTALL=$install csharp -e '
var dorlevel = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Dorlevel\9.0");
dorlevel.SetValue("Sso", "localhost:2023/DorlevelSsoService");
dorlevel.SetValue("CurrentAppVer", "9.0.0.0");
Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\Dorlevel\9.0").SetValue("NetUpdateServicePort", "2027");
Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\Dorlevel\9.0\Ticari").SetValue("ProgramDizini", System.IO.Path.Combine(Environment.GetEnvironmentVariable("NETUPDATE_INSTALL"), "TemelSet"));'
export MONO_IOMAP=all
mono "$root/stubs/SsoService/bin/Release/net48/SsoService.exe" net.tcp://localhost:2023/DorlevelSsoService &
sso=$!
mono "$root/stubs/NetUpdateService/bin/Release/net48/NetUpdateService.exe" 2027 &
netupdate=$!
trap 'kill $sso $netupdate 2>/dev/null' EXIT
for port in 2023 2027; do
  until (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 0.5; done
done
cd "$install/NetUpdate"
if [ -n "${DISPLAY:-}" ]; then mono NetUpdate.exe "$@"; else xvfb-run -a mono NetUpdate.exe "$@"; fi
