#!/usr/bin/env bash
# Builds the program and runs all tests (the tests need a display: Xvfb where there is none).
set -e
cd "$(dirname "$0")"
dotnet build EvalkitSoftware.csproj -nologo -v q
if [ -n "$DISPLAY" ]; then
  dotnet test tests/EvalkitSoftware.Tests -nologo
else
  xvfb-run -a dotnet test tests/EvalkitSoftware.Tests -nologo
fi
