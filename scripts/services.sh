#!/usr/bin/env bash
# Starts what the programs and tests need, each only when it is not running: MariaDB on 127.0.0.1:1521
# (database POS, user BRATETO, schema from 002_BRATETO/db) and the stand-in servers in stubs/servers.
set -e
cd "$(dirname "$0")/.."
. scripts/env.sh
# Program A and its data layer log errors to C:\brateto\Common\, under Mono the folder below the working directory.
mkdir -p 'C:/brateto/Common'
DATA=${BRATETO_DB_DATA:-/var/lib/brateto-db}
SOCK=$DATA/mysqld.sock
if ! mariadb-admin --socket="$SOCK" ping >/dev/null 2>&1; then
  [ -d "$DATA/mysql" ] || mariadb-install-db --user=root --datadir="$DATA" --auth-root-authentication-method=socket >/dev/null
  nohup mariadbd --user=root --datadir="$DATA" --socket="$SOCK" --port=1521 --bind-address=127.0.0.1 \
    --lower-case-table-names=1 --skip-log-bin >"$DATA.log" 2>&1 &
  for i in $(seq 60); do mariadb-admin --socket="$SOCK" ping >/dev/null 2>&1 && break; sleep 1; done
fi
if ! mariadb --socket="$SOCK" -e 'USE POS' 2>/dev/null; then
  mariadb --socket="$SOCK" <<SQL
DELETE FROM mysql.global_priv WHERE User = '';
FLUSH PRIVILEGES;
CREATE DATABASE POS;
CREATE USER 'BRATETO'@'%' IDENTIFIED BY '$BRATETO_DB_PASSWORD';
GRANT ALL ON POS.* TO 'BRATETO'@'%';
SQL
  mariadb --socket="$SOCK" POS < 002_BRATETO/db/schema.sql
fi
for s in stubs/servers/*.py; do
  pgrep -f "python3 $s" >/dev/null || nohup python3 "$s" >"/tmp/$(basename "$s" .py).log" 2>&1 &
done
sleep 1
