#!/usr/bin/env python3
"""Stand-in for Google's ClientLogin and Documents List (v3) servers, for Scan2GoogleDocs.

A small working replacement written from the plug-in's own client code (GoogleClientLoginService.cs,
GoogleDocumentsListDataAPI.cs, TorvidexWebRequest.cs, GoogleDocItem.cs): it answers those requests
on 127.0.0.1 only, with Python 3's standard library.

  python3 gdocs_server.py --port 0 --data DIR --account user@example.com:secret [--account ...]

--port 0 takes a free port. The first line on stdout is the base address, e.g.
http://127.0.0.1:40123 (the plug-in's registry value GoogleServerUrl takes it).

- POST /accounts/ClientLogin (form fields in the body, or GET with them in the query): SID/LSID/Auth
  for an account given with --account,
  Error=BadAuthentication for a wrong password; after three failures for one account every sign-in
  of it needs a captcha (Error=CaptchaRequired, CaptchaToken, CaptchaUrl). The image
  (GET /accounts/Captcha?ctoken=...) is a PNG drawn from the answer's digits; the answer is written
  to the log. An answer given with logintoken/logincaptcha lets the sign-in through.
- Everything below needs "Authorization: GoogleLogin auth=<Auth>" and "GData-Version: 3.0".
  GET /feeds/default/private/full            file feed (with the resumable-create-media link)
  GET /feeds/default/private/full/-/folder   folder feed
  POST /feeds/default/private/full[/<folder id>/contents]   create a folder (Atom entry)
  POST /feeds/upload/create-session/default/private/full[/<folder id>/contents]
       resumable upload session (X-Upload-Content-Type/-Length) -> Location
  PUT <Location> with Content-Range      308 + Range for each chunk but the last, 201 + entry at it
  PUT /feeds/default/private/full/<id>   categories of the entry (starred)
Feeds page by start-index/max-results (default --page-size) with a "next" link.

Folders and files are kept for real under DIR/<account>/ (folders as directories, files with the
uploaded bytes); DIR/<account>.index.json holds ids, titles, parents and stars. DIR/gdocs.log is
the log. Nothing is canned: feeds list what was created or uploaded.
"""
import argparse
import datetime
import html
import json
import os
import random
import re
import shutil
import struct
import sys
import threading
import urllib.parse
import uuid
import xml.etree.ElementTree as ET
import zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

ATOM = "http://www.w3.org/2005/Atom"
KIND = "http://schemas.google.com/g/2005#kind"
FOLDER_TERM = "http://schemas.google.com/docs/2007#folder"
FILE_TERM = "http://schemas.google.com/docs/2007#file"
LABELS = "http://schemas.google.com/g/2005/labels"
STARRED = LABELS + "#starred"
PARENT = "http://schemas.google.com/docs/2007#parent"
RESUMABLE = "http://schemas.google.com/g/2005#resumable-create-media"
# Item ids as the client reads them (GoogleDocItem.IsFolder looks for this prefix in <id>).
ID_PREFIX = "https://docs.google.com/feeds/id/"
FULL = "/feeds/default/private/full"
SESSION = "/feeds/upload/create-session/default/private/full"
CAPTCHA_AFTER = 3

LOCK = threading.RLock()


def now():
    return datetime.datetime.now(datetime.timezone.utc).strftime("%Y-%m-%dT%H:%M:%S.%f")[:-3] + "Z"


class Log:
    def __init__(self, path):
        self.path = path

    def __call__(self, text):
        line = "%s %s" % (now(), text)
        print(line, file=sys.stderr, flush=True)
        with LOCK, open(self.path, "a", encoding="utf-8") as f:
            f.write(line + "\n")


# ---------- captcha image: digits drawn into a PNG ----------
FONT = {  # 5x7
    "0": ["01110", "10001", "10011", "10101", "11001", "10001", "01110"],
    "1": ["00100", "01100", "00100", "00100", "00100", "00100", "01110"],
    "2": ["01110", "10001", "00001", "00010", "00100", "01000", "11111"],
    "3": ["11110", "00001", "00001", "01110", "00001", "00001", "11110"],
    "4": ["00010", "00110", "01010", "10010", "11111", "00010", "00010"],
    "5": ["11111", "10000", "11110", "00001", "00001", "10001", "01110"],
    "6": ["00110", "01000", "10000", "11110", "10001", "10001", "01110"],
    "7": ["11111", "00001", "00010", "00100", "01000", "01000", "01000"],
    "8": ["01110", "10001", "10001", "01110", "10001", "10001", "01110"],
    "9": ["01110", "10001", "10001", "01111", "00001", "00010", "01100"],
}


