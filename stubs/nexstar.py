#!/usr/bin/env python3
"""Stand-in for a NexStar hand control, for the program's scope port.

Listens on 127.0.0.1 at the port given on the command line (point the program at it with
PNSC_COM<n>=127.0.0.1:<port>) and answers the serial commands from its own state: the RA/Dec and
Azm/Alt pairs that GoTo and Sync set and fixed-rate slews move while they run, the tracking mode,
the location and the time; version 4.21, model 12 (6/8 SE), aligned. A plain stand-in: it does not
convert between the two pairs of coordinates, and a GoTo arrives at once.
"""
import calendar
import socket
import sys
import threading
import time

# Degrees per second of the fixed slew rates 0..9.
RATES = [0, 0.008, 0.017, 0.033, 0.067, 0.133, 0.3, 1.0, 2.0, 4.0]
# Bytes that follow each command letter.
ARGS = {"K": 1, "T": 1, "R": 9, "r": 17, "B": 9, "b": 17, "S": 9, "s": 17, "P": 7, "W": 8, "H": 8}


class Scope:
    def __init__(self):
        self.lock = threading.Lock()
        self.pos = {"eq": [0.0, 0.0], "hor": [0.0, 0.0]}  # fractions of a turn: axis 1, axis 2
        self.speed = [0.0, 0.0]  # turns per second of axis 1 (azm motor) and axis 2 (alt motor)
        self.moved = time.time()
        self.tracking = 1
        self.location = bytes([0, 0, 0, 0, 0, 0, 0, 0])
        self.clock = 0.0  # seconds that the scope's clock runs ahead of this machine's UTC
        self.zone, self.dst = 0, 0

    def advance(self):
        now = time.time()
        for pair in self.pos.values():
            for axis in (0, 1):
                pair[axis] = (pair[axis] + self.speed[axis] * (now - self.moved)) % 1.0
        self.moved = now

    def answer(self, cmd, args):
        self.advance()
        if cmd == "K":
            return args
        if cmd == "V":
            return bytes([4, 21])
        if cmd == "m":
            return bytes([12])
        if cmd == "J":
            return bytes([1])
        if cmd == "L":
            return b"0"
        if cmd in "EeZz":
            pair = self.pos["eq" if cmd in "Ee" else "hor"]
            bits = 16 if cmd in "EZ" else 32
            return b",".join(b"%0*X" % (bits // 4, int(v * (1 << bits)) & ((1 << bits) - 1)) for v in pair)
        if cmd in "RrBbSs":
            x, y = args.split(b",")
            bits = 4 * len(x)
            self.pos["hor" if cmd in "Bb" else "eq"] = [int(x, 16) / (1 << bits), int(y, 16) / (1 << bits)]
            return b""
        if cmd == "t":
            return bytes([self.tracking])
        if cmd == "T":
            self.tracking = args[0]
            return b""
        if cmd == "w":
            return self.location
        if cmd == "W":
            self.location = args
            return b""
        if cmd == "h":
            t = time.gmtime(time.time() + self.clock + 3600 * (self.zone + self.dst))
            return bytes([t.tm_hour, t.tm_min, t.tm_sec, t.tm_mon, t.tm_mday, t.tm_year - 2000,
                          self.zone & 0xFF, self.dst])
        if cmd == "H":
            h, mi, s, mo, d, y, zone, dst = args
            self.zone = zone - 256 if zone > 127 else zone
            self.dst = dst
            local = calendar.timegm((2000 + y, mo, d, h, mi, s, 0, 0, 0))
            self.clock = local - 3600 * (self.zone + dst) - time.time()
            return b""
        if cmd == "P":
            if args[0] == 1 and args[2] == 254:  # a motor's version
                return bytes([4, 21])
            if args[0] == 2 and args[1] in (16, 17):  # fixed-rate slew of the azm (16) or alt (17) motor
                sign = 1 if args[2] == 36 else -1
                self.speed[args[1] - 16] = sign * RATES[min(args[3], 9)] / 360.0
            return b""
        return b""


def serve(conn, scope):
    data = b""
    with conn:
        while True:
            chunk = conn.recv(256)
            if not chunk:
                return
            data += chunk
            while data:
                cmd = chr(data[0])
                need = 1 + ARGS.get(cmd, 0)
                if len(data) < need:
                    break
                with scope.lock:
                    reply = scope.answer(cmd, data[1:need])
                data = data[need:]
                conn.sendall(reply + b"#")


def main():
    port = int(sys.argv[1])
    scope = Scope()
    server = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(("127.0.0.1", port))
    server.listen(5)
    while True:
        conn, _ = server.accept()
        threading.Thread(target=serve, args=(conn, scope), daemon=True).start()


if __name__ == "__main__":
    main()
