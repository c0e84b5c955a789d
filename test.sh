#!/usr/bin/env bash
# Builds both programs and runs the tests: the helper's and the cross-program tests under .NET, the
# front end's under Mono in Xvfb (from the test's output folder, where the front end makes its
# storage folder).
set -euo pipefail
cd "$(dirname "$0")"
dotnet test tests/Contract.Tests
dotnet build tests/BilingualCall.Tests
cd tests/BilingualCall.Tests/bin/Debug/net48
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" BilingualCall.Tests.dll -parallel none
