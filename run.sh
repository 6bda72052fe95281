#!/usr/bin/env bash
# Starts the app on the Android stand-in with the stand-in web service: ./run.sh native|previewer|draftsync
# The mode comes from the config.json the app reads, as in the app: native when it has "nativeconfig".
# Then type one command a line (see examples/DroidHost/Program.cs); the screen is printed after each.
set -euo pipefail
cd "$(dirname "$0")"
mode=${1:-}
case "$mode" in native|previewer|draftsync) ;; *) echo "usage: $0 native|previewer|draftsync" >&2; exit 2 ;; esac
dotnet build MelnoVia.sln -nologo -v q -clp:ErrorsOnly >&2
dotnet stubs/WebService/bin/Debug/net10.0/WebService.dll --urls http://127.0.0.1:5087 </dev/null >&2 &
service=$!
tmp=$(mktemp -d)
trap 'kill $service 2>/dev/null; rm -rf "$tmp"' EXIT
assets=MelnoVia.Droid/src/CalriRa/Droid/Assets
if [ "$mode" != native ]; then
  cp -r "$assets/." "$tmp"
  python3 -c 'import json, sys; c = json.load(open(sys.argv[1])); c.pop("nativeconfig", None); json.dump(c, open(sys.argv[1], "w"), indent="\t")' "$tmp/config.json"
  assets=$tmp
fi
head=()
[ "$mode" = draftsync ] && head=(--head MelnoVia.Droid/DraftSync/bin/Debug/net10.0/DraftSync.dll)
for _ in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/5087) 2>/dev/null && break; sleep 0.1; done
dotnet examples/DroidHost/bin/Debug/net10.0/DroidHost.dll --assets "$assets" "${head[@]}"
