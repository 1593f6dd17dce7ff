# Stand-in for the servers app D calls, on 127.0.0.1:8732, answering from what it is sent and from data/highway.json:
#  /api/tolls/...                 the toll API (GetFromToll, GetToToll, GetToll, GetTollFare, GetCameraFile)
#  /maps/api/directions/json      the directions service (distance and time from the two coordinates, no route off the road)
#  /devstoreaccount1/cctvfeedfs/  the Azure Files share as WindowsAzure.Storage calls it, and the camera store's plain GET
import base64, datetime, json, math, os, struct, zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs, unquote

AQUI = os.path.dirname(os.path.abspath(__file__))
DATOS = json.load(open(os.path.join(AQUI, 'data', 'highway.json')))
PLAZAS = DATOS['plazas']
SHARE = os.environ.get('FILE_SHARE_DIR', '/tmp/brivinix-file-share')


def numero(texto):
    return float(unquote(texto).replace(',', '.'))


def placeholder(nombre):
    # A small blank grey PNG, its shade taken from the camera's name.
    gris = sum(nombre.encode()) % 128 + 64
    filas = b''.join(b'\x00' + bytes([gris] * 8) for _ in range(8))
    trozo = lambda tipo, d: struct.pack('>I', len(d)) + tipo + d + struct.pack('>I', zlib.crc32(tipo + d))
    return (b'\x89PNG\r\n\x1a\n' + trozo(b'IHDR', struct.pack('>IIBBBBB', 8, 8, 8, 0, 0, 0, 0))
            + trozo(b'IDAT', zlib.compress(filas)) + trozo(b'IEND', b''))


def distancia(lat1, lon1, lat2, lon2):
    p1, p2 = math.radians(lat1), math.radians(lat2)
    a = math.sin((p2 - p1) / 2) ** 2 + math.cos(p1) * math.cos(p2) * math.sin(math.radians(lon2 - lon1) / 2) ** 2
    return 6371 * 2 * math.asin(math.sqrt(a))


def km_de(lat, lon):
    # Projects the position on the highway, plaza to plaza, and interpolates its KM.
    mejor = None
    for a, b in zip(PLAZAS, PLAZAS[1:]):
        dx, dy = b['Long'] - a['Long'], b['Lat'] - a['Lat']
        t = max(0.0, min(1.0, ((lon - a['Long']) * dx + (lat - a['Lat']) * dy) / (dx * dx + dy * dy)))
        d = math.hypot(a['Long'] + t * dx - lon, a['Lat'] + t * dy - lat)
        if mejor is None or d < mejor[0]:
            mejor = (d, float(a['KM']) + t * (float(b['KM']) - float(a['KM'])))
    return round(mejor[1], 3)


def toll(p):
    return {'PlazaAbbre': p['Abbre'], 'PlazaName': p['Name'], 'Lat': str(p['Lat']), 'Long': str(p['Long'])}


def plaza(abbre):
    return next(p for p in PLAZAS if p['Abbre'] == abbre)


def api(partes):
    ruta = partes[0]
    if ruta == 'GetFromToll':
        lat, lon = numero(partes[1]), numero(partes[2])
        return json.dumps([toll(p) for p in sorted(PLAZAS, key=lambda p: distancia(lat, lon, p['Lat'], p['Long']))[:5]])
    if ruta == 'GetToToll':
        plaza(partes[1])
        return json.dumps([toll(p) for p in PLAZAS])
    if ruta == 'GetToll':
        desde, hasta = float(plaza(partes[1])['KM']), float(plaza(partes[2])['KM'])
        bajo, alto = min(desde, hasta), max(desde, hasta)
        items = [dict(Type='Toll', Abbre=p['Abbre'], TollName=p['Name'], KMLocation=p['KM']) for p in PLAZAS]
        items += [dict(i, KMLocation=i['KM']) for i in DATOS['items']]
        aqui = km_de(numero(partes[3]), numero(partes[4]))
        items.append(dict(Type='MyLocation', TollName='', KMLocation=str(aqui)))
        items = [i for i in items if bajo <= float(i['KMLocation']) <= alto]
        items.sort(key=lambda i: float(i['KMLocation']), reverse=hasta < desde)
        campos = ['Type', 'Abbre', 'TollName', 'KMLocation', 'Filename', 'IncidentType', 'IncidentTypeCode', 'IncidentBody']
        return json.dumps([{c: i.get(c) for c in campos} for i in items])
    if ruta == 'GetTollFare':
        tarifa = DATOS['rate_per_km'].get(partes[3])
        km = abs(float(plaza(partes[2])['KM']) - float(plaza(partes[1])['KM']))
        return '' if tarifa is None or km == 0 else '%.2f' % (tarifa * km)
    if ruta == 'GetCameraFile':
        with open(os.path.join(SHARE, 'cctvfeedfs', os.path.basename(unquote(partes[1]))), 'rb') as f:
            return base64.b64encode(f.read()).decode()
    raise KeyError(ruta)


