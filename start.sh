#!/usr/bin/env bash
# Starts DorneVex on this machine the way its users start it, with the stand-ins of stubs/:
# Xvfb as the display (unless DISPLAY is set) with a system tray (trayer), the stand-in server
# for the rating service, parent portal and update server on 127.0.0.1:18751, and the
# filter-driver stand-in following run/traffic.txt (its verdicts go to run/verdicts.txt).
# Arguments are handed to the program (e.g. ai=OFF).
set -euo pipefail
cd "$(dirname "$0")"
exe=projects/DorneVex/bin/Debug
[ -f $exe/DorneVex.exe ] || dotnet build DorneVex.slnx
mkdir -p run
touch run/traffic.txt
trap 'kill $(jobs -p) 2>/dev/null || true' EXIT
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :90 -screen 0 1280x1024x24 >/dev/null 2>&1 &
    export DISPLAY=:90
    sleep 1
fi
trayer --edge bottom --align right --widthtype pixel --width 160 --heighttype pixel --height 32 >/dev/null 2>&1 &
python3 stubs/standin_server.py 18751 --log run >/dev/null &
cp stubs/DorneVex.local.config $exe/
export MONO_IOMAP=all DORNEVEX_WFP_TRAFFIC=$PWD/run/traffic.txt DORNEVEX_WFP_LOG=$PWD/run/verdicts.txt
mono $exe/DorneVex.exe "$@"
