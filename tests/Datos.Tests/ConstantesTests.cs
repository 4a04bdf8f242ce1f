/*
 * Checks that each Constantes connection string names its expected catalog, and that the
 * point-of-sale web-service string holds the same value as the point-of-sale one.
 */
using Xunit;

namespace Datos.Tests
{
    public class ConstantesTests
    {
        [Fact]
        public void Las_cadenas_de_conexion_se_leen_del_config()
        {
            Assert.Contains("Initial Catalog=General", Constantes.BDD_GENERAL);
            Assert.Contains("Initial Catalog=PuntoVenta", Constantes.BDD_PUNTO_VENTA);
            Assert.Equal(Constantes.BDD_PUNTO_VENTA, Constantes.BDD_PUNTO_VENTA_WS);
            Assert.Contains("Initial Catalog=Contabilidad", Constantes.BDD_CONTABILIDAD);
            Assert.Contains("Initial Catalog=Quifatex", Constantes.BDD_QUIFATEX_WS);
            Assert.Contains("Initial Catalog=Tanque", Constantes.BDD_TANQUE_WS);
        }
    }
}
