#!/usr/bin/env bash
# Builds the screen into web/bin, makes the SQLite database from web/schema.sql when it is missing,
# and serves web/ with fastcgi-mono-server4 behind nginx on 127.0.0.1:$PORT (8080 unless PORT says
# otherwise; FCGI_PORT, 9000 unless set, between the two). Ctrl-C stops both servers.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9000}"
WEB="$PWD/web"
RUN="$PWD/.run"
dotnet build src/UID02121A.csproj -c Release -o "$WEB/bin" -nologo -v q
mkdir -p "$WEB/App_Data" "$RUN"
[ -f "$WEB/App_Data/buyer.db" ] || sqlite3 "$WEB/App_Data/buyer.db" < "$WEB/schema.sql"
cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  server {
    listen 127.0.0.1:$PORT;
    root $WEB;
    location / {
      return 404;
    }
    location ~ \.ashx$ {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:"$WEB"/ /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
FCGI=$!
nginx -e "$RUN/nginx.log" -c "$RUN/nginx.conf" &
NGINX=$!
trap 'kill $FCGI $NGINX 2>/dev/null; wait' EXIT INT TERM
echo "Serving http://127.0.0.1:$PORT/UID02121A.ashx?ZZLiveBlock=DEMO (Ctrl-C stops)"
wait
