#!/usr/bin/env bash
# Opens the host stand-in (cobra.exe) with both add-ins, against the SQL Server and web stand-ins on this machine.
# Usage: ./start.sh [--no-build]    Ports: COBRA_SQL_PORT (default 14330), COBRA_WEB_PORT (default 18080).
# The stand-ins stop when the host window is closed.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
OUT=$ROOT/out
LOG=$OUT/log
SQL_PORT=${COBRA_SQL_PORT:-14330}
WEB_PORT=${COBRA_WEB_PORT:-18080}
HOST_EXE=$ROOT/stubs/Cobra/Host/bin/Debug/cobra.exe
SQL_EXE=$ROOT/stubs/SqlServer/bin/Debug/SqlServerStandIn.exe
WEB_EXE=$ROOT/stubs/WebServices/bin/Debug/WebServicesStandIn.exe
SETTINGS=$OUT/cobra.settings.xml
mkdir -p "$LOG" "$OUT/data" "$OUT/bin"

if [ "${1:-}" != "--no-build" ]; then
    echo "Building (dotnet build Program.sln; output in $LOG/build.log) ..."
    if ! dotnet build Program.sln -nologo -v q > "$LOG/build.log" 2>&1; then
        grep -E "error" "$LOG/build.log" | sort -u | head -20
        exit 1
    fi
fi

# Browser stand-in: Mono's Process.Start(url) opens no browser, but first looks the URL up as a program on PATH
# (<folder>/https://host/path). So each URL the add-ins open gets a script at that place that records it.
for url in https://app.snapaddy.com/welcome http://www.toolvendor.example; do
    mkdir -p "$(dirname "$OUT/bin/$url")"
    cat > "$OUT/bin/$url" <<EOF
#!/bin/sh
# Stand-in for the desktop's browser: records the URL it was asked to open.
echo "\$(date '+%Y-%m-%d %H:%M:%S') $url" >> "$LOG/browser-urls.txt"
EOF
    chmod +x "$OUT/bin/$url"
done
export PATH="$OUT/bin:$PATH"

PIDS=()
cleanup()
{
    for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null || true; done
}
trap cleanup EXIT

# Starts a stand-in in the background and waits until it prints its "listening" line.
start_standin()
{
    local name=$1 log=$2; shift 2
    "$@" > "$log" 2>&1 &
    PIDS+=($!)
    for _ in $(seq 1 60); do
        if grep -qi "listening" "$log"; then return 0; fi
        if ! kill -0 "${PIDS[-1]}" 2>/dev/null; then break; fi
        sleep 0.5
    done
    echo "$name did not start, see $log:"; cat "$log"; exit 1
}

start_standin "SQL Server stand-in" "$LOG/sqlserver.log" \
    mono "$SQL_EXE" --port "$SQL_PORT" --data "$OUT/data" --address-db COBRA --system-db COBRA_SYSTEM
start_standin "Web stand-in" "$LOG/webservices.log" mono "$WEB_EXE" "$WEB_PORT"

cat > "$SETTINGS" <<EOF
<?xml version="1.0" encoding="utf-8"?>
<!-- Settings of the host stand-in, written by start.sh. -->
<CobraHost>
  <SystemPath>$OUT/SystemPath/</SystemPath>
  <Server>127.0.0.1,$SQL_PORT</Server>
  <AddressDatabase>COBRA</AddressDatabase>
  <SystemDatabase>COBRA_SYSTEM</SystemDatabase>
  <User>ADMIN</User>
  <Culture>de-DE</Culture>
  <LogFolder>$LOG</LogFolder>
</CobraHost>
EOF

export MONO_IOMAP=all
# The windream stand-in's drive: a folder whose name ends in ":", so that "<letter>:" + path names its files.
export WINDREAM_ROOT=${WINDREAM_ROOT:-$OUT/windream:}
# The snapAddy add-in reads its service address from this setting.
mono "$HOST_EXE" --settings "$SETTINGS" --set-setting CL_snapaddy_BaseURL "http://127.0.0.1:$WEB_PORT/visitreport/v1/" > /dev/null

echo "SQL Server stand-in: 127.0.0.1,$SQL_PORT (databases COBRA, COBRA_SYSTEM in $OUT/data)"
echo "Web stand-in:        http://127.0.0.1:$WEB_PORT/visitreport/v1/"
echo "Host log:            $LOG/cobra.log"
echo "Recorded URLs:       $LOG/cobra-urls.txt (cobra:// links), $LOG/browser-urls.txt (browser)"
echo "Documents folder:    $OUT/SystemPath/Dokumente/"
echo "windream drive:      $WINDREAM_ROOT"
if [ -n "${DISPLAY:-}" ]; then
    mono "$HOST_EXE" --settings "$SETTINGS"
else
    echo "No DISPLAY: the window opens under xvfb-run -a (invisible; the log names the display)."
    xvfb-run -a mono "$HOST_EXE" --settings "$SETTINGS"
fi
