#!/usr/bin/env bash
# Starts Automation.exe under Mono with its stand-ins, all on 127.0.0.1: the MQTT broker (mosquitto), the
# platform/consumption/update services, the machine controller and the label printer (stubs/StandIns), the USB
# printer library (stubs/hprtio). The program runs from a copy of its build whose settings point at them.
#   ./run.sh                  on $DISPLAY if set, else in Xvfb on a free display, printed at start
#                             (DISPLAY=:N import -window root shot.png takes a screenshot)
# While it runs, in $RUN (printed at start):
#   echo "fault 3 2" > $RUN/controller.in     raise a controller fault (also: warn 1, clear, key off|on, status)
#   cat $RUN/*.log                            what the stand-ins saw
set -euo pipefail
cd "$(dirname "$0")"
dotnet build -nologo -v q
HTTP_PORT=${HTTP_PORT:-18080} CONTROLLER_PORT=${CONTROLLER_PORT:-19100} PRINTER_PORT=${PRINTER_PORT:-19101} MQTT_PORT=${MQTT_PORT:-18830}
RUN=$(mktemp -d /tmp/automation-run.XXXX); chmod 755 "$RUN"
echo "stand-ins' files: $RUN"
STANDINS=$PWD/stubs/StandIns/bin/Debug/net48/StandIns.exe
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT

# MQTT broker with the login the platform stand-in hands out.
mosquitto_passwd -b -c "$RUN/passwd" automation automation-pass
printf 'listener %s 127.0.0.1\nallow_anonymous false\npassword_file %s/passwd\n' "$MQTT_PORT" "$RUN" > "$RUN/mosquitto.conf"
mosquitto -c "$RUN/mosquitto.conf" -v > "$RUN/mosquitto.log" 2>&1 & pids+=($!)

# Services; the update service offers a newer version (UPDATE_VERSION) with a small file, forced if UPDATE_FORCED is set.
echo "update package" > "$RUN/Automation-update.zip"
mono "$STANDINS" http "$HTTP_PORT" --version "${UPDATE_VERSION:-2.0.0.0}" --file "$RUN/Automation-update.zip" ${UPDATE_FORCED:+--forced} \
    --mqtt "127.0.0.1:$MQTT_PORT:automation:automation-pass" > "$RUN/http.log" 2>&1 & pids+=($!)
# Its console is a FIFO that this script holds open (read-write, so no open blocks and no echo ends its input).
mkfifo "$RUN/controller.in"; exec 3<> "$RUN/controller.in"
mono "$STANDINS" controller "$CONTROLLER_PORT" <&3 > "$RUN/controller.log" 2>&1 & pids+=($!)
mono "$STANDINS" printer "$PRINTER_PORT" > "$RUN/printer.log" 2>&1 & pids+=($!)
sleep 2

# The program's copy, its settings pointed at the stand-ins.
cp -r Automation/bin/Debug/net48 "$RUN/app"
setting() { sed -i "s|<add key=\"$1\" value=\"[^\"]*\"|<add key=\"$1\" value=\"$2\"|" "$RUN/app/Automation.exe.config"; }
setting BalerPort "TCP,127.0.0.1,$CONTROLLER_PORT"
setting DeviceId "${DEVICE_ID:-DEMO-0001}"
setting PlatformUrl "http://127.0.0.1:$HTTP_PORT"
setting RegisterUrl "http://127.0.0.1:$HTTP_PORT/api/apiservice/apiroute"
setting UpdateUrl "http://127.0.0.1:$HTTP_PORT"
export HPRTIO_ADDR=127.0.0.1:$PRINTER_PORT MONO_IOMAP=all
cd "$RUN/app"
if [ -z "${DISPLAY:-}" ]; then
    n=99; while [ -e "/tmp/.X$n-lock" ]; do n=$((n + 1)); done
    Xvfb ":$n" -screen 0 1280x800x24 -nolisten tcp > "$RUN/xvfb.log" 2>&1 & pids+=($!)
    export DISPLAY=:$n; sleep 1
    echo "display: $DISPLAY"
fi
mono Automation.exe
# A language change restarts the program as a new process: the stand-ins stay while it runs.
while pgrep -f "$RUN/app/Automation.exe" > /dev/null; do sleep 1; done
