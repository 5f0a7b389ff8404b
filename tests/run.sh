#!/bin/bash
# Runs each program's tests in a process of its own, one program after the other, each with a
# home folder of its own, under the X server that xvfb-run gives. Build first (README).
# A program whose tests hang is stopped after 10 minutes. Names given run only those tests.
# Ends with the total "N passed, N failed".
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
passed=0
failed=0
status=0
for part in 001 002; do
    log=$(mktemp)
    (cd $part/bin/Debug/net48 && HOME=$(mktemp -d) timeout 600 mono --debug ObveTix.Tests.exe "$@") | tee "$log"
    [ "${PIPESTATUS[0]}" -eq 0 ] || status=1
    line=$(grep -E "^$part: [0-9]+ passed, [0-9]+ failed$" "$log") || { status=1; failed=$((failed + 1)); continue; }
    passed=$((passed + $(echo "$line" | cut -d' ' -f2)))
    failed=$((failed + $(echo "$line" | cut -d' ' -f4)))
done
echo "$passed passed, $failed failed"
exit $status
