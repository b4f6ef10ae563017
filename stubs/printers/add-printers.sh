#!/usr/bin/env bash
# Adds the CUPS test queues: Office_Laser (the default) and Front_Desk, both with the three-tray PPD
# beside this script, printing to /dev/null. Needs cupsd running and FileDevice Yes.
set -e
here=$(cd "$(dirname "$0")" && pwd)
for name in Office_Laser Front_Desk; do
    lpadmin -p "$name" -E -v file:///dev/null -P "$here/three-trays.ppd"
done
lpadmin -d Office_Laser
