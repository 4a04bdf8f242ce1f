/*
 * Checks the promotion data-access singleton. One test registers a promotion and samples its many
 * parameters. The other reads the active promotion code and the promotion count from two scripted
 * procedures.
 */
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class PromocionDAOTests
    {
        static PromocionDAO Dao => PromocionDAO.getInstance();

        [Fact]
        public void Registra_una_promocion_por_rango_y_puntos()
        {
            var s = Servidor.Nuevo();
            var promo = new Promocion
            {
                nom_promo = "VERANO", rango = "1", rangofin = "5", estado_gen = true,
                puntos1 = 100, producto1 = "P1", estado1 = true, punt_ci = 40, prod_ci = "P2", prod_mill2 = "P3"
            };

            Assert.True(Dao.RegistroPromocion(promo));

            var l = s.Ultima("USP_REGISTROPROMO");
            // punt_ci and prod_mill2 travel as @PUNTO_CI and @PRODUC_MILL2. The other fields are
            // not checked.
            Assert.Equal(("VERANO", 100, "P1", 40, "P3"), ((string)l["@NOM_PROM"], (int)l["@PUN1"], (string)l["@PRODU1"], (int)l["@PUNTO_CI"], (string)l["@PRODUC_MILL2"]));
        }

        [Fact]
        public void Consulta_la_promocion_activa()
        {
            var s = Servidor.Nuevo();
            s.Responder("LISTAPROMOACTIVO").Tabla(Ayuda.Tabla(new { ID_PROMO = 7 }));
            s.Responder("LISTACANTPROMO").Tabla(Ayuda.Tabla(new { CANTIDAD = 1 }));

            // ID_PROMO is numeric in the row, but ListaCodigoPromoActiva returns it as the string
            // 7.
            Assert.Equal("7", Dao.ListaCodigoPromoActiva());
            Assert.Equal(1, Dao.ListaCantPromo());
        }
    }
}
