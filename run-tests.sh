#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono with a virtual screen.
set -e
cd "$(dirname "$0")"
mkdir -p "$HOME/Desktop"
dotnet build tests/QuadeRio.Tests.csproj -nologo -v q
export MONO_IOMAP=all
# libgdiplus now and then crashes natively while fonts are freed, and Mono's crash report can then
# hang; a run that ends without NUnit's summary is started again, three runs at most.
log=$(mktemp)
for run in 1 2 3; do
  set +e
  timeout -k 10 300 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$HOME/.nuget/packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" \
    tests/bin/Debug/net48/QuadeRio.Tests.dll --noresult --inprocess "$@" > "$log" 2>&1
  rc=$?
  set -e
  cat "$log"
  pkill -KILL -f nunit3-console.exe || true
  rm -f mono_crash.*
  grep -q "Test Run Summary" "$log" && break
done
rm -f "$log"
exit $rc