def captcha_png(text, scale=6):
    w, h = (len(text) * 6 + 1) * scale, 9 * scale
    rows = []
    for y in range(h):
        row = bytearray([0])  # filter type none
        for x in range(w):
            i, col = divmod(x // scale - 1, 6)  # cells of 5 columns and a gap, margin of 1
            cy = y // scale - 1
            ink = 0 <= cy < 7 and 0 <= i < len(text) and col < 5 and FONT[text[i]][cy][col] == "1"
            row += b"\x20\x20\x20" if ink else b"\xff\xff\xff"
        rows.append(bytes(row))

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))

    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(b"".join(rows))) + chunk(b"IEND", b""))


# ---------- store ----------
class Store:
    """One account's folders and files: a directory tree plus an index of ids."""

    def __init__(self, data, account):
        self.root = os.path.join(data, account)
        self.index_path = os.path.join(data, account + ".index.json")
        os.makedirs(self.root, exist_ok=True)
        self.items = {}
        if os.path.exists(self.index_path):
            with open(self.index_path, encoding="utf-8") as f:
                self.items = json.load(f)

    def save(self):
        tmp = self.index_path + ".tmp"
        with open(tmp, "w", encoding="utf-8") as f:
            json.dump(self.items, f, ensure_ascii=False, indent=1)
        os.replace(tmp, self.index_path)

    def dir_of(self, parent):
        return self.root if not parent else os.path.join(self.root, self.items[parent]["path"])

    def free_name(self, parent, title):
        name = title.replace("/", "_").replace("\0", "_")
        if name in ("", ".", ".."):
            name = "_" + name
        base, ext = os.path.splitext(name)
        n = 1
        while os.path.exists(os.path.join(self.dir_of(parent), name)):
            n += 1
            name = "%s (%d)%s" % (base, n, ext)
        return os.path.relpath(os.path.join(self.dir_of(parent), name), self.root)

    def add(self, kind, title, parent, content_type=""):
        item_id = "%s:%s" % (kind, uuid.uuid4().hex[:20])
        path = self.free_name(parent, title)
        stamp = now()
        self.items[item_id] = {"kind": kind, "title": title, "parent": parent, "path": path,
                               "starred": False, "type": content_type,
                               "published": stamp, "updated": stamp}
        return item_id


