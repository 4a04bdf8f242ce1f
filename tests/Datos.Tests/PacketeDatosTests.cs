/*
 * Tests PacketeDatos: package listings with their column mapping and pre-registration labels, user
 * discounts and the pending-affiliation check.
 */
using Xunit;

namespace Datos.Tests
{
    public class PacketeDatosTests
    {
        /// <summary>
        /// An instance field, so each test's class instance calls getInstance again.
        /// </summary>
        PacketeDatos dao = PacketeDatos.getInstance();

        /// <summary>
        /// A single package row whose name varies, so both listing procedures can share one shape.
        /// </summary>
        static System.Data.DataTable Paquete(string nombre) =>
            Ayuda.Tabla(new { IdPackete = "01", Packete = nombre, Descuento = "10", Puntos = 100, Monto = 250.5 });

        [Fact]
        public void Paquetes_y_tipos_de_compra()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_ListarPacketesByPacketeAndTipoCliente_v2").Tabla(Paquete("Básico"));
            s.Responder("USP_LISTA_TIPOCOMPRA_PREREGISTRO").Tabla(Paquete("Afiliación"));

            var p = Assert.Single(dao.ListarPacketes("01", "01", "C1", 1));
            // IdPackete maps to Codigo and Packete to _Packete; Puntos stays an int and Monto a
            // double.
            Assert.Equal(new object[] { "01", "Básico", "10", 100, 250.5 }, new object[] { p.Codigo, p._Packete, p.Descuento, p.Puntos, p.Monto });
            var l = s.Ultima("USP_ListarPacketesByPacketeAndTipoCliente_v2");
            Assert.Equal("C1", l["@idcliente"]);
            // The fourth argument, 1, is sent as @filtro_preregistro.
            Assert.Equal(1, l["@filtro_preregistro"]);

            // pre-registration: client types 03 and 05 get fixed labels, others the row's
            Assert.Equal("Afiliación: C. Inteligente", dao.ListarPacketes_PreRegistro("01", "03")[0]._Packete);
            Assert.Equal("Afiliación: Consultor", dao.ListarPacketes_PreRegistro("01", "05")[0]._Packete);
            Assert.Equal("Afiliación", dao.ListarPacketes_PreRegistro("01", "01")[0]._Packete);
        }

        [Fact]
        public void Descuento_del_usuario_y_compra_de_afiliacion_pendiente()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_GetUserDiscount").Tabla(Ayuda.Tabla(new { TypePurchase = "07", Discount = 0.25 }));
            s.Responder("USP_IsPendingAfiliationPurchase").Tabla(Ayuda.Tabla(new { StatusPending = true }));

            // The first argument, 150.5, is the purchase points sent as @PointsPurchase.
            var d = dao.GetUserDiscounts(150.5, "U9");
            // TypePurchase is read into the property spelled TyePurchase.
            Assert.Equal("07", d.TyePurchase);
            Assert.Equal(0.25, d.Discount);
            Assert.Equal(150.5, s.Ultima("USP_GetUserDiscount")["@PointsPurchase"]);
            // The StatusPending column decides the result.
            Assert.True(dao.IsPendingAfiliationPurchase("U9"));

            // No return value is checked; only the user id sent to the update is verified.
            dao.UpdateUserDiscount("U9");
            Assert.Equal("U9", s.Ultima("USP_UpdateUserDiscount")["@UserId"]);
        }
    }
}
