"""Stand-in for the HealthCore PolicyInsured API, for running and testing the service on this machine.

python3 stubs/healthcore.py PORT DATAFILE serves GET /HealthCore/PolicyInsured/{policy}/null on 127.0.0.1
with that policy's record from DATAFILE, and 404 for a policy the file doesn't hold."""
import json
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import unquote

with open(sys.argv[2]) as f:
    policies = json.load(f)


class PolicyInsured(BaseHTTPRequestHandler):
    def do_GET(self):
        match = re.fullmatch(r"/HealthCore/PolicyInsured/([^/]+)/null", self.path)
        record = match and policies.get(unquote(match.group(1)))
        if not record:
            self.send_error(404)
            return
        body = json.dumps({"Response": record}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(sys.argv[1])), PolicyInsured).serve_forever()
