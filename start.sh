#!/usr/bin/env bash
# The README's start command. Builds the program and the SQL Server stand-in, starts the stand-in on
# 127.0.0.1 (port SQL_PORT, database file SQL_DB, login SQL_USER / SQL_PASSWORD), then the program
# under Mono. Without a display it starts Xvfb on :99 first. ALSA's null device stands in for the
# sound card, and stubs/printer.sh starts the printer stand-in (PDFs in /tmp/cups-pdf). The SQL
# Server stand-in stops when the program closes.
set -eu
cd "$(dirname "$0")"
port=${SQL_PORT:-14330}
db=${SQL_DB:-$HOME/alphaentry.db}
user=${SQL_USER:-sa}
password=${SQL_PASSWORD:-alphaentry}

dotnet build src -nologo -v q
dotnet build stubs/SqlServer -nologo -v q
bash stubs/printer.sh /tmp/cups-pdf || echo "no printer stand-in (needs root and cups): printing will find no printer"

if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  export DISPLAY=:99
  echo "Xvfb on :99 (screenshot: DISPLAY=:99 import -window root shot.png)"
fi

dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$port" "$db" "$user" "$password" src/Database/AlphaEntry.sql &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done

echo "In the login dialog: server 127.0.0.1, port $port, user $user, password $password"
ALSA_CONFIG_PATH="$PWD/stubs/alsa-null.conf" mono src/bin/Debug/net48/AlphaEntryLogViewer.exe
