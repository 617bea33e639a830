#!/usr/bin/env bash
# Serves a site root on 127.0.0.1: fastcgi-mono-server4 runs the application, nginx stands in front.
# Usage: ./serve.sh [site-root] [port]    (defaults: src 8080)
set -e
root=$(cd "${1:-src}" && pwd)
port=${2:-8080}
fcgi=$((port + 1))
while (echo > /dev/tcp/127.0.0.1/$fcgi) 2>/dev/null; do fcgi=$((fcgi + 1)); done
tmp=$(mktemp -d)
chmod 755 "$tmp"
cat > "$tmp/nginx.conf" <<CONF
daemon off;
pid $tmp/nginx.pid;
error_log $tmp/error.log;
events {}
http {
	access_log off;
	client_body_temp_path $tmp/body;
	fastcgi_temp_path $tmp/fastcgi;
	server {
		listen 127.0.0.1:$port;
		root $root;
		location = / {
			rewrite ^ /Default.aspx last;
		}
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_pass 127.0.0.1:$fcgi;
		}
	}
}
CONF
trap 'kill $pids 2>/dev/null; wait; rm -rf "$tmp"' EXIT
trap 'exit 0' INT TERM
export MONO_IOMAP=all
fastcgi-mono-server4 --applications=/:"$root" --socket=tcp:127.0.0.1:$fcgi &
pids=$!
nginx -c "$tmp/nginx.conf" -e "$tmp/error.log" &
pids="$pids $!"
echo "Serving $root at http://127.0.0.1:$port/"
wait
