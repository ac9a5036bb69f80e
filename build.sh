#!/bin/sh
# Builds the whole suite into bin/ and, with "test", runs the xunit tests: the net48 project under Mono
# (windows under Xvfb), and the few tests of the part built for the .NET host (018) on .NET.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build FenroNor.sln -nologo -v:q
if [ "$1" = "test" ]; then
  rc=0
  xvfb-run -a dotnet test tests/FenroNor.Tests/FenroNor.Tests.csproj --no-build -nologo || rc=1
  dotnet test tests/FenroNor.Tests.Net8/FenroNor.Tests.Net8.csproj --no-build -nologo || rc=1
  exit $rc
fi
