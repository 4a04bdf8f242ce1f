// Stand-in for SQL Server (see ServidorSql.cs): one client connection, message by message.
// It runs no SQL; it answers each request with what was put into the ServidorSql.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    sealed class Sesion
    {
        readonly ServidorSql servidor;
        readonly TcpClient cliente;
        readonly NetworkStream red;
        int paquete = 4096;
        long transaccion, contador;

        public Sesion(ServidorSql servidor, TcpClient cliente)
        {
            this.servidor = servidor;
            this.cliente = cliente;
            red = cliente.GetStream();
        }

        public void Atender()
        {
            try
            {
                byte tipo;
                byte[] cuerpo;
                while ((cuerpo = Leer(out tipo)) != null)
                {
                    var r = new Lector(cuerpo);
                    try
                    {
                        Atender(tipo, r);
                    }
                    catch (Exception e) when (!(e is IOException || e is ObjectDisposedException))
                    {
                        var error = new Escritor();
                        error.Error(50000, "SQL Server stand-in: " + e.Message, "");
                        Enviar(error.Done(0xFD, 0x02, 0, 0));
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally { cliente.Close(); }
        }

        void Atender(byte tipo, Lector r)
        {
            switch (tipo)
            {
                case 0x12: Enviar(PreLogin()); break;
                case 0x10: Login(r); break;
                case 0x01: r.SaltarCabeceras(); Atender(false, r.Ucs2((r.Datos.Length - r.Pos) / 2), true, new List<Parametro>()); break;
                case 0x03: Rpc(r); break;
                case 0x0E: Transaccion(r); break;
                case 0x06: Enviar(new Escritor().Done(0xFD, 0x20, 0, 0)); break;
                default: Enviar(new Escritor().Done(0xFD, 0, 0, 0)); break;
            }
        }

        /// <summary>One whole message (packets up to the one with EOM), or null when the client closed.</summary>
        byte[] Leer(out byte tipo)
        {
            tipo = 0;
            var mensaje = new MemoryStream();
            var cabecera = new byte[8];
            do
            {
                if (!Llenar(cabecera)) return null;
                tipo = cabecera[0];
                var datos = new byte[(cabecera[2] << 8 | cabecera[3]) - 8];
                if (!Llenar(datos)) return null;
                mensaje.Write(datos, 0, datos.Length);
            } while ((cabecera[1] & 0x01) == 0);
            return mensaje.ToArray();
        }

        bool Llenar(byte[] b)
        {
            for (int n = 0, leidos; n < b.Length; n += leidos)
                if ((leidos = red.Read(b, n, b.Length - n)) == 0) return false;
            return true;
        }

        /// <summary>Sends a reply message, split into packets of the agreed size.</summary>
        void Enviar(Escritor e)
        {
            var datos = e.ToArray();
            int trozo = paquete - 8, numero = 1;
            for (int i = 0; i == 0 || i < datos.Length; i += trozo)
            {
                int n = Math.Min(trozo, datos.Length - i);
                bool ultimo = i + n >= datos.Length;
                var p = new byte[n + 8];
                p[0] = 0x04; p[1] = (byte)(ultimo ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                p[5] = 51; p[6] = (byte)numero++;
                Buffer.BlockCopy(datos, i, p, 8, n);
                red.Write(p, 0, p.Length);
                if (ultimo) break;
            }
        }

        /// <summary>
        /// Replies that encryption is not supported, so a client that demands encryption cannot
        /// connect, whereas SQL Server can negotiate TLS.
        /// </summary>
        static Escritor PreLogin()
        {
            // VERSION (6 bytes), ENCRYPTION = NOT_SUP, INSTOPT = 0, MARS = off
            var e = new Escritor();
            e.Bytes(0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF);
            e.Bytes(15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00);
            return e;
        }

        /// <summary>
        /// Unlike SQL Server, this checks no user name or password: any login is accepted and
        /// answered with the database name it carries, or master when it carries none.
        /// </summary>
        void Login(Lector r)
        {
            int pedido = BitConverter.ToInt32(r.Datos, 8);
            int ib = BitConverter.ToUInt16(r.Datos, 68), cch = BitConverter.ToUInt16(r.Datos, 70);
            var baseDatos = cch > 0 ? Encoding.Unicode.GetString(r.Datos, ib, cch * 2) : "master";
            int tamano = pedido >= 512 && pedido <= 32767 ? pedido : 4096;
            var e = new Escritor();
            e.Env(1, Escritor.BVarchar(baseDatos), Escritor.BVarchar("master"));
            e.Env(7, new byte[] { 5 }.Concat(Escritor.Intercalacion).ToArray(), new byte[] { 0 });
            e.Env(4, Escritor.BVarchar(tamano.ToString()), Escritor.BVarchar("4096"));
            var nombre = Escritor.BVarchar("Microsoft SQL Server");
            e.Bytes(0xAD); e.U16(1 + 4 + nombre.Length + 4); e.Bytes(1, 0x74, 0, 0, 4); e.Bytes(nombre); e.Bytes(15, 0, 0x07, 0xD0);
            e.Done(0xFD, 0, 0, 0);
            Enviar(e);
            paquete = tamano;
        }

        void Rpc(Lector r)
        {
            r.SaltarCabeceras();
            int largo = r.U16();
            string nombre = largo == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "sp_#") : r.Ucs2(largo);
            r.U16();
            var ps = new List<Parametro>();
            while (r.Pos < r.Datos.Length && r.Datos[r.Pos] < 0x80)
            {
                var p = new Parametro { Indice = ps.Count, Nombre = r.Ucs2(r.U8()) };
                p.Salida = (r.U8() & 0x01) != 0;
                p.Valor = r.Valor();
                ps.Add(p);
            }
            nombre = ServidorSql.Normalizar(nombre);
            // sp_reset_connection gets only a DONE reply here, whereas SQL Server would also reset
            // the session's state.
            if (nombre.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase))
                Enviar(new Escritor().Done(0xFE, 0, 0xE0, 0));
            else if (nombre.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                Atender(false, (string)ps[0].Valor, false, ps.Skip(2).ToList());
            else
                Atender(true, nombre, false, ps);
        }

        void Atender(bool procedimiento, string texto, bool lote, List<Parametro> ps)
        {
            var parametros = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in ps) parametros[p.Nombre] = p.Valor;
            var resp = servidor.Registrar(new Llamada { Texto = texto, EsProcedimiento = procedimiento, Parametros = parametros });
            var e = new Escritor();
            byte fin = lote ? (byte)0xFD : (byte)0xFE;
            if (resp?.NumeroError != null)
            {
                e.Error(resp.NumeroError.Value, resp.MensajeError, procedimiento ? texto : "");
                e.Done(fin, 0x02, 0xE0, 0);
            }
            else
            {
                foreach (var t in resp?.Tablas ?? new List<System.Data.DataTable>()) e.Tabla(t, lote ? (byte)0xFD : (byte)0xFF);
                if (!lote)
                {
                    e.Bytes(0x79); e.I32(resp?.Devuelto ?? 0);
                    foreach (var p in ps.Where(p => p.Salida))
                        e.ValorDevuelto(p.Indice, p.Nombre, resp != null && resp.Salidas.TryGetValue(p.Nombre, out var v) ? v : p.Valor);
                }
                e.Done(fin, 0x10, lote ? 0xC5 : 0xE0, resp?.Afectadas ?? 0);
            }
            Enviar(e);
        }

        /// <summary>
        /// Transactions are only recorded as text and given a counter-based id; unlike SQL Server,
        /// nothing is isolated, and a rollback undoes nothing.
        /// </summary>
        void Transaccion(Lector r)
        {
            r.SaltarCabeceras();
            int pedido = r.U16();
            var e = new Escritor();
            var vacio = new byte[] { 0 };
            var actual = new byte[] { 8 }.Concat(BitConverter.GetBytes(transaccion)).ToArray();
            string texto = pedido == 5 ? "BEGIN TRANSACTION" : pedido == 7 ? "COMMIT TRANSACTION" : pedido == 8 ? "ROLLBACK TRANSACTION" : null;
            if (texto != null) servidor.Registrar(new Llamada { Texto = texto, Parametros = new Dictionary<string, object>() });
            if (pedido == 5)
            {
                transaccion = ++contador + 1000;
                e.Env(8, new byte[] { 8 }.Concat(BitConverter.GetBytes(transaccion)).ToArray(), vacio);
            }
            else if (pedido == 7 || pedido == 8)
            {
                e.Env((byte)(pedido == 7 ? 9 : 10), vacio, actual);
                transaccion = 0;
            }
            e.Done(0xFD, 0, 0, 0);
            Enviar(e);
        }
    }

    sealed class Parametro
    {
        public int Indice;
        public string Nombre;
        public bool Salida;
        public object Valor;
    }
}
