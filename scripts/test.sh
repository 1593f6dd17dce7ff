#!/usr/bin/env bash
# Builds every part and runs all tests, with the database and stand-in servers started first.
set -e
cd "$(dirname "$0")/.."
. scripts/env.sh
scripts/services.sh
export DOTNET_CLI_UI_LANGUAGE=en
dotnet build examples/LibreriaB
dotnet build examples/TollApp
timeout 1800 xvfb-run -a dotnet test tests/BRIVINIX.Tests
