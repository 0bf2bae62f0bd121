#!/usr/bin/env bash
# Builds every project and runs all tests under Mono; the last line is "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build AhpAnp.sln -c Release -nologo -v q || exit 1
# The e-mail test sends to an SMTP server on this machine (Debian's python3-aiosmtpd), saving to a maildir.
export SMTP_MAILDIR="$(mktemp -d)/mail"
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$SMTP_MAILDIR" &
smtp_pid=$!
trap 'kill $smtp_pid 2>/dev/null' EXIT
for i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/25) 2>/dev/null && break; sleep 0.1; done
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net472*' | head -1)"
log="$(mktemp)"
mono "$runner" tests/bin/Release/net48/Tests.dll "$@" 2>&1 | tee "$log"
status=${PIPESTATUS[0]}
summary="$(grep -E 'Total: [0-9]+' "$log" | tail -1)"
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
rm -f "$log"
if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $status
