#!/bin/sh
# Stand-in for the printer: starts cupsd (Debian's cups) if it is not running and makes a cups-pdf
# queue named PDF (Debian's printer-driver-cups-pdf) the default printer. Printed pages land as
# PDF files in the folder that /etc/cups/cups-pdf.conf names (Out, ~/PDF of the printing user).
set -e
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r >/dev/null 2>&1 && break; sleep 0.5; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
lpstat -d
