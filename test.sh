#!/usr/bin/env bash
# Builds every part and runs all tests under Mono inside Xvfb with a window manager.
# Prints "N passed, N failed" last; exits non-zero when the build or a test fails.
set -e
cd "$(dirname "$0")"
dotnet build TORVIDEX.slnx -c Release -nologo -v q
export MONO_IOMAP=all
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
result="$(pwd)/tests/bin/Release/net48/TestResults.xml"
rm -f "$result"
set +e
timeout 1800 xvfb-run -a -s "-screen 0 1280x1024x24" bash -c \
  'openbox >/dev/null 2>&1 & mono "$0" tests/bin/Release/net48/Tests.dll -noappdomain -verbose -xml "$1"; rc=$?; kill %1 2>/dev/null; exit $rc' \
  "$runner" "$result"
rc=$?
set -e
passed=$(grep -o 'result="Pass"' "$result" 2>/dev/null | wc -l)
failed=$(grep -o 'result="Fail"' "$result" 2>/dev/null | wc -l)
echo "$passed passed, $failed failed"
# Mono may crash in a window's finalizer at exit after the results are written (rc 1): the results
# file decides then; a run that wrote none, or that timed out (rc 124), fails.
[ -s "$result" ] && [ "$rc" -ne 124 ] && [ "$failed" -eq 0 ] && ! grep -q 'errors="[1-9]' "$result"
