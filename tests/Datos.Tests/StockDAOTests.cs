/*
 * Checks the StockDAO singleton behind the CDR stock screens against the fake SQL server. Each
 * test scripts one procedure's rows or affected count, calls a DAO method, and asserts the trimmed
 * and renamed model fields and the parameters sent. Text arguments and columns lose surrounding
 * spaces, and a stock discount succeeds only when rows are affected. A new solicitud's numeric id
 * comes back as a string.
 */
using System;
using Modelos;
using Xunit;
using static Modelos.Cliente.CDR;

namespace Datos.Tests
{
    public class StockDAOTests
    {
        /// <summary>
        /// Each access calls getInstance again rather than holding the instance in a field.
        /// </summary>
        static StockDAO Dao => StockDAO.getInstance();

        [Fact]
        public void S1_lista_los_CDR_guardados()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTACDRGUARDADOS").Tabla(Ayuda.Tabla(
                new { NumeroDoc = "40404040 ", Apodo = " Centro", IdPeruShop = "PS01", Pais = "PE" }));

            // NumeroDoc and Apodo arrive padded with spaces and must come back trimmed.
            var r = Assert.Single(Dao.ListarCDRStock());

            Assert.Equal("40404040", r.DNICDR);
            Assert.Equal("Centro", r.Apodo);
            Assert.Equal("PS01", r.CDRPS);
            Assert.Equal("PE", r.Pais);
        }

        [Fact]
        public void S2_lista_el_stock_de_productos_de_un_CDR()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTAPRODUCTOSXSTOCK").Tabla(Ayuda.Tabla(new
            {
                FILA = "1", IDPRODUCTO = "P01", IdProductoxPais = "PE-P01", IDPS = "PS01", IMAGEN = "p01.png",
                CANTIDAD = 10, Cantidad_Disponible_Real = 8, Stock_Inicial_Regularizado = 12, Nombre = "Te verde", ActivarConsulta = true,
            }));

            // Columns are renamed: IdProductoxPais becomes IDProductoXPais,
            // Cantidad_Disponible_Real becomes CantidadReal, and ActivarConsulta becomes
            // ControlStock.
            var r = Assert.Single(Dao.ListaProductosXCDR("40404040", "PE"));

            var l = s.Ultima("USP_LISTAPRODUCTOSXSTOCK");
            Assert.Equal("40404040", l["@DNI"]);
            Assert.Equal("PE", l["@PAIS"]);
            Assert.Equal("PE-P01", r.IDProductoXPais);
            Assert.Equal(10, r.Cantidad);
            Assert.Equal(8, r.CantidadReal);
            Assert.True(r.ControlStock);
        }

        [Fact]
        public void S3_descuenta_stock_solo_si_afecta_filas()
        {
            var s = Servidor.Nuevo();
            // Filas(1) reports one affected row, which the DAO turns into true.
            s.Responder("USP_DESCONTARSTOCK").Filas(1);

            Assert.True(Dao.DescontarStock("40404040", "PE-P01", 5));

            var l = s.Ultima("USP_DESCONTARSTOCK");
            Assert.Equal(5, l["@CANTIDAD"]);
            Assert.Equal("PE-P01", l["@IDPRODUCTOPAIS"]);

            // A fresh server with nothing scripted affects no rows, so the same call returns
            // false.
            Servidor.Nuevo();
            Assert.False(Dao.DescontarStock("40404040", "PE-P01", 5));
        }

        [Fact]
        public void S4_genera_una_solicitud_y_devuelve_su_id()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REGISTRO_SOLICITUD_CDR").Tabla(Ayuda.Tabla(new { IDSOLICITUD = 77 }));

            // The DNI and the date lose their spaces before being sent, and the integer
            // IDSOLICITUD 77 is returned as "77".
            Assert.Equal("77", Dao.GenerarIDSolicitud(" 40404040", "2024-05-01 ", "1", 150.5));

            var l = s.Ultima("USP_REGISTRO_SOLICITUD_CDR");
            Assert.Equal("40404040", l["@DNI"]);
            Assert.Equal("2024-05-01", l["@FECHA"]);
            Assert.Equal(150.5, l["@MONTO"]);
        }

        [Fact]
        public void S5_guarda_los_datos_PagoEfectivo_con_su_estado()
        {
            var s = Servidor.Nuevo();
            var d = new DatosPagoEfectivoCDR
            {
                IdDatos = 77, DniCDR = "40404040", CIP = "123456", Monto = 150.5, CodeStatus = "100",
                FechaCreacion = new DateTime(2024, 5, 1, 10, 0, 0), FechaExpiracion = new DateTime(2024, 5, 2, 10, 0, 0),
            };

            // The model fields map one to one onto the procedure's parameters, with IdDatos going
            // to @IDPEDIDO. The method returns nothing.
            Dao.RegistroDatosPagoEfectivoCDR(d);

            var l = s.Ultima("REGISTRO_DATOS_PAGO_EFECTIVO_CDR");
            Assert.Equal(77, l["@IDPEDIDO"]);
            Assert.Equal("123456", l["@CIP"]);
            Assert.Equal("100", l["@CODE_STATUS"]);
            Assert.Equal(new DateTime(2024, 5, 2, 10, 0, 0), l["@FECHAEXPIRACION"]);
        }

        [Fact]
        public void S6_obtiene_el_precio_CDR_de_un_producto()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_OBTENER_PRECIO_CDR_BY_IDPP").Tabla(Ayuda.Tabla(new { precioCDR = 45.9 }));

            // The precioCDR column comes back as a double.
            Assert.Equal(45.9, Dao.ObtenerPrecioCdrXIDPP("PE-P01", "50505050"));

            var l = s.Ultima("USP_OBTENER_PRECIO_CDR_BY_IDPP");
            Assert.Equal("PE-P01", l["@IDPP"]);
            Assert.Equal("50505050", l["@DNI_YW"]);
        }

        [Fact]
        public void S7_lista_los_productos_a_reponer_de_un_CDR()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_STOCK_REPOSICION_CDR").Tabla(Ayuda.Tabla(
                new { IDPRODUCTO = "P01", IDPRODUCTOXPAIS = "PE-P01", IDPS = "PS01", CANTIDAD = 6, PRECIOCDR = 45.9 }));

            var r = Assert.Single(Dao.ListaProductos_Reposicion("40404040"));

            Assert.Equal("40404040", s.Ultima("USP_LISTA_STOCK_REPOSICION_CDR")["@DNI_CDR"]);
            Assert.Equal("PE-P01", r.IdProductoXPais);
            Assert.Equal(6, r.cantidad);
            Assert.Equal(45.9, r.precioCDR);
        }
    }
}
