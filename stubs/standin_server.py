#!/usr/bin/env python3
"""Stand-in for the three servers DorneVex talks to, on 127.0.0.1 (python3 standard library only).

It stands in for:
  * the rating service that JpApiClient asks about each host:
      GET /json.php/?age=..&...&url=<host, URL-encoded twice>
    rated from standin-data/ratings.txt (host -> age class; a parent domain of a listed host
    matches too);
  * the parent portal that the REST client of TeldaVik.Qualatia talks to (a server that commands other
    machines, so a plain stand-in): the endpoints under /api/ with pairing codes, the
    configuration and the queued control messages from standin-data/portal.json;
  * the update server that UpdateChecker reads:
      GET /client/v9/updates.json
    from standin-data/updates.json.

The configuration in portal.json holds bcrypt hashes (crypt(3) "$2b$") of the parent password
"elternpass" and of the child Mia's password "mia".

Every request is appended as one JSON line to <log>/standin.log, so a run can be read; paired
devices, delivered messages and reserved/redeemed minutes are kept in <log>/standin-state.json.

usage: standin_server.py PORT [--data DIR] [--log DIR]
  --data  folder with ratings.txt, portal.json, updates.json (default: standin-data beside this file)
  --log   folder for standin.log and standin-state.json (default: the data folder)

The program finds it through these appSettings keys (DorneVex.local.config beside the exe):
  RatingServiceUrl   = http://127.0.0.1:PORT/json.php/?
  UpdateListUrl      = http://127.0.0.1:PORT/client/v9/updates.json
  ParentPortalServer = http://127.0.0.1:PORT
"""

import argparse
import hashlib
import json
import os
import secrets
import threading
import time
import urllib.parse
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

DATA = None
LOG = None
LOCK = threading.Lock()


# ---------------------------------------------------------------- data and state

def data_path(name):
    return os.path.join(DATA, name)


def load_portal():
    with open(data_path("portal.json"), encoding="utf-8") as f:
        return json.load(f)


def load_state():
    try:
        with open(os.path.join(LOG, "standin-state.json"), encoding="utf-8") as f:
            return json.load(f)
    except (OSError, ValueError):
        return {"devices": {}, "delivered": {}, "redemptions": {}}


def save_state(state):
    with open(os.path.join(LOG, "standin-state.json"), "w", encoding="utf-8") as f:
        json.dump(state, f, indent=1)


def record(entry):
    entry = dict(entry, time=time.strftime("%Y-%m-%d %H:%M:%S"))
    with open(os.path.join(LOG, "standin.log"), "a", encoding="utf-8") as f:
        f.write(json.dumps(entry, ensure_ascii=False) + "\n")


# ---------------------------------------------------------------- rating service

def load_ratings():
    ratings = {}
    with open(data_path("ratings.txt"), encoding="utf-8") as f:
        for line in f:
            fields = line.split("#", 1)[0].split()
            if len(fields) >= 2:
                ratings[fields[0].lower()] = (int(fields[1]), fields[2] if len(fields) > 2 else "n")
    return ratings


def rate(query):
    params = urllib.parse.parse_qs(query)
    # JpApiClient encodes the host twice; parse_qs undid the outer encoding.
    host = urllib.parse.unquote(params.get("url", [""])[0]).strip().lower()
    try:
        age = int(params.get("age", [""])[0])
    except ValueError:
        age = 0
    ratings = load_ratings()
    labels = host.split(".")
    for i in range(len(labels) - 1):
        entry = ratings.get(".".join(labels[i:]))
        if entry:
            age_class, agede = entry
            # show "1": the page may be shown at this age; class 99 is never shown.
            show = "1" if age_class != 99 and age_class <= age else "0"
            return host, {"show": show, "overrule": "0", "age": str(age_class),
                          "age-de-xml-default": agede, "age-xml-default": agede}
    # An unrated host needs no block, and has no age-de.xml label to fetch.
    return host, {"show": "1", "overrule": "0", "age": "0",
                  "age-de-xml-default": "n", "age-xml-default": "n"}


# ---------------------------------------------------------------- update server

def version_key(entry):
    return tuple(int(p) for p in str(entry["version"]).split("."))


def update_list():
    with open(data_path("updates.json"), encoding="utf-8") as f:
        listed = json.load(f)["updates"]
    keys = ("version", "message_child", "message_parent", "update_link", "download_link")
    # UpdateChecker takes the first entry newer than the program, so the newest comes first.
    return {"updates": [{k: e.get(k, "") for k in keys} for e in sorted(listed, key=version_key, reverse=True)]}


# ---------------------------------------------------------------- parent portal

def device_token(device_uuid, secret):
    return hashlib.sha256((device_uuid + ":" + secret).encode("utf-8")).hexdigest()


def device_for_token(state, auth_header):
    token = (auth_header or "").replace("Bearer ", "", 1).strip()
    for dev, info in state["devices"].items():
        if token and device_token(dev, info["secret"]) == token:
            return dev
    return None


def redemption_totals(state, child, portal):
    reserved = sum(m for op, m in state["redemptions"].get(child, []) if op == "reserved")
    redeemed = sum(m for op, m in state["redemptions"].get(child, []) if op != "reserved")
    available = int(portal.get("redemption", {}).get("availableMinutes", 0))
    # still granted = available - redeemed; reserved and not yet redeemed = reserved - redeemed
    return available - redeemed, reserved - redeemed


def ok(**fields):
    return 200, dict({"Ack": "ok"}, **fields)


def refused(status, why):
    return status, {"Ack": "nok", "message": why, "errors": why}


