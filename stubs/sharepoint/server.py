#!/usr/bin/env python3
"""Stand-in for a SharePoint site's classic SOAP web services, for SPAccessLib (TORVIDEX).

A small working replacement written from SPAccessLib's client code and the plug-in's call sites,
on 127.0.0.1 only, with Python 3's standard library. It is not SharePoint: it answers the calls
SPAccessLib makes, in SharePoint's documented SOAP shapes.

  python3 server.py --port 0 --data DIR [--seed seed.json]

--port 0 takes a free port. The first line on stdout is the site URL, e.g.
http://127.0.0.1:40123/sites/scan (the plug-in's "URL" box takes it). DIR is created from the seed
file (default: seed.json beside this file) when it holds no site yet; later starts go on with what
DIR holds.

Every request needs HTTP Basic authentication of a user of the seed file ("user" or
"DOMAIN\\user" and its password); otherwise 401 with WWW-Authenticate: Basic.
  POST <site>/_vti_bin/Lists.asmx      GetListCollection, GetListItems (QueryOptions Folder,
       ViewAttributes Scope: "" files and folders, FilesOnly, Recursive, RecursiveAll),
       GetListContentTypes, GetListContentType, UpdateListItems (Cmd="Update"), CheckOutFile,
       CheckInFile (checkinType 0 minor, 1 major, 2 overwrite)
  POST <site>/_vti_bin/UserGroup.asmx  GetGroupCollectionFromSite, GetUserCollectionFromGroup,
       GetUserCollectionFromWeb
  PUT  <site>/<library>/<folders>/<name>   file bytes (201 new, 200 replaced; 409 no such folder,
       423 checked out by another user)
  GET  <site>/<library>/...<name>          file bytes; GET <site> a small page with the site title
SOAPAction must name the method in the body. A library whose "readers" leave the user out answers
403; a group with "onlyMembersView" answers a SOAP fault 0x80070005 to non-members.
Faults: 0x80070021 item checked out by another user; 0x81020089 (this stand-in's code) CheckInFile
refused because a required value is empty; 0x80020005 invalid data in UpdateListItems.

DIR/site.json holds users, groups, lists, fields, content types and per item its ID, values,
content type, check-out user, version and check-in comment; DIR/files/<library root>/ holds the
folders and files themselves. Listings walk DIR/files, so what is listed is what is there.
DIR/sharepoint.log is the log.
"""
import argparse
import base64
import datetime
import json
import os
import re
import sys
import threading
import urllib.parse
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape, quoteattr

SOAP_ENV = "http://schemas.xmlsoap.org/soap/envelope/"
NS_SOAP = "http://schemas.microsoft.com/sharepoint/soap/"
NS_DIR = "http://schemas.microsoft.com/sharepoint/soap/directory/"
E_ACCESSDENIED = "0x80070005"
E_LOCKED = "0x80070021"
E_INVALIDDATA = "0x80020005"
E_REQUIRED = "0x81020089"
DOC_LIBRARY = "101"
FOLDER_CT = ("0x0120", "Folder")


class Fault(Exception):
    """A SOAP fault: errorstring and, when it has one, errorcode."""

    def __init__(self, text, code=""):
        super().__init__(text)
        self.text = text
        self.code = code


class HttpError(Exception):
    def __init__(self, status, text=""):
        super().__init__(text)
        self.status = status
        self.text = text


def local(tag):
    return tag.rsplit("}", 1)[-1]


def child(elem, name):
    """First child element with this local name (any namespace), or None."""
    if elem is None:
        return None
    for c in elem:
        if local(c.tag) == name:
            return c
    return None


def text_of(elem, name, default=""):
    c = child(elem, name)
    return (c.text or "").strip() if c is not None else default


def now_text():
    return datetime.datetime.now().strftime("%Y-%m-%d %H:%M:%S")


def tag(name, attrs=None, inner=""):
    a = "".join(" %s=%s" % (k, quoteattr(str(v))) for k, v in (attrs or {}).items() if v is not None)
    return "<%s%s>%s</%s>" % (name, a, inner, name) if inner else "<%s%s/>" % (name, a)


