#!/usr/bin/env bash
# Installs what is missing, builds the whole program and runs every test (README's test command).
set -u
cd "$(dirname "$0")/.."
need=""
for p in mono-devel libmono-system-windows-forms4.0-cil libmono-sqlite4.0-cil libsqlite3-0 xvfb xauth; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  (apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need) >/dev/null || { echo "apt-get failed for:$need"; exit 1; }
fi
dotnet build CALLAZA.sln -nologo -v q 2>&1 | grep -E "error|Build succeeded|FAILED" | sort -u
[ "${PIPESTATUS[0]}" -eq 0 ] || { echo "0 passed, 1 failed"; exit 1; }
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)
export MONO_IOMAP=all
out=$(xvfb-run -a mono "$runner" bin/CALLAZA.Tests.dll -noshadow -parallel none 2>&1)
rc=$?
echo "$out" > bin/test-output.log
echo "$out" | grep -E "\[FAIL\]|Assert|Expected|Actual|Exception|Total:" | head -150
sum=$(echo "$out" | grep -E "Total: [0-9]+" | tail -1)
total=$(echo "$sum" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$sum" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$sum" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$sum" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -n "$total" ] || { echo "0 passed, 1 failed"; exit 1; }
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ]
