#!/usr/bin/python3
"""SMTP server for the Correito tests (aiosmtpd, 127.0.0.1:2525). It asks for AUTH (user correo,
password clave) and writes each message it gets to /tmp/datos-correo/<n>.eml, with the envelope
(login, MAIL FROM, RCPT TO) in X-Sobre-* headers before the message itself."""
import os, time
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult, LoginPassword

CARPETA = "/tmp/datos-correo"

def autenticar(server, session, envelope, mechanism, auth_data):
    ok = isinstance(auth_data, LoginPassword) and auth_data.login == b"correo" and auth_data.password == b"clave"
    return AuthResult(success=ok, auth_data=auth_data.login if ok else None)

class Guardar:
    async def handle_DATA(self, server, session, envelope):
        n = len(os.listdir(CARPETA)) + 1
        with open(os.path.join(CARPETA, "%d.eml" % n), "wb") as f:
            f.write(b"X-Sobre-Login: %s\r\n" % (session.auth_data or b""))
            f.write(b"X-Sobre-De: %s\r\n" % envelope.mail_from.encode())
            f.write(b"X-Sobre-Para: %s\r\n" % ",".join(envelope.rcpt_tos).encode())
            f.write(envelope.original_content)
        return "250 OK"

os.makedirs(CARPETA, exist_ok=True)
Controller(Guardar(), hostname="127.0.0.1", port=2525, authenticator=autenticar,
           auth_required=True, auth_require_tls=False).start()
while True:
    time.sleep(3600)
