#!/usr/bin/env python3
"""Stand-in for the signing portal, which cannot be had here.

Serves the documents to sign over HTTPS (GET: files of a folder) and takes the signed ones back
(POST: the body is stored in an uploads folder) answering in the program's protocol: "0=" and a
message, or "1=" and why. Prints one line per request: method, path, Cookie header and the
subject of the TLS client certificate, if one was sent.
"""
import argparse
import functools
import os
import re
import ssl
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))


class PortalHandler(SimpleHTTPRequestHandler):
    uploads = None

    def log_message(self, format, *args):
        pass

    def log_request(self, code='-', size='-'):
        cert = self.connection.getpeercert()
        subject = ', '.join('%s=%s' % pair for rdn in cert.get('subject', ()) for pair in rdn) if cert else 'none'
        print('%s %s cookie=%s client-cert=%s' % (self.command, self.path, self.headers.get('Cookie', 'none'), subject), flush=True)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length') or 0))
        if not body:
            answer = '1=No signed document received: the upload was empty.'
        else:
            name = re.sub(r'[^A-Za-z0-9_.-]+', '_', self.path.strip('/')) or 'upload'
            ext = '.pdf' if body.startswith(b'%PDF') else '.xml'
            counter = 1
            path = os.path.join(self.uploads, '%s-%d%s' % (name, counter, ext))
            while os.path.exists(path):
                counter += 1
                path = os.path.join(self.uploads, '%s-%d%s' % (name, counter, ext))
            with open(path, 'wb') as f:
                f.write(body)
            answer = '0=Signed document received (%d bytes).' % len(body)
        data = answer.encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'text/plain; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument('--port', type=int, default=int(os.environ.get('PORTAL_PORT', 8443)))
    parser.add_argument('--site', default=os.path.join(HERE, 'site'))
    parser.add_argument('--uploads', default=os.path.join(HERE, '.local', 'uploads'))
    parser.add_argument('--cert', required=True, help='PEM certificate for localhost')
    parser.add_argument('--key', required=True, help='its PEM private key')
    parser.add_argument('--client-ca', help='PEM certificate trusted for TLS client certificates')
    args = parser.parse_args()

    os.makedirs(args.uploads, exist_ok=True)
    PortalHandler.uploads = args.uploads
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(args.cert, args.key)
    if args.client_ca:
        context.verify_mode = ssl.CERT_OPTIONAL
        context.load_verify_locations(args.client_ca)

    server = ThreadingHTTPServer(('127.0.0.1', args.port), functools.partial(PortalHandler, directory=args.site))
    server.socket = context.wrap_socket(server.socket, server_side=True)
    print('portal: https://localhost:%d/ serving %s, uploads to %s' % (args.port, args.site, args.uploads), flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
