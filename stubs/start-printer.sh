#!/usr/bin/env bash
# Stand-in for the printer (a device): Debian's CUPS with a CUPS-PDF queue named PDF as the
# default printer. Printed sheets land as a PDF in ~/PDF. Needs the packages cups and
# printer-driver-cups-pdf; run as root. Safe to run again: it reuses a running cupsd.
set -eu
ppd=$(find /usr/share/ppd -name 'CUPS-PDF_opt.ppd' | head -n 1)
[ -n "$ppd" ] || { echo "start-printer: CUPS-PDF_opt.ppd not found (install printer-driver-cups-pdf)" >&2; exit 1; }
# Ghostscript would turn pages by their text (the Eval stamp runs diagonally): keep the sheets as printed.
conf=/etc/cups/cups-pdf.conf
grep -q '^GSCall' "$conf" || echo 'GSCall %s -q -dCompatibilityLevel=%s -dNOPAUSE -dBATCH -dSAFER -sDEVICE=pdfwrite -sOutputFile="%s" -dAutoRotatePages=/None -c -f %s' >> "$conf"
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
  mkdir -p /run/cups
  cupsd
  for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
fi
lpadmin -p PDF -E -v cups-pdf:/ -P "$ppd"
lpadmin -d PDF
cupsenable PDF
cupsaccept PDF
lpstat -d
