#!/bin/sh
# Stand-in for the two Newtec modulators, which are devices and are not rebuilt: two instances of
# Debian's snmpd, modulator 1 on 127.0.0.1 and modulator 2 on 127.0.0.2, UDP port 161, with the
# communities public (read) and private (write). Each hands every OID under .1.3.6.1.4.1.5835 to
# the pass handler below, which keeps each OID's type and value as it was set, one file per OID in
# that instance's own state folder; an OID never set answers noSuchInstance.
# Usage: modulators.sh        starts both with empty state, stopping earlier ones first
#        modulators.sh stop   stops both
#        modulators.sh pass STATE -g|-n|-s OID [TYPE VALUE]   (called by snmpd)
run=/tmp/rensarel-modulators
if [ "$1" = pass ]; then
  state=$2 op=$3 oid=$4
  case $op in
    -g) [ -f "$state/$oid" ] && echo "$oid" && cat "$state/$oid" ;;
    -s) type=$5; shift 5; printf '%s\n%s\n' "$type" "$*" > "$state/$oid" ;;
  esac
  exit 0
fi
for pidfile in "$run"/*.pid; do
  [ -f "$pidfile" ] || continue
  pid=$(cat "$pidfile")
  kill "$pid" 2>/dev/null
  while kill -0 "$pid" 2>/dev/null; do sleep 0.1; done
  rm -f "$pidfile"
done
[ "$1" = stop ] && exit 0
self=$(cd "$(dirname "$0")" && pwd)/$(basename "$0")
for n in 1 2; do
  rm -rf "$run/$n" && mkdir -p "$run/$n" || exit 1
  MIBS= snmpd -Lf /dev/null -C --rocommunity=public --rwcommunity=private \
    "--pass=.1.3.6.1.4.1.5835 /bin/sh $self pass $run/$n" -p "$run/$n.pid" "udp:127.0.0.$n:161" ||
    { echo "modulators.sh: snmpd could not start on udp:127.0.0.$n:161" >&2; exit 1; }
done
