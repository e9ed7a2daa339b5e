#!/usr/bin/env bash
# Sets up the stand-ins for the launcher's servers on this machine (as root): installs what is missing,
# points updates.example and files.example at 127.0.0.1, creates the install folder, builds the
# FreshScan.exe stand-in into a copy of stubs/updates served by HTTP on port 80 (/srv/updates.example),
# and serves /srv/files.example by FTP on port 21.
set -e
cd "$(dirname "$0")"
packages="mono-runtime mono-devel libmono-system-windows-forms4.0-cil xvfb xauth python3-pyftpdlib"
dpkg -s $packages >/dev/null 2>&1 || { apt-get update && apt-get install -y --no-install-recommends $packages; }
grep -q updates.example /etc/hosts || echo "127.0.0.1 updates.example files.example" >> /etc/hosts
mkdir -p "/FensaRen Digital/HomePad" /srv/files.example
rm -rf /srv/updates.example && cp -r updates /srv/updates.example
mcs -out:/srv/updates.example/FreshScan.exe FreshScan.cs
pkill -f "http.server 80|ftp_server.py" || true
nohup /usr/bin/python3 -m http.server 80 --bind 127.0.0.1 --directory /srv/updates.example >/dev/null 2>&1 &
nohup /usr/bin/python3 ftp_server.py /srv/files.example >/dev/null 2>&1 &
sleep 1
