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

radicale_dir=$(mktemp -d)
radicale_pid=
cleanup() {
    [ -n "$radicale_pid" ] && kill "$radicale_pid" 2>/dev/null && wait "$radicale_pid" 2>/dev/null
    rm -rf "$radicale_dir"
}
trap cleanup EXIT

# Radicale (CalDAV/CardDAV) on 127.0.0.1 on a free port, with a temporary storage folder and plain htpasswd users.
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
printf 'tester:secret\n' > "$radicale_dir/users"
cat > "$radicale_dir/config" <<EOF
[server]
hosts = 127.0.0.1:$port
[auth]
type = htpasswd
htpasswd_filename = $radicale_dir/users
htpasswd_encryption = plain
[storage]
filesystem_folder = $radicale_dir/collections
EOF
radicale --config "$radicale_dir/config" > "$radicale_dir/log" 2>&1 &
radicale_pid=$!
export RADICALE_URL="http://127.0.0.1:$port/" RADICALE_USER=tester RADICALE_PASSWORD=secret
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
for _ in $(seq 50); do
    listening && break
    sleep 0.2
done
listening || { echo "radicale did not start"; cat "$radicale_dir/log"; exit 1; }

log=$(mktemp)
timeout 1800 xvfb-run -a mono "$runner" tests/bin/Release/net48/BRIRENEX.Tests.dll -noshadow 2>&1 | tee "$log"
status=${PIPESTATUS[0]}

summary=$(grep -A1 '=== TEST EXECUTION SUMMARY ===' "$log" | grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+')
rm -f "$log"
[ -n "$summary" ] || { echo "no test summary from the runner"; exit 1; }
read -r total errors failed skipped < <(echo "$summary" | grep -oE '[0-9]+' | tr '\n' ' ')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
