/*
 * Covers the single-promotion DAO. Registering writes product, quantity and state to
 * USP_REGISTRO_PROMOCION_ACTIVA, and evaluating a client reads a nullable CANTIDAD from
 * USP_EVALUACION_PROMO_UNICA.
 */
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class PromocionUnicaDAOTests
    {
        static PromocionUnicaDAO Dao => PromocionUnicaDAO.getInstance();

        [Fact]
        public void Registra_la_promocion_unica()
        {
            var s = Servidor.Nuevo();

            Assert.True(Dao.RegistroPromoUnica(new PromocionUnicaModel { FechaInicio = "2024-05-01", FechaFin = "2024-05-31", ProductoPais = "PP1", Cantidad = 2, Estado = true }));

            var l = s.Ultima("USP_REGISTRO_PROMOCION_ACTIVA");
            Assert.Equal(("PP1", 2, true), ((string)l["@IDPRODUCTOXPAIS"], (int)l["@CANTIDAD"], (bool)l["@ESTADO"]));
        }

        [Fact]
        public void Evalua_cuantos_productos_de_la_promocion_lleva_un_cliente()
        {
            var s = Servidor.Nuevo();
            // CANTIDAD is typed int? so the same column can later come back as NULL.
            s.Responder("USP_EVALUACION_PROMO_UNICA").Tabla(Ayuda.Tabla(new { CANTIDAD = (int?)3 }));

            Assert.Equal(3, Dao.ListaEvaluarCantProductosPromocionUnica("C9"));
            Assert.Equal("C9", s.Ultima("USP_EVALUACION_PROMO_UNICA")["@IDCLIENTE"]);

            // A fresh Servidor is created to give the procedure a second reply.
            s = Servidor.Nuevo();
            s.Responder("USP_EVALUACION_PROMO_UNICA").Tabla(Ayuda.Tabla(new { CANTIDAD = (int?)null }));
            // A NULL count is returned as 0.
            Assert.Equal(0, Dao.ListaEvaluarCantProductosPromocionUnica("C9"));
        }
    }
}
