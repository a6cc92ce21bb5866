#!/usr/bin/env bash
# Builds every project and runs the xunit tests with the console runner under Mono and Xvfb, without
# shadow copies, so that Mono finds the native stand-ins (stubs/NetApi, stubs/Mapi) beside the assemblies.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build SqlNsJM.slnx
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# Mono's file dialog opens in the folder it remembers in $HOME/.mono/mwf_config and hangs when that
# folder is gone, so the tests run with a home of their own.
home="$(mktemp -d)"
trap 'rm -rf "$home"' EXIT
# A run that hangs prints Mono's thread dump after 20 minutes and is ended a minute later.
HOME="$home" MONO_IOMAP=all xvfb-run -a timeout -s QUIT -k 60 1200 mono "$runner" tests/bin/Debug/net48/Quest.DBAdmin.MsSql.SqlNsJM.Tests.dll -noshadow "$@"
