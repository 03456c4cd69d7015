#!/bin/bash
# Builds everything, runs the xunit tests under Mono (with Xvfb for the forms) and prints
# one closing line "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")/.."
dotnet build Roboocyte2Plus.sln -nologo -v q || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
# The tests start the program with its settings in an empty home folder of their own; the mark
# file tells FormHarness that it may clear that folder's settings.
export HOME=$(mktemp -d)
touch "$HOME/.tests-home"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Roboocyte2Plus.Tests.dll -noshadow -parallel none "$@" 2>&1 | tee "$log"
rc=$?
total=$(grep -E "^=== TEST EXECUTION SUMMARY" -A 5 "$log" | grep -oE "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" | tail -1)
t=$(echo "$total" | sed -E 's/Total: ([0-9]+).*/\1/'); e=$(echo "$total" | sed -E 's/.*Errors: ([0-9]+).*/\1/'); f=$(echo "$total" | sed -E 's/.*Failed: ([0-9]+)/\1/')
skipped=$(grep -oE "Skipped: [0-9]+" "$log" | tail -1 | grep -oE "[0-9]+")
t=${t:-0}; e=${e:-0}; f=${f:-0}; skipped=${skipped:-0}
failed=$((f + e))
echo "$((t - f - skipped)) passed, $failed failed"
rm -f "$log"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$t" -gt 0 ]
