#!/usr/bin/env bash
# Builds GALHider, starts the stand-in directory (stubs/ad) and starts the wizard under Mono.
# Where DISPLAY is unset, it runs on an Xvfb display of its own with openbox.
set -e
cd "$(dirname "$0")"
need=""
for p in mono-complete xvfb openbox slapd ldap-utils; do dpkg -s $p >/dev/null 2>&1 || need="$need $p"; done
if [ -n "$need" ]; then apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $need; fi
dotnet build src/GALHider.csproj
stubs/ad/start
mkdir -p "$HOME/Desktop"
if [ -z "$DISPLAY" ]; then
    export DISPLAY=:${RUN_DISPLAY:-77}
    Xvfb $DISPLAY -screen 0 1024x768x24 &
    sleep 1
    openbox &
    trap 'kill $(jobs -p) 2>/dev/null' EXIT
fi
MONO_IOMAP=all mono src/bin/Debug/net48/GALHider.exe