class Site:
    """The site kept on disk: DIR/site.json and DIR/files."""

    def __init__(self, data, seed_path):
        self.data = data
        self.files = os.path.join(data, "files")
        self.json_path = os.path.join(data, "site.json")
        self.lock = threading.RLock()
        if not os.path.exists(self.json_path):
            self.create(seed_path)
        with open(self.json_path, encoding="utf-8") as f:
            self.s = json.load(f)

    # --- store ---
    def create(self, seed_path):
        with open(seed_path, encoding="utf-8") as f:
            seed = json.load(f)
        os.makedirs(self.files, exist_ok=True)
        self.s = seed
        seed.setdefault("nextId", 1)
        for lst in seed["lists"]:
            if lst.get("serverTemplate") != DOC_LIBRARY:
                for n, item in enumerate(lst.get("items", []), 1):
                    item.setdefault("ID", str(n))
                continue
            root = os.path.join(self.files, lst["rootFolder"])
            os.makedirs(root, exist_ok=True)
            lst["items"] = {}
            for folder in lst.pop("folders", []):
                os.makedirs(os.path.join(root, *folder.split("/")), exist_ok=True)
                self.item(lst, folder)
            for fs in lst.pop("files", []):
                path = os.path.join(root, *fs["path"].split("/"))
                with open(path, "w", encoding="utf-8") as out:
                    out.write(fs.get("text", ""))
                it = self.item(lst, fs["path"])
                it["values"].update(fs.get("values", {}))
                it["editor"] = fs.get("editor", it["editor"])
                it["checkout"] = fs.get("checkout")
        self.save()

    def save(self):
        tmp = self.json_path + ".tmp"
        with open(tmp, "w", encoding="utf-8") as f:
            json.dump(self.s, f, indent=1, ensure_ascii=False)
        os.replace(tmp, self.json_path)

    def item(self, lst, rel, user=None):
        """Metadata of the file or folder at rel (library-relative), made on first sight."""
        items = lst["items"]
        it = items.get(rel)
        if it is None:
            self.s["nextId"] += 1
            full = os.path.join(self.files, lst["rootFolder"], *rel.split("/"))
            folder = os.path.isdir(full)
            ct = FOLDER_CT if folder else (lst["contentTypes"][0]["id"], lst["contentTypes"][0]["name"])
            it = {"ID": str(self.s["nextId"] - 1), "values": {}, "ctype": ct[1], "checkout": None,
                  "editor": user["id"] if user else self.s["users"][0]["id"],
                  "modified": now_text(), "version": "1.0", "comment": ""}
            if not folder:
                for fd in self.ctype_fields(lst, ct[1]):
                    default = self.default_value(fd)
                    if default:
                        it["values"][fd["Name"]] = default
            items[rel] = it
        return it

    @staticmethod
    def default_value(fd):
        d = fd.get("Default", "")
        if fd.get("Type") == "DateTime" and (d == "[today]" or fd.get("DefaultFormula", "").lower() == "=today()"):
            return datetime.date.today().strftime("%Y-%m-%dT00:00:00Z")
        return d

    # --- lookups ---
    def find_user(self, name):
        name = name.lower()
        for u in self.s["users"]:
            login = u["login"].lower()
            if name == login or ("\\" not in name and name == login.split("\\")[-1]):
                return u
        return None

    def user_by_id(self, uid):
        for u in self.s["users"]:
            if str(u["id"]) == str(uid):
                return u
        return None

    def groups_of(self, user):
        return [g for g in self.s["groups"] if user["id"] in g.get("members", [])]

    def may_read(self, user, lst):
        readers = lst.get("readers")
        if readers is None:
            return True
        ids = {user["id"]} | {g["id"] for g in self.groups_of(user)}
        return any(r in ids for r in readers)

    def find_list(self, name):
        n = name.strip().lower()
        for lst in self.s["lists"]:
            if n in (lst["id"].lower(), lst["id"].strip("{}").lower(), lst["title"].lower()):
                return lst
        raise Fault("List does not exist.\n\nThe page you selected contains a list that does not exist.", "0x82000006")

    def readable_list(self, user, name):
        lst = self.find_list(name)
        if not self.may_read(user, lst):
            raise HttpError(403, "Access denied.")
        return lst

    def ctype_fields(self, lst, ctname):
        for ct in lst["contentTypes"]:
            if ct["name"] == ctname or ct["id"] == ctname:
                byname = {f["Name"]: f for f in lst["fields"]}
                return [byname[n] for n in ct["fields"]]
        return []

    def site_rel(self, url):
        """Site-relative, unescaped path of an absolute or server-relative URL."""
        path = urllib.parse.unquote(urllib.parse.urlsplit(url).path if "://" in url else url)
        path = "/" + path.strip("/")
        site = self.s["site"]["path"].rstrip("/")
        if site and (path == site or path.startswith(site + "/")):
            path = path[len(site):]
        return path.strip("/")

    def resolve(self, url, lst=None):
        """(library, library-relative path) of a URL; lst given: must be that library."""
        rel = self.site_rel(url)
        for cand in self.s["lists"]:
            root = cand.get("rootFolder")
            if cand.get("serverTemplate") != DOC_LIBRARY or not root:
                continue
            if rel == root or rel.startswith(root + "/"):
                if lst is not None and cand is not lst:
                    break
                inner = rel[len(root):].strip("/")
                if ".." in inner.split("/"):
                    break
                return cand, inner
        raise Fault("Cannot find the URL %s in the document library." % url, "0x82000001")

    def disk(self, lst, rel):
        return os.path.join(self.files, lst["rootFolder"], *[p for p in rel.split("/") if p])


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    server_version = "SharePointStandIn/1.0"

    def log_message(self, fmt, *args):
        self.server.log("%s %s" % (self.address_string(), fmt % args))

    # --- plumbing ---
    def body(self):
        n = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(n) if n else b""

    def send(self, status, data=b"", ctype="text/xml; charset=utf-8", headers=None):
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        for k, v in (headers or {}).items():
            self.send_header(k, v)
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(data)

    def authenticate(self):
        auth = self.headers.get("Authorization", "")
        if auth.startswith("Basic "):
            try:
                name, _, pw = base64.b64decode(auth[6:]).decode("utf-8").partition(":")
            except ValueError:
                name, pw = "", None
            user = self.server.site.find_user(name)
            if user is not None and user.get("password") is not None and user["password"] == pw:
                return user
        return None

    def handle_any(self):
        data = self.body()
        site = self.server.site
        try:
            user = self.authenticate()
            if user is None:
                self.send(401, b"401 UNAUTHORIZED", "text/plain",
                          {"WWW-Authenticate": 'Basic realm="127.0.0.1"'})
                return
            path = urllib.parse.unquote(urllib.parse.urlsplit(self.path).path)
            sitepath = site.s["site"]["path"].rstrip("/")
            if not (path == sitepath or path.startswith(sitepath + "/")):
                raise HttpError(404, "No such site.")
            with site.lock:
                if self.command == "POST" and path.lower().startswith(sitepath.lower() + "/_vti_bin/"):
                    self.soap(user, path.rsplit("/", 1)[-1].lower(), data)
                elif self.command == "PUT":
                    self.put(user, path, data)
                elif self.command in ("GET", "HEAD"):
                    self.get(user, path)
                else:
                    raise HttpError(405, "Method not allowed.")
        except HttpError as e:
            self.send(e.status, e.text.encode("utf-8"), "text/plain; charset=utf-8")

    do_GET = do_HEAD = do_PUT = do_POST = do_DELETE = do_MKCOL = handle_any

    # --- files ---
    def put(self, user, path, data):
        site = self.server.site
        try:
            lst, rel = site.resolve(path)
        except Fault:
            raise HttpError(409, "No such document library.")
        if not site.may_read(user, lst):
            raise HttpError(403, "Access denied.")
        full = site.disk(lst, rel)
        if not rel or not os.path.isdir(os.path.dirname(full)) or os.path.isdir(full):
            raise HttpError(409, "The folder does not exist.")
        isnew = not os.path.exists(full)
        if isnew:
            lst["items"].pop(rel, None)  # metadata of a file removed from the folder by hand
        else:
            it = site.item(lst, rel, user)
            if it["checkout"] not in (None, user["id"]):
                raise HttpError(423, "The file is checked out for editing by another user.")
        with open(full, "wb") as f:
            f.write(data)
        it = site.item(lst, rel, user)
        it["editor"], it["modified"] = user["id"], now_text()
        site.save()
        self.server.log("PUT %s/%s %d bytes by %s" % (lst["rootFolder"], rel, len(data), user["login"]))
        self.send(201 if isnew else 200, b"", "text/plain")

    def get(self, user, path):
        site = self.server.site
        if site.site_rel(path) == "":
            title = escape(site.s["site"]["title"])
            self.send(200, ("<html><head><title>%s</title></head><body>%s</body></html>" % (title, title)).encode("utf-8"),
                      "text/html; charset=utf-8")
            return
        try:
            lst, rel = site.resolve(path)
        except Fault:
            raise HttpError(404, "Not found.")
        if not site.may_read(user, lst):
            raise HttpError(403, "Access denied.")
        full = site.disk(lst, rel)
        if not os.path.isfile(full):
            raise HttpError(404, "Not found.")
        with open(full, "rb") as f:
            self.send(200, f.read(), "application/octet-stream")

    # --- SOAP ---
    def soap(self, user, service, data):
        try:
            env = ET.fromstring(data)
            body = child(env, "Body")
            call = body[0]
        except (ET.ParseError, TypeError, IndexError):
            raise HttpError(400, "Bad SOAP request.")
        method = local(call.tag)
        ns = NS_DIR if service == "usergroup.asmx" else NS_SOAP
        action = (self.headers.get("SOAPAction") or "").strip('"')
        handler = {"lists.asmx": LISTS, "usergroup.asmx": USERGROUP}.get(service, {}).get(method)
        try:
            if handler is None or action != ns + method:
                raise Fault("Unknown method %s (SOAPAction %s) in %s." % (method, action, service))
            inner = handler(self, user, call)
            out = tag(method + "Response", {"xmlns": ns}, tag(method + "Result", None, inner))
            status = 200
        except Fault as f:
            self.server.log("fault %s: %s %s" % (method, f.code, f.text))
            detail = tag("errorstring", {"xmlns": NS_SOAP}, escape(f.text))
            if f.code:
                detail += tag("errorcode", {"xmlns": NS_SOAP}, f.code)
            out = ("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>Exception of type "
                   "'Microsoft.SharePoint.SoapServer.SoapServerException' was thrown.</faultstring>"
                   "<detail>%s</detail></soap:Fault>" % detail)
            status = 500
        xml = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s" '
               'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">'
               "<soap:Body>%s</soap:Body></soap:Envelope>" % (SOAP_ENV, out))
        self.send(status, xml.encode("utf-8"))

    def host_url(self):
        return "http://" + (self.headers.get("Host") or "%s:%d" % self.server.server_address[:2])

    def abs_url(self, lst, rel):
        site = self.server.site.s["site"]["path"].rstrip("/")
        path = "/".join(p for p in [site, lst["rootFolder"], rel] if p)
        return self.host_url() + urllib.parse.quote("/" + path.strip("/"))

    # Lists.asmx
    def GetListCollection(self, user, call):
        rows = []
        site = self.server.site.s["site"]["path"].rstrip("/")
        for lst in self.server.site.s["lists"]:
            doclib = lst.get("serverTemplate") == DOC_LIBRARY
            root = "%s/%s" % (site, lst["rootFolder"] if doclib else "Lists/" + lst["title"])
            count = len(lst["items"])
            rows.append(tag("List", {
                "DocTemplateUrl": root + "/Forms/template.dotx" if doclib else "",
                "DefaultViewUrl": root + ("/Forms/AllItems.aspx" if doclib else "/AllItems.aspx"),
                "ID": lst["id"], "Title": lst["title"], "Description": lst.get("description", ""),
                "Name": lst["id"], "BaseType": "1" if doclib else "0", "ServerTemplate": lst["serverTemplate"],
                "ItemCount": str(count), "Hidden": "True" if lst.get("hidden") else "False",
                "EnableVersioning": "True", "RequireCheckout": "False", "WebFullUrl": site or "/"}))
        return tag("Lists", None, "".join(rows))

    def row(self, lst, rel, it):
        """z:row of a library item, ows_ attributes as SharePoint names them."""
        site = self.server.site
        full = site.disk(lst, rel)
        folder = os.path.isdir(full)
        sp = site.s["site"]["path"].strip("/")
        fileref = "/".join(p for p in [sp, lst["rootFolder"], rel] if p)
        editor = site.user_by_id(it["editor"]) or site.s["users"][0]
        i = it["ID"]
        a = {"ows_ID": i, "ows_FileRef": "%s;#%s" % (i, fileref), "ows_FileLeafRef": "%s;#%s" % (i, rel.rsplit("/", 1)[-1]),
             "ows_FSObjType": "%s;#%d" % (i, 1 if folder else 0), "ows_EncodedAbsUrl": self.abs_url(lst, rel),
             "ows_ServerUrl": "/" + fileref, "ows_ContentType": it["ctype"], "ows_Modified": it["modified"],
             "ows_Editor": "%s;#%s" % (editor["id"], editor["name"]), "ows_Modified_x0020_By": editor["login"],
             "ows__UIVersionString": it["version"]}
        ctid = FOLDER_CT[0]
        for ct in lst["contentTypes"]:
            if ct["name"] == it["ctype"]:
                ctid = ct["id"]
        a["ows_ContentTypeId"] = ctid
        if not folder:
            size = os.path.getsize(full)
            a["ows_FileSizeDisplay"] = str(size)
            a["ows_File_x0020_Size"] = "%s;#%d" % (i, size)
            if it["comment"]:
                a["ows__CheckinComment"] = "%s;#%s" % (i, it["comment"])
            if it["checkout"] is not None:
                co = site.user_by_id(it["checkout"])
                a["ows_CheckoutUser"] = "%s;#%s" % (co["id"], co["name"])
                a["ows_CheckedOutTitle"] = "%s;#%s" % (i, co["name"])
        for k, v in it["values"].items():
            if v != "":
                a["ows_" + k] = v
        return tag("z:row", a)

    def GetListItems(self, user, call):
        site = self.server.site
        lst = site.readable_list(user, text_of(call, "listName"))
        query = child(child(call, "query"), "Query")
        if query is not None and len(query):
            raise Fault("This stand-in does not evaluate CAML queries.")
        opts = child(child(call, "queryOptions"), "QueryOptions")
        limit = int(text_of(call, "rowLimit") or 0)
        rows = []
        if lst.get("serverTemplate") != DOC_LIBRARY:
            for it in lst["items"]:
                rows.append(tag("z:row", dict({"ows_ID": it["ID"]}, **{"ows_" + k: v for k, v in it.items() if k != "ID"})))
        else:
            folder = text_of(opts, "Folder")
            va = child(opts, "ViewAttributes")
            scope = va.get("Scope", "") if va is not None else ""
            base = ""
            if folder:
                _, base = site.resolve(folder, lst)
            top = site.disk(lst, base)
            if not os.path.isdir(top):
                raise Fault("The folder %s does not exist." % folder, "0x82000001")
            for dirpath, dirs, files in os.walk(top):
                dirs.sort()
                reldir = os.path.relpath(dirpath, site.disk(lst, "")).replace(os.sep, "/")
                reldir = "" if reldir == "." else reldir
                entries = ([] if scope in ("FilesOnly", "Recursive") else dirs) + sorted(files)
                for name in entries:
                    rel = (reldir + "/" + name).strip("/")
                    rows.append(self.row(lst, rel, site.item(lst, rel, user)))
                if scope not in ("Recursive", "RecursiveAll"):
                    break
            site.save()
        if limit > 0:
            rows = rows[:limit]
        inner = tag("rs:data", {"ItemCount": str(len(rows))}, "".join(rows))
        return tag("listitems", {"xmlns:s": "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882",
                                 "xmlns:dt": "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882",
                                 "xmlns:rs": "urn:schemas-microsoft-com:rowset", "xmlns:z": "#RowsetSchema"}, inner)

    def GetListContentTypes(self, user, call):
        lst = self.server.site.readable_list(user, text_of(call, "listName"))
        cts = lst["contentTypes"]
        inner = "".join(tag("ContentType", {"Name": ct["name"], "ID": ct["id"], "Description": ct.get("description", ""),
                                            "Scope": self.abs_url(lst, ""), "Version": "0",
                                            "BestMatch": "TRUE" if n == 0 else None}) for n, ct in enumerate(cts))
        return tag("ContentTypes", {"ContentTypeOrder": ",".join(ct["id"] for ct in cts)}, inner)

    def GetListContentType(self, user, call):
        site = self.server.site
        lst = site.readable_list(user, text_of(call, "listName"))
        ctid = text_of(call, "contentTypeId")
        ct = next((c for c in lst["contentTypes"] if c["id"] == ctid), None)
        if ct is None:
            raise Fault("Content type %s does not exist in this list." % ctid)
        fields = []
        for fd in site.ctype_fields(lst, ct["name"]):
            attrs = {k: v for k, v in fd.items() if k not in ("Choices", "Default", "DefaultFormula")}
            attrs.setdefault("StaticName", fd["Name"])
            inner = ""
            if "Choices" in fd:
                inner += tag("CHOICES", None, "".join(tag("CHOICE", None, escape(c)) for c in fd["Choices"]))
            if fd.get("Default"):
                inner += tag("Default", None, escape(fd["Default"]))
            if fd.get("DefaultFormula"):
                inner += tag("DefaultFormula", None, escape(fd["DefaultFormula"]))
            fields.append(tag("Field", attrs, inner))
        return tag("ContentType", {"ID": ct["id"], "Name": ct["name"], "Description": ct.get("description", ""),
                                   "Version": "0"}, tag("Fields", None, "".join(fields)))

    def check_value(self, lst, fd, value):
        """Raises Fault(E_INVALIDDATA) when value does not fit the field's type."""
        t, site = fd["Type"], self.server.site
        bad = Fault("Invalid data has been used to update the list item. The field you are trying to "
                    "update may be read only. (%s=%r)" % (fd["Name"], value), E_INVALIDDATA)
        if fd.get("ReadOnly") == "TRUE" or t in ("File", "Calculated", "Computed"):
            raise bad
        if value == "":
            return
        parts = value.split(";#")
        if t in ("Number", "Currency"):
            try:
                v = float(value)
            except ValueError:
                raise bad
            if ("Min" in fd and v < float(fd["Min"])) or ("Max" in fd and v > float(fd["Max"])):
                raise bad
        elif t == "Boolean" and value not in ("0", "1", "TRUE", "FALSE"):
            raise bad
        elif t == "DateTime":
            try:
                datetime.datetime.strptime(value, "%Y-%m-%dT%H:%M:%SZ")
            except ValueError:
                raise bad
        elif t == "Choice" and value not in fd.get("Choices", []) and fd.get("FillInChoice") != "TRUE":
            raise bad
        elif t == "MultiChoice":
            if not (value.startswith(";#") and value.endswith(";#")):
                raise bad
            if fd.get("FillInChoice") != "TRUE" and any(c not in fd.get("Choices", []) for c in parts[1:-1]):
                raise bad
        elif t in ("Lookup", "LookupMulti"):
            target = site.find_list(fd["List"])
            ids = {it["ID"] for it in target["items"]}
            if len(parts) % 2 or any(p not in ids for p in parts[0::2]) or (len(parts) > 2 and fd.get("Mult") != "TRUE"):
                raise bad
        elif t in ("User", "UserMulti"):
            ids = {str(u["id"]) for u in site.s["users"]} | {str(g["id"]) for g in site.s["groups"]}
            if len(parts) % 2 or any(p not in ids for p in parts[0::2]) or (len(parts) > 2 and t == "User"):
                raise bad
        elif t == "URL" and not re.match(r"^[a-z]+://[^,]+(, .*)?$", value):
            raise bad

    def UpdateListItems(self, user, call):
        site = self.server.site
        lst = site.readable_list(user, text_of(call, "listName"))
        batch = child(child(call, "updates"), "Batch")
        results = []
        for m in (batch if batch is not None else []):
            if local(m.tag) != "Method":
                continue
            mid, cmd = m.get("ID", ""), m.get("Cmd", "")
            fields = [(f.get("Name"), f.text or "") for f in m if local(f.tag) == "Field"]
            vals = dict(fields)
            try:
                if cmd != "Update" or lst.get("serverTemplate") != DOC_LIBRARY:
                    raise Fault("This stand-in updates document library items only (Cmd=Update).", "0x81020014")
                if "FileRef" in vals:
                    _, rel = site.resolve(vals["FileRef"], lst)
                else:
                    rel = next((r for r, it in lst["items"].items() if it["ID"] == vals.get("ID")), None)
                if rel is None or not os.path.exists(site.disk(lst, rel)):
                    raise Fault("Item does not exist. It may have been deleted by another user.", "0x81020016")
                it = site.item(lst, rel, user)
                if "ID" in vals and vals["ID"] != it["ID"]:
                    raise Fault("ID and FileRef name different items.", "0x81020016")
                if it["checkout"] not in (None, user["id"]):
                    raise Fault("The file is checked out for editing by %s." % site.user_by_id(it["checkout"])["name"], E_LOCKED)
                ctname = vals.get("ContentType", it["ctype"])
                if ctname not in [ct["name"] for ct in lst["contentTypes"]]:
                    raise Fault("Invalid content type %s." % ctname, E_INVALIDDATA)
                byname = {fd["Name"]: fd for fd in site.ctype_fields(lst, ctname)}
                for name, value in fields:
                    if name in ("ID", "FileRef", "ContentType"):
                        continue
                    if name not in byname:
                        raise Fault("Column '%s' does not exist. It may have been deleted by another user." % name, "0x80070057")
                    self.check_value(lst, byname[name], value)
                it["ctype"] = ctname
                for name, value in fields:
                    if name not in ("ID", "FileRef", "ContentType"):
                        it["values"][name] = value
                it["editor"], it["modified"] = user["id"], now_text()
                site.save()
                results.append(tag("Result", {"ID": "%s,%s" % (mid, cmd)},
                                   tag("ErrorCode", None, "0x00000000") + self.row(lst, rel, it)))
            except Fault as f:
                results.append(tag("Result", {"ID": "%s,%s" % (mid, cmd)},
                                   tag("ErrorCode", None, f.code or "0x81020014") + tag("ErrorText", None, escape(f.text))))
        return tag("Results", {"xmlns:z": "#RowsetSchema"}, "".join(results))

    def file_item(self, user, url):
        site = self.server.site
        if not url:
            raise Fault("Value does not fall within the expected range.", "0x82000001")
        lst, rel = site.resolve(url)
        if not site.may_read(user, lst):
            raise HttpError(403, "Access denied.")
        if not rel or not os.path.isfile(site.disk(lst, rel)):
            raise Fault("The file %s does not exist." % url)
        return lst, rel, site.item(lst, rel, user)

    def CheckOutFile(self, user, call):
        site = self.server.site
        lst, rel, it = self.file_item(user, text_of(call, "pageUrl"))
        if it["checkout"] not in (None, user["id"]):
            raise Fault("The file \"%s\" is checked out for editing by %s." % (rel, site.user_by_id(it["checkout"])["name"]), E_LOCKED)
        it["checkout"] = user["id"]
        site.save()
        return "true"

    def CheckInFile(self, user, call):
        site = self.server.site
        lst, rel, it = self.file_item(user, text_of(call, "pageUrl"))
        kind = text_of(call, "CheckinType")
        if kind not in ("0", "1", "2"):
            raise Fault("Invalid check-in type %r." % kind)
        if it["checkout"] is None:
            raise Fault("The file \"%s\" is not checked out." % rel)
        if it["checkout"] != user["id"]:
            raise Fault("The file \"%s\" is checked out for editing by %s." % (rel, site.user_by_id(it["checkout"])["name"]), E_LOCKED)
        empty = [fd["DisplayName"] for fd in site.ctype_fields(lst, it["ctype"])
                 if fd.get("Required") == "TRUE" and fd["Type"] != "File" and not it["values"].get(fd["Name"])]
        if empty:
            raise Fault("The file \"%s\" cannot be checked in: required properties are empty: %s." % (rel, ", ".join(empty)), E_REQUIRED)
        major, minor = (int(p) for p in it["version"].split("."))
        it["version"] = {"0": "%d.%d" % (major, minor + 1), "1": "%d.0" % (major + 1), "2": it["version"]}[kind]
        it["checkout"], it["comment"] = None, text_of(call, "comment")
        site.save()
        return "true"

    # UserGroup.asmx
    def user_rows(self, users):
        return "".join(tag("User", {"ID": u["id"], "Sid": "", "Name": u["name"], "LoginName": u["login"],
                                    "Email": u.get("email", ""), "Notes": "", "IsSiteAdmin": "False",
                                    "IsDomainGroup": "True" if u.get("domainGroup") else "False"}) for u in users)

    def GetGroupCollectionFromSite(self, user, call):
        groups = "".join(tag("Group", {"ID": g["id"], "Name": g["name"], "Description": g.get("description", ""),
                                       "OwnerID": self.server.site.s["users"][0]["id"], "OwnerIsUser": "True"})
                         for g in self.server.site.s["groups"])
        return tag("GetGroupCollectionFromSite", None, tag("Groups", None, groups))

    def GetUserCollectionFromGroup(self, user, call):
        site = self.server.site
        name = text_of(call, "groupName").lower()
        g = next((g for g in site.s["groups"] if g["name"].lower() == name), None)
        if g is None:
            raise Fault("Group cannot be found.", "0x80131600")
        if g.get("onlyMembersView") and user["id"] not in g.get("members", []):
            raise Fault("Access denied.", E_ACCESSDENIED)
        users = [site.user_by_id(m) for m in g.get("members", [])]
        return tag("GetUserCollectionFromGroup", None, tag("Users", None, self.user_rows(u for u in users if u)))

    def GetUserCollectionFromWeb(self, user, call):
        return tag("GetUserCollectionFromWeb", None, tag("Users", None, self.user_rows(self.server.site.s["users"])))


