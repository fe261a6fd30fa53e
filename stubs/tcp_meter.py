#!/usr/bin/env python3
"""A plain stand-in for a TCP measuring device (a meter, not rebuilt here), written with the
Python 3 standard library only.

It listens on 127.0.0.1 at a port (default 10001). For each "get data" line it receives it
answers the next line of a readings file (cycling through the file), ended with CRLF, and
prints each exchange. A readings line holds semicolon-separated values with comma decimals,
for example "230,1;231,4;229,8;5,0;12,5".

    python3 stubs/tcp_meter.py readings.txt [port]
"""
import socketserver
import sys


class MeterHandler(socketserver.StreamRequestHandler):
    def handle(self):
        for request in self.rfile:
            text = request.decode("ascii", "replace").strip()
            if text != "get data":
                print("ignored: %r" % text, flush=True)
                continue
            reply = self.server.readings[self.server.next % len(self.server.readings)]
            self.server.next += 1
            self.wfile.write((reply + "\r\n").encode("ascii"))
            print("%r -> %r" % (text, reply), flush=True)


def main():
    if len(sys.argv) < 2:
        sys.exit(__doc__)
    with open(sys.argv[1], encoding="ascii") as readings_file:
        readings = [line.strip() for line in readings_file if line.strip()]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 10001
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    with socketserver.ThreadingTCPServer(("127.0.0.1", port), MeterHandler) as server:
        server.readings = readings
        server.next = 0
        print("tcp meter on 127.0.0.1:%d with %d readings" % (port, len(readings)), flush=True)
        server.serve_forever()


if __name__ == "__main__":
    main()
