#!/usr/bin/env bash
# Builds the service, then serves it at http://127.0.0.1:8080/OrderStatus.svc with its database and
# mail sink until stopped; Ctrl-C ends all it started. What it makes at run time goes under run/.
set -e
cd "$(dirname "$0")"
dotnet build src/OrderStatus/OrderStatus.csproj -nologo -v q
mkdir -p run/nginx

pg_ctlcluster 15 main start 2>/dev/null || pg_ctlcluster 15 main status >/dev/null
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'promostandards'\"" | grep -q 1 \
    || su postgres -c "psql -c \"CREATE ROLE promostandards LOGIN PASSWORD 'promostandards'\""
su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'promostandards'\"" | grep -q 1 \
    || su postgres -c "createdb -O promostandards promostandards"
PGPASSWORD=promostandards PGOPTIONS=--client-min-messages=warning psql -q -h 127.0.0.1 -U promostandards -d promostandards -v ON_ERROR_STOP=1 -f src/OrderStatus/App_Data/Schema.sql

trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap 'exit 130' INT TERM
python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 >run/mail.log 2>&1 &
fastcgi-mono-server4 --applications=/:"$PWD/src/OrderStatus" --socket=tcp:127.0.0.1:9000 >run/mono.log 2>&1 &
nginx -p "$PWD/" -c nginx.conf &
echo "Serving http://127.0.0.1:8080/OrderStatus.svc (Ctrl-C stops)"
wait
