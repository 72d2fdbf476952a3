#!/usr/bin/env bash
# Starts one program under Mono with the stand-ins that it needs (see README.md):
#   bash stubs/start.sh flash            FlashUpdate, the simulated instrument and the update server
#   bash stubs/start.sh part [FILE]      板厚检测分析软件, the simulated instrument, the update server
#                                        and the printer; FILE (.sptd) is opened as a double-click would
# The stand-ins stop when the program closes. Without DISPLAY the window opens on Xvfb (xvfb-run).
set -e
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a -s "-screen 0 1280x1024x24" bash "$0" "$@"
fi
cd "$(dirname "$0")/.."
dotnet build Programs.sln -v q -nologo >/dev/null
work=$(mktemp -d)
export PNP_DEVICES="$work/devices" MONO_IOMAP=all
pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
case "$1" in
flash)
  python3 stubs/instrument.py --model 0x60 --version 1.2.3 --update-dir "$work/received" & pids+=($!)
  python3 stubs/update_server.py "$work/server" --port 8765 --firmware calrenor-lb.bin=1.2.4 2>/dev/null & pids+=($!)
  echo "URL → http://127.0.0.1:8765 for 检查更新; the instrument stores what it receives in $work/received"
  mono FlashUpdate/bin/Debug/net48/FlashUpdate.exe
  ;;
part)
  exe="$PWD/楼板数据处理软件/bin/Debug/net48/板厚检测分析软件.exe"
  printf '%s\n' "HD000001 板 120 118 121 119 125 114" "HD000002 梁 150 149 152 151" "HD000003 柱 200 $(seq -s ' ' 190 2 230)" > "$work/data.txt"
  python3 stubs/instrument.py --data "$work/data.txt" & pids+=($!)
  python3 stubs/update_server.py "$work/server" --port 8766 --software "$exe" 2>/dev/null & pids+=($!)
  sh stubs/printer.sh >/dev/null 2>&1 || echo "no printer: install cups and printer-driver-cups-pdf"
  # the user setting updateUrl, where Mono keeps this exe's user.config, points at the update server
  config=$(python3 -c 'import hashlib,os,sys,urllib.parse as u; print(os.path.expanduser("~/.local/share/板厚检测分析软件/板厚检测分析软件.exe_Url_" + hashlib.sha1(("file://" + u.quote(sys.argv[1])).encode()).hexdigest()))' "$exe")
  mkdir -p "$config"
  cat > "$config/user.config" <<EOF
<?xml version="1.0" encoding="utf-8"?>
<configuration>
  <configSections>
    <sectionGroup name="userSettings" type="System.Configuration.UserSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089">
      <section name="楼板数据处理软件.Properties.Settings" type="System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" requirePermission="false" />
    </sectionGroup>
  </configSections>
  <userSettings><楼板数据处理软件.Properties.Settings>
  <setting name="updateUrl" serializeAs="String">
    <value>http://127.0.0.1:8766/板厚检测分析软件.exe</value>
  </setting>
</楼板数据处理软件.Properties.Settings></userSettings>
</configuration>
EOF
  echo "printed reports land in ~/PDF; the update server offers $exe"
  shift
  mono "$exe" "$@"
  ;;
*)
  echo "usage: bash stubs/start.sh flash|part [FILE]" >&2
  exit 2
  ;;
esac
