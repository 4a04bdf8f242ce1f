/*
 * Lists the countries from USP_LISTADOPAIS and checks that the server row order and names are
 * preserved.
 */
using Xunit;

namespace Datos.Tests
{
    public class PaisDAOTests
    {
        [Fact]
        public void Lista_los_paises()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTADOPAIS").Tabla(Ayuda.Tabla(new { Codigo = "01", Nombre = "Perú" }, new { Codigo = "02", Nombre = "Bolivia" }));

            var l = PaisDAO.getInstance().ListadoPais();
            Assert.Equal(new[] { "01", "02" }, new[] { l[0].Codigo, l[1].Codigo });
            Assert.Equal("Bolivia", l[1].Nombre);
        }
    }
}
