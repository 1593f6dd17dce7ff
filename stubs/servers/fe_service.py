# Stand-in for the e-invoice web service (WSFEBuilder, SOAP 1.1, operation procesarTextoPlano) on 127.0.0.1:8731.
# It checks the user and password and the trama against its control text, and answers with an XML text whose
# first element holds, in order, the return code, a control value, the message and the authorisation code (CAE).
import hashlib, os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.etree import ElementTree
from xml.sax.saxutils import escape

USUARIO = os.environ.get('FE_USUARIO', 'BRATETO')
CLAVE = os.environ.get('FE_CLAVE', 'FEBRATETO')


def responder(usuario, clave, cedula, trama, control):
    if usuario != USUARIO or clave != CLAVE:
        return 'E0001', control, 'Usuario o clave no validos', ''
    partes = control.split('|')
    lineas = trama.split('|')
    if len(partes) != 3 or not cedula or lineas[0] != partes[0] or len(lineas) - 5 != int('0' + partes[2]):
        return 'E0002', control, 'Trama mal formada', ''
    cae = hashlib.sha256((cedula + '|' + trama).encode()).hexdigest()[:20].upper()
    return 'S0001', control, 'Documento ' + partes[0] + ' aceptado', cae


class Manejador(BaseHTTPRequestHandler):
    # HTTP/1.1, as the real service: the client's "Expect: 100-continue" gets its "100 Continue" at once.
    protocol_version = 'HTTP/1.1'

    def do_POST(self):
        cuerpo = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        operacion = next(e for e in ElementTree.fromstring(cuerpo).iter() if e.tag.endswith('procesarTextoPlano'))
        valores = [(e.text or '') for e in operacion]
        codigo, control, mensaje, cae = responder(*valores)
        resultado = ('<RESPUESTA><CODIGORETORNO>%s</CODIGORETORNO><CONTROL>%s</CONTROL><MENSAJE>%s</MENSAJE><CAE>%s</CAE></RESPUESTA>'
                     % (codigo, escape(control), escape(mensaje), cae))
        salida = ('<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body>'
                  '<procesarTextoPlanoResponse xmlns="http://tempuri.org/"><procesarTextoPlanoResult>%s</procesarTextoPlanoResult>'
                  '</procesarTextoPlanoResponse></s:Body></s:Envelope>' % escape(resultado)).encode()
        self.send_response(200)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(salida)))
        self.end_headers()
        self.wfile.write(salida)


ThreadingHTTPServer(('127.0.0.1', 8731), Manejador).serve_forever()
