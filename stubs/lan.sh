#!/bin/bash
# Stand-in for the local network: an isolated network namespace, so that the multicast and
# broadcast the scanner sends never leave this machine. Creates once (skipping what exists) the
# namespace hiplan with loopback up and lan0 (10.77.0.1/24, default route through it), whose veth
# peer lan1 is up in the namespace hiplan-peer, then runs COMMAND... inside hiplan with HIPLAN=1.
# Usage: stubs/lan.sh COMMAND...   (needs root and iproute2)
set -e
for ns in hiplan hiplan-peer; do
    [ -e "/var/run/netns/$ns" ] || ip netns add "$ns"
done
ip -n hiplan link set lo up
ip -n hiplan link show lan0 >/dev/null 2>&1 ||
    ip -n hiplan link add lan0 type veth peer name lan1 netns hiplan-peer
ip -n hiplan addr show dev lan0 | grep -q '10\.77\.0\.1/24' ||
    ip -n hiplan addr add 10.77.0.1/24 dev lan0
ip -n hiplan link set lan0 up
ip -n hiplan-peer link set lan1 up
ip -n hiplan route replace default dev lan0
exec ip netns exec hiplan env HIPLAN=1 "$@"