LISTS = {n: getattr(Handler, n) for n in ("GetListCollection", "GetListItems", "GetListContentTypes",
                                          "GetListContentType", "UpdateListItems", "CheckOutFile", "CheckInFile")}
USERGROUP = {n: getattr(Handler, n) for n in ("GetGroupCollectionFromSite", "GetUserCollectionFromGroup",
                                              "GetUserCollectionFromWeb")}


class Server(ThreadingHTTPServer):
    daemon_threads = True

    def __init__(self, port, data, seed):
        os.makedirs(data, exist_ok=True)
        self.site = Site(data, seed)
        self.logfile = os.path.join(data, "sharepoint.log")
        super().__init__(("127.0.0.1", port), Handler)

    def log(self, line):
        with open(self.logfile, "a", encoding="utf-8") as f:
            f.write("%s %s\n" % (now_text(), line))


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    ap = argparse.ArgumentParser(description="SharePoint SOAP stand-in for SPAccessLib (127.0.0.1 only)")
    ap.add_argument("--port", type=int, default=0, help="port (0: a free one; the site URL is printed on stdout)")
    ap.add_argument("--data", required=True, help="folder holding the site (created from the seed when empty)")
    ap.add_argument("--seed", default=os.path.join(here, "seed.json"), help="seed file")
    args = ap.parse_args()
    srv = Server(args.port, os.path.abspath(args.data), args.seed)
    print("http://127.0.0.1:%d%s" % (srv.server_address[1], srv.site.s["site"]["path"].rstrip("/")), flush=True)
    try:
        srv.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