def portal(method, endpoint, query, body, headers, host_header):
    """Returns (status, answer) for /api/<endpoint> and the device it was made for."""
    portal_data = load_portal()
    state = load_state()

    if endpoint == "reg/device/pairing":
        if body.get("PairingCode") not in portal_data.get("pairingCodes", []):
            return refused(403, "pairing code unknown"), None
        dev = str(uuid.uuid4())
        state["devices"][dev] = {"secret": secrets.token_hex(16), "pairingCode": body.get("PairingCode"),
                                 "displayName": body.get("DisplayName"), "vendorSerialNo": body.get("VendorSerialNo")}
        save_state(state)
        return ok(DeviceUuid=dev, Secret=state["devices"][dev]["secret"]), dev

    if endpoint == "auth/get-token":
        dev = body.get("DeviceUuid")
        info = state["devices"].get(dev or "")
        if info is None or info["secret"] != body.get("Secret"):
            return refused(401, "unknown device or wrong secret"), dev
        return ok(token=device_token(dev, info["secret"])), dev

    dev = device_for_token(state, headers.get("Authorization"))
    if dev is None:
        return refused(401, "unauthorized"), None

    if endpoint == "sync/download" and method == "GET":
        return ok(message="", result=[portal_data["configuration"]]), dev

    if endpoint == "sync/fetchMessages":
        delivered = state["delivered"].setdefault(dev, [])
        queued = [m for m in portal_data.get("controlMessages", [])
                  if json.dumps(m, sort_keys=True) not in delivered]
        delivered.extend(json.dumps(m, sort_keys=True) for m in queued)
        save_state(state)
        return ok(result=queued), dev

    if endpoint == "msg/list" and method == "GET":
        return ok(result=portal_data.get("messages", [])), dev

    if endpoint == "msg/getMessengerUrl" and method == "GET":
        child = urllib.parse.parse_qs(query).get("ChildUuid", [""])[0]
        return ok(result=[{"url": "http://" + host_header + "/messenger?ChildUuid=" + urllib.parse.quote(child)}]), dev

    if endpoint == "sync/fetch-redemption-info":
        avail, reserved = redemption_totals(state, body.get("ChildUuid", ""), portal_data)
        return ok(message="", result=[{"incentContAvail": str(avail), "incentContReserv": str(reserved)}]), dev

    if endpoint == "sync/inform-redemption-time":
        child = body.get("ChildUuid", "")
        try:
            minutes = int(body.get("Contingent"))
        except (TypeError, ValueError):
            return refused(400, "Contingent is not a number"), dev
        avail, reserved = redemption_totals(state, child, portal_data)
        if body.get("Operation") == "reserved" and minutes > avail - reserved:
            return refused(200, "only %d minutes left to reserve" % (avail - reserved)), dev
        if body.get("Operation") != "reserved" and minutes > reserved:
            return refused(200, "only %d minutes reserved" % reserved), dev
        state["redemptions"].setdefault(child, []).append([body.get("Operation"), minutes])
        save_state(state)
        return ok(), dev

    if endpoint == "sync/disconnect":
        state["devices"].pop(dev, None)
        state["delivered"].pop(dev, None)
        save_state(state)
        return ok(), dev

    if endpoint in ("sync/start-tracking-child", "sync/stop-tracking-child", "sync/consumed-contingent",
                    "sync/migratePassword", "sync/request-whitelisting", "sync/upload", "sync/sendMessage"):
        return ok(), dev   # acknowledged; the request is in standin.log

    return refused(404, "unknown endpoint " + endpoint), dev


# ---------------------------------------------------------------- HTTP

class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def send(self, status, answer):
        data = (answer if isinstance(answer, str) else json.dumps(answer, ensure_ascii=False)).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def handle_any(self, method):
        path, _, query = self.path.partition("?")
        raw = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8", "replace")
        try:
            body = json.loads(raw) if raw else {}
        except ValueError:
            body = raw
        entry = {"method": method, "path": path, "query": query, "body": body}
        with LOCK:
            try:
                if path.rstrip("/") == "/json.php":
                    host, answer = rate(query)
                    status = 200
                    entry.update(service="rating", host=host)
                elif path == "/client/v9/updates.json":
                    status, answer = 200, update_list()
                    entry.update(service="update")
                elif path.startswith("/api/"):
                    (status, answer), dev = portal(method, path[len("/api/"):].strip("/"), query,
                                                   body if isinstance(body, dict) else {},
                                                   self.headers, self.headers.get("Host", ""))
                    entry.update(service="portal", device=dev)
                else:
                    status, answer = 404, {"Ack": "nok", "message": "unknown path"}
            except Exception as e:   # a broken data file shows in the answer and the log
                status, answer = 500, {"Ack": "nok", "message": repr(e), "errors": repr(e)}
            entry.update(status=status, answer=answer)
            record(entry)
        self.send(status, answer)

    def do_GET(self):
        self.handle_any("GET")

    def do_POST(self):
        self.handle_any("POST")

    def log_message(self, fmt, *args):
        pass   # standin.log has every request


def main():
    global DATA, LOG
    ap = argparse.ArgumentParser(description="Stand-in for the rating service, the parent portal and the update server.")
    ap.add_argument("port", type=int)
    ap.add_argument("--data", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "standin-data"))
    ap.add_argument("--log", default=None)
    args = ap.parse_args()
    DATA = os.path.abspath(args.data)
    LOG = os.path.abspath(args.log or DATA)
    os.makedirs(LOG, exist_ok=True)
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print("stand-in listening on http://127.0.0.1:%d (data %s, log %s)" % (args.port, DATA, LOG), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
