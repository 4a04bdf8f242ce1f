/*
 * Tests the static FastQ_Canvas queries against the Servidor double. Responses are keyed either by
 * procedure name or by a fragment of generated SQL text, and the checks cover the result rows, the
 * positional parameters and the WHERE and ORDER BY clauses.
 */
using System.Linq;
using Xunit;

namespace Datos.Tests
{
    public class FastQ_CanvasTests
    {
        [Fact]
        public void Da_los_periodos_y_los_cursos_de_un_docente()
        {
            var s = Servidor.Nuevo();
            s.Responder("p_PeriodosLectivosDocente").Tabla(Ayuda.Tabla(new { plec_codigo = "P25", Periodo = "2025-1", enrollment_term_id = "9" }));
            // This query is plain SQL rather than a procedure, so it is matched on its FROM
            // clause.
            s.Responder("FROM [dbo].[v_Docentes_Curso_Min]").Tabla(Ayuda.Tabla(
                new { Plec_Codigo = "P25", MxParID = "M1", Curso = "Álgebra", Cedula = "0102" },
                new { Plec_Codigo = "P25", MxParID = "M2", Curso = "Física", Cedula = "0102" }));

            var periodos = FastQ_Canvas.PeriodosLectivosDocentes("0102");
            var cursos = FastQ_Canvas.CursosDocente("0102", "P25");

            Assert.Equal("2025-1", periodos.Single().Periodo);
            // The procedure receives the document as the positional parameter @p0.
            Assert.Equal("0102", s.Ultima("p_PeriodosLectivosDocente")["@p0"]);
            // Rows come back in server order, M1 then M2.
            Assert.Equal(new[] { "M1", "M2" }, cursos.Select(c => c.MxParID));
            var l = s.Ultima("FROM [dbo].[v_Docentes_Curso_Min]");
            Assert.Contains("WHERE ([t0].[Cedula] = @p0) AND ([t0].[Plec_Codigo] = @p1)", l.Texto);
            Assert.Contains("ORDER BY [t0].[Curso]", l.Texto);
            // The period code is bound to @p1, after Cedula in @p0.
            Assert.Equal("P25", l["@p1"]);
        }

        [Fact]
        public void Da_las_notas_parciales_de_un_curso()
        {
            var s = Servidor.Nuevo();
            s.Responder("from v_NotasParciales").Tabla(Ayuda.Tabla(new { MxParID = "M1", Nombre = "Ana Pérez", Grupo = "Deberes", current_score = 87.5 }));

            var ds = FastQ_Canvas.ObtenerNotasParciales("M1");

            // ObtenerNotasParciales returns a typed DataSet, and its v_NotasParciales table holds
            // the scripted score 87.5.
            Assert.Equal(87.5, ds.v_NotasParciales.Rows[0]["current_score"]);
            Assert.Equal("M1", s.Ultima("from v_NotasParciales")["@MxPar"]);
            // The schema for v_NotasParciales defines 18 columns.
            Assert.Equal(18, FastQ_Canvas.Esquema_v_NotasParciales().Columns.Count);
        }
    }
}
