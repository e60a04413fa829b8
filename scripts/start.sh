#!/usr/bin/env bash
# Starts the add-on against the stand-in client; the user's actions come on standard input (see README).
set -u
cd "$(dirname "$0")/.."
company="${1:-company.db}"
case "$company" in /*) ;; *) company="$PWD/$company" ;; esac
[ -f bin/CALLAZA.QUAMEZO.exe ] || dotnet build CALLAZA.sln -nologo -v q >/dev/null || exit 1
export MONO_IOMAP=all
exec xvfb-run -a mono bin/CALLAZA.QUAMEZO.exe "$company"
