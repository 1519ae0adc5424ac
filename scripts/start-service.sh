#!/usr/bin/env bash
# Starts the background service 018 (IReporterService) under mono-service. Its one tenant here is "ConMas" (database irepodb):
# .data/tenants/ConMas points at this checkout, so the tenant's settings folder is SettingFiles/xml/.
# `scripts/start-service.sh stop` stops it. Its log: IReporterService/bin/Debug/log/.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
export MONO_IOMAP=all
dir="$top/IReporterService/bin/Debug"
lock="$top/.data/IReporterService.lock"
if [ "${1:-}" = stop ]; then
  [ -f "$lock" ] && kill "$(cat "$lock")" 2>/dev/null || true
  exit 0
fi
[ -f "$dir/IReporterService.exe" ] || dotnet build "$top/IReporterService/IReporterService.csproj" -nologo -v:q
mkdir -p "$top/.data/tenants"
ln -sfn "$top" "$top/.data/tenants/ConMas"
printf '<appSettings>\n  <add key="TargetDiskDrive" value="%s/" />\n</appSettings>\n' "$top/.data/tenants" > "$dir/local.config"
cd "$dir"
# the service's ServiceName is "Service1" (Service.Designer.cs); mono-service's -n: must name it
mono-service -d:"$dir" -l:"$lock" -n:Service1 IReporterService.exe
echo "IReporterService started (log: $dir/log/)"
