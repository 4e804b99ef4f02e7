#!/usr/bin/env bash
# Builds the solution in Release, runs every test under Mono inside xvfb-run,
# prints "N passed, N failed" and exits non-zero on any failure.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all

dotnet build BRIRENEX.sln -c Release || { echo "build failed"; exit 1; }

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
[ -f "$runner" ] || { echo "xunit.console.exe not found at $runner"; exit 1; }

cleanup() {
    :  # stop here what is started below
}
trap cleanup EXIT

# Servers the tests need start here (Radicale from the CalDAV/CardDAV issue on).

log=$(mktemp)
timeout 1800 xvfb-run -a mono "$runner" tests/bin/Release/net48/BRIRENEX.Tests.dll -noshadow 2>&1 | tee "$log"
status=${PIPESTATUS[0]}

summary=$(grep -A1 '=== TEST EXECUTION SUMMARY ===' "$log" | grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+')
rm -f "$log"
[ -n "$summary" ] || { echo "no test summary from the runner"; exit 1; }
read -r total errors failed skipped < <(echo "$summary" | grep -oE '[0-9]+' | tr '\n' ' ')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