class Server(ThreadingHTTPServer):
    daemon_threads = True

    def __init__(self, port, data, accounts, page_size):
        super().__init__(("127.0.0.1", port), Handler)
        self.data = data
        self.accounts = accounts
        self.page_size = page_size
        self.log = Log(os.path.join(data, "gdocs.log"))
        self.stores = {a: Store(data, a) for a in accounts}
        self.failures = {}      # account -> failed sign-ins
        self.challenges = {}    # captcha token -> (account, answer)
        self.tokens = {}        # Auth -> account
        self.sessions = {}      # upload id -> session
        self.uploads = os.path.join(data, ".uploads")
        os.makedirs(self.uploads, exist_ok=True)
        self.base = "http://127.0.0.1:%d" % self.server_address[1]


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    server_version = "gdocs-stand-in/1.0"

    def log_message(self, fmt, *args):
        # The password of a sign-in request stays out of the log.
        self.server.log("%s %s" % (self.address_string(),
                                   re.sub(r"Passwd=[^&\s]*", "Passwd=(hidden)", fmt % args)))

    # ----- plumbing -----
    def reply(self, code, body=b"", ctype="text/plain; charset=UTF-8", headers=(), reason=None):
        if isinstance(body, str):
            body = body.encode("utf-8")
        self.send_response(code, reason)
        for k, v in headers:
            self.send_header(k, v)
        if body or code not in (204, 304):
            self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def atom(self, code, xml_text, headers=()):
        self.reply(code, "<?xml version='1.0' encoding='UTF-8'?>" + xml_text,
                   "application/atom+xml; charset=UTF-8", headers)

    def body(self):
        n = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(n) if n else b""

    def split(self):
        url = urllib.parse.urlsplit(self.path)
        segs = [urllib.parse.unquote(s) for s in url.path.split("/")]
        return "/".join(segs), dict(urllib.parse.parse_qsl(url.query))

    def authorized(self):
        """The account of the Auth token, or None once an error has been answered."""
        if self.headers.get("GData-Version") != "3.0":
            self.reply(400, "GData-Version 3.0 required\n")
            return None
        auth = self.headers.get("Authorization", "")
        account = self.server.tokens.get(auth[len("GoogleLogin auth="):]) \
            if auth.startswith("GoogleLogin auth=") else None
        if account is None:
            self.reply(401, "<HTML><BODY>Token invalid</BODY></HTML>\n", "text/html; charset=UTF-8")
        return account

    def parent_of(self, store, path, prefix):
        """'' for prefix itself, the folder id for prefix/<id>/contents, None otherwise."""
        rest = path[len(prefix):].strip("/")
        if rest == "":
            return ""
        parts = rest.split("/")
        if len(parts) == 2 and parts[1] == "contents":
            folder = store.items.get(parts[0])
            if folder and folder["kind"] == "folder":
                return parts[0]
        return None

    # ----- Atom -----
    def entry_xml(self, account, item_id, ns=True):
        it = self.server.stores[account].items[item_id]
        eid = urllib.parse.quote(item_id, safe="")
        x = ["<entry" + (" xmlns='%s' xmlns:gd='http://schemas.google.com/g/2005'"
                         " xmlns:docs='http://schemas.google.com/docs/2007'" % ATOM if ns else "")
             + " gd:etag='\"%s\"'>" % it["updated"]]
        x.append("<id>%s%s</id>" % (ID_PREFIX, eid))
        x.append("<published>%s</published><updated>%s</updated>" % (it["published"], it["updated"]))
        x.append("<category scheme='%s' term='%s' label='%s'/>"
                 % (KIND, FOLDER_TERM if it["kind"] == "folder" else FILE_TERM, it["kind"]))
        if it["starred"]:
            x.append("<category scheme='%s' term='%s' label='starred'/>" % (LABELS, STARRED))
        x.append("<title>%s</title>" % html.escape(it["title"], quote=False))
        if it["parent"]:
            parent = self.server.stores[account].items[it["parent"]]
            x.append("<link rel='%s' type='application/atom+xml' href='%s%s/%s' title=%s/>"
                     % (PARENT, self.server.base, FULL, urllib.parse.quote(it["parent"], safe=""),
                        ET_attr(parent["title"])))
        x.append("<link rel='self' type='application/atom+xml' href='%s%s/%s'/>"
                 % (self.server.base, FULL, eid))
        x.append("<link rel='edit' type='application/atom+xml' href='%s%s/%s'/>"
                 % (self.server.base, FULL, eid))
        x.append("<author><name>%s</name><email>%s</email></author>"
                 % (html.escape(account.split("@")[0]), html.escape(account)))
        x.append("</entry>")
        return "".join(x)

    def feed(self, account, ids, feed_path, query, title):
        start = max(int(query.get("start-index", "1")), 1)
        size = max(int(query.get("max-results", str(self.server.page_size))), 1)
        page = ids[start - 1:start - 1 + size]
        here = self.server.base + feed_path
        x = ["<feed xmlns='%s' xmlns:openSearch='http://a9.com/-/spec/opensearch/1.1/'"
             " xmlns:gd='http://schemas.google.com/g/2005'"
             " xmlns:docs='http://schemas.google.com/docs/2007'>" % ATOM]
        x.append("<id>%s</id><updated>%s</updated>" % (here, now()))
        x.append("<title>%s - %s</title>" % (title, html.escape(account)))
        x.append("<link rel='http://schemas.google.com/g/2005#feed' type='application/atom+xml'"
                 " href='%s'/>" % here)
        x.append("<link rel='http://schemas.google.com/g/2005#post' type='application/atom+xml'"
                 " href='%s%s'/>" % (self.server.base, FULL))
        x.append("<link rel='%s' type='application/atom+xml' href='%s%s'/>"
                 % (RESUMABLE, self.server.base, SESSION))
        x.append("<link rel='self' type='application/atom+xml' href='%s?start-index=%d&amp;"
                 "max-results=%d'/>" % (here, start, size))
        if start - 1 + size < len(ids):
            x.append("<link rel='next' type='application/atom+xml' href='%s?start-index=%d&amp;"
                     "max-results=%d'/>" % (here, start + size, size))
        x.append("<author><name>%s</name><email>%s</email></author>"
                 % (html.escape(account.split("@")[0]), html.escape(account)))
        x.append("<openSearch:totalResults>%d</openSearch:totalResults>"
                 "<openSearch:startIndex>%d</openSearch:startIndex>" % (len(ids), start))
        x.extend(self.entry_xml(account, i, ns=False) for i in page)
        x.append("</feed>")
        return "".join(x)

    # ----- ClientLogin -----
    def client_login(self, q):
        srv = self.server
        email, passwd = q.get("Email", ""), q.get("Passwd", "")
        with LOCK:
            if q.get("accountType") != "HOSTED_OR_GOOGLE" or q.get("service") != "writely":
                self.reply(403, "Error=BadAuthentication\n")
                return
            if srv.failures.get(email, 0) >= CAPTCHA_AFTER:
                challenge = srv.challenges.pop(q.get("logintoken", ""), None)
                if challenge is None or challenge != (email, q.get("logincaptcha", "").strip()):
                    token = uuid.uuid4().hex
                    answer = "".join(random.choice("0123456789") for _ in range(5))
                    srv.challenges[token] = (email, answer)
                    srv.log("captcha for %s: token %s answer %s" % (email, token, answer))
                    self.reply(403, "Url=%s/accounts/ServiceLogin\nError=CaptchaRequired\n"
                                    "CaptchaToken=%s\nCaptchaUrl=Captcha?ctoken=%s\n"
                               % (srv.base, token, token))
                    return
            if email not in srv.accounts or srv.accounts[email] != passwd:
                srv.failures[email] = srv.failures.get(email, 0) + 1
                srv.log("sign-in of %s refused (%d failures)" % (email, srv.failures[email]))
                self.reply(403, "Error=BadAuthentication\n")
                return
            srv.failures.pop(email, None)
            auth = uuid.uuid4().hex + uuid.uuid4().hex
            srv.tokens[auth] = email
            srv.log("sign-in of %s" % email)
        self.reply(200, "SID=%s\nLSID=%s\nAuth=%s\n" % (uuid.uuid4().hex, uuid.uuid4().hex, auth))

    def captcha_image(self, q):
        with LOCK:
            challenge = self.server.challenges.get(q.get("ctoken", ""))
        if challenge is None:
            self.reply(404, "Not Found\n")
        else:
            self.reply(200, captcha_png(challenge[1]), "image/png")

    # ----- methods -----
    def do_GET(self):
        path, q = self.split()
        if path == "/accounts/ClientLogin":
            return self.client_login(q)
        if path == "/accounts/Captcha":
            return self.captcha_image(q)
        if path not in (FULL, FULL + "/-/folder"):
            return self.reply(404, "Not Found\n")
        account = self.authorized()
        if account is None:
            return
        folders = path.endswith("/-/folder")
        with LOCK:
            store = self.server.stores[account]
            ids = sorted((i for i, it in store.items.items() if (it["kind"] == "folder") == folders),
                         key=lambda i: store.items[i]["updated"], reverse=True)
            body = self.feed(account, ids, path, q, "Folders" if folders else "Available Documents")
        self.atom(200, body)

    def do_POST(self):
        path, q = self.split()
        data = self.body()
        if path == "/accounts/ClientLogin":
            return self.client_login(dict(urllib.parse.parse_qsl(data.decode("utf-8"))))
        account = self.authorized()
        if account is None:
            return
        with LOCK:
            store = self.server.stores[account]
            if path.startswith(SESSION):
                return self.open_session(account, store, path, data)
            parent = self.parent_of(store, path, FULL) if path.startswith(FULL) else None
            if parent is None:
                return self.reply(404, "Not Found\n")
            try:
                entry = ET.fromstring(data)
            except ET.ParseError as e:
                return self.reply(400, "Invalid request body: %s\n" % e)
            terms = [c.get("term") for c in entry.findall("{%s}category" % ATOM)]
            title = entry.findtext("{%s}title" % ATOM) or ""
            if FOLDER_TERM not in terms or not title:
                return self.reply(400, "Only folders with a title can be created here\n")
            item_id = store.add("folder", title, parent)
            os.makedirs(os.path.join(store.root, store.items[item_id]["path"]))
            store.save()
            self.server.log("%s: folder %r (%s) in %r" % (account, title, item_id, parent or "root"))
            self.atom(201, self.entry_xml(account, item_id))

    def open_session(self, account, store, path, data):
        parent = self.parent_of(store, path, SESSION)
        if parent is None:
            return self.reply(404, "Not Found\n")
        try:
            length = int(self.headers.get("X-Upload-Content-Length", ""))
            title = ET.fromstring(data).findtext("{%s}title" % ATOM) or ""
        except (ValueError, ET.ParseError) as e:
            return self.reply(400, "Invalid upload request: %s\n" % e)
        ctype = self.headers.get("X-Upload-Content-Type", "")
        if not title or not ctype:
            return self.reply(400, "Title and X-Upload-Content-Type required\n")
        sid = uuid.uuid4().hex
        part = os.path.join(self.server.uploads, sid)
        open(part, "wb").close()
        self.server.sessions[sid] = {"account": account, "title": title, "parent": parent,
                                     "type": ctype, "length": length, "part": part}
        self.server.log("%s: upload session %s for %r (%d bytes)" % (account, sid, title, length))
        self.reply(200, headers=[("Location", "%s%s?upload_id=%s" % (self.server.base, SESSION, sid))])

    def do_PUT(self):
        path, q = self.split()
        data = self.body()
        if path == SESSION and "upload_id" in q:
            return self.put_chunk(q["upload_id"], data)
        account = self.authorized()
        if account is None:
            return
        with LOCK:
            store = self.server.stores[account]
            item_id = path[len(FULL) + 1:] if path.startswith(FULL + "/") else ""
            if item_id not in store.items:
                return self.reply(404, "Not Found\n")
            if self.headers.get("If-Match") not in ("*", '"%s"' % store.items[item_id]["updated"]):
                return self.reply(412, "Precondition Failed\n")
            try:
                entry = ET.fromstring(data)
            except ET.ParseError as e:
                return self.reply(400, "Invalid request body: %s\n" % e)
            it = store.items[item_id]
            it["starred"] = STARRED in [c.get("term") for c in entry.findall("{%s}category" % ATOM)]
            title = entry.findtext("{%s}title" % ATOM)
            if title:
                it["title"] = title
            it["updated"] = now()
            store.save()
            self.server.log("%s: %s %r starred=%s" % (account, item_id, it["title"], it["starred"]))
            self.atom(200, self.entry_xml(account, item_id))

    def put_chunk(self, sid, data):
        with LOCK:
            s = self.server.sessions.get(sid)
            if s is None:
                return self.reply(404, "Upload session not found\n")
            try:
                unit, _, spec = self.headers.get("Content-Range", "").partition(" ")
                span, _, total = spec.partition("/")
                first, _, last = span.partition("-")
                first, last, total = int(first), int(last), int(total)
            except ValueError:
                return self.reply(400, "Content-Range required\n")
            have = os.path.getsize(s["part"])
            if unit != "bytes" or total != s["length"] or first != have or \
                    last - first + 1 != len(data) or last >= total:
                return self.reply(400, "Content-Range %s does not follow %d of %d bytes\n"
                                  % (spec, have, s["length"]))
            with open(s["part"], "ab") as f:
                f.write(data)
            if last + 1 < total:
                return self.reply(308, headers=[("Range", "bytes=0-%d" % last)],
                                  reason="Resume Incomplete")
            account = s["account"]
            store = self.server.stores[account]
            item_id = store.add("file", s["title"], s["parent"], s["type"])
            shutil.move(s["part"], os.path.join(store.root, store.items[item_id]["path"]))
            store.save()
            del self.server.sessions[sid]
            self.server.log("%s: file %r (%s, %d bytes) in %r" % (account, s["title"], item_id,
                                                                   total, s["parent"] or "root"))
            self.atom(201, self.entry_xml(account, item_id))


def ET_attr(text):
    return "'%s'" % html.escape(text, quote=True)


def main():
    ap = argparse.ArgumentParser(description="Google ClientLogin/Documents List stand-in on 127.0.0.1")
    ap.add_argument("--port", type=int, default=0, help="port (0: a free one; printed on stdout)")
    ap.add_argument("--data", required=True, help="folder holding the accounts' folders and files")
    ap.add_argument("--account", action="append", default=[], metavar="EMAIL:PASSWORD",
                    help="an account that may sign in (repeatable)")
    ap.add_argument("--page-size", type=int, default=100, help="entries per feed page")
    args = ap.parse_args()
    accounts = {}
    for a in args.account:
        email, sep, password = a.partition(":")
        if not sep or not email or "/" in email or email.startswith("."):
            ap.error("--account wants EMAIL:PASSWORD, got %r" % a)
        accounts[email] = password
    os.makedirs(args.data, exist_ok=True)
    srv = Server(args.port, os.path.abspath(args.data), accounts, args.page_size)
    print(srv.base, flush=True)
    srv.log("listening on %s, accounts: %s" % (srv.base, ", ".join(accounts) or "(none)"))
    try:
        srv.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
