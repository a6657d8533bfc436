#!/usr/bin/env python3
"""Stand-in for a GPS receiver, for the program's GPS port.

`python3 stubs/gpsreceiver.py <port> <lat> <lon>` listens on 127.0.0.1 at that port (point the
program at it with PNSC_COM<n>=127.0.0.1:<port>) and sends each client a $GPRMC and a $GPGGA
sentence once a second, with their checksums, for that position (degrees, north and east positive)
and the current UTC time.
"""
import socket
import sys
import threading
import time


def sentence(body):
    check = 0
    for c in body.encode():
        check ^= c
    return "$%s*%02X\r\n" % (body, check)


def nmea(value, width, hemispheres):
    """Degrees as NMEA's "ddmm.mmmm,H" ("dddmm.mmmm,H" for a longitude)."""
    hemisphere = hemispheres[value < 0]
    value = abs(value)
    return "%0*d%07.4f,%s" % (width, int(value), (value - int(value)) * 60, hemisphere)


def main():
    port, lat, lon = int(sys.argv[1]), float(sys.argv[2]), float(sys.argv[3])
    position = nmea(lat, 2, "NS") + "," + nmea(lon, 3, "EW")
    server = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(("127.0.0.1", port))
    server.listen(5)
    clients = []

    def accept():
        while True:
            clients.append(server.accept()[0])

    threading.Thread(target=accept, daemon=True).start()
    while True:
        t = time.gmtime()
        hms = time.strftime("%H%M%S.00", t)
        data = (sentence("GPRMC,%s,A,%s,0.0,0.0,%s,,,A" % (hms, position, time.strftime("%d%m%y", t)))
                + sentence("GPGGA,%s,%s,1,08,1.0,0.0,M,0.0,M,," % (hms, position))).encode()
        for client in list(clients):
            try:
                client.sendall(data)
            except OSError:
                clients.remove(client)
                client.close()
        time.sleep(1)


if __name__ == "__main__":
    main()
