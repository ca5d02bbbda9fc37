#!/bin/bash
# Starts the console: the PSCom server stand-in on loopback (--register points the clients' registry settings at it),
# then the MMC host stand-in running AdminSnapIn. Without a display it runs under xvfb-run.
#   bash start-console.sh            (PSCOM_PORT, PSCOM_DB override the port and the SQLite file; PSCOM_PRINTERS,
#                                     names split by spaces, are the print server's printers)
set -e
cd "$(dirname "$0")"
dotnet build stubs/PSComServer/PSComServer.csproj -nologo -v q -clp:ErrorsOnly
dotnet build stubs/MmcHost/MmcHost.csproj -nologo -v q -clp:ErrorsOnly
dotnet build ElteLix/ElteLix.Administrator.csproj -nologo -v q -clp:ErrorsOnly
port=${PSCOM_PORT:-5010}
db=${PSCOM_DB:-$PWD/bin/PSComServer.db}
log=$(mktemp)
printers=(); for p in $PSCOM_PRINTERS; do printers+=(--printer "$p"); done
mono bin/PSComServer/Debug/PSComServer.exe --port "$port" --database "$db" --register "${printers[@]}" > "$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do grep -q listening "$log" && break; sleep 0.2; done
cat "$log"
run=""; [ -z "$DISPLAY" ] && run="xvfb-run -a"
$run mono bin/MmcHost/Debug/MmcHost.exe bin/ElteLix.Administrator/Debug/ElteLix.Administrator.dll ElteLix.Administrator.AdminSnapIn
