#!/usr/bin/env bash
# Starts the update server stand-in (stubs/UpdateServer, data folder ./data or $1) and, once it
# listens, the administration program; stops the stand-in when the program ends.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
program=$root/src/SolneDor/UpdateServerAdministration/bin/Debug/net48/SolneDor.UpdateServerAdministration.exe
server=$root/stubs/UpdateServer/bin/Debug/net48/UpdateServer.exe
[ -f "$program" ] && [ -f "$server" ] || dotnet build "$root/SolneDor.slnx"
export MONO_IOMAP=all
log=$(mktemp)
mono "$server" "${1:-$root/data}" > >(tee "$log") 2>&1 &
trap 'kill $! 2>/dev/null; rm -f "$log"' EXIT
until grep -q "Update server stand-in on port" "$log"; do sleep 0.2; done
# The program keeps its settings relative to the working directory on Linux: run it from /.
cd /
if [ -n "${DISPLAY:-}" ]; then mono "$program"; else xvfb-run -a mono "$program"; fi
