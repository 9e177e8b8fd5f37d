#!/usr/bin/env bash
# Starts a private PostgreSQL on 127.0.0.1 (a free port) for the plant database's stand-in, loads
# plantapps.sql into database plantapps and prints the connection string to give VelleVo.
#   start-postgres.sh DIR         DIR: a new or empty data folder
#   start-postgres.sh stop DIR    stops it
# Installs PostgreSQL (apt-get) if absent. Run as root, the server runs as the postgres user.
set -e
SQL="$(cd "$(dirname "$0")" && pwd)/plantapps.sql"
PGBIN=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n1)
if [ -z "$PGBIN" ]; then
  (apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql) >&2
  PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n1)
fi
AS=""
if [ "$(id -u)" = 0 ]; then AS="runuser -u postgres --"; fi
cd /  # the postgres user may not read the caller's folder
if [ "$1" = stop ]; then
  $AS "$PGBIN/pg_ctl" -D "$2" -m fast stop >&2
  exit
fi
DIR=$1
mkdir -p "$DIR"
if [ -n "$AS" ]; then chown postgres "$DIR"; fi
PORT=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
$AS "$PGBIN/initdb" -D "$DIR" -U postgres -A trust -E UTF8 --no-locale -N >/dev/null
$AS "$PGBIN/pg_ctl" -D "$DIR" -w -l "$DIR/server.log" -o "-c listen_addresses=127.0.0.1 -p $PORT -k $DIR" start >/dev/null
"$PGBIN/createdb" -h 127.0.0.1 -p "$PORT" -U postgres plantapps
"$PGBIN/psql" -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$PORT" -U postgres -d plantapps -f "$SQL" >&2
echo "Host=127.0.0.1;Port=$PORT;Database=plantapps;Username=postgres"
