/*
 * Reads provinces two ways through one DAO. The filtered call sends the department code as
 * @DEPARTAMENTO, and the unfiltered call also maps each row's department code.
 */
using Xunit;

namespace Datos.Tests
{
    public class ProvinciaDAOTests
    {
        [Fact]
        public void Lista_las_provincias_de_un_departamento_y_todas()
        {
            var s = Servidor.Nuevo();
            var dao = ProvinciaDAO.getInstance();
            s.Responder("USP_LISTADOPROVINCIA").Tabla(Ayuda.Tabla(new { Codigo = "1501", Nombre = "Lima" }));
            s.Responder("USP_GETPROVINCIA").Tabla(Ayuda.Tabla(new { Codigo = "1502", CodigoDepartamento = "15", Nombre = "Barranca" }));

            Assert.Equal("1501", Assert.Single(dao.ListarProvincia("15")).Codigo);
            Assert.Equal("15", s.Ultima("USP_LISTADOPROVINCIA")["@DEPARTAMENTO"]);
            var p = Assert.Single(dao.GetProvincia());
            Assert.Equal(new[] { "15", "Barranca" }, new[] { p.CodigoDepartamento, p.Nombre });
        }
    }
}
