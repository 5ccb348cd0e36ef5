#!/usr/bin/env bash
# Sets up and starts the licence service stand-in (stubs/LicenseService) on 127.0.0.1:443, or stops it.
# A line in /etc/hosts points both host names the helper asks at this machine, and a CA made for the
# run is trusted (Mono takes it over through ca-certificates-mono). Needs root.
# Usage: stubs/license-service.sh start|stop      Log: /tmp/LicenseService.log
set -e
cd "$(dirname "$0")/.."
state=/tmp/license-service
names="cs.license-service.example cst.license-service.example"
case "${1:-}" in
start)
  "$0" stop
  grep -q "cs.license-service.example" /etc/hosts || echo "127.0.0.1 $names" >> /etc/hosts
  mkdir -p "$state" && cd "$state"
  if [ ! -f server.pfx ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj "/CN=License service stand-in CA" -keyout ca.key -out ca.crt 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=cs.license-service.example" -keyout server.key -out server.csr 2>/dev/null
    printf 'subjectAltName=DNS:cs.license-service.example,DNS:cst.license-service.example\nextendedKeyUsage=serverAuth\n' > server.ext
    openssl x509 -req -in server.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 30 -extfile server.ext -out server.crt 2>/dev/null
    openssl pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout pass: -inkey server.key -in server.crt -out server.pfx
    cp ca.crt /usr/local/share/ca-certificates/license-service-stand-in.crt
    update-ca-certificates >/dev/null 2>&1
    cert-sync /etc/ssl/certs/ca-certificates.crt >/dev/null 2>&1
  fi
  cd - >/dev/null
  dotnet build stubs/LicenseService/LicenseService.csproj -nologo -v q >/dev/null
  nohup mono stubs/LicenseService/bin/Debug/net48/LicenseService.exe "$state/server.pfx" >"$state/out.log" 2>&1 &
  echo $! > "$state/pid"
  for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/443) 2>/dev/null && exit 0; sleep 0.2; done
  echo "licence service stand-in did not start:" >&2; cat "$state/out.log" >&2; exit 1
  ;;
stop)
  [ -f "$state/pid" ] && kill "$(cat "$state/pid")" 2>/dev/null || true
  rm -f "$state/pid"
  ;;
*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
