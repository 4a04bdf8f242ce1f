#!/usr/bin/env bash
# Provisions a Samba AD DC on loopback for the DirectoryGroups tests (once), then starts it:
# domain DATOS (datos.test), schema extended with documentoID and TiempoDeDedicacion,
# user ana (Ana Paz, OU=Docencia) in group Docentes, which is in group Personal.
set -euo pipefail
DIR=${AD_DIR:-/tmp/datos-ad}
C=$DIR/etc/smb.conf
if [ ! -f "$DIR/listo" ]; then
    rm -rf "$DIR"
    samba-tool domain provision --realm=DATOS.TEST --domain=DATOS --server-role=dc --dns-backend=NONE \
        --adminpass='Clave.Admin1' --targetdir="$DIR" --option="interfaces=lo" --option="bind interfaces only=yes" >/dev/null 2>&1
    sed -i "s#^\tserver services = .*#\tserver services = ldap\n\tldap server require strong auth = no\n\tlog file = $DIR/log\n\tpid directory = $DIR#" "$C"
    H="-H $DIR/private/sam.ldb -s $C"
    BASE="DC=datos,DC=test"
    SCHEMA="CN=Schema,CN=Configuration,$BASE"
    M() { ldbmodify -H "$DIR/private/sam.ldb" --option="dsdb:schema update allowed=true"; }
    for a in documentoID:1 TiempoDeDedicacion:2; do
        M >/dev/null <<LDIF
dn: CN=${a%:*},$SCHEMA
changetype: add
objectClass: attributeSchema
attributeID: 1.3.6.1.4.1.99999.1.${a#*:}
lDAPDisplayName: ${a%:*}
attributeSyntax: 2.5.5.12
oMSyntax: 64
isSingleValued: TRUE
LDIF
    done
    M >/dev/null <<LDIF
dn: CN=User,$SCHEMA
changetype: modify
add: mayContain
mayContain: documentoID
mayContain: TiempoDeDedicacion
LDIF
    samba-tool ou add "OU=Docencia" $H >/dev/null
    samba-tool user add ana 'Clave.Ana1' --given-name=Ana --surname=Paz --mail-address=ana@datos.test --userou=OU=Docencia $H >/dev/null
    ldbmodify -H "$DIR/private/sam.ldb" >/dev/null <<LDIF
dn: CN=Ana Paz,OU=Docencia,$BASE
changetype: modify
add: documentoID
documentoID: 0102030405
-
add: TiempoDeDedicacion
TiempoDeDedicacion: TC
-
LDIF
    samba-tool group add Docentes $H >/dev/null
    samba-tool group add Personal $H >/dev/null
    samba-tool group addmembers Docentes ana $H >/dev/null
    samba-tool group addmembers Personal Docentes $H >/dev/null
    touch "$DIR/listo"
fi
if ! (echo > /dev/tcp/127.0.0.1/389) 2>/dev/null; then
    samba -s "$C" -D
    for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/389) 2>/dev/null && break; sleep 0.2; done
fi
