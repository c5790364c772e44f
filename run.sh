#!/usr/bin/env bash
# Starts the backend stand-in and the ordering site, then waits; Ctrl+C stops both.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build QuavoBex.Sales.Web.OnlineOrdering
dotnet build stubs/QuavoBex.Sales.Api.Stub
dotnet run --no-build --project stubs/QuavoBex.Sales.Api.Stub &
stub=$!
dotnet run --no-build --project QuavoBex.Sales.Web.OnlineOrdering --urls http://localhost:5000 &
site=$!
trap 'kill $stub $site 2>/dev/null' EXIT
echo "Open http://demo.localhost:5000 (the backend stand-in listens on http://127.0.0.1:5080)"
wait
