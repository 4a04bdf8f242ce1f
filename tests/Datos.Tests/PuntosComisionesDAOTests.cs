/*
 * Drives the points and commissions DAO through its stored procedures, grouped P1 to P16 by topic:
 * qualification, points, ranges, recalculation, task queue, periods and each bonus. Reads are
 * scripted as small tables and mapped into models. Writes are checked by reading named parameters
 * off the last recorded call, and the helper P pulls several at once in order. Some paired methods
 * send the same value under differently cased parameter names, and one command runs as plain SQL
 * rather than a procedure. The last three tests pin three error behaviors: write failures are
 * logged and rethrown, list failures are logged and return empty, and new-plan commission reads
 * return null without logging.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using SqlServerStandIn;
using Xunit;

namespace Datos.Tests
{
    public class PuntosComisionesDAOTests
    {
        readonly PuntosComisionesDAO dao = PuntosComisionesDAO.getInstance();

        /// <summary>
        /// Returns the recorded values of the named parameters in the order asked. One Assert.Equal
        /// on an object array can then check several parameters at once.
        /// </summary>
        static object[] P(Llamada l, params string[] nombres) => nombres.Select(n => l[n]).ToArray();

        [Fact]
        public void P1_calificacion_con_los_uplines_por_rango()
        {
            var s = Servidor.Nuevo();
            // The twelve canSuperior columns hold distinct values 1 to 12, so mapping one column
            // into the wrong property would show in the assertions.
            s.Responder("USP_LISTAUPLINERANGO").Tabla(Ayuda.Tabla(new
            {
                canSuperiorB = 1, canSuperiorP = 2, canSuperiorO = 3, canSuperiorZ = 4, canSuperiorR = 5, canSuperiorD = 6,
                canSuperiorDD = 7, canSuperiorTD = 8, canSuperiorDM = 9, canSuperiorDDM = 10, canSuperiorTDM = 11, canSuperiorIM = 12
            }));
            s.Responder("USP_CALIFICACION").Tabla(Ayuda.Tabla(new { PP = 80.0, CANDACTIVOS = 3, VQ = 1500.0, CANTDIRECT = 5 }));

            // Both procedures receive the same document. The result is one item carrying the
            // upline counts and the qualification values together.
            var c = Assert.Single(dao.ListaCalificacion("0102"));

            Assert.Equal((80.0, 3, 1500.0, 5), (c.PuntosPersonales, c.CanActivos, c.VQ, c.CanDirectos));
            Assert.Equal((1, 7, 12), (c.canSuperiorB, c.canSuperiorDD, c.canSuperiorIM));
            Assert.Equal("0102", s.Ultima("USP_LISTAUPLINERANGO")["@DOCUMENTO"]);
            Assert.Equal("0102", s.Ultima("USP_CALIFICACION")["@DOCUMENTO"]);
        }

        [Fact]
        public void P2_puntos_se_escriben_y_se_suman()
        {
            var s = Servidor.Nuevo();
            // Of the seven arguments, 80 reaches @PP, 300 reaches @VG and 50 reaches @VIP, all as
            // doubles. 100 and 200 go to parameters not checked here.
            Assert.True(dao.ActualizaRecalculoPuntos("0102", 30, 80, 100, 200, 300, 50));
            var l = s.Ultima("USP_RECALCULOPUNTOS");
            Assert.Equal(new object[] { "0102", 30, 80.0, 300.0, 50.0 }, P(l, "@DOCUMENTO", "@IDP", "@PP", "@VG", "@VIP"));

            s.Responder("USP_OTBENER_PUNTOSXFECHA").Tabla(Ayuda.Tabla(new { PP = 12.5 }));
            // PP 12.5 comes back as the total for the date range, and the end date is sent as
            // @FIN.
            Assert.Equal(12.5, dao.ObtenerPuntosXFechas("0102", "2024-01-01", "2024-01-31"));
            Assert.Equal("2024-01-31", s.Ultima("USP_OTBENER_PUNTOSXFECHA")["@FIN"]);
            s.Responder("USP_OTBENER_PUNTOSXFECHA").Tabla(Ayuda.Tabla(new { PP = (double?)null }));
            // A NULL PP is returned as 0.
            Assert.Equal(0, dao.ObtenerPuntosXFechas("0102", "2024-01-01", "2024-01-31"));
        }

        [Fact]
        public void P3_rangos_se_leen_y_se_asignan()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTADORANGO").Tabla(Ayuda.Tabla(new
            {
                IDRANGO = 4, NOMBRE = "ORO", PP = 60, PUNTAJERANGO = 1000, PML = 500, NUM_CALIFICADA = 2,
                EVAL_1 = 1, EVAL_2 = 0, EVAL_3 = 0, IDRANGO_EVAL1 = 3, IDRANGO_EVAL2 = 0, IDRANGO_EVAL3 = 0
            }));

            var r = Assert.Single(dao.ListaCalculaRango());
            // Only a subset of the scripted columns is asserted.
            Assert.Equal((4, "ORO", 1000, 2, 3), (r.IdRango, r.Nombre, r.PuntajeRango, r.Num_Calificada, r.IDRANGO_EVAL1));

            // The argument order is document, rank name, period, rank id. The recorded parameters
            // show 30 in @IDP and 4 in @IDRANGO.
            Assert.True(dao.ActualizarRangoByPeriodo("0102", "ORO", 30, 4));
            var l = s.Ultima("USP_UPDATERANGOBYPERIODO");
            Assert.Equal(new object[] { "0102", "ORO", 4, 30 }, P(l, "@DOCUMENTO", "@RANGO", "@IDRANGO", "@IDP"));
        }

        [Fact]
        public void P4_recalculo_por_Dapper_y_sus_gemelos_ADO()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_GET_LINEA_CALIFICADA_BY_IDCLIENTE").Tabla(Ayuda.Tabla(new { CANTIDAD = 3 }));
            // Two rows, so ListaDirectosRango must return two items.
            s.Responder("FROM CALCULOPUNTOS").Tabla(Ayuda.Tabla(new { IDSOCIO = "S1" }, new { IDSOCIO = "S2" }));

            // These calls run in sequence against one Servidor and are checked afterwards through
            // the last call of each command.
            dao.ActualizarLineaCalificada("C1", 4, 30);
            dao.ActualizarVQ_Periodo("0102", 1500.5m, 30);
            dao.ActualizarRango_Periodo("0102", "ORO", 4, 30);
            dao.ActualizarDataArbol("ORO", 4, "C1", 30);
            Assert.Equal(3, dao.CantidadLineasCalificadas("C1", 4, 30));
            Assert.Equal(2, dao.ListaDirectosRango("C1", 30).Count);

            Assert.Equal(new object[] { "C1", 4, 30 }, P(s.Ultima("USP_UPDATE_LINEA_CALIFICADA"), "@Idcliente", "@Idrango", "@Idp"));
            // The decimal VQ is sent as @Vq here, while the _ADO variant below sends a double as
            // @VQ.
            Assert.Equal(1500.5m, s.Ultima("USP_UPDATEVQPERIODO")["@Vq"]);
            Assert.Equal("ORO", s.Ultima("USP_UPDATERANGOBYPERIODO")["@Rango"]);
            var u = s.Ultima("UPDATE data_arbol_upline_y_patrocinio");
            // This command is plain SQL text, not a stored procedure, yet it still uses named
            // parameters.
            Assert.False(u.EsProcedimiento);
            Assert.Equal(new object[] { "ORO", 4, "C1", 30 }, P(u, "@RANGO", "@IDRANGO", "@IDSOCIO", "@IDPERIODO"));
            var q = s.Ultima("FROM CALCULOPUNTOS");
            // The direct-members query filters by upline and period.
            Assert.Equal(new object[] { "C1", 30 }, P(q, "@IDSOCIOUPLINE", "@IDPERIODO"));

            // The _ADO variant reads the same scripted CANTIDAD but sends the client as
            // @IDCLIENTE.
            Assert.Equal(3, dao.CantidadLineasCalificadas_ADO("C2", 5, 31));
            Assert.Equal("C2", s.Ultima("USP_GET_LINEA_CALIFICADA_BY_IDCLIENTE")["@IDCLIENTE"]);
            dao.ActualizarVQ_Periodo_ADO("0103", 99.5, 31);
            Assert.Equal(99.5, s.Ultima("USP_UPDATEVQPERIODO")["@VQ"]);
        }

        [Fact]
        public void P5_cola_de_recalculo_individual()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_RECALCULO_INDIVIDUAL").Tabla(Ayuda.Tabla(new { DOCUMENTO = "0102", IDPERIODO = 30 }));
            s.Responder("USP_CONSULTA_ESTADO_TAREA_RANGO").Tabla(Ayuda.Tabla(new { ESTADO = true }));

            dao.RegistrarDatosRangoIndividual("0102", 30);
            var d = Assert.Single(dao.ListaSociosRangoIndividual());
            // The flag is written as false, but the read below returns the scripted ESTADO, not
            // this value.
            dao.ActualizarEstadoTareaRango(false);

            Assert.Equal(("0102", 30), (d.Documento, d.IdPeriodo));
            Assert.Equal(30, s.Ultima("USP_REGISTRAR_DATOS_CALCULO_INDIVIDUAL_RANGO")["@IDP"]);
            Assert.Equal(false, s.Ultima("USP_ACTUALIZAR_ESTADO_TAREA_RANGO")["@ESTADO"]);
            Assert.True(dao.ObtenerEstadoTareaRangos());
        }

        [Fact]
        public void P6_periodos_activos_y_menores()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_MOSTRAR_IDPERIODO_COMISION_ACTIVO").Tabla(Ayuda.Tabla(new { IDPERIODO_COMISION = 41 }));
            s.Responder("USP_DETECTAR_IDP_MENOR_COMISION_BOLIVIA").Tabla(Ayuda.Tabla(new { ULT_PER = 38 }));

            Assert.Equal(41, dao.MostrarIdPeriodoComisionActivo());
            Assert.Equal(38, dao.ObtenerIDP_Menor_Comisiones_BOLIVIA());
            // Nothing is scripted for this procedure, and the method returns 0.
            Assert.Equal(0, dao.ObtenerIDP_Menor_Puntos());
        }

        [Fact]
        public void P7_comision_CI_leida_y_escrita()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_COMISIONCI").Tabla(Ayuda.Tabla(new { COMISION = 125.5 }));

            // The padded document is trimmed before it is sent.
            Assert.Equal(125.5, dao.ComisionCI(" 0102 "));
            Assert.Equal("0102", s.Ultima("USP_COMISIONCI")["@DOCUMENTO"]);
            // Registering the procedure again without a table clears the earlier reply. With no
            // row, ComisionCI returns 0.
            s.Responder("USP_COMISIONCI");
            Assert.Equal(0, dao.ComisionCI("0102"));

            Assert.True(dao.ActualizarComCIRecalculo("0102", 40.5, 30));
            Assert.Equal(40.5, s.Ultima("USP_UPDATE_COMISICONCI")["@MONTO"]);
        }

        [Fact]
        public void P8_bono_de_mercadeo()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_OBTENER_EVALUACION_MERCADEO_AUTOMATICO_RECALCULO").Tabla(Ayuda.Tabla(new { SUMA = 4 }));

            Assert.Equal(4, dao.ObtenerEvaluacionMercadeoRecalculo("0102", 30));
            Assert.True(dao.ActualizarComisionMercadeo("0102", 75.0));
            Assert.Equal(30, s.Ultima("USP_OBTENER_EVALUACION_MERCADEO_AUTOMATICO_RECALCULO")["@IDP"]);
            // The marketing update sends only @DNI and @MONTO.
            Assert.Equal(new object[] { "0102", 75.0 }, P(s.Ultima("USP_ACTUALIZAR_COMERCA"), "@DNI", "@MONTO"));
        }

        [Fact]
        public void P9_bono_bronce()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REQUIRIMIENTO_BBRONCE").Tabla(Ayuda.Tabla(new { CANT = 2 }));

            Assert.Equal(2, dao.ObtenerRequerimientoBronce("0102"));
            Assert.True(dao.ActualizarComisionBronceRecalculo("0102", 30.0, 30));
            var l = s.Ultima("USP_UPDATE_EVALBRON_RECALCULO");
            // The argument order is document, amount, period, but the values are recorded under
            // @DNI, @IDP and @MONTO.
            Assert.Equal(new object[] { "0102", 30, 30.0 }, P(l, "@DNI", "@IDP", "@MONTO"));
        }

        [Fact]
        public void P10_bono_tiburon()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_OBTENER_EVALTIBURON").Tabla(Ayuda.Tabla(new { EVALTIBU = 1 }));

            Assert.Equal(1, dao.ObtenerEvaluacionTiburon("0102", 30));
            // The return value is not checked, only that the period reaches @IDP.
            dao.CalculoTiburon1(30);
            Assert.Equal(30, s.Ultima("USP_CALCULO_TIBURON1")["@IDP"]);
        }

        [Fact]
        public void P11_bono_escolaridad()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_OBTENER_EVAL_ESCOLARIDAD").Tabla(Ayuda.Tabla(new { CANT = 6 }));

            Assert.Equal(6, dao.ObtenerEvaluacionEscolaridadRecalculo("0102", 30));
            Assert.True(dao.ActualizarEscolaridadRecalculo("0102", 150.0, 30));
            Assert.Equal(150.0, s.Ultima("USP_UPDATE_EVALXMONTO_ESCOLARIDAD_RECALCULO")["@MONTO"]);
            Assert.True(dao.ResetearComEscolaridadAutomatico());
            // The reset takes no arguments. The test only needs proof that the call was recorded.
            Assert.NotNull(s.Ultima("USP_RESETEAR_CALCULO_ESCOLARIDAD_AUTOMATICO"));
        }

        [Fact]
        public void P12_bono_matricial_solo_directos_con_60_PP()
        {
            var s = Servidor.Nuevo();
            // Sums of 60.0, 59.9 and 120.0 show the cut: only sums of at least 60 are kept. B is
            // dropped, and A and C remain in order.
            s.Responder("USP_SUMA_PP_COMISION_DIRECTOS").Tabla(Ayuda.Tabla(
                new { NumeroDoc = "A", SUMA = 60.0 }, new { NumeroDoc = "B", SUMA = 59.9 }, new { NumeroDoc = "C", SUMA = 120.0 }));

            Assert.Equal(new[] { "A", "C" }, dao.ListarEvaluacionDirectosMatricial("0102", 30).Select(c => c.numeroDoc));
            // The three trailing ints go to @EVAL_MATR4X4, @EVAL_MATR5X5 and @EVAL_MATR6X6.
            Assert.True(dao.ActualizarMatricialRecalculo("0102", 90.0, 30, 1, 0, 1));
            var l = s.Ultima("USP_UPDATE_EVALXMONTO_MATRICIAL_RECALCULO");
            Assert.Equal(new object[] { 90.0, 1, 0, 1 }, P(l, "@MONTO", "@EVAL_MATR4X4", "@EVAL_MATR5X5", "@EVAL_MATR6X6"));
        }

        [Fact]
        public void P13_bono_unilevel()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_PORCENTAJE_UNILEVEL").Tabla(Ayuda.Tabla(new { PORCENTAJE = 10.0 }, new { PORCENTAJE = 5.0 }));

            Assert.Equal(new[] { 10.0, 5.0 }, dao.ListaPorcentajeUnilevel().Select(p => p.porcentaje));
            // After document, total and period come nineteen level values 1 to 19. They are sent
            // as doubles in @UNIX1 to @UNIX19, and the total 300 goes to @COMUNI.
            Assert.True(dao.ActualizarComisionUnilevel("0102", 300, 30, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19));
            var l = s.Ultima("USP_ACTUALIZARMONTOAUNILEVEL_INTER");
            Assert.Equal(new object[] { "0102", 30, 300.0, 1.0, 19.0 }, P(l, "@DNI", "@IDP", "@COMUNI", "@UNIX1", "@UNIX19"));
        }

        [Fact]
        public void P14_top10_por_VQ()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_TOP10_VQ").Tabla(Ayuda.Tabla(new { Apellidos = "Ana Paz", NumeroDoc = "0103", VQ = 9000.0, RANGO = "DIAMANTE", TELEFONO = "999" }));

            // The padded document is trimmed before it reaches @DOCUMENTO.
            var t = Assert.Single(dao.ListaTop10VQ(" 0102 ", 30));
            Assert.Equal(("Ana Paz", "0103", 9000.0, "DIAMANTE", "999"), (t.NombreSocio, t.dni, t.VQ, t.RangoDefinido, t.Celular));
            Assert.Equal(new object[] { "0102", 30 }, P(s.Ultima("USP_TOP10_VQ"), "@DOCUMENTO", "@IDP"));
        }

        [Fact]
        public void P15_reporte_de_actividad_de_24_campanas()
        {
            var s = Servidor.Nuevo();
            // The header rows include IDRANGO, which getHeadersActivity leaves out, keeping
            // IDSOCIO and C202401.
            s.Responder("USP_Cabecera_Listado_Actividad_24_campañas").Tabla(Ayuda.Tabla(
                new { CABECERA = "IDSOCIO" }, new { CABECERA = "IDRANGO" }, new { CABECERA = "C202401" }));
            s.Responder("USP_Listado_Actividad_24_campañas").Tabla(Ayuda.Tabla(new { IDSOCIO = "S1", C202401 = 1 }));

            Assert.Equal(new[] { "IDSOCIO", "C202401" }, dao.getHeadersActivity());
            // Each data row comes back as an object readable as a dictionary keyed by column name.
            var fila = (IDictionary<string, object>)Assert.Single(dao.getDataActivityByIdSocio("S1"));
            Assert.Equal("S1", fila["IDSOCIO"]);
            // Nothing is scripted for the _Red procedure, so its list is empty. The Single calls
            // below show that each procedure ran exactly once.
            Assert.Empty(dao.getDataActivityByIdSocioRed("S2"));

            Assert.Equal("S1", s.Llamadas.Single(c => c.Texto == "USP_Listado_Actividad_24_campañas")["@IdSocio"]);
            Assert.Equal("S2", s.Llamadas.Single(c => c.Texto == "USP_Listado_Actividad_24_campañas_Red")["@IdSocio"]);
        }

        [Fact]
        public void P16_nuevo_plan_recalculo_y_comisiones()
        {
            var s = Servidor.Nuevo();
            // The empty suffix gives a reply to the base procedure, and the four others cover the
            // bonus variants.
            foreach (var sp in new[] { "", "_BONO_AFILIA", "_BONO_LIDERAZGO", "_BONO_GENERACION_360", "_BONO_SUPER_GENERACION_360" })
                s.Responder("SP_NUEVO_PLAN_CONSULTA_COMISION" + sp).Tabla(Ayuda.Tabla(new { MONTO = 10.0 }));

            dao.NewProcessToRecalculationRange(30);
            Assert.Equal(30, s.Ultima("NUEVO_PLAN_RECALCULO_PUNTOS_RANGOS_GENERACIONES_Y_MONTOCOMISIONABLE")["@idperiodo_actualizar"]);

            // Only non-null results are checked. The shape of each commission result is not
            // pinned.
            Assert.NotNull(dao.GetComisionNuevoPlan("C1", 41));
            Assert.NotNull(dao.GetComisionBonoAfilia("C1", 41));
            Assert.NotNull(dao.GetComisionBonoLiderazgo("C1", 41));
            Assert.NotNull(dao.GetComisionBonoGeneracion("C1", 41));
            Assert.NotNull(dao.GetComisionBonoSuperGeneracion("C1", 41));
            var l = s.Ultima("SP_NUEVO_PLAN_CONSULTA_COMISION_BONO_SUPER_GENERACION_360");
            Assert.Equal(new object[] { "C1", 41 }, P(l, "@IDCLIENTE", "@IDPERIODO_COMISION"));
        }

        [Fact]
        public void Error_en_escritura_se_registra_y_se_relanza()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_UPDATEVP").Error(50000, "fallo");

            var e = Assert.Throws<SqlException>(() => dao.ActualizarVP("0102", 10));
            Assert.Contains("fallo", e.Message);
            // The log entry names the failing method in @Metodo.
            Assert.Equal("ActualizarVP", s.Ultima("USP_RegistrarLogErrores")["@Metodo"]);
        }

        [Fact]
        public void Error_en_lista_se_registra_y_devuelve_lista_vacia()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTADIRECTOVG").Error(50000, "fallo");

            Assert.Empty(dao.ListaDirectosVPR("0102"));
            // List failures log the procedure name in @StoreProcedure.
            Assert.Equal("USP_LISTADIRECTOVG", s.Ultima("USP_RegistrarLogErrores")["@StoreProcedure"]);
        }

        [Fact]
        public void Error_en_comision_del_nuevo_plan_devuelve_null_sin_registrar()
        {
            var s = Servidor.Nuevo();
            s.Responder("SP_NUEVO_PLAN_CONSULTA_COMISION_BONO_AFILIA").Error(50000, "fallo");

            Assert.Null(dao.GetComisionBonoAfilia("C1", 41));
            // Ultima returns null for a command never called, which shows no log call happened.
            Assert.Null(s.Ultima("USP_RegistrarLogErrores"));
        }
    }
}
