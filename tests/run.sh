#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono, with Xvfb as the display for WinForms.
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build torneTec.MPExperimentAdapter.sln -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
MONO_IOMAP=all timeout 1200 xvfb-run -a mono "$runner" tests/bin/Debug/net48/torneTec.MPExperimentAdapter.Tests.dll -noappdomain -parallel none "$@"
