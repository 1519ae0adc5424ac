#!/usr/bin/env bash
# Starts the web applications on http://127.0.0.1:8080/: PostgreSQL through scripts/db.sh (only when irepodb does not
# answer), one fastcgi-mono-server4 serving /ConMasWeb (009), /ConMasAPI (004) and /ConMasManager (007)
# (hosting/fastcgi-mono-server4.xml) and nginx in front of it (hosting/nginx.conf). Run files and logs: hosting/local/.
# `scripts/start-web.sh stop` stops fastcgi and nginx (the database keeps running).
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
run="$top/hosting/local"
export MONO_IOMAP=all

stop() {
  if [ -f "$run/nginx.pid" ]; then nginx -p "$top/hosting/" -c nginx.conf -e local/logs/nginx-error.log -s quit 2>/dev/null || true; fi
  if [ -f "$run/fastcgi.pid" ]; then kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true; rm -f "$run/fastcgi.pid"; fi
  for _ in $(seq 50); do [ -f "$run/nginx.pid" ] || break; sleep 0.1; done
}
stop
[ "${1:-}" = stop ] && exit 0

mkdir -p "$run/logs" "$run/tmp"
# ClientSettings must be absolute (ending with a separator): the Web.configs read this file through <appSettings file=…>.
cat > "$run/ClientSettings.config" <<XML
<?xml version="1.0" encoding="utf-8"?>
<appSettings>
  <add key="ClientSettings" value="$top/SettingFiles/xml/" />
</appSettings>
XML

psql -h 127.0.0.1 -p 5432 -U conmas -d irepodb -qtAc 'SELECT 1' >/dev/null 2>&1 || PGPORT=5432 "$top/scripts/db.sh"

# the culture the screens read settings by (mst_common ENCODING has ja-JP and en-US rows); Mono takes it from LANG
LANG=ja_JP.UTF-8 setsid fastcgi-mono-server4 --configfile="$top/hosting/fastcgi-mono-server4.xml" --root="$top" \
  --logfile="$run/logs/fastcgi.log" --loglevels=Standard >"$run/logs/fastcgi.out" 2>&1 </dev/null &
echo $! > "$run/fastcgi.pid"
nginx -p "$top/hosting/" -c nginx.conf -e local/logs/nginx-error.log

# the first request starts each application (Mono compiles the .aspx on first use; /ConMasManager reads the licence
# in Application_Start and, with none, answers its start error)
for page in ConMasWeb/Rests/Login.aspx ConMasAPI/Rests/Login.aspx ConMasManager/Account/LogOn; do
  app=${page%%/*}
  for _ in $(seq 120); do
    code=$(curl -s -o "$run/logs/first-$app.html" -w '%{http_code}' "http://127.0.0.1:8080/$page" || true)
    case $code in 000|502|503|504) ;; *) break ;; esac
    kill -0 "$(cat "$run/fastcgi.pid")" 2>/dev/null || { echo "fastcgi-mono-server4 stopped: $run/logs/" >&2; exit 1; }
    sleep 1
  done
  echo "$app: http://127.0.0.1:8080/$app/ (HTTP $code)"
done
