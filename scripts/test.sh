#!/usr/bin/env bash
# Builds, starts everything on a fresh data folder, runs the tests, and stops.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build web/LMS.Web.csproj -nologo -v q
dotnet build stubs/Authority/Authority.csproj -nologo -v q
bash scripts/stop.sh
rm -rf .run
trap 'bash scripts/stop.sh' EXIT
bash scripts/start.sh
dotnet test tests/LMS.Tests/LMS.Tests.csproj -nologo
