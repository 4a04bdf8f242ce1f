/*
 * Tests the static ingresoNotas data methods against a fake SQL Server. Each test starts a fresh
 * Servidor, registers replies for commands whose text contains a given fragment (a result table,
 * output values or an SQL error), and calls ingresoNotas. It then takes the last command matching
 * a fragment with Ultima and checks its text and bound parameters. A command with no registered
 * reply still runs, so the tests can check what was sent or how empty results are handled.
 */
using Xunit;

namespace Datos.Tests
{
    // LINQ to SQL (Mono's System.Data.Linq) sends the procedures as text:
    // "EXEC @RETURN_VALUE = [dbo].[sp_x] @a = @p0, ...", whose return value SQL Server always sets.
    public class ingresoNotasTests
    {
        [Fact]
        public void Guarda_notas_parciales_totales_y_faltas()
        {
            var s = Servidor.Nuevo();
            // The reply supplies @RETURN_VALUE because the EXEC text described in the class
            // comment assigns it.
            s.Responder("[dbo].[sp_NP_actulizarNotasParciales]").Salida("@RETURN_VALUE", 0);

            // The note code and value are passed as strings, and the assertion on the parameters
            // shows them bound as decimals 12m and 8.5m.
            Assert.Equal("OK", ingresoNotas.updNotaParcial("12", "8.5", 3m));
            // The value is written with a decimal comma, "15,5", and is checked below as "15.5" in
            // @valor.
            Assert.True(ingresoNotas.updTotalParcialXestudiante("7", "15,5", "2"));
            Assert.True(ingresoNotas.updFaltasParcialXestudiante(4, "7"));

            var l = s.Ultima("[dbo].[sp_NP_actulizarNotasParciales]");
            // The procedure parameters are bound positionally as @p0, @p1 and @p2, in the order of
            // the procedure's arguments.
            Assert.Contains("@nsp = @p0, @np = @p1, @parc = @p2", l.Texto);
            Assert.Equal(new object[] { 12m, 8.5m, 3m }, new[] { l["@p0"], l["@p1"], l["@p2"] });
            Assert.Equal("15.5", s.Ultima("EXEC sp_TNP_UpserTotalNotaParcial")["@valor"]);
            // The absence count keeps its int type, 4, rather than being sent as text.
            Assert.Equal(4, s.Ultima("EXEC sp_NP_actulizarFaltasParciales")["@falta"]);
        }

        [Fact]
        public void Un_fallo_al_guardar_da_KO_con_el_mensaje_o_false()
        {
            var s = Servidor.Nuevo();
            // Error 50000 carries a custom message, which updNotaParcial is expected to put into
            // its result.
            s.Responder("[dbo].[sp_NP_actulizarNotasParciales]").Error(50000, "nota cerrada");
            s.Responder("EXEC sp_NP_actualizarFaltasRegistrado").Error(50000, "falta cerrada");

            // Only the prefix "KO -" plus the message is asserted.
            Assert.StartsWith("KO -nota cerrada", ingresoNotas.updNotaParcial("12", "8.5", 3m));
            // This call sends sp_NP_actualizarFaltasRegistrado, and its error turns into false
            // rather than an exception.
            Assert.False(ingresoNotas.updFaltas_FaltaImagoXestudiante(2, "7"));
        }

        [Fact]
        public void Valida_el_pase_de_notas_y_las_fechas_del_periodo()
        {
            var s = Servidor.Nuevo();
            // One reply can give both a result set and an output value, and validarPaseNotas reads
            // Pase from the table.
            s.Responder("[dbo].[sp_NP_validarPaseNotas]").Tabla(Ayuda.Tabla(new { Pase = 1 })).Salida("@RETURN_VALUE", 0);
            s.Responder("[dbo].[sp_NP_validarHabilitarRectificaciones]").Tabla(Ayuda.Tabla(new { exper_rectificaciones = "S" })).Salida("@RETURN_VALUE", 0);
            s.Responder("from TB_MAE_FXPERIODOEVALUACION").Tabla(Ayuda.Tabla(new { fxpeva_fechaInicio = "01/03/2025" }));

            Assert.Equal(1, ingresoNotas.validarPaseNotas(15m));
            Assert.Equal("S", ingresoNotas.validaHabilitacionRectificacion(44m));
            // The start date is returned as the stored string, unparsed.
            Assert.Equal("01/03/2025", ingresoNotas.getFechaIniPEval("42", "3", "N"));

            Assert.Equal(15m, s.Ultima("[dbo].[sp_NP_validarPaseNotas]")["@p0"]);
            var l = s.Ultima("from TB_MAE_FXPERIODOEVALUACION");
            // Traced by value, "42" binds to @plec_codigo, "3" to @peva_codigo and "N" to
            // @fxpeva_tipo.
            Assert.Equal(new object[] { "N", "42", "3" }, new[] { l["@fxpeva_tipo"], l["@plec_codigo"], l["@peva_codigo"] });
        }

