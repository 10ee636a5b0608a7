#!/usr/bin/env python3
"""Stand-in SQL Server for the export to SQL Server: it answers the part of Microsoft's TDS
protocol that Mono's System.Data.SqlClient uses on the exporter's path (login, SQL batches,
sp_executesql calls) and hands each statement on to SQLite, one database file per Initial Catalog.

    python3 tds_server.py PORT [DATA_FOLDER]

It listens on 127.0.0.1 only. SQLite's errors go back to the client as SQL errors.
"""
import os, re, socketserver, sqlite3, struct, sys

PACKET_SIZE = 4096
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
DONE_MORE, DONE_ERROR, DONE_COUNT = 0x01, 0x02, 0x10


def utf16(text):
    return str(text).encode('utf-16-le')


def b_varchar(text):
    return bytes([len(text)]) + utf16(text)


def us_varchar(text):
    return struct.pack('<H', len(text)) + utf16(text)


def token(kind, body):
    return bytes([kind]) + struct.pack('<H', len(body)) + body


def done(status, count=0):
    return b'\xFD' + struct.pack('<HHQ', status, 0, count)


def error(message):
    return token(0xAA, struct.pack('<iBB', 50000, 1, 16) + us_varchar(message) + b_varchar('sqlserver')
                 + b_varchar('') + struct.pack('<i', 1))


def result_set(cursor, sql, with_rows):
    """COLMETADATA with every column an updatable nvarchar, TABNAME and COLINFO naming the base
    table (the command builder needs them), then the rows."""
    names = [d[0] for d in cursor.description]
    out = b'\x81' + struct.pack('<H', len(names))
    for name in names:
        out += struct.pack('<IHBH', 0, 0x0009, 0xE7, 8000) + COLLATION + b_varchar(name)
    table = re.search(r'from\s+\[?([^\]\s;]+)', sql, re.I)
    out += token(0xA4, b'\x01' + us_varchar(table.group(1) if table else ''))
    out += token(0xA5, b''.join(bytes([i + 1, 1, 0]) for i in range(len(names))))
    for row in (cursor.fetchall() if with_rows else []):
        out += b'\xD1' + b''.join(b'\xFF\xFF' if v is None else struct.pack('<H', len(utf16(v))) + utf16(v)
                                  for v in row)
    return out


class Session(socketserver.BaseRequestHandler):
    def receive(self):
        kind, data = None, b''
        while True:
            header = self.read(8)
            if not header:
                return None, None
            kind, status, length = struct.unpack('>BBH', header[:4])
            data += self.read(length - 8)
            if status & 0x01:
                return kind, data

    def read(self, count):
        data = b''
        while len(data) < count:
            chunk = self.request.recv(count - len(data))
            if not chunk:
                return b''
            data += chunk
        return data

    def send(self, data):
        for start in range(0, max(len(data), 1), PACKET_SIZE - 8):
            part = data[start:start + PACKET_SIZE - 8]
            last = start + PACKET_SIZE - 8 >= len(data)
            self.request.sendall(struct.pack('>BBHHBB', 0x04, 1 if last else 0, len(part) + 8, 0, 1, 0) + part)

    def handle(self):
        self.db = None
        while True:
            kind, data = self.receive()
            if kind is None:
                return
            if kind == 0x12:    # PRELOGIN: version, and encryption not supported
                self.send(b'\x00\x00\x0B\x00\x06\x01\x00\x11\x00\x01\xFF' + bytes([15, 0, 0, 0, 0, 0]) + b'\x02')
            elif kind == 0x10:  # LOGIN7: open the database named by Initial Catalog
                offset, length = struct.unpack_from('<HH', data, 68)
                name = data[offset:offset + 2 * length].decode('utf-16-le') or 'master'
                self.db = sqlite3.connect(os.path.join(self.server.folder, name + '.sqlite'), isolation_level=None)
                ack = b'\x01' + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar('sqlserver') + bytes([15, 0, 0, 0])
                self.send(token(0xE3, b'\x07\x05' + COLLATION + b'\x00') + token(0xAD, ack) + done(0))
            elif kind == 0x01:  # SQL batch after its ALL_HEADERS
                self.send(self.run(data[struct.unpack_from('<I', data)[0]:].decode('utf-16-le'), {}))
            elif kind == 0x03:  # RPC: sp_executesql with the statement, declarations and values
                self.send(self.run(*self.rpc(data[struct.unpack_from('<I', data)[0]:])))

    def rpc(self, data):
        position = 4 + 2 if data[:2] == b'\xFF\xFF' else 2 + 2 * struct.unpack_from('<H', data)[0] + 2
        values = []
        while position < len(data):
            name_length = data[position]
            name = data[position + 1:position + 1 + 2 * name_length].decode('utf-16-le')
            position += 1 + 2 * name_length + 1
            if data[position] != 0xE7:  # NVARCHAR: the builder's parameters are all of this type
                raise ValueError('parameter type 0x%02X not handled' % data[position])
            max_length = struct.unpack_from('<H', data, position + 1)[0]
            position += 1 + 2 + 5
            if max_length == 0xFFFF:    # nvarchar(max), a long text: total length, chunks, zero
                position, value = position + 8, b''
                while True:
                    chunk = struct.unpack_from('<I', data, position)[0]
                    position += 4
                    if chunk == 0:
                        break
                    value, position = value + data[position:position + chunk], position + chunk
                values.append((name, value.decode('utf-16-le')))
                continue
            length = struct.unpack_from('<H', data, position)[0]
            position += 2
            values.append((name, None if length == 0xFFFF else data[position:position + length].decode('utf-16-le')))
            position += 0 if length == 0xFFFF else length
        statement = values[0][1]
        return statement, {name.lstrip('@'): value for name, value in values[2:]}

    def run(self, batch, parameters):
        # The command builder wraps its schema query in SET statements, not all ended by ';'.
        format_only = re.search(r'set\s+fmtonly\s+on', batch, re.I) is not None
        batch = re.sub(r'\bset\s+(fmtonly|no_browsetable)\s+(on|off)\b', ';', batch, flags=re.I)
        statements = [s.strip() for s in batch.split(';') if s.strip()] or ['']
        out = b''
        for index, sql in enumerate(statements):
            more = DONE_MORE if index < len(statements) - 1 else 0
            try:
                cursor = self.db.execute(sql, parameters) if sql else None
            except sqlite3.Error as e:
                return out + error(str(e)) + done(DONE_ERROR)
            if cursor is not None and cursor.description:
                out += result_set(cursor, sql, not format_only) + done(more)
            else:
                count = max(cursor.rowcount, 0) if cursor is not None else 0
                out += done(more | DONE_COUNT, count)
        return out


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


if __name__ == '__main__':
    server = Server(('127.0.0.1', int(sys.argv[1])), Session)
    server.folder = sys.argv[2] if len(sys.argv) > 2 else '.'
    print('listening on 127.0.0.1:%d' % server.server_address[1], flush=True)
    server.serve_forever()
