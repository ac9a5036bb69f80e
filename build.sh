#!/bin/sh
# Builds the whole suite into bin/ and, with "test", runs the xunit tests under Mono (windows under Xvfb).
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build FenroNor.sln -nologo -v:q
if [ "$1" = "test" ]; then
  xvfb-run -a dotnet test tests/FenroNor.Tests/FenroNor.Tests.csproj --no-build -nologo
fi
