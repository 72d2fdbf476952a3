#!/usr/bin/env python3
"""Stand-in for the maker's update web server: makes a folder laid out as the programs ask and
serves it on 127.0.0.1 with Python's http.server.

  integrate/, color/, other/   each with ver.cfg (lines name:vX.Y.Z) and the .bin files; a name
                               with -ytgj goes to integrate/, one with -other to other/, the rest
                               to color/, as FlashUpdate's FindInstrumentModel looks for them
  <software file>              at the top, for 板厚检测分析软件's 软件更新

  update_server.py ROOT --port 8765 --firmware calrenor-lb.bin=1.2.4[=FILE] --software FILE
A firmware entry without FILE gets 4 KiB of made-up bytes. --no-serve only (re)makes the folder.
"""
import argparse
import functools
import http.server
import os
import shutil


def folder_of(name):
    return "integrate" if "-ytgj" in name else "other" if "-other" in name else "color"


def main():
    parser = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    parser.add_argument("root")
    parser.add_argument("--port", type=int, default=8765)
    parser.add_argument("--firmware", action="append", default=[], help="NAME=VERSION[=FILE]")
    parser.add_argument("--software", action="append", default=[], help="file served at the top")
    parser.add_argument("--no-serve", action="store_true")
    args = parser.parse_args()

    lines = {"integrate": [], "color": [], "other": []}
    for entry in args.firmware:
        name, version, *source = entry.split("=")
        folder = os.path.join(args.root, folder_of(name))
        os.makedirs(folder, exist_ok=True)
        if source:
            shutil.copyfile(source[0], os.path.join(folder, name))
        else:
            with open(os.path.join(folder, name), "wb") as f:
                f.write(bytes((i * 7 + len(name)) % 256 for i in range(4096)))
        lines[folder_of(name)].append("%s:v%s\n" % (name, version))
    for folder, content in lines.items():
        os.makedirs(os.path.join(args.root, folder), exist_ok=True)
        with open(os.path.join(args.root, folder, "ver.cfg"), "w") as f:
            f.writelines(content)
    for source in args.software:
        shutil.copyfile(source, os.path.join(args.root, os.path.basename(source)))
    if not args.no_serve:
        handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=args.root)
        print("serving %s on http://127.0.0.1:%d" % (args.root, args.port), flush=True)
        http.server.ThreadingHTTPServer(("127.0.0.1", args.port), handler).serve_forever()


if __name__ == "__main__":
    main()
