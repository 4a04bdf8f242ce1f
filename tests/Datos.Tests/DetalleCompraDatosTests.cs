/*
 * Tests of the DetalleCompraDatos singleton against the Servidor test double. Each test gets a new
 * Servidor, scripts a result table for the stored procedure it expects, and calls one DAO method.
 * It then checks two things: how result columns map onto model properties, and which parameters
 * the last call to that procedure carried, read through Ultima.
 */
using System.Linq;
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class DetalleCompraDatosTests
    {
        /// <summary>
        /// Expression-bodied, so every use calls getInstance again; whether the tests share state
        /// depends on what getInstance returns.
        /// </summary>
        static DetalleCompraDatos Dao => DetalleCompraDatos.getInstance();

        // Line items of one purchase.
        [Fact]
        public void ListaDetalleCompraDelCliente_lee_las_lineas_del_ticket()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_ListarDetalleCompraByTicket").Tabla(Ayuda.Tabla(new
            {
                Nombre = "Cafe", Foto = "c.jpg", Cantidad = 2, SubTotal = 20.5, IdProductoPeruShop = "PS1", CantiPeruShop = 2,
                preciPeruShop = 8.0, idLinea = "L1", Puntos = 10, precioStr = "10.25", IdPaquete = "P1", CodigoProducto = "PR1"
            }));

            // One scripted row must come back as exactly one detail line; Assert.Single fails on
            // zero or several.
            var d = Assert.Single(Dao.ListaDetalleCompraDelCliente("T1"));

            Assert.Equal("Cafe", d.Nombre);
            // The SubTotal column (20.5) surfaces as MontoTotalNeto, not under a property of the
            // same name.
            Assert.Equal(20.5, d.MontoTotalNeto);
            Assert.Equal(10, d.Puntos);
            // CodigoProducto is read into CodigoProductoDC.
            Assert.Equal("PR1", d.CodigoProductoDC);
            Assert.Equal("T1", s.Ultima("USP_ListarDetalleCompraByTicket")["@ticket"]);
        }

        // Back-office edit of a purchase, with its fixed list of states.
        [Fact]
        public void ActualizarCompraDetalle_envia_los_cambios_y_los_estados_son_fijos()
        {
            var s = Servidor.Nuevo();

            // No response is scripted for USP_ACTUALIZARCOMPRAADMIN, so the true result rests on
            // the Servidor's default reply.
            Assert.True(Dao.ActualizarCompraDetalle(new Compra.DetalleCompra
            {
                TicketCOM = "T1", MontoPagarCOM = 90.5, CantidadCOM = 3, FechaCOM = "01/03/2024", IdopCOM = "OP1",
                idTipoCompra = "2", nombreTipoCom = "Recompra", idTipoPago = "1", idEstado = 3, idDespacho = "D1"
            }));

            var l = s.Ultima("USP_ACTUALIZARCOMPRAADMIN");
            Assert.Equal("T1", l["@TICKET"]);
            Assert.Equal(90.5, l["@MONTOPAGAR"]);
            // idEstado 3 on the model is sent as @ESTADO.
            Assert.Equal(3, l["@ESTADO"]);
            // No response is scripted for this list, yet the test expects exactly these four
            // descriptions in this order.
            Assert.Equal(new[] { "Realizado", "Pendiente", "Pendiente de Aprobacion", "Anulado" },
                Dao.ListadoEstadoDetalle().Select(e => e.descEstado));
        }

        // Delivery data of a call-center order.
        [Fact]
        public void ListaDetalleDatosCall_lee_los_datos_de_entrega()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_DATOS_DELIVERY_CALL_TICKET").Tabla(Ayuda.Tabla(new
            {
                NOMBRES = "Ana", APELLIDOS = "Paz", CELULAR = "999", CORREO = "a@x.pe", TIPO_DOC = "DNI", DOCUMENTO = "0102",
                DIRECCION = "Av 1", REFERENCIA = "parque", LATITUD = "-12.04", LONGITUD = "-77.03", COMPROBANTE = "Boleta",
                DOC_COMPROBANTE = "0102", MontoAPagar = 80.5
            }));

            var d = Assert.Single(Dao.ListaDetalleDatosCall("T1"));

            Assert.Equal("Paz", d.Apellidos);
            Assert.Equal("Boleta", d.Comprobante);
            Assert.Equal(80.5, d.MontoCompra);
            Assert.Equal("T1", s.Ultima("USP_LISTA_DATOS_DELIVERY_CALL_TICKET")["@TICKET"]);
        }
    }
}
