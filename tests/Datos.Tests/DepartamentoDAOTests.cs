/*
 * Checks DepartamentoDAO's three department lookups against canned procedure replies. Two of them
 * take the country code as @PAIS; GetDepartamento takes none and also maps each row's country
 * code.
 */
using Xunit;

namespace Datos.Tests
{
    public class DepartamentoDAOTests
    {
        [Fact]
        public void Lista_los_departamentos_de_un_pais_y_todos()
        {
            var s = Servidor.Nuevo();
            var dao = DepartamentoDAO.getInstance();
            s.Responder("USP_LISTADODEPARTAMENTO").Tabla(Ayuda.Tabla(new { Codigo = "15", Nombre = "Lima" }));
            s.Responder("USP_GETDEPARTAMENTO").Tabla(Ayuda.Tabla(new { Codigo = "15", CodigoPais = "01", Nombre = "Lima" }));
            s.Responder("USP_LISTA_DEPARTAMENTO_YW").Tabla(Ayuda.Tabla(new { Codigo = "04", Nombre = "Arequipa" }));

            Assert.Equal("Lima", Assert.Single(dao.ListaDepartamento("01")).Nombre);
            Assert.Equal("01", s.Ultima("USP_LISTADODEPARTAMENTO")["@PAIS"]);
            // GetDepartamento sends no country, and CodigoPais comes from the row itself.
            Assert.Equal("01", Assert.Single(dao.GetDepartamento()).CodigoPais);
            Assert.Equal("04", Assert.Single(dao.ListaDepartamento_YW("01")).Codigo);
            Assert.Equal("01", s.Ultima("USP_LISTA_DEPARTAMENTO_YW")["@PAIS"]);
        }
    }
}
