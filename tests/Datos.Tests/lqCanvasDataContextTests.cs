/*
 * Confirms that lqCanvasDataContext, built without a connection string, takes its connection from
 * the Canvas setting and calls p_PeriodosLectivosDocente through LINQ to SQL.
 */
using System.Linq;
using Xunit;

namespace Datos.Tests
{
    public class lqCanvasDataContextTests
    {
        [Fact]
        public void Sin_cadena_usa_la_del_ajuste_de_Canvas()
        {
            var s = Servidor.Nuevo();
            s.Responder("p_PeriodosLectivosDocente").Tabla(Ayuda.Tabla(new { plec_codigo = "P25", Periodo = "2025-1", enrollment_term_id = "9" }));

            using (var dc = new lqCanvasDataContext())
            {
                var periodos = dc.p_PeriodosLectivosDocente("0102").ToArray();

                Assert.Equal("P25", periodos.Single().plec_codigo);
                // The parameterless constructor connects to the CanvasDataLevel1 database. The
                // command text checked after dispose shows the cédula bound as @Cedula = @p0.
                Assert.Equal("CanvasDataLevel1", dc.Connection.Database);
            }
            Assert.Contains("[dbo].[p_PeriodosLectivosDocente] @Cedula = @p0", s.Ultima("p_PeriodosLectivosDocente").Texto);
        }
    }
}
