#!/usr/bin/env bash
# Starts PostgreSQL on 127.0.0.1:${PGPORT:-5432} (data in .data/pg, git-ignored) and makes the database
# irepodb (role conmas / conmas) anew from SettingFiles/sql/*.sql, loaded in name order.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
port=${PGPORT:-5432}
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
data="$top/.data/pg"
run() { if [ "$(id -u)" = 0 ]; then su postgres -s /bin/bash -c "$*"; else bash -c "$*"; fi; }
if [ ! -f "$data/PG_VERSION" ]; then
  mkdir -p "$data"; [ "$(id -u)" = 0 ] && chown -R postgres "$top/.data"
  run "'$bin/initdb' -D '$data' -U postgres -A trust -E UTF8 --locale=C.UTF-8" >/dev/null
fi
if ! run "'$bin/pg_ctl' -D '$data' status" >/dev/null 2>&1; then
  run "'$bin/pg_ctl' -D '$data' -l '$data/log' -w -o \"-h 127.0.0.1 -p $port -k '$data'\" start" >/dev/null
fi
psql() { PGOPTIONS="-c client_min_messages=warning" command psql -h 127.0.0.1 -p "$port" -U postgres -v ON_ERROR_STOP=1 -q "$@"; }
psql -d postgres -c "DROP DATABASE IF EXISTS irepodb" -c "DO \$\$BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname='conmas') THEN CREATE ROLE conmas LOGIN SUPERUSER PASSWORD 'conmas'; END IF; END\$\$" -c "CREATE DATABASE irepodb OWNER conmas ENCODING 'UTF8'"
for f in "$top"/SettingFiles/sql/*.sql; do
  [ -e "$f" ] || continue
  psql -d irepodb -U conmas -f "$f"
done
echo "database irepodb ready on 127.0.0.1:$port"
