#!/usr/bin/env python3
"""Stand-in for the instrument (a device this machine lacks): a simulator on a pseudo-terminal.

It links the terminal as "USB-SERIAL CH340" in the folder that PNP_DEVICES names (the device list
that the stand-in ManagementObjectSearcher reads) and answers the programs as the instrument does:
  time + 4 bytes + CRLF   accepted, no reply
  ver                     model code, major, minor, patch, then the .bin name if one is given
                          (with --split N in two parts: N bytes, the rest 50 ms later)
  data                    the members of the data file, in frames 55 AA 01 / 55 AA 02
  update                  receives a YMODEM upload with lrzsz's rb into --update-dir
                          (without --update-dir it never answers, like a dead bootloader)
Data file: one member a line, "name type design readings...", type 梁, 板 or 柱; # starts a comment.
"""
import argparse
import atexit
import os
import pty
import select
import signal
import struct
import subprocess
import sys
import time
import tty

TYPES = {"梁": 0, "板": 1, "柱": 2}


def load_members(path):
    members = []
    with open(path, encoding="utf-8") as f:
        for line in f:
            fields = line.split("#")[0].split()
            if fields:
                members.append((fields[0], TYPES[fields[1]], int(fields[2]), [int(v) for v in fields[3:]]))
    return members


def frame(kind, payload):
    return bytes([0x55, 0xAA, kind, len(payload)]) + payload + bytes([sum(payload) % 256])


def encode(members):
    """The reply to data: a header frame (total length, member count), then data frames of up to 50 bytes."""
    records = b""
    for index, (name, kind, design, readings) in enumerate(members):
        records += struct.pack("<hh", len(readings), index) + name.encode("utf-8")[:8].ljust(8, b"\0")
        records += bytes([kind, 0]) + struct.pack("<hH", design, sum(readings) % 65536)
        records += struct.pack("<%dh" % len(readings), *readings)
    reply = frame(1, struct.pack("<ii", len(records), len(members)))
    for start in range(0, len(records), 50):
        reply += frame(2, records[start:start + 50])
    return reply


def receive(master, folder):
    """YMODEM upload into folder by lrzsz's rb, relayed through pipes so rb leaves the terminal's mode alone."""
    os.makedirs(folder, exist_ok=True)
    time.sleep(1)  # the instrument restarts into its loader; rb's first 'C' follows a second later
    rb = subprocess.Popen(["rb", "-b", "-y"], stdin=subprocess.PIPE, stdout=subprocess.PIPE,
                          stderr=subprocess.DEVNULL, cwd=folder)
    output = rb.stdout.fileno()
    while True:
        ready = select.select([master, output], [], [], 0.1)[0]
        if master in ready and rb.poll() is None:
            rb.stdin.write(os.read(master, 4096))
            rb.stdin.flush()
        if output in ready:
            data = os.read(output, 4096)
            if not data:
                break
            os.write(master, data)
    rb.wait()


def main():
    parser = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    parser.add_argument("--devices", default=os.environ.get("PNP_DEVICES", "/dev/serial/by-id"))
    parser.add_argument("--model", type=lambda s: int(s, 0), default=0x60, help="model code, e.g. 0x60")
    parser.add_argument("--version", default="1.0.0", help="firmware version X.Y.Z")
    parser.add_argument("--bin", default="", help=".bin name sent after the version bytes")
    parser.add_argument("--split", type=int, default=0, help="send the reply to ver in two parts, N bytes first")
    parser.add_argument("--data", help="data file sent on data")
    parser.add_argument("--update-dir", help="folder that receives the YMODEM upload")
    args = parser.parse_args()

    master, slave = pty.openpty()
    tty.setraw(slave)  # the slave stays open here, so the port can be closed and reopened
    os.makedirs(args.devices, exist_ok=True)
    link = os.path.join(args.devices, "USB-SERIAL CH340")
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    atexit.register(lambda: os.path.lexists(link) and os.remove(link))
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print(link, "->", os.ttyname(slave), flush=True)

    version = bytes([args.model] + [int(v) for v in args.version.split(".")])
    buffer = b""
    while True:
        buffer += os.read(master, 4096)
        while True:
            if buffer.startswith(b"time"):
                if len(buffer) < 10:
                    break
                buffer = buffer[10:]
                continue
            end = buffer.find(b"\r\n")
            if end < 0:
                break
            command, buffer = buffer[:end], buffer[end + 2:]
            if command == b"ver":
                reply = version + args.bin.encode()
                if args.split:
                    os.write(master, reply[:args.split])
                    time.sleep(0.05)
                    reply = reply[args.split:]
                os.write(master, reply)
            elif command == b"data" and args.data:
                os.write(master, encode(load_members(args.data)))
            elif command == b"update" and args.update_dir:
                receive(master, args.update_dir)
                buffer = b""
            print("<", command[:8], flush=True)


if __name__ == "__main__":
    main()
