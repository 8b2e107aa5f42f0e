#!/usr/bin/env bash
# Stand-in for the PMR box, a device that does not exist here: links two pseudo terminals with
# socat, starts the program (after dotnet build src) with ptyioctl.so preloaded, and sends each line
# typed on its input to the program as the box would. In the window the COM port is /tmp/ttyPMR.
# End the input (Ctrl+D) to end the box; the script then waits for the program to end.
set -e
here=$(cd "$(dirname "$0")" && pwd)
work=$(mktemp -d)
gcc -shared -fPIC -o "$work/ptyioctl.so" "$here/ptyioctl.c" -ldl
socat pty,raw,echo=0,link="$work/box" pty,raw,echo=0,link=/tmp/ttyPMR &
box=$!
while [ ! -e "$work/box" ] || [ ! -e /tmp/ttyPMR ]; do sleep 0.1; done
LD_PRELOAD="$work/ptyioctl.so" mono "$here/../../src/bin/Debug/net48/PMRBoxAdapter.exe" "$@" &
program=$!
cat > "$work/box"
kill $box
wait $program
rm -rf "$work"
