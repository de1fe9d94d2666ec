#!/usr/bin/env bash
# Stops what scripts/start.sh started, by the process ids it recorded under .run/.
cd "$(dirname "$0")/.."
RUN=$(pwd)/.run
[ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null
for p in site authority mariadb; do
  if [ -f "$RUN/$p.pid" ]; then
    pid=$(cat "$RUN/$p.pid")
    kill "$pid" 2>/dev/null
    for _ in $(seq 1 60); do kill -0 "$pid" 2>/dev/null || break; sleep 0.5; done
    rm -f "$RUN/$p.pid"
  fi
done
exit 0
