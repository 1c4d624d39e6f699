#!/usr/bin/env python3
"""Stand-in web server for the suite (stubs/Server), on 127.0.0.1 only.

It stands in for the servers the programs call: 003's update server (POST to
/script/php/<name>.php and /script/<name>.php) and its file server (GET /files/..., the
monitor's HTTPAddress), and answers the programs' internet probe (GET /generate_204, 204).
It works from the folder it is given (--root):

  files/<packageID>/<version>/...   the published updates, served by GET with Content-Length
  appmaker/download/...             001's AppMaker app files, served by GET
  stats/<endpoint>/<tag>/<date>.xml 001's statistics, users/<name>/ its AppMaker users
  snapshots/<storage>/<key>.xml     the snapshots posted by the monitor, for mon_download_xml
  replies/<name>.xml                the answer of endpoint <name> when no handler computes it
  posted/<name>/<n>.txt             every request that was posted, as it came (kept)

An endpoint is one function in ENDPOINTS: name -> handler(server, form, files) returning
(status, body bytes). Add an endpoint by adding one function and one line there.

  python3 stubs/Server/server.py --root <folder> [--port 8443] [--http]

With TLS (the default) a certificate for 127.0.0.1 is made on this machine with openssl into
<root>/cert the first time.
"""
import argparse, email.parser, email.policy, html, json, os, ssl, subprocess, sys, threading, urllib.parse
from http.server import HTTPServer, BaseHTTPRequestHandler
from socketserver import ThreadingMixIn
import hashlib, xml.etree.ElementTree as ET


def reply_file(server, name):
    path = os.path.join(server.root, "replies", name + ".xml")
    if os.path.isfile(path):
        with open(path, "rb") as f:
            return 200, f.read()
    return 404, b"not found"


def package_versions(server, form, files):
    """mon_packages_versions: the versions under files/<packageID>/, with their size in bytes."""
    out = ["<packages>"]
    for pid in [p for p in form.get("p", "").split(",") if p]:
        out.append('<package package_id="%s">' % html.escape(pid))
        pdir = os.path.join(server.root, "files", pid)
        for version in sorted(os.listdir(pdir)) if os.path.isdir(pdir) else []:
            vdir = os.path.join(pdir, version)
            size = sum(os.path.getsize(os.path.join(d, f)) for d, _, fs in os.walk(vdir) for f in fs)
            out.append('<versionNr size="%d">%s</versionNr>' % (size, html.escape(version)))
        out.append("</package>")
    out.append("</packages>")
    return 200, "".join(out).encode()


def upload_update_file(server, form, files):
    """mon_upload_update_file: stores the posted file under
    files/<packageid>/<packageversion>/<pathfromroot>/<file name> (pathfromroot is its folder, empty at the root)."""
    rel = form.get("pathfromroot", "").replace("\\", "/").strip("/")
    name, data = next(iter(files.items()), ("", b""))
    name = os.path.basename(name.replace("\\", "/"))
    base = os.path.join(server.root, "files")
    target = os.path.normpath(os.path.join(base, form.get("packageid", ""), form.get("packageversion", ""), rel, name))
    if not name or not target.startswith(base + os.sep):
        return 200, b"<result_upload><result>error</result><message>no file or path</message></result_upload>"
    os.makedirs(os.path.dirname(target), exist_ok=True)
    with open(target, "wb") as f:
        f.write(data)
    return 200, b"<result_upload><result>success</result><message>stored</message></result_upload>"


def plain_name(name):
    """A name that stays one file or folder below where it is joined."""
    return name not in ("", ".", "..") and os.path.basename(name) == name


def stats_stored(name):
    """db_setstats, db_setdailystats (001): the posted Stats document is stored as
    stats/<name>/<servicetag>/<date>.xml; the reply is created for a new record, success for an
    update, an error text otherwise."""
    def handler(server, form, files):
        tag, date, data = form.get("servicetag", ""), form.get("date", ""), form.get("data", "")
        try:
            ok = ET.fromstring(data).tag == "Stats"
        except (ET.ParseError, ValueError):
            ok = False
        if not ok or not plain_name(tag) or not plain_name(date):
            return 200, b"error: no service tag, date or Stats document"
        path = os.path.join(server.root, "stats", name, tag, date + ".xml")
        new = not os.path.isfile(path)
        os.makedirs(os.path.dirname(path), exist_ok=True)
        with open(path, "w", encoding="utf-8") as f:
            f.write(data)
        return 200, b"created" if new else b"success"
    return handler


