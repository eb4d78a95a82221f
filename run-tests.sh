#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono with a virtual screen.
set -e
cd "$(dirname "$0")"
mkdir -p "$HOME/Desktop"
dotnet build tests/QuadeRio.Tests.csproj -nologo -v q
export MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$HOME/.nuget/packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" \
  tests/bin/Debug/net48/QuadeRio.Tests.dll --noresult --inprocess "$@"
