// Stand-in for SQL Server. It speaks the TDS protocol that Mono's SqlClient sends, on 127.0.0.1,
// but it runs no SQL: it records each call (procedure name or SQL text, with its parameters)
// and answers with what its caller (a test or the example) put into it.
using System;
using System.Collections.Generic;
using System.Data;

namespace SqlServerStandIn
{
    public sealed class ServidorSql : IDisposable
    {
        public ServidorSql(int puerto = 1433) { Puerto = puerto; }

        public int Puerto { get; }

        /// <summary>Starts listening on 127.0.0.1:Puerto.</summary>
        public void Iniciar() { throw new NotImplementedException(); }

        /// <summary>The answer for a procedure name (schema and brackets ignored, case-insensitive),
        /// or else for a fragment of the SQL text. Registering the same key again replaces it.</summary>
        public Respuesta Responder(string procedimientoOFragmento) { throw new NotImplementedException(); }

        /// <summary>Every call received, in order. Transactions appear as "BEGIN TRANSACTION",
        /// "COMMIT TRANSACTION" and "ROLLBACK TRANSACTION".</summary>
        public IReadOnlyList<Llamada> Llamadas { get { throw new NotImplementedException(); } }

        /// <summary>The last call to this procedure, or whose SQL text holds this fragment; null if none.</summary>
        public Llamada Ultima(string procedimientoOFragmento) { throw new NotImplementedException(); }

        /// <summary>Forgets every call and every answer.</summary>
        public void Limpiar() { throw new NotImplementedException(); }

        public void Dispose() { }
    }

    public sealed class Respuesta
    {
        /// <summary>Adds a result set.</summary>
        public Respuesta Tabla(DataTable tabla) { throw new NotImplementedException(); }
        /// <summary>Rows affected.</summary>
        public Respuesta Filas(int afectadas) { throw new NotImplementedException(); }
        /// <summary>Value of an output parameter ("@x").</summary>
        public Respuesta Salida(string parametro, object valor) { throw new NotImplementedException(); }
        /// <summary>The procedure's return value.</summary>
        public Respuesta Retorno(int valor) { throw new NotImplementedException(); }
        /// <summary>The call fails: the client sees a SqlException with this number and message.</summary>
        public Respuesta Error(int numero, string mensaje) { throw new NotImplementedException(); }
    }

    public sealed class Llamada
    {
        /// <summary>Procedure name without schema or brackets, or the SQL text.</summary>
        public string Texto { get; internal set; }
        public bool EsProcedimiento { get; internal set; }
        /// <summary>Parameter values by name ("@x"; case-insensitive), DBNull.Value for NULL.</summary>
        public IReadOnlyDictionary<string, object> Parametros { get; internal set; }
        /// <summary>A parameter's value; the name may be given with or without '@'.</summary>
        public object this[string parametro] { get { throw new NotImplementedException(); } }
    }
}
