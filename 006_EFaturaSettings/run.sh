#!/usr/bin/env bash
# Starts EFaturaSettings against the SSO stand-in and the PostgreSQL database of .ci/setup, which the
# program reaches through its Oracle path (DatabaseType other than MSSQL). Writes the registry values
# the program reads, pointing at this machine, and makes the schema and a company DEMO with two
# branches when they are missing. The SSO stand-in refuses licences, so the licensed menus stay disabled.
# usage: 006_EFaturaSettings/run.sh
set -e
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")
bash "$root/.ci/setup"
for project in 006_EFaturaSettings/EFaturaSettings.csproj stubs/SsoService/SsoService.csproj; do
  dotnet build "$root/$project" -c Release -nologo -v q >/dev/null
done
export PGPASSWORD=dorlevel PGOPTIONS="-c client_min_messages=warning"
psql -h localhost -U dorlevel -d dorlevel -q -v ON_ERROR_STOP=1 -f "$root/012_EFatura/src/Dorlevel/EFatura/DataObjects/Repository/Schema.sql"
psql -h localhost -U dorlevel -d dorlevel -q -v ON_ERROR_STOP=1 -c "
INSERT INTO DORLEVEL.SIRKETLER30 VALUES ('DEMO', 2026) ON CONFLICT DO NOTHING;
INSERT INTO DORLEVEL.TBLISLETMELER VALUES ('DEMO', 1, 'Merkez'), ('DEMO', 2, 'Şube') ON CONFLICT DO NOTHING;"
program="$here/bin/Release/net48"
EFATURASETTINGS_PROGRAM=$program csharp -e '
var dorlevel = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Dorlevel\9.0");
dorlevel.SetValue("Sso", "localhost:2023/DorlevelSsoService");
var ticari = dorlevel.CreateSubKey("Ticari");
ticari.SetValue("ProgramDizini", Environment.GetEnvironmentVariable("EFATURASETTINGS_PROGRAM"));
ticari.SetValue("ConnectionString", "Data Source=localhost:5432/dorlevel;User Id=dorlevel;Password=dorlevel");
ticari.SetValue("DatabaseType", "ORACLE");
ticari.SetValue("DatabaseUser", "DORLEVEL");'
mono "$root/stubs/SsoService/bin/Release/net48/SsoService.exe" net.tcp://localhost:2023/DorlevelSsoService &
sso=$!
trap 'kill $sso 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/2023) 2>/dev/null; do sleep 0.5; done
cd "$program"
if [ -n "${DISPLAY:-}" ]; then mono EFaturaSettings.exe; else xvfb-run -a mono EFaturaSettings.exe; fi
