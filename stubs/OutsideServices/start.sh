#!/usr/bin/env bash
# Starts the outside-services stand-in (stubs/OutsideServices: SMTP relay, Google Drive/Gmail/OAuth, Microsoft
# identity and Graph mail, Box, and the REST store for Direct, webhooks, IWpro, BIM360) in the background on 127.0.0.1.
# Builds it if needed. Ports: OUTSIDE_HTTP_PORT (8090), OUTSIDE_SMTP_PORT (2525). What it receives is kept in
# .data/outside-services/received/{http,mail}/, its pid in .data/outside-services.pid.
# `start.sh stop` stops it.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
top=$(cd "$here/../.." && pwd)
data="$top/.data/outside-services"
pidfile="$top/.data/outside-services.pid"
http_port=${OUTSIDE_HTTP_PORT:-8090}
smtp_port=${OUTSIDE_SMTP_PORT:-2525}

if [ -f "$pidfile" ]; then
  kill "$(cat "$pidfile")" 2>/dev/null || true
  rm -f "$pidfile"
  sleep 0.5
fi
[ "${1:-}" = stop ] && exit 0

exe=$(ls "$here"/bin/*/OutsideServices.exe 2>/dev/null | head -n1 || true)
if [ -z "$exe" ] || [ -n "$(find "$here" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$exe")" ]; then
  (cd "$here" && dotnet build -nologo -v q >/dev/null)
  exe=$(ls "$here"/bin/*/OutsideServices.exe | head -n1)
fi

mkdir -p "$data"
setsid mono "$exe" --http-port "$http_port" --smtp-port "$smtp_port" --data "$data" \
  >"$data/server.log" 2>&1 </dev/null &
echo $! > "$pidfile"

for _ in $(seq 100); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$http_port") 2>/dev/null; then
    echo "outside services: http http://127.0.0.1:$http_port/  smtp 127.0.0.1:$smtp_port  received $data/received/  pid $(cat "$pidfile")"
    exit 0
  fi
  kill -0 "$(cat "$pidfile")" 2>/dev/null || { echo "outside services stopped: $data/server.log" >&2; exit 1; }
  sleep 0.2
done
echo "outside services did not answer: $data/server.log" >&2
exit 1
