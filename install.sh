#!/usr/bin/env bash
# Installs and starts what this machine needs (run as root; safe to run again).
set -e
pakets="mono-complete xvfb xdg-utils firebird3.0-server python3-pyftpdlib"
if ! dpkg -s $pakets >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $pakets >/dev/null
fi

# Firebird runs as root here, so it can write databases into any folder (the build outputs too).
if ! (echo > /dev/tcp/127.0.0.1/3050) 2>/dev/null; then
    mkdir -p /run/firebird3.0
    /usr/sbin/fbguard -daemon -forever
    for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/3050) 2>/dev/null && break; sleep 0.2; done
fi

# The backup service connects as SYSDBA/masterkey.
deneme=$(mktemp -u /tmp/fbdeneme.XXXXXX).fdb
if ! echo "CREATE DATABASE 'localhost:$deneme' USER 'SYSDBA' PASSWORD 'masterkey'; DROP DATABASE;" \
        | isql-fb -q 2>/dev/null; then
    . /etc/firebird/3.0/SYSDBA.password
    echo "CREATE DATABASE 'localhost:$deneme' USER 'SYSDBA' PASSWORD '$ISC_PASSWORD';
          ALTER USER SYSDBA PASSWORD 'masterkey'; COMMIT; DROP DATABASE;" | isql-fb -q
fi
rm -f "$deneme"
