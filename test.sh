#!/usr/bin/env bash
# Runs the tests under Xvfb with openbox, against a fresh copy of the stand-in directory (stubs/ad).
set -e
cd "$(dirname "$0")"
need=""
for p in mono-complete xvfb openbox slapd ldap-utils; do dpkg -s $p >/dev/null 2>&1 || need="$need $p"; done
if [ -n "$need" ]; then apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $need; fi
stubs/ad/start
MONO_IOMAP=all xvfb-run -a sh -c 'openbox & dotnet test tests/GALHider.Tests; status=$?; kill $!; exit $status'
