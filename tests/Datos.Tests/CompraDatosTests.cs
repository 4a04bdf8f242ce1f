/*
 * Exercises CompraDatos against the same scripted fake server. Each test scripts tables, output
 * parameters, affected-row counts or errors per procedure, calls one method and inspects the
 * recorded parameters. The purchase tests follow one transaction through ticket generation, the
 * purchase row and one detail row per cart line, ending in COMMIT or, when a line fails, in
 * ROLLBACK with a log entry. Other tests fix column-to-property mappings, trimming, date and
 * number conversions, and which failures are logged and rethrown, logged and defaulted, or raised
 * without any log.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class CompraDatosTests
    {
        /// <summary>
        /// Every test goes through getInstance instead of constructing CompraDatos.
        /// </summary>
        static CompraDatos Dao => CompraDatos.getInstance();

        /// <summary>
        /// The amount argument lets a test match the cart total of 50 or miss it. CodCliente and
        /// the package codes are padded to check trimming, and the empty Despacho checks the DBNull
        /// case.
        /// </summary>
        static Compra NuevaCompra(double monto) => new Compra
        {
            IdopGartaTia = "OP1", CodCliente = " C001 ", Cantidad = 3, MontoAPagar = monto,
            PaqueteSocio = " P1 ", PaquetePosterior = " P2 ", Despacho = "", FechaPago = new DateTime(2024, 3, 1),
            FechaStock = new DateTime(2024, 3, 1), FechaExpiracionRecaudo = new DateTime(2024, 3, 2),
            Transaction_Date = new DateTime(2024, 3, 1), FechaDeposito = new DateTime(2024, 3, 1)
        };

        static List<ProductoCarrito> Carrito() => new List<ProductoCarrito>
        {
            new ProductoCarrito { Codigo = "PR1", Cantidad = 2, SubTotal = 20, SubTotalNeto = 20, montoSend = 8, precioStr = "10" },
            new ProductoCarrito { Codigo = "PR2", Cantidad = 1, SubTotal = 30, SubTotalNeto = 30, montoSend = 25, precioStr = "30" }
        };

        // Register a purchase with its cart lines in one transaction, under a generated ticket.
        [Fact]
        public void RegistrarCompraAndDetalle_registra_compra_y_lineas_y_confirma()
        {
            var s = Servidor.Nuevo();
            // The ticket comes back through the @CodGenerado output parameter, and the method
            // returns it.
            s.Responder("SP_GenerarTicketCompra").Salida("@CodGenerado", "T00000042");
            // Filas(1) reports one affected row for each call.
            s.Responder("SP_RegistrarCompra_Peru").Filas(1);
            s.Responder("SP_RegistrarDetalleCompra").Filas(1);

            var ticket = Dao.RegistrarCompraAndDetalle(NuevaCompra(50), Carrito());

            Assert.Equal("T00000042", ticket);
            var compra = s.Ultima("SP_RegistrarCompra_Peru");
            Assert.Equal("C001", compra["@codCliente"]);
            // @PAIS is always "01"; it is not taken from the Compra.
            Assert.Equal("01", compra["@PAIS"]);
            // An empty Despacho is sent as DBNull.
            Assert.Equal(DBNull.Value, compra["@despacho"]);
            // One detail call is made per cart line, and every line carries the generated ticket.
            var lineas = s.Llamadas.Where(c => c.Texto == "SP_RegistrarDetalleCompra").ToList();
            Assert.Equal(2, lineas.Count);
            Assert.All(lineas, l => Assert.Equal("T00000042", l["@ticket"]));
            Assert.Equal(16.0, lineas[0]["@SubTotal_PS"]);
            // Transaction statements are recorded as calls by their text, so the commit can be
            // asserted like a procedure.
            Assert.Contains(s.Llamadas, c => c.Texto == "COMMIT TRANSACTION");
            Assert.DoesNotContain(s.Llamadas, c => c.Texto == "ROLLBACK TRANSACTION");
        }

        [Fact]
        public void RegistrarCompraAndDetalle_deshace_todo_si_falla_una_linea()
        {
            var s = Servidor.Nuevo();
            s.Responder("SP_GenerarTicketCompra").Salida("@CodGenerado", "T00000043");
            s.Responder("SP_RegistrarCompra_Peru").Filas(1);
            // The purchase row succeeds, but every detail line fails.
            s.Responder("SP_RegistrarDetalleCompra").Error(50000, "sin stock");

            // The failure is not rethrown; the method returns null instead of a ticket.
            Assert.Null(Dao.RegistrarCompraAndDetalle(NuevaCompra(50), Carrito()));

            Assert.Contains(s.Llamadas, c => c.Texto == "ROLLBACK TRANSACTION");
            Assert.DoesNotContain(s.Llamadas, c => c.Texto == "COMMIT TRANSACTION");
            // The failed line's message reaches the error log.
            Assert.Contains("sin stock", (string)s.Ultima("USP_RegistrarLogErrores")["@DescripcionError"]);
        }

        [Fact]
        public void RegistrarCompraAndDetalle_no_registra_si_el_monto_no_cuadra_con_el_carrito()
        {
            var s = Servidor.Nuevo();

            // A total of 49 against a cart of 50 is rejected before any database call, so not even
            // a ticket is generated.
            Assert.Null(Dao.RegistrarCompraAndDetalle(NuevaCompra(49), Carrito()));
            Assert.Empty(s.Llamadas);
        }

        // Deposit voucher and validation.
        [Fact]
        public void RegistrarDepositoAndActualizarCompra_registra_el_deposito()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_RegistrarDepositoAndActualizarCompra").Filas(1);

            // With one affected row scripted, the method returns true; the amount and voucher date
            // reach their parameters unchanged.
            Assert.True(Dao.RegistrarDepositoAndActualizarCompra("T1", "OP9", "BCP", new DateTime(2024, 3, 1), 120.5, "v.jpg", "OP1", "D1"));
            var l = s.Ultima("USP_RegistrarDepositoAndActualizarCompra");
            Assert.Equal("OP9", l["@numOperacion"]);
            Assert.Equal(120.5, l["@monto"]);
            Assert.Equal(new DateTime(2024, 3, 1), l["@fechaVaucher"]);
        }

        [Fact]
        public void Errores_se_registran_en_el_log_y_se_relanzan_o_dan_valor_por_defecto()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_RegistrarDepositoAndActualizarCompra").Error(50000, "fallo deposito");
            s.Responder("USP_LISTARCOMPRASTOTALES").Error(50000, "fallo conteo");

            // The deposit failure is logged and rethrown.
            Assert.Throws<SqlException>(() => Dao.RegistrarDepositoAndActualizarCompra("T1", "OP9", "BCP", DateTime.Today, 1, "v", "OP1", "D1"));
            Assert.Equal("RegistrarDepositoAndActualizarCompra", s.Ultima("USP_RegistrarLogErrores")["@Metodo"]);
            // The count failure is logged and turned into 0. Because each log row carries its
            // method name, reading the latest log call tells the two apart.
            Assert.Equal(0, Dao.CantidadCompras("C1"));
            Assert.Equal("CantidadCompras", s.Ultima("USP_RegistrarLogErrores")["@Metodo"]);
        }

        // Delete a purchase.
        [Fact]
        public void EliminarCompraCliente_elimina_por_ticket()
        {
            var s = Servidor.Nuevo();

            // No reply is scripted, yet the delete still reports true.
            Assert.True(Dao.EliminarCompraCliente("T1"));
            Assert.Equal("T1", s.Ultima("USP_ELIMINARCOMPRACLIENTE")["@IDCOMPRA"]);
        }

        // One member's purchases by status.
        [Fact]
        public void ListaComprasPendientesAprobacionDelCliente_lee_las_compras()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_ListarComprasPendientesAprobacion").Tabla(Ayuda.Tabla(new
            {
                Ticket = "T1", Cantidad = 2, MontoAPagar = 80.5, PuntosTotal = 40.0, puntosTotalPromo = 5.0, FechaPago = "01/03/2024",
                Estado = 2, FotoVaucher = "f.jpg", Despacho = "Lima", DespachoVoucher = "dv", Apodo = "Ana", TipoCompra = "Afiliacion"
            }));

            // Apodo feeds ApodoYW, and Estado keeps its int value.
            var r = Dao.ListaComprasPendientesAprobacionDelCliente("C1");

            var c = Assert.Single(r);
            Assert.Equal("T1", c.Ticket);
            Assert.Equal(80.5, c.MontoAPagar);
            Assert.Equal(2, c.Estado);
            Assert.Equal("Ana", c.ApodoYW);
            Assert.Equal("C1", s.Ultima("USP_ListarComprasPendientesAprobacion")["@idcliente"]);
        }

        // Details of one purchase.
        [Fact]
        public void DatosPuntosYMontosCompra_lee_puntos_y_montos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_PUNTOSYMONTOCOMPRA").Tabla(Ayuda.Tabla(new
            {
                PuntosCorazones = 3.0, puntosTotalPromo = 5.0, PuntosTotal = 40.0, montoComision = 12.5, montoComicionCI = 2.5
            }));

            // PuntosCorazones feeds Corazones and montoComicionCI feeds montoComisionCI.
            var c = Dao.DatosPuntosYMontosCompra("T1");

            Assert.Equal(3.0, c.Corazones);
            Assert.Equal(40.0, c.PuntosTotal);
            Assert.Equal(2.5, c.montoComisionCI);
            Assert.Equal("T1", s.Ultima("USP_PUNTOSYMONTOCOMPRA")["@TICKET"]);
        }

        // Back-office reports by date range.
        [Fact]
        public void ListaComprasGeneralFiltrado_envia_el_rango_y_lee_las_compras()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTACOMPRASGENERAL").Tabla(Ayuda.Tabla(new
            {
                TICKET = "T1", FECHA = "01/03/2024", IDOP = "OP1", CANTIDAD = 2, MONTO = 150.5, PUNTOS = 60.0, ESTADO = 0,
                NOMBRES = "Ana", APELLIDOPAT = "Paz", APELLIDOMAT = "Ruiz", DESCPACHO = "Lima", TIPOPAG = "Deposito", PAQUETECLIENTE = "Oro"
            }));

            // The range is passed as "yyyy-MM-dd" text, and IDOP feeds IdopPeruShop while
            // PAQUETECLIENTE feeds PaqueteSocio.
            var r = Dao.ListaComprasGeneralFiltrado("2024-03-01", "2024-03-31");

            var c = Assert.Single(r);
            Assert.Equal("OP1", c.IdopPeruShop);
            Assert.Equal(150.5, c.MontoAPagar);
            Assert.Equal("Oro", c.PaqueteSocio);
            var l = s.Ultima("USP_LISTACOMPRASGENERAL");
            // The expected text is built with DateTime.ToString, where "/" in a custom format
            // stands for the current culture's date separator.
            Assert.Equal(new DateTime(2024, 3, 1).ToString("yyyy/MM/dd"), l["@FECHA1"]);
            Assert.Equal(new DateTime(2024, 3, 31).ToString("yyyy/MM/dd"), l["@FECHA2"]);
        }

        // Network commissions and points.
        [Fact]
        public void ActualizarPuntosComisiones_envia_los_puntos()
        {
            var s = Servidor.Nuevo();

            // The padded document " 0102 " is sent trimmed.
            Dao.ActualizarPuntosComisiones(" 0102 ", 10, 20, 30, 40, 99.5, 7);

            var l = s.Ultima("USP_ACTUALIZARPUNTOSCOMISIONES");
            Assert.Equal("0102", l["@DOCUMENTO"]);
            // The third points argument, 30, arrives as the double 30.0, while the period id stays
            // the int 7.
            Assert.Equal(30.0, l["@VR"]);
            Assert.Equal(99.5, l["@MONTO"]);
            Assert.Equal(7, l["@IDP"]);
        }

        // Promotion points still available.
        [Fact]
        public void PuntosDisponiblesBD_lee_los_puntos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_PUNTOSDISPONIBLESBD_PROMO").Tabla(Ayuda.Tabla(new { Puntos_Disponibles = 75.5 }));

            // The Puntos_Disponibles value is returned as it is.
            Assert.Equal(75.5, Dao.PuntosDisponiblesBD("C1"));
            Assert.Equal("C1", s.Ultima("USP_PUNTOSDISPONIBLESBD_PROMO")["@IDCLIENTE"]);
        }

        // Purchase rules (minimum amount).
        [Fact]
        public void MontoMinimoCompra_lee_el_minimo_del_paquete()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_CONSULTA_MINIMO_COMPRA").Tabla(Ayuda.Tabla(new { MONTO = 200.0, PUNTAJES = 100.0 }));

            var m = Assert.Single(Dao.MontoMinimoCompra("P1"));

            Assert.Equal(200.0, m.monto);
            Assert.Equal(100.0, m.puntaje);
            var l = s.Ultima("USP_CONSULTA_MINIMO_COMPRA");
            Assert.Equal("P1", l["@IDPACKETE"]);
            // @PAIS "01" is added by the method; it is not an argument.
            Assert.Equal("01", l["@PAIS"]);
        }

        // Stock of a product; an empty sum counts as "0".
        [Fact]
        public void CantidadTotalStock_lee_la_suma_y_vacio_es_cero()
        {
            var s = Servidor.Nuevo();
            // Cantidad is a nullable int; 12 comes back as "12", and the padded product id is sent
            // trimmed.
            s.Responder("USP_SUMAXPRODUCTOSINSTOCK").Tabla(Ayuda.Tabla(new { Cantidad = (int?)12 }));
            Assert.Equal("12", Dao.cantidadTotalStock(" PR1 "));
            Assert.Equal("PR1", s.Ultima("USP_SUMAXPRODUCTOSINSTOCK")["@IDPRODUCTO"]);

            // Scripting the same procedure again with a null sum makes the method return "0".
            s.Responder("USP_SUMAXPRODUCTOSINSTOCK").Tabla(Ayuda.Tabla(new { Cantidad = (int?)null }));
            Assert.Equal("0", Dao.cantidadTotalStock("PR1"));
        }

        // VisaNet card payments, each order with its products.
        [Fact]
        public void ListarPedidoXIdPago_lee_el_pedido_con_sus_productos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTAPEDIDOXIDPAGO").Tabla(Ayuda.Tabla(new
            {
                Despacho = "Lima", Telefono = "999", Direccion = "Av 1", IdPago = "PG1", CardS = "4111****", Transaction_Date = "20240301",
                AMOUNT = "50.00", NOMBRES = "Ana Paz", ACTION_DESCRIPTION = "Aprobado"
            }));
            // Products come from a second procedure called with the same payment id, and each
            // order carries them in Productos.
            s.Responder("LISTAPRODUCTOSXIDPAGO").Tabla(Ayuda.Tabla(new { Nombre = "Cafe" }, new { Nombre = "Te" }));

            var p = Assert.Single(Dao.ListarPedidoXIdPago("PG1"));

            // CardS feeds NumTarjeta and NOMBRES feeds TarjetaHabiente.
            Assert.Equal("4111****", p.NumTarjeta);
            Assert.Equal("Ana Paz", p.TarjetaHabiente);
            // Each product's Nombre feeds Descripcion, in row order.
            Assert.Equal(new[] { "Cafe", "Te" }, p.Productos.Select(x => x.Descripcion));
            Assert.Equal("PG1", s.Ultima("LISTAPRODUCTOSXIDPAGO")["@IDPAGO"]);
        }

        // Tupay payments.
        [Fact]
        public void RegistroDatosTupay_envia_los_datos_del_pago()
        {
            var s = Servidor.Nuevo();

            Dao.RegistroDatosTupay(new DatosTupay
            {
                Ticket = "T1", IdCliente = "C1", DepositID = 555, FechaCreacion = "2024-03-01", FechaExpiracion = "2024-03-02",
                Monto = 50.5, Status = "PENDING", Reference = "R1", URL = "http://pago"
            });

            var l = s.Ultima("REGISTRO_DATOS_TUPAY");
            // DepositID stays an int and Monto a double when sent.
            Assert.Equal(555, l["@DEPOSIT_ID"]);
            Assert.Equal(50.5, l["@MONTO"]);
            Assert.Equal("http://pago", l["@URL"]);
        }

        // PagoEfectivo CIP payments.
        [Fact]
        public void RegistroDatosPagoEfectivo_envia_el_cip()
        {
            var s = Servidor.Nuevo();

            Dao.RegistroDatosPagoEfectivo(new DatosPagoEfectivo
            {
                Ticket = "T1", IdCliente = "C1", FechaCreacion = new DateTime(2024, 3, 1), FechaExpiracion = new DateTime(2024, 3, 2),
                CIP = "CIP77", Monto = 80, CodeStatus = "100"
            });

            var l = s.Ultima("REGISTRO_DATOS_PAGO_EFECTIVO");
            Assert.Equal("CIP77", l["@CIP"]);
            // The expiry date is sent as the DateTime given.
            Assert.Equal(new DateTime(2024, 3, 2), l["@FECHAEXPIRACION"]);
            Assert.Equal("100", l["@CODE_STATUS"]);
        }

        // Bank collection requests.
        [Fact]
        public void RegistroRequestASBANC_devuelve_el_id_del_registro()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REGISTRO_REQUEST_ASBANC").Tabla(Ayuda.Tabla(new { ID = 31 }));

            // The int ID 31 from the row is returned as the string "31".
            Assert.Equal("31", Dao.RegistroRequestASBANC("OP1", "20240301", "101500", "AG", "EF", "BBVA", "T1", "PAGO", "R1"));
            var l = s.Ultima("USP_REGISTRO_REQUEST_ASBANC");
            Assert.Equal("T1", l["@TICKET"]);
            Assert.Equal("PAGO", l["@TIPO_REQUEST"]);
        }

        // Client RUC registry.
        [Fact]
        public void ConsultaIdRUC_lee_el_id()
        {
            var s = Servidor.Nuevo();
            s.Responder("CONSULTA_IDRUC").Tabla(Ayuda.Tabla(new { IDRUC = "R9" }));

            // The padded document is sent trimmed, and the IDRUC value is returned.
            Assert.Equal("R9", Dao.ConsultaIdRUC(" 0102 "));
            Assert.Equal("0102", s.Ultima("CONSULTA_IDRUC")["@DOCUMENTO"]);
        }

        // Member invoices.
        [Fact]
        public void ListaFacturacionSocios_lee_las_facturas()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTAR_FACTURACION_SOCIOS").Tabla(Ayuda.Tabla(new
            {
                DNI_CLIENTE = "0102", NOMBRES_COMPLETO = "Ana Paz", COMISION = 150.25m, FECHA_REGISTRO = "2024-03-01 10:20:30",
                TIPO_CLIENTE = "Socio", RUC = "2010", ARCHIVO = "f.pdf", OBSERVACION = "", MONTO_CANJE = 100m, NOMBRE = "Marzo",
                ESTADO_CANJE = "1", ESTADO_SALDO_DISPONIBLE = "0", HABILITAR_CORRECCION = "0", ID_DATOS = 4, ID_PERIODO = 12, SELLADO = true
            }));

            var f = Assert.Single(Dao.ListaFacturacionSocios("C1"));

            // The decimal COMISION keeps its exact value.
            Assert.Equal(150.25m, f.Comision);
            // FECHA_REGISTRO "2024-03-01 10:20:30" becomes FechaS "2024-03-01 10:20", without the
            // seconds.
            Assert.Equal("2024-03-01 10:20", f.FechaS);
            Assert.Equal(12, f.IdPeriodo);
            Assert.True(f.Sellado);
            Assert.Equal("C1", s.Ultima("USP_LISTAR_FACTURACION_SOCIOS")["@IDCLIENTE"]);
        }

        // Delivery data and price, through Dapper on the "TiendaDb" database.
        [Fact]
        public void Delivery_por_Dapper_guarda_datos_y_lee_y_actualiza_el_precio()
        {
            var s = Servidor.Nuevo();
            s.Responder("usp_GetPriceDeliveryByTicket").Tabla(Ayuda.Tabla(new { Precio = 12.5 }));

            // The three delivery calls run in order: save the data, read the price, then update
            // it.
            Dao.SaveDataDeliveryTicket(new DataDelivery { Ticket = "T1", DistritoId = "150101", Refererencia = "frente al parque", CelularDestinatario = "999" });
            var price = Dao.GetPriceDeliveryByTicket("T1");
            Dao.UpdatePriceForDelivery("T1", 12.5);

            var g = s.Ultima("usp_SaveDataDeliveryTicket");
            // The save is sent as a stored-procedure command, with parameters named after the
            // model's properties, including Refererencia.
            Assert.True(g.EsProcedimiento);
            Assert.Equal("150101", g["@DistritoId"]);
            Assert.Equal("frente al parque", g["@Refererencia"]);
            Assert.Equal(12.5, price);
            Assert.Equal(12.5, s.Ultima("usp_UpdatePriceForDelivery")["@Delivery"]);
        }

        [Fact]
        public void Delivery_por_Dapper_lanza_los_errores()
        {
            var s = Servidor.Nuevo();
            s.Responder("usp_GetWeightProductsByTicket").Error(50000, "fallo");

            // ThrowsAny is used because only the message is pinned, not the exception type.
            Assert.Contains("fallo", Assert.ThrowsAny<Exception>(() => Dao.GetWeightProductsByTicket("T1")).Message);
            // These delivery calls raise without logging; Ultima returns null when no call with
            // that name was recorded.
            Assert.Null(s.Ultima("USP_RegistrarLogErrores"));
        }

        // Call-center orders.
        [Fact]
        public void RegistroDatosPedidoCall_envia_los_datos_de_entrega()
        {
            var s = Servidor.Nuevo();

            Dao.RegistroDatosPedidoCall(new Cliente.DatosDeliveryCall
            {
                Ticket = "T1", Nombres = "Ana", Documento = "0102", Latitud = "-12.04", Longitud = "-77.03", Doc_Comprobante = "2010"
            });

            var l = s.Ultima("USP_REGISTRO_DATOS_DELIVERY_CALL");
            Assert.Equal("T1", l["@TICKET"]);
            // Latitude and longitude stay strings all the way to their parameters.
            Assert.Equal("-12.04", l["@LATITUD"]);
            Assert.Equal("2010", l["@DOC_COMPROBANTE"]);
        }

        // Purchase batch-task flag.
        [Fact]
        public void EstadoTareaCompras_se_guarda_y_se_lee()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_CONSULTA_ESTADO_TAREA_COMPRAS").Tabla(Ayuda.Tabla(new { ESTADO = true }));

            Dao.ActualizarEstadoTareaCompras(true);

            // The flag is sent as the bool true.
            Assert.Equal(true, s.Ultima("USP_ACTUALIZAR_ESTADO_TAREA_COMPRAS")["@ESTADO"]);
            // The read returns the ESTADO bool from the scripted row.
            Assert.True(Dao.ObtenerEstadoTareaCompras());
        }
    }
}