def check_user(server, form, files):
    """checkUser (001's AppMaker login): the user u is users/<u>/password under the root, the
    key h is md5(salt + p + reverse(u)) with the server's --salt; the reply is #<message> on
    failure, else the user's app list users/<u>/apps.xml."""
    u, p, h = form.get("u", ""), form.get("p", ""), form.get("h", "")
    folder = os.path.join(server.root, "users", u)
    if not plain_name(u) or not os.path.isfile(os.path.join(folder, "password")):
        return 200, b"#unknown user"
    with open(os.path.join(folder, "password"), encoding="utf-8") as f:
        if f.read().rstrip("\r\n") != p:
            return 200, b"#wrong password"
    if hashlib.md5((server.salt + p + u[::-1]).encode("utf-8")).hexdigest() != h.lower():
        return 200, b"#wrong key"
    if not os.path.isfile(os.path.join(folder, "apps.xml")):
        return 200, b"#no app list"
    with open(os.path.join(folder, "apps.xml"), "rb") as f:
        return 200, f.read()


def licence_refused(server, form, files):
    """db_setversion, db_activate (001's licence and activation checks): a licence server
    stand-in always refuses."""
    return 200, b"invalid"


def snapshot_path(server, form, storage):
    name = "%s_%s[%s].xml" % (form.get("package", ""), form.get("language", ""), form.get("version", ""))
    return os.path.join(server.root, "snapshots", storage, os.path.basename(name))


def upload_snapshot(storage):
    """mon_upload_snapshot_update/_release: keeps the posted snapshot for mon_download_xml."""
    def handler(server, form, files):
        if not form.get("snapshot"):
            return 200, b"<data><item><result_code>error</result_code><result_text>no snapshot</result_text></item></data>"
        path = snapshot_path(server, form, storage)
        os.makedirs(os.path.dirname(path), exist_ok=True)
        with open(path, "w", encoding="utf-8") as f:
            f.write(form["snapshot"])
        return 200, b"<data><item><result_code>success</result_code><result_text>stored</result_text></item></data>"
    return handler


def download_xml(server, form, files):
    """mon_download_xml: the snapshot stored for package, language and version (action = storage);
    for an empty version, the highest version stored for that package and language."""
    if not form.get("version") and form.get("action"):
        folder = os.path.join(server.root, "snapshots", os.path.basename(form["action"]))
        prefix = "%s_%s[" % (form.get("package", ""), form.get("language", ""))
        versions = [n[len(prefix):-5] for n in (os.listdir(folder) if os.path.isdir(folder) else []) if n.startswith(prefix) and n.endswith("].xml")]
        if versions:
            form = dict(form, version=max(versions, key=lambda v: [int(x) if x.isdigit() else -1 for x in v.split(".")]))
    path = snapshot_path(server, form, form.get("action", ""))
    if not form.get("action") or not os.path.isfile(path):
        return 200, b"<data><result>empty</result></data>"
    with open(path, "rb") as f:
        return 200, f.read()


def kept(server, form, files):
    """mon_patchfile, mon_systeminfo, mon_product_alert, db_autobugreport: what the monitor
    reports is kept under posted/; the reply says it arrived."""
    return 200, b"success"


def update_log(name):
    """mon_setupdatelog(_dev): the log is kept under posted/; its number there is its updates_id."""
    def handler(server, form, files):
        return 200, b"<data><updates_id>%d</updates_id></data>" % len(os.listdir(os.path.join(server.root, "posted", name)))
    return handler


