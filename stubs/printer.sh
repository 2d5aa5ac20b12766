#!/bin/bash
# Printer stand-in from Debian's packages (cups + printer-driver-cups-pdf), since
# there is no printer here: sets up a CUPS printer "PDF" that writes each printed
# document as a PDF file into a folder, and makes it the default printer.
# Installs nothing (.ci/run installs the packages). Safe to run more than once.
#
# Usage: stubs/printer.sh [output-folder]    (default /tmp/cups-pdf)
set -euo pipefail

out="${1:-/tmp/cups-pdf}"
mkdir -p "$out"
chmod 1777 "$out"

# Where cups-pdf writes its PDFs.
conf=/etc/cups/cups-pdf.conf
if grep -qE '^[#[:space:]]*Out[[:space:]]' "$conf"; then
    sed -i -E "s|^[#[:space:]]*Out[[:space:]].*|Out $out|" "$conf"
else
    echo "Out $out" >> "$conf"
fi

# Start the CUPS daemon (no systemd here) unless it is running.
if ! lpstat -r 2>/dev/null | grep -q 'is running'; then
    nohup /usr/sbin/cupsd -f >/dev/null 2>&1 &
fi
for _ in $(seq 1 50); do
    if lpstat -r 2>/dev/null | grep -q 'is running'; then
        break
    fi
    sleep 0.2
done
lpstat -r | grep -q 'is running' || { echo "printer.sh: cupsd did not start" >&2; exit 1; }

# The printer and the default destination.
lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
echo "printer.sh: printer PDF ready, output in $out"
