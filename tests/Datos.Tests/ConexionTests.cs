/*
 * Checks Conexion against the recorded test server. Conectar hands back an unopened connection to
 * the Backoffice database, and RegistrarError writes an error row through a stored procedure and
 * returns its result. Each test starts a fresh Servidor, registers canned replies by a text
 * fragment, then inspects the last matching call.
 */
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace Datos.Tests
{
    public class ConexionTests
    {
        [Fact]
        public void Conectar_da_una_conexion_cerrada_a_la_base_configurada()
        {
            var s = Servidor.Nuevo();
            s.Responder("SELECT COUNT").Tabla(Ayuda.Tabla(new { N = 3 }));

            using (var cn = Conexion.getInstance().Conectar())
            {
                // The caller must open the connection itself, as the Closed check before Open
                // shows.
                Assert.Equal(ConnectionState.Closed, cn.State);
                cn.Open();
                Assert.Equal("Backoffice", cn.Database);
                Assert.Equal(3, new SqlCommand("SELECT COUNT(*) FROM TB_CLIENTE", cn).ExecuteScalar());
            }
            // A plain SqlCommand text is recorded as text, not as a procedure call.
            Assert.False(s.Ultima("SELECT COUNT").EsProcedimiento);
        }

        [Fact]
        public void RegistrarError_guarda_el_error_y_devuelve_result()
        {
            var s = Servidor.Nuevo();
            // Two rows are served, so the test shows the returned value comes from the second row,
            // "OK", not the first.
            s.Responder("USP_RegistrarLogErrores").Tabla(Ayuda.Tabla(new { result = "1" }, new { result = "OK" }));

            Assert.Equal("OK", Conexion.getInstance().RegistrarError("Datos", "Listar", "USP_LISTAR", "se cayo"));

            var l = s.Ultima("dbo.USP_RegistrarLogErrores");
            Assert.Equal("Datos", l["@Capa"]);
            Assert.Equal("Listar", l["@Metodo"]);
            Assert.Equal("USP_LISTAR", l["@StoreProcedure"]);
            Assert.Equal("se cayo", l["@DescripcionError"]);
        }

        [Fact]
        public void RegistrarError_se_traga_el_fallo_del_log_y_devuelve_vacio()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_RegistrarLogErrores").Error(50000, "log lleno");

            // A server error 50000 while logging is not rethrown: the method yields an empty
            // string, and the call was still sent.
            Assert.Equal("", Conexion.getInstance().RegistrarError("Datos", "Listar", "USP_LISTAR", "se cayo"));
            Assert.NotNull(s.Ultima("USP_RegistrarLogErrores"));
        }
    }
}
