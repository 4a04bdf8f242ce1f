// Stand-in for SQL Server. It speaks the TDS protocol that Mono's SqlClient sends, on 127.0.0.1,
// but it runs no SQL: it records each call (procedure name or SQL text, with its parameters)
// and answers with what its caller (a test or the example) put into it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public sealed class ServidorSql : IDisposable
    {
        readonly object cerrojo = new object();
        readonly List<Llamada> llamadas = new List<Llamada>();
        readonly List<KeyValuePair<string, Respuesta>> respuestas = new List<KeyValuePair<string, Respuesta>>();
        readonly List<TcpClient> clientes = new List<TcpClient>();
        TcpListener oyente;

        public ServidorSql(int puerto = 1433) { Puerto = puerto; }

        public int Puerto { get; }

        /// <summary>Starts listening on 127.0.0.1:Puerto.</summary>
        public void Iniciar()
        {
            if (oyente != null) return;
            oyente = new TcpListener(IPAddress.Loopback, Puerto);
            oyente.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            oyente.Start();
            new Thread(Aceptar) { IsBackground = true, Name = "ServidorSql" }.Start();
        }

        void Aceptar()
        {
            try
            {
                while (true)
                {
                    var cliente = oyente.AcceptTcpClient();
                    cliente.NoDelay = true;
                    lock (clientes) clientes.Add(cliente);
                    new Thread(() => new Sesion(this, cliente).Atender()) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>The answer for a procedure name (schema and brackets ignored, case-insensitive),
        /// or else for a fragment of the SQL text. Registering the same key again replaces it.</summary>
        public Respuesta Responder(string procedimientoOFragmento)
        {
            var r = new Respuesta();
            lock (cerrojo)
            {
                respuestas.RemoveAll(p => string.Equals(p.Key, procedimientoOFragmento, StringComparison.OrdinalIgnoreCase));
                respuestas.Add(new KeyValuePair<string, Respuesta>(procedimientoOFragmento, r));
            }
            return r;
        }

        /// <summary>Every call received, in order. Transactions appear as "BEGIN TRANSACTION",
        /// "COMMIT TRANSACTION" and "ROLLBACK TRANSACTION".</summary>
        public IReadOnlyList<Llamada> Llamadas { get { lock (cerrojo) return llamadas.ToList(); } }

        /// <summary>The last call to this procedure, or whose SQL text holds this fragment; null if none.</summary>
        public Llamada Ultima(string procedimientoOFragmento)
        {
            lock (cerrojo) return llamadas.LastOrDefault(l => Coincide(l, procedimientoOFragmento));
        }

        /// <summary>Forgets every call and every answer.</summary>
        public void Limpiar()
        {
            lock (cerrojo) { llamadas.Clear(); respuestas.Clear(); }
        }

        public void Dispose()
        {
            oyente?.Stop();
            lock (clientes) { foreach (var c in clientes) c.Close(); clientes.Clear(); }
        }

        // The procedure's own name, as SQL Server reads it: the last part, where a bracketed part keeps its dots.
        internal static string Normalizar(string nombre)
        {
            var n = nombre.Trim();
            if (n.EndsWith("]")) return n.Substring(n.LastIndexOf('[') + 1).TrimEnd(']');
            return n.Substring(n.LastIndexOf('.') + 1);
        }

        static bool Coincide(Llamada l, string clave) => l.EsProcedimiento
            ? string.Equals(l.Texto, Normalizar(clave), StringComparison.OrdinalIgnoreCase)
            : l.Texto.IndexOf(clave, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>Records a call and gives the answer put in for it (null if none).</summary>
        internal Respuesta Registrar(Llamada llamada)
        {
            lock (cerrojo)
            {
                llamadas.Add(llamada);
                // The first registered key that matches wins, so a short SQL fragment can shadow a
                // later, more specific key. A real server would run the SQL instead of looking up
                // a canned answer.
                return respuestas.FirstOrDefault(p => Coincide(llamada, p.Key)).Value;
            }
        }
    }

    public sealed class Respuesta
    {
        internal readonly List<DataTable> Tablas = new List<DataTable>();
        internal readonly Dictionary<string, object> Salidas = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal int Afectadas, Devuelto;
        internal int? NumeroError;
        internal string MensajeError;

        /// <summary>Adds a result set.</summary>
        public Respuesta Tabla(DataTable tabla) { Tablas.Add(tabla); return this; }
        /// <summary>Rows affected.</summary>
        public Respuesta Filas(int afectadas) { Afectadas = afectadas; return this; }
        /// <summary>Value of an output parameter ("@x").</summary>
        public Respuesta Salida(string parametro, object valor) { Salidas[Llamada.Arroba(parametro)] = valor; return this; }
        /// <summary>The procedure's return value.</summary>
        public Respuesta Retorno(int valor) { Devuelto = valor; return this; }
        /// <summary>The call fails: the client sees a SqlException with this number and message.</summary>
        public Respuesta Error(int numero, string mensaje) { NumeroError = numero; MensajeError = mensaje; return this; }
    }

    public sealed class Llamada
    {
        /// <summary>Procedure name without schema or brackets, or the SQL text.</summary>
        public string Texto { get; internal set; }
        public bool EsProcedimiento { get; internal set; }
        /// <summary>Parameter values by name ("@x"; case-insensitive), DBNull.Value for NULL.</summary>
        public IReadOnlyDictionary<string, object> Parametros { get; internal set; }
        /// <summary>A parameter's value; the name may be given with or without '@'.</summary>
        public object this[string parametro]
        {
            get
            {
                if (Parametros.TryGetValue(Arroba(parametro), out var valor)) return valor;
                throw new KeyNotFoundException($"{Texto}: no parameter {parametro}; it got {string.Join(", ", Parametros.Keys)}");
            }
        }

        internal static string Arroba(string nombre) => nombre.StartsWith("@") ? nombre : "@" + nombre;

        public override string ToString() => Texto + " " + string.Join(", ", Parametros.Select(p => p.Key + "=" + p.Value));
    }
}
