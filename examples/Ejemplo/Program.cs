// Example: the Datos library used as its callers use it. The SQL Server stand-in plays the database:
// it gets the rows a real database would return, and shows the calls that the library made.
using System;
using System.Data;
using Datos;
using Datos.Docente.Syllabus;
using SqlServerStandIn;

class Program
{
    static DataTable Tabla(string[] columnas, params object[][] filas)
    {
        var t = new DataTable();
        foreach (var c in columnas) t.Columns.Add(c, filas[0][Array.IndexOf(columnas, c)].GetType());
        foreach (var f in filas) t.Rows.Add(f);
        return t;
    }

    static void Llamada(ServidorSql servidor, string clave)
    {
        var l = servidor.Ultima(clave);
        Console.WriteLine("   llamada: " + l.Texto);
        foreach (var p in l.Parametros) Console.WriteLine("     " + p.Key + " = " + p.Value);
    }

    static void Main()
    {
        using (var servidor = new ServidorSql())
        {
            servidor.Iniciar();

            // Login of a client: the procedure answers with a message
            servidor.Responder("USP_VAlIDAR_LOGIN").Tabla(Tabla(new[] { "mensaje" }, new object[] { "BIENVENIDO" }));
            Console.WriteLine("Login de 'maria': " + new ClienteDAO().ValidarClaveUsuario("maria", "Secreta.1", "01"));
            Llamada(servidor, "USP_VAlIDAR_LOGIN");

            // A client's purchases (tickets)
            servidor.Responder("USP_LISTATICKETXSOCIO").Tabla(Tabla(new[] { "Ticket" },
                new object[] { "T-000123  " }, new object[] { "T-000124  " }));
            var compras = CompraDatos.getInstance().ListaTicketXCliente("45871236");
            Console.WriteLine("Compras del cliente 45871236: " + string.Join(", ", compras.ConvertAll(c => c.Ticket)));
            Llamada(servidor, "USP_LISTATICKETXSOCIO");

            // The CDRs with their percentages
            servidor.Responder("USP_LISTA_CDR_PORCENTAJE").Tabla(Tabla(new[] { "CDRPS", "Apodo" },
                new object[] { "PS01 ", " Lima Centro" }, new object[] { "PS02", "Arequipa " }));
            foreach (var cdr in CdrDAO.getInstance().ListaCDRPorcentaje())
                Console.WriteLine("CDR " + cdr.CDRPS + ": " + cdr.Apodo);

            // A teacher's last syllabus
            servidor.Responder("from  [dbo].[SD_informacionSyllabusDocente]").Tabla(Tabla(new[] { "sxdoc_codigo" }, new object[] { 318 }));
            Console.WriteLine("Syllabus del docente 1204: " + Syllabus.cargarCodSyllabus("1204"));
            Llamada(servidor, "SD_informacionSyllabusDocente");
        }
    }
}