        [Fact]
        public void Sin_filas_o_con_error_las_validaciones_dan_0()
        {
            var s = Servidor.Nuevo();
            // Each failure mode below gives 0 or "0": an SQL error from either procedure, or a row
            // whose Pase is null.
            s.Responder("[dbo].[sp_NP_validarPaseNotas]").Error(50000, "fallo");
            s.Responder("EXEC sp_NP_validarPaseNotas_Dis").Error(50000, "fallo");
            s.Responder("EXEC sp_NP_validarPaseNotas_MLG").Tabla(Ayuda.Tabla(new { Pase = (int?)null }));

            Assert.Equal(0, ingresoNotas.validarPaseNotas(15m));
            Assert.Equal(0, ingresoNotas.validarPaseNotasDis("9", "44"));
            Assert.Equal(0, ingresoNotas.validarPaseNotasMLG("9", "44"));
            // No reply is registered for the rectification check, so the string "0" is the result
            // when no value comes back.
            Assert.Equal("0", ingresoNotas.validaHabilitacionRectificacion(44m));
        }

        [Fact]
        public void Busca_codigos_y_estados_de_notas_y_faltas()
        {
            var s = Servidor.Nuevo();
            s.Responder("select mxest_codigo from falta_materiaxestudiante").Tabla(Ayuda.Tabla(new { mxest_codigo = 77 }));
            s.Responder("count(*) from parcial_periodo").Tabla(Ayuda.Tabla(new { n = 3 }));

            // The int column value 77 is returned as the string "77".
            Assert.Equal("77", ingresoNotas.getMxest_codigo("9"));
            Assert.Equal(3, ingresoNotas.getCountParcial("3", "44"));
            // With no reply, estadoNotaParcial gives an empty string.
            Assert.Equal("", ingresoNotas.estadoNotaParcial("5"));

            Assert.Equal("9", s.Ultima("select mxest_codigo")["@fmxest_codigo"]);
            Assert.Equal("44", s.Ultima("count(*) from parcial_periodo")["@mxpar_codigo"]);
        }

        [Fact]
        public void Carga_la_planilla_de_estudiantes_de_los_parciales()
        {
            var s = Servidor.Nuevo();
            s.Responder("from materiaxestudiante MxE").Tabla(Ayuda.Tabla(new { mxest_codigo = 77, NOMBRE = "PEREZ ANA" }));

            // The period list "10, 11" is split on commas and trimmed, giving one parameter per
            // item, @periodo0 = "10" and @periodo1 = "11".
            var ds = ingresoNotas.getESTUDIANTE("10, 11", "3", "44");

            Assert.Equal("PEREZ ANA", ds.Tables[0].Rows[0]["NOMBRE"]);
            var l = s.Ultima("from materiaxestudiante MxE");
            Assert.Contains("NPA.pper_codigo in(@periodo0,@periodo1)", l.Texto);
            Assert.Equal(new object[] { "10", "11", "3", "44" }, new[] { l["@periodo0"], l["@periodo1"], l["@peva_codigo"], l["@mxpar_codigo"] });
        }

        [Fact]
        public void Reporta_los_parciales_del_docente()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM materiaxestudiante ME").Tabla(Ayuda.Tabla(new { parc_codigo = 1, parc_nombre = "Parcial 1", NBASE = 10m }));

            var ds = ingresoNotas.repPARCIAL("44", "15", "3");

            Assert.Equal("Parcial 1", ds.Tables[0].Rows[0]["parc_nombre"]);
            var l = s.Ultima("FROM materiaxestudiante ME");
            Assert.Equal(new object[] { "44", "15", "3" }, new[] { l["@mxpar_codigo"], l["@doc_codigo"], l["@peva_codigo"] });
        }

        [Fact]
        public void Reporta_los_estudiantes_a_distancia_elegidos_o_todos()
        {
            var s = Servidor.Nuevo();

            // No reply is needed, because only the generated IN list, one @estudianteN parameter
            // per code, is checked.
            ingresoNotas.repEstudiantes_Distancia("77,78", "3", "44");
            var l = s.Ultima("FROM MATERIAXESTUDIANTE MxE");
            Assert.Contains("MxE.MXEST_CODIGO IN(@estudiante0,@estudiante1)", l.Texto);
            Assert.Equal("78", l["@estudiante1"]);

            // A blank selection drops the IN filter, so every student is reported.
            ingresoNotas.repEstudiantes_Distancia(" ", "3", "44");
            Assert.DoesNotContain("MXEST_CODIGO IN(", s.Ultima("FROM MATERIAXESTUDIANTE MxE").Texto);
        }

        [Fact]
        public void Llena_listas_y_comprueba_si_existe_una_fila()
        {
            var s = Servidor.Nuevo();
            s.Responder("from TB_EXISTE").Tabla(Ayuda.Tabla(new { a = 1 }));
            s.Responder("from TB_ROTA").Error(208, "Invalid object name 'TB_ROTA'.");

            Assert.Equal(1, ingresoNotas.llenar_ddl("select a from TB_EXISTE", "").Tables[0].Rows.Count);
            // An SQL error makes llenar_ddl return null instead of a DataSet.
            Assert.Null(ingresoNotas.llenar_ddl("select a from TB_ROTA", ""));
            Assert.True(ingresoNotas.EjecutarSqltBoolExist("select a from TB_EXISTE", ""));
            // TB_VACIA has no reply and so yields no rows, which EjecutarSqltBoolExist reports as
            // false.
            Assert.False(ingresoNotas.EjecutarSqltBoolExist("select a from TB_VACIA", ""));
        }
    }
}
