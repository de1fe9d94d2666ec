#!/usr/bin/env bash
# Starts, on 127.0.0.1 only: MariaDB (data under .run/, created and loaded from db/*.sql on first
# start), the authority stand-in (stubs/Authority) and the site (web/), both under
# fastcgi-mono-server4 behind nginx. Builds first if the site's dll is missing.
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$(pwd)
RUN=$ROOT/.run
DB_PORT=13306 SITE_PORT=8080 AUTH_PORT=8081 SITE_FCGI=9000 AUTH_FCGI=9001
mkdir -p "$RUN/logs" "$RUN/ngtmp"
# folders the site writes into without making them (course files, the server-file browser, zip downloads)
mkdir -p web/Upload/CourseAdjunct web/Upload/KnowledgeAdjunct web/Exam/ImageAnswer web/serverfiles/course web/reportmodel/tempzipfolder web/reportmodel/tempdownfile
export MONO_IOMAP=all
# Mono re-reads web.config per path once its cache of 100 paths is full; keep them all.
export MONO_ASPNET_WEBCONFIG_CACHESIZE=100000

[ -f web/bin/LMS.Web.dll ] || dotnet build web/LMS.Web.csproj -nologo -v q
[ -f stubs/Authority/bin/Authority.dll ] || dotnet build stubs/Authority/Authority.csproj -nologo -v q

wait_port() { for _ in $(seq 1 120); do (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 did not open" >&2; return 1; }

# MariaDB
SQL="mariadb --socket=$RUN/mysql.sock -uroot"
if [ ! -d "$RUN/mysql" ]; then
  mariadb-install-db --datadir="$RUN/mysql" --auth-root-authentication-method=normal --user="$(id -un)" > "$RUN/logs/mariadb-install.log" 2>&1
  FRESH=1
fi
mariadbd --no-defaults --datadir="$RUN/mysql" --socket="$RUN/mysql.sock" --pid-file="$RUN/mariadb.pid" \
  --port=$DB_PORT --bind-address=127.0.0.1 --lower-case-table-names=1 --user="$(id -un)" \
  --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
  --log-error="$RUN/logs/mariadb.log" > /dev/null 2>&1 &
wait_port $DB_PORT
if [ "${FRESH:-0}" = 1 ]; then
  $SQL <<'SQLEOF'
CREATE DATABASE lms CHARACTER SET utf8mb4;
CREATE DATABASE authority CHARACTER SET utf8mb4;
CREATE USER 'lms'@'localhost' IDENTIFIED BY 'lms';
GRANT ALL ON lms.* TO 'lms'@'localhost';
GRANT ALL ON authority.* TO 'lms'@'localhost';
SQLEOF
  $SQL --default-character-set=utf8mb4 lms < db/schema.sql
  $SQL --default-character-set=utf8mb4 authority < db/authority.sql
  $SQL --default-character-set=utf8mb4 lms < db/seed.sql
fi

# the two web applications
fastcgi-mono-server4 /applications=/:"$ROOT/stubs/Authority/" /socket=tcp:127.0.0.1:$AUTH_FCGI \
  > "$RUN/logs/authority.log" 2>&1 &
echo $! > "$RUN/authority.pid"
fastcgi-mono-server4 /applications=/:"$ROOT/web/" /socket=tcp:127.0.0.1:$SITE_FCGI \
  > "$RUN/logs/site.log" 2>&1 &
echo $! > "$RUN/site.pid"

server_block() { cat <<NGEOF
  server {
    listen 127.0.0.1:$1;
    root $2;
    client_max_body_size 200m;
    location / {
      index index.aspx;
      fastcgi_pass 127.0.0.1:$3;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
NGEOF
}
cat > "$RUN/nginx.conf" <<NGEOF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/logs/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $RUN/logs/nginx-access.log;
  client_body_temp_path $RUN/ngtmp/body; fastcgi_temp_path $RUN/ngtmp/fcgi;
  proxy_temp_path $RUN/ngtmp/proxy; uwsgi_temp_path $RUN/ngtmp/uwsgi; scgi_temp_path $RUN/ngtmp/scgi;
  fastcgi_read_timeout 300;
$(server_block $SITE_PORT "$ROOT/web" $SITE_FCGI)
$(server_block $AUTH_PORT "$ROOT/stubs/Authority" $AUTH_FCGI)
}
NGEOF
nginx -c "$RUN/nginx.conf"
wait_port $SITE_FCGI; wait_port $AUTH_FCGI; wait_port $SITE_PORT
echo "The site: http://127.0.0.1:$SITE_PORT/elogin.aspx"
