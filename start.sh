#!/usr/bin/env bash
# Builds the navigator and serves src/ through mono-fastcgi-server4 behind nginx on 127.0.0.1:${PORT:-8080},
# mono listening on 127.0.0.1:${FASTCGI_PORT:-9000}.
set -e
cd "$(dirname "$0")"
PACKAGES="mono-devel libmono-system-web4.0-cil libmono-sqlite4.0-cil mono-fastcgi-server4 nginx-light sqlite3"
dpkg -s $PACKAGES >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES; }
dotnet build src
RUN=/tmp/mobinavigator
mkdir -p $RUN
sed -e "s|@PORT@|${PORT:-8080}|" -e "s|@ROOT@|$PWD/src|" -e "s|@RUN@|$RUN|" -e "s|@FASTCGI_PORT@|${FASTCGI_PORT:-9000}|" nginx.conf > $RUN/nginx.conf
nginx -c $RUN/nginx.conf
trap 'nginx -c $RUN/nginx.conf -s stop' EXIT
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:$PWD/src/ /socket=tcp:127.0.0.1:${FASTCGI_PORT:-9000}
