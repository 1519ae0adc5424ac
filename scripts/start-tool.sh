#!/usr/bin/env bash
# Runs a console tool from its build folder under Mono, after writing this machine's absolute settings folder into
# the git-ignored local.config that its app.config reads.
#   scripts/start-tool.sh ConMasAppLogManager   (005: archives <settings>recovery/logs)
#   scripts/start-tool.sh ConMasCreateDW        (006: works through <settings>interface/report/DW/pool)
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
export MONO_IOMAP=all
settings="$top/SettingFiles/xml/"
case "${1:-}" in
  ConMasAppLogManager) dir="$top/ConMasAppLogManager/bin/Debug"; mkdir -p "${settings}recovery/logs" ;;
  ConMasCreateDW) dir="$top/ConMasCreateDW/bin/Debug"; settings="${settings}interface/report/DW/"
    for d in log pool success failure error report; do mkdir -p "$settings$d"; done ;;
  *) echo "usage: $0 ConMasAppLogManager|ConMasCreateDW" >&2; exit 2 ;;
esac
[ -f "$dir/$1.exe" ] || dotnet build "$top/ConMas.slnx" -nologo -v:q
printf '<appSettings>\n  <add key="ClientSettings" value="%s" />\n</appSettings>\n' "$settings" > "$dir/local.config"
cd "$dir"
exec mono "$1.exe"
