#!/usr/bin/env bash
# Starts the Grade Master site: installs what it needs from Debian, starts MariaDB on a fresh
# database loaded from db/, builds the site into bin/, and serves it with fastcgi-mono-server4
# behind nginx on http://127.0.0.1:8080/. The servers keep running; their ids are in $RUN_DIR/*.pid.
set -euo pipefail
SITE=$(cd "$(dirname "$0")" && pwd)
RUN_DIR=${RUN_DIR:-/tmp/grademaster}

for cmd in fastcgi-mono-server4 mariadbd nginx mcs; do command -v $cmd >/dev/null || missing=1; done
if [ -n "${missing:-}" ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete mono-fastcgi-server4 nginx-light mariadb-server
fi

for pid in "$RUN_DIR"/*.pid; do [ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null || true; done
sleep 1
rm -rf "$RUN_DIR" && mkdir -p "$RUN_DIR"

mariadb-install-db --datadir="$RUN_DIR/mysql" --user=root --auth-root-authentication-method=socket >"$RUN_DIR/mariadb-install.log" 2>&1
setsid mariadbd --datadir="$RUN_DIR/mysql" --socket="$RUN_DIR/mysqld.sock" --pid-file="$RUN_DIR/mariadbd.pid" \
    --bind-address=127.0.0.1 --port=3306 --user=root >"$RUN_DIR/mariadbd.log" 2>&1 &
for i in $(seq 60); do [ -S "$RUN_DIR/mysqld.sock" ] && break; sleep 0.5; done
mariadb --socket="$RUN_DIR/mysqld.sock" -uroot <<SQL
CREATE DATABASE gradeMaster;
CREATE USER 'grademaster'@'127.0.0.1' IDENTIFIED BY 'grademaster';
GRANT ALL ON gradeMaster.* TO 'grademaster'@'127.0.0.1';
SQL
cat "$SITE/db/schema.sql" "$SITE/db/data.sql" | mariadb --socket="$RUN_DIR/mysqld.sock" -uroot gradeMaster

dotnet build "$SITE/GradeMaster.csproj" -nologo -v quiet >"$RUN_DIR/build.log" || { cat "$RUN_DIR/build.log"; exit 1; }

setsid fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:9000 >"$RUN_DIR/fastcgi.log" 2>&1 &
echo $! >"$RUN_DIR/fastcgi.pid"
cat >"$RUN_DIR/nginx.conf" <<CONF
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN_DIR;
    fastcgi_temp_path $RUN_DIR;
    server {
        listen 127.0.0.1:8080;
        root $SITE;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -c "$RUN_DIR/nginx.conf"
for i in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/frmLogin.aspx && break; sleep 1; done
echo "Grade Master: sign in at http://127.0.0.1:8080/frmLogin.aspx"
