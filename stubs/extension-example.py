#!/usr/bin/env python3
"""Stand-in for the browser and its extension (hosts missing here).

Plays the extension's side of native messaging: starts DorneVexNativeHost the way the browser
does, sends HELO for the configured browser, a heartbeat with the token it gets and a
sendAgeDeAck for the age-de domains it gets, and prints each message that comes back
(token, profile, and age_de once a site with an age-de.xml label was seen). It ends
successfully once token and profile came. DorneVex must be running for the same user.

    python3 stubs/extension-example.py path/to/DorneVexNativeHost.exe [chrome|firefox|msedge]
"""
import json
import queue
import struct
import subprocess
import sys
import threading
import time

browser = sys.argv[2] if len(sys.argv) > 2 else "chrome"
host = subprocess.Popen(["mono", sys.argv[1]], stdin=subprocess.PIPE, stdout=subprocess.PIPE)
received = queue.Queue()


def send(cmd, data):
    body = json.dumps({"cmd": cmd, "data": data}).encode("utf-8")
    host.stdin.write(struct.pack("<I", len(body)) + body)
    host.stdin.flush()


def read_frames():
    while True:
        head = host.stdout.read(4)
        if len(head) < 4:
            return
        received.put(json.loads(host.stdout.read(struct.unpack("<I", head)[0])))


threading.Thread(target=read_frames, daemon=True).start()
send("HELO", {"version": "2", "incognito": "true", "permissions_broken": "false",
              "age_de_xml": "true", "browser": browser})
seen = set()


def take(timeout):
    msg = received.get(timeout=timeout)
    seen.add(msg["cmd"])
    print(json.dumps(msg), flush=True)
    if msg["cmd"] == "token":
        send("heartbeat", msg["data"]["data"])
    elif msg["cmd"] == "age_de":
        send("sendAgeDeAck", [entry["host"] for entry in msg["data"]] + ["unique"])


try:
    while not {"token", "profile"} <= seen:
        take(30)
    while True:  # age_de comes only once a site with an age-de.xml label was seen
        take(2)
except queue.Empty:
    if not {"token", "profile"} <= seen:
        print("nothing more came back", file=sys.stderr)
time.sleep(1)  # the host passes frames on every 500 ms; closing stdin ends it
host.stdin.close()
host.wait()
sys.exit(0 if {"token", "profile"} <= seen else 1)
