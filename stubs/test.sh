#!/usr/bin/env bash
# Builds everything and runs the tests, with the stand-in SMTP server's certificate for localhost
# made trusted through SSL_CERT_FILE. Extra arguments go to dotnet test.
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
cd "$root"
[ -f .data/cert/trust.pem ] || bash stubs/Servers/make-cert.sh .data/cert
export SSL_CERT_FILE="$root/.data/cert/trust.pem"
dotnet test tests "$@"