ENDPOINTS = {
    "mon_packages_versions": package_versions,
    "mon_setupdatelog": update_log("mon_setupdatelog"),
    "mon_setupdatelog_dev": update_log("mon_setupdatelog_dev"),
    "mon_patchfile": kept,
    "mon_systeminfo": kept,
    "mon_product_alert": kept,
    "db_autobugreport": kept,
    "mon_upload_update_file": upload_update_file,
    "mon_upload_snapshot_update": upload_snapshot("UpdateSnapshot"),
    "mon_upload_snapshot_release": upload_snapshot("ReleaseSnapshot"),
    "mon_download_xml": download_xml,
    "db_setstats": stats_stored("db_setstats"),
    "db_setdailystats": stats_stored("db_setdailystats"),
    "checkUser": check_user,
    "db_setversion": licence_refused,
    "db_activate": licence_refused,
}


class Handler(BaseHTTPRequestHandler):
    def send(self, status, body, ctype="text/xml; charset=utf-8"):
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def do_GET(self):
        path = urllib.parse.unquote(urllib.parse.urlparse(self.path).path)
        if path == "/generate_204":  # the programs' internet probe (InternetCheckUrl)
            return self.send(204, b"")
        top = path.lstrip("/").split("/")[0]
        if top not in ("files", "appmaker"):  # the update files, 001's AppMaker downloads
            return self.send(404, b"not found")
        local = os.path.normpath(os.path.join(self.server.root, path.lstrip("/")))
        if not local.startswith(os.path.join(self.server.root, top) + os.sep) or not os.path.isfile(local):
            return self.send(404, b"not found")
        with open(local, "rb") as f:
            self.send(200, f.read(), "application/octet-stream")

    do_HEAD = do_GET

    def do_POST(self):
        url = urllib.parse.urlparse(self.path)
        name = os.path.splitext(os.path.basename(url.path))[0]
        form = {k: v[0] for k, v in urllib.parse.parse_qs(url.query).items()}
        files = {}
        length = int(self.headers.get("Content-Length") or 0)
        raw = self.rfile.read(length)
        ctype = self.headers.get("Content-Type", "")
        if ctype.startswith("multipart/form-data"):
            msg = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(b"Content-Type: " + ctype.encode() + b"\r\n\r\n" + raw)
            for part in msg.iter_parts():
                if part.get_filename():
                    files[part.get_filename()] = part.get_payload(decode=True)
                else:
                    form[part.get_param("name", header="content-disposition")] = part.get_payload(decode=True).decode("utf-8", "replace")
        else:
            form.update({k: v[0] for k, v in urllib.parse.parse_qs(raw.decode("utf-8", "replace"), keep_blank_values=True).items()})
        self.keep(name, form, files)
        handler = ENDPOINTS.get(name)
        status, body = handler(self.server, form, files) if handler else reply_file(self.server, name)
        self.send(status, body)

    def keep(self, name, form, files):
        with self.server.lock:
            folder = os.path.join(self.server.root, "posted", name)
            os.makedirs(folder, exist_ok=True)
            n = len(os.listdir(folder)) + 1
            with open(os.path.join(folder, "%04d.txt" % n), "w") as f:
                json.dump({"path": self.path, "form": form, "files": {k: len(v) for k, v in files.items()}}, f, indent=1)

    def log_message(self, fmt, *args):
        sys.stderr.write("server: " + fmt % args + "\n")


class Server(ThreadingMixIn, HTTPServer):
    daemon_threads = True


def make_cert(root):
    folder = os.path.join(root, "cert")
    cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
    if not os.path.isfile(cert):
        os.makedirs(folder, exist_ok=True)
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "365", "-subj", "/CN=127.0.0.1",
                        "-addext", "subjectAltName=IP:127.0.0.1", "-keyout", key, "-out", cert], check=True, capture_output=True)
    return cert, key


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--root", required=True)
    ap.add_argument("--port", type=int, default=8443)
    ap.add_argument("--http", action="store_true", help="plain HTTP instead of TLS")
    ap.add_argument("--salt", default="", help="the salt of checkUser's key h")
    a = ap.parse_args()
    server = Server(("127.0.0.1", a.port), Handler)
    server.root = os.path.abspath(a.root)
    server.lock = threading.Lock()
    server.salt = a.salt
    os.makedirs(os.path.join(server.root, "files"), exist_ok=True)
    if not a.http:
        ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        ctx.load_cert_chain(*make_cert(server.root))
        server.socket = ctx.wrap_socket(server.socket, server_side=True)
    print("serving %s on %s://127.0.0.1:%d" % (server.root, "http" if a.http else "https", a.port), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
