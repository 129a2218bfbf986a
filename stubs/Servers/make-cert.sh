#!/bin/sh
# Stands in for the certificate authority behind the game's SMTP server: makes a self-signed
# certificate for localhost (OUTDIR/localhost.crt, OUTDIR/localhost.key) for the SMTP stand-in, and
# OUTDIR/trust.pem = the system CA bundle plus that certificate, so that SSL_CERT_FILE=OUTDIR/trust.pem
# makes .NET trust it.
set -e
out="${1:?usage: make-cert.sh OUTDIR}"
mkdir -p "$out"
openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
  -addext "subjectAltName=DNS:localhost" \
  -keyout "$out/localhost.key" -out "$out/localhost.crt" 2>/dev/null
: > "$out/trust.pem"
if [ -f /etc/ssl/certs/ca-certificates.crt ]; then
  cat /etc/ssl/certs/ca-certificates.crt >> "$out/trust.pem"
fi
cat "$out/localhost.crt" >> "$out/trust.pem"
