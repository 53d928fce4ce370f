#!/usr/bin/env bash
# Runs the example: builds it and the SQL Server stand-in (stubs/SqlServer), starts the stand-in on
# the port of the example's App.config, runs the example under Mono, then stops the stand-in.
set -euo pipefail
cd "$(dirname "$0")/.."
port=$(grep -o '127.0.0.1,[0-9]*' examples/Example/App.config | cut -d, -f2)
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o stubs/SqlServer/bin/run
dotnet build examples/Example/Example.csproj -nologo -v q
dotnet stubs/SqlServer/bin/run/SqlServer.dll "$port" &
server=$!
trap 'kill $server; wait $server || true' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; do sleep 0.2; done
mono examples/Example/bin/Debug/net48/Example.exe
