/*
 * Drives CdrDAO through the shared test SQL server, one scenario per DAO method: each test clears
 * the server, registers any result set by procedure name, calls the method, then checks both the
 * returned model values and the parameters recorded for the call. Transactional methods are
 * checked through the COMMIT and ROLLBACK entries the server records, and failures through the
 * error log call.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Modelos;
using Xunit;
using static Modelos.Cliente.CDR;

namespace Datos.Tests
{
    public class CdrDAOTests
    {
        /// <summary>
        /// Expression body: getInstance runs each time a test reads Dao.
        /// </summary>
        static CdrDAO Dao => CdrDAO.getInstance();

        [Fact]
        public void C1_lista_el_porcentaje_por_linea_de_un_CDR()
        {
            var s = Servidor.Nuevo();
            // Nombre carries spaces at both ends to show that the DAO trims it.
            s.Responder("USP_LISTA_PORCENTAJELINEA_CRPS").Tabla(Ayuda.Tabla(
                new { ID_PORCENTAJE = 3, Nombre = " Salud ", PORCENTAJE_LINEA = 12.5 }));

            var r = Dao.ListaPorcentajeLineaXCDR("PS01");

            Assert.Equal("PS01", s.Ultima("USP_LISTA_PORCENTAJELINEA_CRPS")["@CDRPS"]);
            Assert.Equal(3, r[0].IdLineaCDR);
            Assert.Equal("Salud", r[0].NombreLinea);
            // ID_PORCENTAJE maps to IdLineaCDR and PORCENTAJE_LINEA to the double Porcentaje.
            Assert.Equal(12.5, r[0].Porcentaje);
        }

        [Fact]
        public void C2_registra_un_periodo_y_devuelve_su_id()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REGISTRAR_PERIODOCDR").Tabla(Ayuda.Tabla(new { IDPERIODO = 41 }));

            // The result set's IDPERIODO, 41, is the returned id; the dates go out as the same
            // strings, not parsed into DateTime.
            var id = Dao.RegistroPeriodoCDR(new PERIODOCDR { FechaInicio = "2024-01-01", FechaFin = "2024-01-31", Descripcion = "Enero" });

            Assert.Equal(41, id);
            var l = s.Ultima("USP_REGISTRAR_PERIODOCDR");
            Assert.Equal("2024-01-01", l["@FECHA_INICIO"]);
            Assert.Equal("Enero", l["@DESCRIPCION"]);
        }

        [Fact]
        public void C3_obtiene_la_serie_de_un_punto_de_venta()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_OBTENER_SERIECDR").Tabla(Ayuda.Tabla(new { SERIE = "B015" }));

            // The SERIE value is returned, and the point of sale id goes out as @IDPS.
            Assert.Equal("B015", Dao.ObtenerSerieCDR("PS07"));
            Assert.Equal("PS07", s.Ultima("USP_OBTENER_SERIECDR")["@IDPS"]);
        }

        [Fact]
        public void C4_lee_el_limite_de_saldo_disponible_de_un_CDR()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_GET_LIMITE_DNICDR").Tabla(Ayuda.Tabla(new { ESTADO = true, LIMITE = 1500.0 }));

            // ESTADO becomes the bool Estado and LIMITE the double Limite.
            var r = Dao.ListaLimite_DNICDR("40404040");

            Assert.Equal("40404040", s.Ultima("USP_GET_LIMITE_DNICDR")["@DNICDR"]);
            Assert.True(r[0].Estado);
            Assert.Equal(1500.0, r[0].Limite);
        }

        [Fact]
        public void C5_calcula_la_inversion_de_un_CDR()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_GET_INVERSION_CDR").Tabla(Ayuda.Tabla(new { RESULTADO = 2500.75m }));

            // The decimal 2500.75m read from RESULTADO comes back as the double 2500.75.
            Assert.Equal(2500.75, Dao.CalculoInversionCDR("40404040"));
            Assert.Equal("40404040", s.Ultima("USP_GET_INVERSION_CDR")["@DNI_CDR"]);
        }

        [Fact]
        public void C6_actualiza_varias_comisiones_en_una_transaccion_que_se_confirma()
        {
            var s = Servidor.Nuevo();
            // Both rows share period 7 but differ in DNI, so the last recorded call can be told
            // apart.
            var lista = new List<ComisionLineaCDR>
            {
                new ComisionLineaCDR { Comision = 10.5, LineaCredito = 200, IDPeriodoCDR = 7, DniCDR = "111" },
                new ComisionLineaCDR { Comision = 20, LineaCredito = 300, IDPeriodoCDR = 7, DniCDR = "222" },
            };

            // Each row is sent in its own call inside one transaction; success returns true and
            // commits.
            Assert.True(Dao.ActualizarComisionLineaCDRLista(lista));

            var llamadas = s.Llamadas;
            Assert.Equal(2, llamadas.Count(c => c.Texto == "USP_UPDATE_COMISION_LINEA_CDR"));
            var l = s.Ultima("USP_UPDATE_COMISION_LINEA_CDR");
            Assert.Equal("222", l["@CDR"]);
            // The last call carries the second row's values, and LineaCredito 300 arrives as the
            // double 300.0.
            Assert.Equal(300.0, l["@LINEA_CREDITO"]);
            Assert.Contains(llamadas, c => c.Texto == "COMMIT TRANSACTION");
            Assert.DoesNotContain(llamadas, c => c.Texto == "ROLLBACK TRANSACTION");
        }

        [Fact]
        public void C7_activa_o_desactiva_un_dia_de_pedido_con_linea_de_credito()
        {
            var s = Servidor.Nuevo();

            // No answer is registered, yet the call returns true, with IDDias sent as @ID_DIA.
            Assert.True(Dao.ActualizarEstadoDiasPedidoLC(new DiasPedidosLineaCreditoCDR { IDDias = 3, Estado = true }));

            var l = s.Ultima("USP_UPDATE_DIAS_PEDIDOS_LINEA_CREDITO");
            Assert.Equal(3, l["@ID_DIA"]);
            Assert.Equal(true, l["@ESTADO"]);
        }

        [Fact]
        public void C8_lista_la_ventana_de_pedidos_por_comision()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_FECHAS_PEDIDO_COMISION_CDR").Tabla(Ayuda.Tabla(
                new { ID_FECHAS = 1, FECHA_INICIO = "01/02/2024", FECHA_FIN = "10/02/2024" }));

            // ID_FECHAS maps to ID_Pedido, and both dates stay as text in day/month/year form.
            var r = Assert.Single(Dao.ListaFechasPedidoComisionCDR());

            Assert.Equal(1, r.ID_Pedido);
            Assert.Equal("01/02/2024", r.FechaInicio);
            Assert.Equal("10/02/2024", r.FechaFin);
        }

        [Fact]
        public void C9_actualiza_los_datos_personales_y_de_extorno_recortados()
        {
            var s = Servidor.Nuevo();
            // DniCDR, Nombres and RazonExtorno carry stray spaces to show each is trimmed before
            // sending.
            var d = new DatosPersonalesCDR
            {
                DniCDR = " 40404040 ", Nombres = "Ana ", ApellidoPat = "Rios", ApellidoMat = "Paz", Documento = "40404040",
                DocExtorno = "20123456789", RazonExtorno = " Tienda SAC", DirExtorno = "Av. Sol 1",
            };

            Assert.True(Dao.ActualizarDatosPersonalesCDR(d));

            // A procedure matches only by its whole name and a SQL text by any fragment, so the
            // call is looked up as UPDATE_DATOS_PERSONALES_CDR.
            var l = s.Ultima("UPDATE_DATOS_PERSONALES_CDR");
            Assert.Equal("40404040", l["@DNI_CDR"]);
            Assert.Equal("Ana", l["@NOMBRES"]);
            Assert.Equal("Tienda SAC", l["@RAZON_EXTORNO"]);
        }

        [Fact]
        public void C10_lista_los_pedidos_PagoEfectivo_de_un_CDR()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_PEDIDOS_PE_CDR").Tabla(Ayuda.Tabla(new
            {
                ID_DATOS = 9, FECHACREACION = "2024-03-01 10:00", FECHAEXPIRACION = "2024-03-02 10:00",
                CIP = "123456", MONTO = 350.5, ESTADO = "PENDIENTE",
            }));

            // ID_DATOS maps to IdDatos, ESTADO to EstadoPedido, and MONTO to the double Monto.
            var r = Assert.Single(Dao.ListaPedidosPE("40404040"));

            Assert.Equal("40404040", s.Ultima("USP_LISTA_PEDIDOS_PE_CDR")["@DNICDR"]);
            Assert.Equal(9, r.IdDatos);
            Assert.Equal("123456", r.CIP);
            Assert.Equal(350.5, r.Monto);
            Assert.Equal("PENDIENTE", r.EstadoPedido);
        }

        [Fact]
        public void C11_valida_el_monto_de_un_pedido_contra_el_saldo()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_VALIDAR_MONTO_SD_PEDIDO_YW").Tabla(Ayuda.Tabla(new { VALIDAR = 1 }));

            // The amount to check goes out as the double @MONTO_VAL, and VALIDAR, 1 here, is
            // returned.
            Assert.Equal(1, Dao.ValidacionMontoPedidoYW("40404040", 99.9));

            var l = s.Ultima("USP_VALIDAR_MONTO_SD_PEDIDO_YW");
            Assert.Equal("40404040", l["@DNICDR"]);
            Assert.Equal(99.9, l["@MONTO_VAL"]);
        }

        [Fact]
        public void C12_descuenta_el_stock_de_planta_y_confirma_si_todo_sale_bien()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REDUCIR_STOCK_PLANTA").Tabla(Ayuda.Tabla(new { RESULT = "1" }));
            // Quantities and units are strings; each call sends cantidad times UP as an int, 2 × 6
            // = 12 for P01 and 3 × 1 = 3 for P02.
            var lista = new List<StockProductosRegistro>
            {
                new StockProductosRegistro { codigo = "P01", cantidad = "2", UP = "6" },
                new StockProductosRegistro { codigo = "P02", cantidad = "3", UP = "1" },
            };

            // With every call answering RESULT "1", the method returns "1" and commits.
            Assert.Equal("1", Dao.DescontarStockCDR(lista, "40404040"));

            var l = s.Ultima("USP_REDUCIR_STOCK_PLANTA");
            // The last call is P02's, so the items are sent in list order.
            Assert.Equal("P02", l["@IDPRODUCTO"]);
            Assert.Equal(3, l["@CANTIDAD"]);
            Assert.Contains(s.Llamadas, c => c.Texto == "USP_REDUCIR_STOCK_PLANTA" && Equals(c["@CANTIDAD"], 12));
            Assert.Contains(s.Llamadas, c => c.Texto == "COMMIT TRANSACTION");
        }

        [Fact]
        public void C12_un_error_o_un_resultado_distinto_de_1_deshace_el_descuento()
        {
            var lista = new List<StockProductosRegistro>
            {
                new StockProductosRegistro { codigo = "P01", cantidad = "1", UP = "1" },
                new StockProductosRegistro { codigo = "P02", cantidad = "1", UP = "1" },
            };

            var s = Servidor.Nuevo();
            // The first item's call fails, so the SqlException reaches the test after a rollback
            // and a log entry naming DescontarStockCDR.
            s.Responder("USP_REDUCIR_STOCK_PLANTA").Error(50000, "sin stock");
            var ex = Assert.Throws<SqlException>(() => Dao.DescontarStockCDR(lista, "40404040"));
            Assert.Contains("sin stock", ex.Message);
            Assert.Contains(s.Llamadas, c => c.Texto == "ROLLBACK TRANSACTION");
            Assert.Equal("DescontarStockCDR", s.Ultima("USP_RegistrarLogErrores")["@Metodo"]);

            // A fresh Nuevo clears the calls of the failing run, so the counts below see only the
            // second run.
            s = Servidor.Nuevo();
            s.Responder("USP_REDUCIR_STOCK_PLANTA").Tabla(Ayuda.Tabla(new { RESULT = "0" }));
            Assert.Equal("0", Dao.DescontarStockCDR(lista, "40404040"));
            // A RESULT of "0" on the first item means no further item is sent: only one call is
            // recorded, the transaction rolls back and "0" is returned.
            Assert.Single(s.Llamadas, c => c.Texto == "USP_REDUCIR_STOCK_PLANTA");
            Assert.Contains(s.Llamadas, c => c.Texto == "ROLLBACK TRANSACTION");
            Assert.DoesNotContain(s.Llamadas, c => c.Texto == "COMMIT TRANSACTION");
        }

        [Fact]
        public void C13_lee_la_direccion_y_el_celular_de_un_YW()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_INFO_YW_BY_DALTARA").Tabla(Ayuda.Tabla(
                new { IdGartaTia = "YW9", Direccion = "Jr. Lima 20", Celular = "999888777" }));

            // The id goes out as @IdGartaTia, and Direccion and Celular map to the lower-case
            // direccion and celular.
            var r = Assert.Single(Dao.Lista_Datos_YW_by_id("YW9"));

            Assert.Equal("YW9", s.Ultima("USP_INFO_YW_BY_DALTARA")["@IdGartaTia"]);
            Assert.Equal("Jr. Lima 20", r.direccion);
            Assert.Equal("999888777", r.celular);
        }

        [Fact]
        public void C14_reporta_los_top50_clientes_de_un_YW()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REPORTE_TOP50_CLIENTES_YW").Tabla(Ayuda.Tabla(
                new { NOMBRES = "Luis", Packete = "Oro", CANT = 4, MONTO = 820.5m, SUM_PUNTOS = 120 }));

            // The DNI goes out as @DNICDR and the second argument, 15, as @IDP.
            var r = Assert.Single(Dao.ListaTOP50_YW("40404040", 15));

            var l = s.Ultima("USP_REPORTE_TOP50_CLIENTES_YW");
            Assert.Equal("40404040", l["@DNICDR"]);
            Assert.Equal(15, l["@IDP"]);
            Assert.Equal("Luis", r.Nombres);
            Assert.Equal("Oro", r.Paquete);
            // Packete maps to Paquete, and the int CANT 4 becomes the string "4" in NumPedidos.
            Assert.Equal("4", r.NumPedidos);
        }

        [Fact]
        public void C15_lista_los_umbrales_de_validacion_de_montos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_VALIDACION_MONTOS_YW").Tabla(Ayuda.Tabla(
                new { ID = 2, MONTO = 500.0, DESCRIPCION = "Pedido grande" }));

            // ID, MONTO and DESCRIPCION map to Id, the double Monto and Descripcion.
            var r = Assert.Single(Dao.ListaMontoValidacion_YW());

            Assert.Equal(2, r.Id);
            Assert.Equal(500.0, r.Monto);
            Assert.Equal("Pedido grande", r.Descripcion);
        }

        [Fact]
        public void C16_registra_el_limite_de_horas_de_un_YW()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REGISTRAR_HORAS_LIMITE_YW").Tabla(Ayuda.Tabla(new { MSG = "Registrado" }));

            // The MSG text of the result is returned; DocumentoYW and Horas go out as @DOCUMENTO
            // and @HORAS.
            Assert.Equal("Registrado", Dao.RegistrarLimiteHoras_YW(new Horas_Limite_YW { DocumentoYW = "50505050", Horas = 48 }));

            var l = s.Ultima("USP_REGISTRAR_HORAS_LIMITE_YW");
            Assert.Equal("50505050", l["@DOCUMENTO"]);
            Assert.Equal(48, l["@HORAS"]);
        }
    }
}
