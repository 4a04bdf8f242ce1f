/*
 * Scripts all three district procedures up front, then checks each DistritoDAO lookup's mapped
 * result and the parameter it sent.
 */
using Xunit;

namespace Datos.Tests
{
    public class DistritoDAOTests
    {
        [Fact]
        public void Lista_los_distritos_de_una_provincia_de_un_departamento_y_todos()
        {
            var s = Servidor.Nuevo();
            var dao = DistritoDAO.getInstance();
            s.Responder("USP_LISTADODISTRITO").Tabla(Ayuda.Tabla(new { Codigo = "150101", Nombre = "Lima" }));
            s.Responder("USP_GETDISTRITO").Tabla(Ayuda.Tabla(new { Codigo = "150102", CodigoProvincia = "1501", Nombre = "Ancón" }));
            s.Responder("USP_LISTA_DISTRITO_BY_DEPARTAMENTO_YW").Tabla(Ayuda.Tabla(new { Codigo = "040101", Nombre = "Arequipa" }));

            Assert.Equal("Lima", Assert.Single(dao.ListarDistrito("1501")).Nombre);
            // The province argument "1501" is passed as @PROVINCIA.
            Assert.Equal("1501", s.Ultima("USP_LISTADODISTRITO")["@PROVINCIA"]);
            // GetDistrito takes no filter; CodigoProvincia is mapped from the row.
            Assert.Equal("1501", Assert.Single(dao.GetDistrito()).CodigoProvincia);
            Assert.Equal("040101", Assert.Single(dao.ListarDistrito_by_Departamento_YW("04")).Codigo);
            // The department argument "04" is passed as @DEPARTAMENTO.
            Assert.Equal("04", s.Ultima("USP_LISTA_DISTRITO_BY_DEPARTAMENTO_YW")["@DEPARTAMENTO"]);
        }
    }
}
