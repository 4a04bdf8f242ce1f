using System;
using System.Data;
using System.Linq;
using SqlServerStandIn;

namespace Datos.Tests
{
    /// <summary>The one SQL Server stand-in of the test run, on the port of the App.config strings.</summary>
    static class Servidor
    {
        static ServidorSql instancia;

        /// <summary>The stand-in, started on first use, with no calls and no answers.</summary>
        public static ServidorSql Nuevo()
        {
            // The server starts once per test run on one port and is shared by every test. Nuevo
            // clears its calls and answers, so two tests running at once would erase each other's
            // state.
            if (instancia == null)
            {
                instancia = new ServidorSql();
                instancia.Iniciar();
            }
            instancia.Limpiar();
            return instancia;
        }
    }

    static class Ayuda
    {
        /// <summary>A result set from objects (anonymous ones, say): one column per property,
        /// typed as the property (nullable types as their base type), null as DBNull.</summary>
        public static DataTable Tabla(params object[] filas)
        {
            var tabla = new DataTable();
            // The first row fixes the columns. An empty array throws IndexOutOfRangeException, and
            // a row of another type fails in GetValue.
            var propiedades = filas[0].GetType().GetProperties();
            // DataTable columns cannot be Nullable<T>, so int? becomes int.
            foreach (var p in propiedades)
                tabla.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            foreach (var fila in filas)
                tabla.Rows.Add(propiedades.Select(p => p.GetValue(fila) ?? DBNull.Value).ToArray());
            return tabla;
        }
    }
}
