#!/usr/bin/env bash
# Start of SETechPubInstaller with the stand-in installation media. It builds, lays the media beside
# the built exe under the names the wrapper computes on Linux, and runs the wrapper under Xvfb.
# No MONO_IOMAP: a "\" stays part of a file name, so "<exe folder>/" + "\universalEULA.rtf" and
# "\TechPublication\Solid_Edge_Technical_Publications_2025.exe" (what File.Exists checks) are single
# files beside the exe, and an install folder of the form "/\Name" (what Browse gives for "/") passes
# IsInstallFolderOK. Process.Start reads the "\" of the program's path as "/", so the setup itself
# lies in the folder TechPublication, and the single file links to it.
# Usage: stubs/start-installer.sh [user]   (a user other than root runs it as a non-administrator)
set -e
cd "$(dirname "$0")/.."
dotnet build Parts.slnx -nologo -v q >/dev/null
bin="$PWD/src/SETechPubInstaller/bin/Debug/net48"
cp stubs/TechPubSetup/universalEULA.rtf "$bin/\\universalEULA.rtf"
mkdir -p "$bin/TechPublication"
cp stubs/TechPubSetup/bin/Debug/net48/TechPubSetup.exe "$bin/TechPublication/Solid_Edge_Technical_Publications_2025.exe"
ln -sf TechPublication/Solid_Edge_Technical_Publications_2025.exe "$bin/\\TechPublication\\Solid_Edge_Technical_Publications_2025.exe"
x="xvfb-run -a"; [ -n "${DISPLAY:-}" ] && x=""   # an existing display is used as it is
if [ -n "${1:-}" ] && [ "$1" != root ]; then
  tmp=$(mktemp -d) && chown "$1" "$tmp"
  exec runuser -u "$1" -- env TMPDIR="$tmp" $x mono "$bin/SETechPubInstaller.exe"
fi
exec $x mono "$bin/SETechPubInstaller.exe"
