#!/usr/bin/env bash
# Starts the program with the FT-847 stand-in on a serial line (see README.md, "The radio stand-in").
#   stubs/start.sh        build, join the stand-in to /dev/ttyUSB0 through socat, start the program
#   stubs/start.sh stop   stop the stand-in and remove its line
# The squelch of the stand-in is open while $FT847_SQUELCH (default /tmp/ft847-squelch-open) exists;
# every frame it receives is logged to $FT847_LOG (default /tmp/ft847-standin.log).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
top=$(dirname "$here")
port=${FT847_PORT:-/dev/ttyUSB0}
squelch=${FT847_SQUELCH:-/tmp/ft847-squelch-open}
log=${FT847_LOG:-/tmp/ft847-standin.log}
pids=/tmp/ft847-standin.pids

stop_standin() {
    if [ -f "$pids" ]; then
        kill $(cat "$pids") 2>/dev/null || true
        rm -f "$pids"
    fi
    rm -f "$port"
}

if [ "${1:-}" = stop ]; then
    stop_standin
    exit 0
fi

dotnet build "$top/LordetecFt847App/LordetecFt847App.csproj" -v q -nologo
dotnet build "$here/Ft847Standin/Ft847Standin.csproj" -v q -nologo
mkdir -p "$here/bin"
gcc -shared -fPIC -O2 -o "$here/bin/ptymodem.so" "$here/ptymodem.c" -ldl

stop_standin
socat "PTY,link=$port,rawer,echo=0" \
    "EXEC:mono $here/Ft847Standin/bin/Debug/net48/Ft847Standin.exe $squelch" 2>>"$log" &
echo $! > "$pids"
for _ in $(seq 50); do [ -e "$port" ] && break; sleep 0.1; done
# Keeps the line open between the program's own opens, so the stand-in does not see a hang-up
# each time the program releases the port.
sleep infinity < "$port" &
echo $! >> "$pids"

LD_PRELOAD="$here/bin/ptymodem.so" mono "$top/LordetecFt847App/bin/Debug/net48/LordetecFt847App.exe"
