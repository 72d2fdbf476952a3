#!/usr/bin/env bash
# Builds both programs and the tests, then runs the tests under Mono and Xvfb with xunit's console
# runner (under xvfb-run when DISPLAY is unset), against the stand-ins in stubs/. Ends with a line
# "N passed, N failed".
set -e
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a -s "-screen 0 1280x1024x24" bash "$0" "$@"
fi
cd "$(dirname "$0")/.."
dotnet build Programs.sln -v q -nologo
sh stubs/printer.sh >/dev/null 2>&1 || echo "no printer: the printing tests will fail"
packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')
# the tests keep their settings, registry and temporary files apart from the user's
export PDF_DIR="$HOME/PDF"
mkdir -p "$PDF_DIR"
export HOME="$(mktemp -d)" TMPDIR="$(mktemp -d)" MONO_IOMAP=all
set +e
timeout 1200 mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/Tests.exe -noappdomain -parallel none "$@" | tee "$TMPDIR/out.txt"
status=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$TMPDIR/out.txt" | tail -1 |
  { read total errors failed skipped; echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"; }
exit $status
