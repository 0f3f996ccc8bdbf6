#!/usr/bin/env bash
# Builds the tests, starts the service as start.sh does, runs the tests under mono, then stops what it
# started; exits non-zero when a test fails.
set -e
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q
mkdir -p run
./start.sh >run/start.log 2>&1 &
trap 'kill $!; wait' EXIT
for i in $(seq 120); do
    curl -sf -o /dev/null http://127.0.0.1:8080/OrderStatus.svc && break
    kill -0 $! 2>/dev/null || { cat run/start.log; exit 1; }
    sleep 1
done
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Tests.dll -noshadow
