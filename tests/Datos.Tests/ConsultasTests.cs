/*
 * Tests the login lookups in Consultas, which query the v_DatosLogin view through
 * lqTiposDataContext with the identity card as a parameter. AddTipos fills a list the caller
 * supplies, and comprobarEstudianteCc returns the matching rows while reporting through a ref
 * message string.
 */
using System.Collections;
using Xunit;

namespace Datos.Tests
{
    // lqTiposDataContext (connection string LoginConnectionString) on Mono's System.Data.Linq.
    public class ConsultasTests
    {
        [Fact]
        public void Lista_los_tipos_de_login_de_la_cedula()
        {
            var s = Servidor.Nuevo();
            s.Responder("SELECT [t0].[tipo]").Tabla(Ayuda.Tabla(new { tipo = 0 }, new { tipo = 2 }));

            var tipos = new ArrayList();
            Consultas.AddTipos("0102030405", tipos);

            // Each returned tipo is appended in row order.
            Assert.Equal(new object[] { 0, 2 }, tipos.ToArray());
            var l = s.Ultima("FROM [dbo].[v_DatosLogin]");
            Assert.Contains("WHERE [t0].[cedula] = @p0", l.Texto);
            Assert.Equal("0102030405", l["@p0"]);
        }

        [Fact]
        public void Comprueba_al_estudiante_con_la_clave_correcta_y_la_incorrecta()
        {
            var s = Servidor.Nuevo();
            s.Responder("SELECT TOP (1) [t0].[password]").Tabla(Ayuda.Tabla(new { password = "clave" }));
            s.Responder("FROM [dbo].[v_DatosLogin]").Tabla(Ayuda.Tabla(new { cedula = "0102030405", tipo = 0, password = "clave" }));
            string mensaje = null;

            // mensaje starts as null, and the method sets it to "ok" on a match.
            var ok = Consultas.comprobarEstudianteCc("0102030405", "clave", ref mensaje);
            Assert.Equal("ok", mensaje);
            Assert.Equal("clave", Assert.IsType<v_DatosLogin>(Assert.Single(ok)).password);
            Assert.Equal("clave", Consultas.ObtienePassword("0102030405"));

            // With a wrong password the result is empty, and the message holds the error text
            // ending in two HTML line breaks.
            Assert.Empty(Consultas.comprobarEstudianteCc("0102030405", "otra", ref mensaje));
            Assert.Equal("Nombre de usuario o contraseña incorrectos.<br><br>", mensaje);
            // The password lookup filters on both card and tipo and takes the first row.
            Assert.Contains("WHERE ([t0].[cedula] = @p0) AND ([t0].[tipo] = @p1)", s.Ultima("SELECT TOP (1) [t0].[password]").Texto);

            s.Responder("FROM [dbo].[v_DatosLogin]").Tabla(Ayuda.Tabla(new { cedula = "0102030405", tipo = 1, password = "otra" }, new { cedula = "0102030405", tipo = 0, password = "clave" }));
            // Even with two rows of different tipo for the card, a single entry comes back.
            Assert.Single(Consultas.comprobarEstudianteCc("0102030405", "clave", ref mensaje));
            Assert.Equal("ok", mensaje);
        }
    }
}
