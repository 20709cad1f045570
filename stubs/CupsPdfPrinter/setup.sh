#!/bin/bash
# Stand-in for a label printer (009's and 004's label sheets print through WinForms/System.Drawing.Printing, which Mono sends
# to CUPS): a CUPS-PDF virtual printer named PDF, made the default, so a printed sheet lands as a PDF in
# $HOME/PDF/ of the printing user. Its PPD keeps resolutions up to 300 dpi: the code picks the highest one,
# and Mono's PostScript output rasterises transparent images at that resolution (2400 dpi needs gigabytes).
set -e
if ! command -v cupsd >/dev/null || [ ! -x /usr/lib/cups/backend/cups-pdf ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq cups printer-driver-cups-pdf >/dev/null
fi
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
  cupsd
  for i in $(seq 1 20); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done
fi
ppd=$(mktemp --suffix=.ppd)
grep -vE '^\*Resolution (600|1200|2400)dpi' /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd > "$ppd"
lpadmin -p PDF -v cups-pdf:/ -E -P "$ppd" 2>/dev/null
lpadmin -d PDF
rm -f "$ppd"
lpstat -p PDF
