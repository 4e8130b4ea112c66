#!/usr/bin/env bash
cd "$(dirname "$0")"
DB="${HDGAME_DB:-Server=127.0.0.1;User ID=hd;Password=hd};Database=hdgame"
service mariadb start > /dev/null
mysql -e "create database if not exists hdgame; create user if not exists hd identified by 'hd'; grant all on *.* to hd;"
mysql hdgame < src/schema.sql
dotnet build HDGame.slnx -v q -nologo || exit 1
dotnet stubs/Hosts/bin/Debug/net10.0/Hosts.dll &
hosts=$!
until (exec 3<> /dev/tcp/127.0.0.1/9000) 2> /dev/null; do sleep 0.2; done
exec 3<&0
console=$(mktemp -u) && mkfifo "$console"
(printf 'SetConnectionString "%s"\nLoadTable src/tables\nConnectServiceManager 127.0.0.1 9000 s1\nLaunch agent\n' "$DB"; exec cat <&3) > "$console" &
dotnet src/bin/Debug/net10.0/HDGame.dll < "$console"
kill $! $hosts
rm "$console"
