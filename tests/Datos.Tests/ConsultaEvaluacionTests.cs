/*
 * Exercises ConsultaEvaluacion, which reads and writes teacher evaluations partly through
 * saduiDataContext LINQ queries and partly through raw SQL. The second test follows the call order
 * a caller needs: read the questions, validate, save the header, fetch its code, save a detail row
 * with that code, then update the header total. Assertions check the parameter values the server
 * got, typed as decimal, and the SQL text built from the inputs.
 */
using System;
using Xunit;

namespace Datos.Tests
{
    // saduiDataContext on Mono's System.Data.Linq: queries arrive as SQL text, the procedures as
    // "EXEC @RETURN_VALUE = [dbo].[sp_x] ...", the function as "SELECT CONVERT(Int,[dbo].[fn](...)) AS [value]".
    public class ConsultaEvaluacionTests
    {
        [Fact]
        public void Lista_las_asignaciones_del_docente_y_sus_contadores()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM [dbo].[v_listaAsignacionPares]").Tabla(Ayuda.Tabla(new { asipar_codigo = 5m, asipar_evaluador = 15m, asipar_tipo = "P" }));
            s.Responder("FROM [dbo].[v_numAutEvaInvestigacion]").Tabla(Ayuda.Tabla(new { doc_codigo = 15m, por_evaluar = 3, evaluadas = 1 }));
            // The procedure answers with a result set of counters plus a return value of 0 in
            // @RETURN_VALUE.
            s.Responder("[dbo].[sp_detalleEvaluacionParAsignada]").Tabla(Ayuda.Tabla(new { por_evaluar = 2, evaluadas = 0 })).Salida("@RETURN_VALUE", 0);
            s.Responder("from v_listaDocentesInvestigadores").Tabla(Ayuda.Tabla(new { doc_codigo = 15m, plec_codigo = 42m }));

            Assert.Equal(5m, Assert.Single(ConsultaEvaluacion.cargaInformacionPares("15", "P")).asipar_codigo);
            // The two counters are joined with a comma, por_evaluar first: 3 and 1 give "3,1".
            Assert.Equal("3,1", ConsultaEvaluacion.getNumeroEncuestasInvestigacion("15"));
            Assert.Equal("2,0", ConsultaEvaluacion.getNumeroEncuestasPares("15", "P", "7"));
            // The DataSet's table is named Cuestioneario, with that exact spelling.
            Assert.Equal(1, ConsultaEvaluacion.getEvaluacionPendienteAutEvaInvestigacion("15", "7").Tables["Cuestioneario"].Rows.Count);

            var l = s.Ultima("FROM [dbo].[v_listaAsignacionPares]");
            Assert.Contains("WHERE ([t0].[asipar_evaluador] = @p0) AND ([t0].[asipar_tipo] = @p1)", l.Texto);
            // String inputs for numeric columns arrive as decimal parameters: "15" becomes 15m,
            // while the type stays the string "P".
            Assert.Equal(new object[] { 15m, "P" }, new[] { l["@p0"], l["@p1"] });
            Assert.Equal("P", s.Ultima("[dbo].[sp_detalleEvaluacionParAsignada]")["@p1"]);
            // The arguments are given as teacher then survey, but both are written straight into
            // the SQL text, survey 7 first.
            Assert.Contains("WHERE enc_codigo = 7 and doc_codigo = 15", s.Ultima("from v_listaDocentesInvestigadores").Texto);
        }

