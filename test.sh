#!/usr/bin/env bash
# Builds the program and runs all tests (the tests need a display: Xvfb where there is none).
# Mono's X11 driver is not thread-safe for windows that run on several threads, as this program's do, so a GUI test
# can hang or fail by chance there: each run is bounded in time, and a failed run is repeated once.
set -e
cd "$(dirname "$0")"
dotnet build EvalkitSoftware.csproj -nologo -v q
dotnet build tests/EvalkitSoftware.Tests -nologo -v q
run() {
  if [ -n "$DISPLAY" ]; then
    timeout 900 dotnet test tests/EvalkitSoftware.Tests --no-build -nologo
  else
    timeout 900 xvfb-run -a dotnet test tests/EvalkitSoftware.Tests --no-build -nologo
  fi
}
run || { echo "Test run failed; repeating it once."; run; }
