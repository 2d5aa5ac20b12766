#!/usr/bin/env bash
# The README's test command: builds and runs the tests under Xvfb with a fresh HOME (so the
# registry and the app-data folder are the run's own), ALSA's null device as the sound device, and
# the printer stand-in started. Extra arguments go to dotnet test.
set -eu
cd "$(dirname "$0")/.."
bash stubs/printer.sh /tmp/alphaentry-pdf
export NUGET_PACKAGES="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
export DOTNET_CLI_HOME="${DOTNET_CLI_HOME:-$HOME}"
export ALSA_CONFIG_PATH="$PWD/stubs/alsa-null.conf"
export PRINT_PDF_DIR=/tmp/alphaentry-pdf
HOME="$(mktemp -d)"
export HOME
xvfb-run -a dotnet test tests/AlphaEntryLogViewer.Tests "$@"
