/*
 * Covers the static university helpers: building connection strings per catalog, and the
 * difference between methods that swallow SQL errors and those that rethrow them.
 */
using System.Data.SqlClient;
using Xunit;

namespace Datos.Tests
{
    // The university helpers of Datos.Conexion and conexion.conexion.
    public class ConexionUniversidadTests
    {
        [Fact]
        public void La_cadena_sale_de_los_valores_cifrados_con_su_sufijo()
        {
            // With no argument the Universidad catalog is used, while the suffix "Can" selects
            // CanvasDataLevel1.
            Assert.Equal("Data Source=127.0.0.1;Initial Catalog=Universidad;User ID=sa;Password=clave;", Conexion.ObtenerCadena());
            Assert.Contains("Initial Catalog=CanvasDataLevel1;User ID=sa;", Conexion.ObtenerCadena("Can"));
        }

        [Fact]
        public void EjecutarSqltBool_devuelve_false_donde_RetornaError_lanza()
        {
            var s = Servidor.Nuevo();
            s.Responder("update TB_X").Error(50000, "fallo");

            // A server error and an empty statement both come back as false instead of an
            // exception.
            Assert.False(Conexion.EjecutarSqltBool("update TB_X set a = 1", ""));
            Assert.False(Conexion.EjecutarSqltBool("", ""));
            var e = Assert.Throws<SqlException>(() => Conexion.EjecutarSqltBoolRetornaError("update TB_X set a = 1", ""));
            Assert.Contains("fallo", e.Message);
        }

        [Fact]
        public void EjecutarConsult_sin_filas_o_con_nulo_da_cadena_vacia()
        {
            var s = Servidor.Nuevo();
            s.Responder("from TB_NULO").Tabla(Ayuda.Tabla(new { valor = (int?)null }));

            // TB_VACIA has no canned reply, so its query returns no rows; both that and a NULL
            // single value give an empty string.
            Assert.Equal("", Conexion.EjecutarConsult("select valor from TB_VACIA", ""));
            Assert.Equal("", Conexion.EjecutarConsult("select valor from TB_NULO", ""));
        }

        [Fact]
        public void EjecutaSQL_de_conexion_lanza_el_error_al_llamador()
        {
            var s = Servidor.Nuevo();
            s.Responder("update docente").Error(50000, "fallo");

            // actualizarEncuestado issues an update on docente and lets the SqlException reach the
            // caller.
            Assert.Throws<SqlException>(() => Anuncio.actualizarEncuestado("0102030405"));
        }
    }
}