        [Fact]
        public void Responde_un_cuestionario_y_guarda_cabecera_detalle_y_total()
        {
            var s = Servidor.Nuevo();
            // enc_seleccion holds a comma list of question codes.
            s.Responder("FROM [dbo].[Pregunta_encuestaCreada]").Tabla(Ayuda.Tabla(new { enc_seleccion = "3,4" }));
            s.Responder("from Pregunta_encuestaCreada pc").Tabla(Ayuda.Tabla(new { eva_nombre = "Puntualidad", eva_codigo = 3 }));
            s.Responder("[dbo].[fnValidaEncuestaDocente]").Tabla(Ayuda.Tabla(new { value = 0 }));
            // The INSERT reply carries the new identity value, 9m, which LINQ reads back.
            s.Responder("INSERT INTO [dbo].[pregunta_CabeceraCalifica]").Tabla(Ayuda.Tabla(new { value = 9m }));
            s.Responder("FROM [dbo].[pregunta_CabeceraCalifica]").Tabla(Ayuda.Tabla(new { pxcab_codigo = 9m }));
            s.Responder("INSERT INTO [dbo].[pregunta_calificacion]").Tabla(Ayuda.Tabla(new { value = 30m }));
            s.Responder("[dbo].[sp_actualizaNotaEvaluacion]").Salida("@RETURN_VALUE", 0);

            Assert.Equal("Puntualidad", ConsultaEvaluacion.obtenerPreguntas("7").Tables["Cuestioneario"].Rows[0]["eva_nombre"]);
            Assert.Equal(0, ConsultaEvaluacion.validaEncuesta("7", "15", "42"));
            ConsultaEvaluacion.guardarCabeceraEvaluacion("7", "15", "1", "42");
            var cab = ConsultaEvaluacion.getCabeceraEvaluacion("7", "15", "42");
            // The header code fetched after the insert must be passed on; here 9m ties the detail
            // row and the total update to the same header.
            ConsultaEvaluacion.guardarDetalleEvaluacion("3", "4", cab);
            ConsultaEvaluacion.actualizarTotalCabecera(cab);

            Assert.Equal(9m, cab);
            // Survey 7 with selection "3,4" yields the clause pe.eva_codigo in (3,4) ...
            // enc_codigo = 7, copied into the raw query text.
            Assert.Contains("pe.eva_codigo in (3,4) and eva_estado = 1 and enc_codigo = 7", s.Ultima("from Pregunta_encuestaCreada pc").Texto);
            Assert.Equal(new object[] { 7m, 15m, 42m }, new[] { s.Ultima("fnValidaEncuestaDocente")["@p0"], s.Ultima("fnValidaEncuestaDocente")["@p1"], s.Ultima("fnValidaEncuestaDocente")["@p2"] });
            var c = s.Ultima("INSERT INTO [dbo].[pregunta_CabeceraCalifica]");
            Assert.Contains("([enc_codigo], [doc_codigo], [usu_codigo], [plec_codigo], [pxcab_fechaIngreso])", c.Texto);
            Assert.Equal(new object[] { 7m, 15m, 1m, 42m }, new[] { c["@p0"], c["@p1"], c["@p2"], c["@p3"] });
            var d = s.Ultima("INSERT INTO [dbo].[pregunta_calificacion]");
            Assert.Equal(new object[] { 3m, 4m, 9m }, new[] { d["@p0"], d["@p1"], d["@p2"] });
            Assert.Equal(9m, s.Ultima("[dbo].[sp_actualizaNotaEvaluacion]")["@p0"]);
            // A COMMIT TRANSACTION statement reaches the server, so the LINQ writes were
            // committed.
            Assert.Contains(s.Llamadas, l => l.Texto == "COMMIT TRANSACTION");
        }

        [Fact]
        public void Sin_datos_la_evaluacion_no_se_valida_ni_se_graba()
        {
            var s = Servidor.Nuevo();

            // An empty teacher code fails with exactly SystemException, and a null period does the
            // same for the header save; the last check shows no INSERT was sent.
            Assert.Throws<SystemException>(() => ConsultaEvaluacion.validaEncuesta("7", "", "42"));
            Assert.Throws<SystemException>(() => ConsultaEvaluacion.guardarCabeceraEvaluacion("7", "15", "1", null));
            // With valid codes but no canned reply for the validation function, reading its empty
            // result throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => ConsultaEvaluacion.validaEncuesta("7", "15", "42"));
            Assert.DoesNotContain(s.Llamadas, l => l.Texto.Contains("INSERT"));
        }

        [Fact]
        public void Lee_una_evaluacion_realizada()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM [dbo].[v_resEvaIntDocPorEncuesta]").Tabla(Ayuda.Tabla(new { doc_codigo = 15m, enc_codigo = 7m, plec_codigo = 42m }));

            var r = Assert.Single(ConsultaEvaluacion.getEvaluacionRealizada("7", "15", "42"));

            Assert.Equal(42m, r.plec_codigo);
            var l = s.Ultima("FROM [dbo].[v_resEvaIntDocPorEncuesta]");
            // The method takes survey first, but the parameters follow teacher, survey, period:
            // ("7","15","42") gives 15m, 7m, 42m.
            Assert.Equal(new object[] { 15m, 7m, 42m }, new[] { l["@p0"], l["@p1"], l["@p2"] });
        }
    }
}
