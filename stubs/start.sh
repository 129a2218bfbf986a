#!/usr/bin/env bash
# Starts the game as a player would: builds what it needs, starts the stand-in servers (web data
# host on 127.0.0.1:${WEB_PORT:-8080}, SMTP on 127.0.0.1:2525 with a certificate for localhost made
# trusted through SSL_CERT_FILE), points HTTP_PROXY at the web host and runs the Player, which reads
# commands from standard input. Extra arguments go to the Player (a scene name, --data DIR, ...);
# SMTP_OPTIONS go to the SMTP stand-in (--busy-once ADDRESS, --refuse ADDRESS).
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
cd "$root"
data="${GAME_DATA:-$root/.data}"
port="${WEB_PORT:-8080}"
dotnet build stubs/Servers -v q -nologo >/dev/null
dotnet build stubs/Player -v q -nologo >/dev/null
[ -f "$data/cert/trust.pem" ] || bash stubs/Servers/make-cert.sh "$data/cert"
export SSL_CERT_FILE="$data/cert/trust.pem"
dotnet stubs/Servers/bin/Debug/net10.0/Servers.dll --web-port "$port" --smtp-port 2525 \
  --upload-dir "$data/uploads" --mail-dir "$data/mail" \
  --cert "$data/cert/localhost.crt" --key "$data/cert/localhost.key" ${SMTP_OPTIONS:-} > "$data/servers.log" 2>&1 &
servers=$!
trap 'kill $servers 2>/dev/null' EXIT
for _ in $(seq 50); do grep -q "^smtp on" "$data/servers.log" 2>/dev/null && break; sleep 0.2; done
echo "stand-in servers running (log: $data/servers.log; mail: $data/mail)"
export HTTP_PROXY="http://127.0.0.1:$port"
dotnet stubs/Player/bin/Debug/net10.0/Player.dll --data "$data/player" "$@"
