#!/usr/bin/env python3
"""Stand-in for the auction portal server: python3 stubs/portal.py PORT [KEY], on 127.0.0.1. It lets firm m in
when b is the MD5 of today's yyyy/M/d + KEY + m, KEY defaulting to the plug-in's portal key; else 403."""
import datetime, hashlib, http.server, sys, urllib.parse

KEY = sys.argv[2] if len(sys.argv) > 2 else "PORTAL_KEY_PLACEHOLDER"


class Portal(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        query = urllib.parse.parse_qs(urllib.parse.urlsplit(self.path).query)
        firm = query.get("m", [""])[0]
        today = datetime.date.today()
        key = "%d/%d/%d%s%s" % (today.year, today.month, today.day, KEY, firm)
        ok = query.get("b", [""])[0] == hashlib.md5(key.encode()).hexdigest()
        self.send_response(200 if ok else 403)
        self.end_headers()
        self.wfile.write(("The auction portal let firm %s in." % firm if ok else "Wrong portal key.").encode())


http.server.HTTPServer(("127.0.0.1", int(sys.argv[1])), Portal).serve_forever()