def direcciones(consulta):
    (lat1, lon1), (lat2, lon2) = [map(float, consulta[k][0].split(',')) for k in ('origin', 'destination')]
    # A point more than 50 km from every plaza is off the road network: no route reaches it.
    if any(min(distancia(lat, lon, p['Lat'], p['Long']) for p in PLAZAS) > 50 for lat, lon in ((lat1, lon1), (lat2, lon2))):
        return json.dumps({'status': 'ZERO_RESULTS', 'routes': []})
    km = distancia(lat1, lon1, lat2, lon2) * 1.25
    minutos = max(1, round(km / 90 * 60))
    horas, mins = divmod(minutos, 60)
    duracion = ('%d hour%s ' % (horas, 's' if horas > 1 else '') if horas else '') + '%d min%s' % (mins, 's' if mins != 1 else '')
    return json.dumps({'status': 'OK', 'routes': [{'legs': [{'distance': {'text': '%.1f km' % km, 'value': round(km * 1000)},
                                                            'duration': {'text': duracion, 'value': minutos * 60}}]}]})


class Manejador(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def responder(self, codigo, cuerpo=b'', cabeceras=None, tipo='text/plain; charset=utf-8'):
        if isinstance(cuerpo, str):
            cuerpo = cuerpo.encode()
        self.send_response(codigo)
        self.send_header('Content-Type', tipo)
        self.send_header('x-ms-request-id', '1')
        self.send_header('x-ms-version', self.headers.get('x-ms-version', '2018-03-28'))
        for k, v in (cabeceras or {}).items():
            self.send_header(k, v)
        self.send_header('Content-Length', str(cabeceras.get('Content-Length', len(cuerpo)) if cabeceras else len(cuerpo)))
        self.end_headers()
        if self.command != 'HEAD':
            self.wfile.write(cuerpo)

    def error_azure(self, codigo, nombre):
        self.responder(codigo, '<?xml version="1.0" encoding="utf-8"?><Error><Code>%s</Code><Message>%s</Message></Error>' % (nombre, nombre),
                       {'x-ms-error-code': nombre}, 'application/xml')

    def archivos(self, ruta, consulta):
        partes = ruta.split('/')[2:]
        share = os.path.join(SHARE, partes[0])
        fecha = {'Last-Modified': datetime.datetime.utcnow().strftime('%a, %d %b %Y %H:%M:%S GMT'), 'ETag': '"0x1"'}
        restype = consulta.get('restype', [''])[0]
        if restype == 'share' or (restype == 'directory' and len(partes) == 1):
            existe = os.path.isdir(share)
            if self.command == 'PUT':
                if existe:
                    return self.error_azure(409, 'ShareAlreadyExists' if restype == 'share' else 'ResourceAlreadyExists')
                os.makedirs(share)
                return self.responder(201, '', fecha)
            return self.responder(200, '', fecha) if existe else self.error_azure(404, 'ShareNotFound')
        archivo = os.path.join(share, *map(unquote, partes[1:]))
        if not os.path.isfile(archivo):
            return self.error_azure(404, 'ResourceNotFound')
        datos = open(archivo, 'rb').read()
        cab = dict(fecha, **{'x-ms-type': 'File', 'Accept-Ranges': 'bytes'})
        rango = self.headers.get('x-ms-range') or self.headers.get('Range')
        if rango and self.command == 'GET':
            inicio, _, fin = rango.split('=')[1].partition('-')
            inicio, fin = int(inicio), min(int(fin or len(datos) - 1), len(datos) - 1)
            cab['Content-Range'] = 'bytes %d-%d/%d' % (inicio, fin, len(datos))
            return self.responder(206, datos[inicio:fin + 1], cab, 'application/octet-stream')
        if self.command == 'HEAD':
            cab['Content-Length'] = len(datos)
        self.responder(200, datos, cab, 'application/octet-stream')

    def do_GET(self):
        url = urlsplit(self.path)
        try:
            if url.path.startswith('/api/tolls/'):
                self.responder(200, api(url.path[len('/api/tolls/'):].split('/')), tipo='application/json')
            elif url.path == '/maps/api/directions/json':
                self.responder(200, direcciones(parse_qs(url.query)), tipo='application/json')
            elif url.path.startswith('/devstoreaccount1/'):
                self.archivos(url.path, parse_qs(url.query))
            else:
                self.responder(404, 'not found')
        except (KeyError, StopIteration, IndexError, ValueError, OSError) as e:
            self.responder(404, 'not found: %s' % e)

    do_HEAD = do_GET
    do_PUT = do_GET


os.makedirs(os.path.join(SHARE, 'cctvfeedfs'), exist_ok=True)
for camara in {i['Filename'] for i in DATOS['items'] if i.get('Filename')}:
    ruta = os.path.join(SHARE, 'cctvfeedfs', camara)
    if not os.path.exists(ruta):
        open(ruta, 'wb').write(placeholder(camara))
ThreadingHTTPServer(('127.0.0.1', 8732), Manejador).serve_forever()
