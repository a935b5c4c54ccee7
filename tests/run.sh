#!/usr/bin/env bash
# Builds the whole solution, then runs the tests under Mono (see README).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build ChipCommon.slnx
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
cd tests/ChipCommon.Tests/bin/Debug/net48
MONO_IOMAP=all mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" ChipCommon.Tests.dll -parallel none
