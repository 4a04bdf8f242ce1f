/*
 * Tests the FastQ_Horarios queries and the weekly timetable builders that turn schedule rows into
 * HoraSemana slots. In a slot, Semana[0] holds the "HH:mm - HH:mm" range and Semana[n] holds day
 * n. Consecutive hours with identical content merge into one slot, and the last slot is kept even
 * when it merges with nothing.
 */
using System;
using System.Collections;
using System.Linq;
using Xunit;

namespace Datos.Tests
{
    public class FastQ_HorariosTests
    {
        /// <summary>
        /// Only the time of day is used; the date part is a fixed base.
        /// </summary>
        static readonly DateTime Dia = new DateTime(1900, 1, 1);

        /// <summary>
        /// A one-hour row for day dia that starts at ini, where shor_hora and shor_codigo both
        /// equal codigo; decimals match the column types the code reads.
        /// </summary>
        static object Hora(int dia, int codigo, int ini, string datos) => new
        {
            dia_codigo = (decimal)dia, shor_hora = (decimal)codigo, shor_codigo = (decimal)codigo, dia_nombre = "",
            hor_hora_ini = Dia.AddHours(ini), hor_hora_fin = Dia.AddHours(ini + 1), datos
        };

        [Fact]
        public void Lista_las_facultades_de_una_sede_y_las_escuelas_con_matricula()
        {
            var s = Servidor.Nuevo();
            // Each query is matched by a fragment of its SQL text.
            s.Responder("fac.fac_nombre facultad").Tabla(Ayuda.Tabla(new { id = 3m, facultad = "Ingeniería" }));
            s.Responder("esc.esc_nombre escuela").Tabla(Ayuda.Tabla(new { id = 31m, escuela = "Sistemas" }));

            var facultades = FastQ_Horarios.ObtenerFacultades(2);
            var escuelas = FastQ_Horarios.ObtenerTotalEscuelas(7, 3);

            Assert.Equal(3m, facultades.Rows[0]["id"]);
            // The sede 2 is bound as @codigo, as a decimal.
            Assert.Equal(2m, s.Ultima("fac.fac_nombre facultad")["@codigo"]);
            Assert.Equal(31m, escuelas.Rows[0]["id"]);
            // Only schools that have enrollments are listed.
            Assert.Contains("esc.esc_codigo in (select distinct esc_codigo from matricula", s.Ultima("esc.esc_nombre escuela").Texto);
        }

        [Fact]
        public void Da_las_materias_y_sedes_de_un_docente()
        {
            var s = Servidor.Nuevo();
            s.Responder("cast(mat.mat_codigo as varchar) Codigo").Tabla(Ayuda.Tabla(new { Codigo = "MAT01", Nombre = "Cálculo" }));
            // Two sedes whose Codigo values are the decimals 1 and 4.
            s.Responder("uni_codigo Codigo").Tabla(Ayuda.Tabla(new { Codigo = 1m, Nombre = "" }, new { Codigo = 4m, Nombre = "" }));

            var materias = FastQ_Horarios.ListaMaterias(15);
            var sedes = FastQ_Horarios.ListaSedes(15);

            Assert.Equal("MAT01", materias[0].Codigo);
            // The teacher code 15 is written into the SQL text, not bound as a parameter.
            Assert.Contains("doc.doc_codigo = 15", s.Ultima("cast(mat.mat_codigo as varchar) Codigo").Texto);
            // The decimal codes 1 and 4 come back as the strings "1" and "4" in an ArrayList.
            Assert.Equal(new ArrayList { "1", "4" }, sedes);
            Assert.Equal(new[] { "Codigo", "Nombre" }, FastQ_Horarios.EsquemaNombreC().Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
        }

        [Fact]
        public void Arma_la_semana_de_un_curso_uniendo_horas_seguidas()
        {
            var s = Servidor.Nuevo();
            // With nothing scripted, LeerHoraCero returns an empty result.
            Assert.Empty(FastQ_Horarios.LeerHoraCero(12m));

            // two groups in the 7:00 Monday hour add up; 7:00 and 8:00 hold the same, so they make one slot
            object Cero(int codigo, int ini, int estudiantes, string tipo) => new
            {
                dia_codigo = 1m, shor_codigo = (decimal)codigo, shor_hora = (decimal)codigo, dia_nombre = "Lunes",
                hor_hora_ini = Dia.AddHours(ini), hor_hora_fin = Dia.AddHours(ini + 1), tipo_horario = tipo, estudiantes
            };
            // At 7:00, groups A (20) and B (5) add up to 25, and 8:00 holds 25 as well. Equal
            // neighbours merge, so the result is one slot from 07:00 to 09:00 with "25" under day
            // 1.
            s.Responder("SP_HORA_CERO").Tabla(Ayuda.Tabla(Cero(1, 7, 20, "A"), Cero(1, 7, 5, "B"), Cero(2, 8, 25, "A")));
            s.Responder("SP_HorarioCurso").Tabla(Ayuda.Tabla(Hora(3, 4, 10, "Aula 101")));
            s.Responder("SP_EstudiantesXCurso").Tabla(Ayuda.Tabla(new { Estudiantes = 35 }));

            // r[0] holds the hour-zero slots, r[1] the course schedule and r[2] the student count.
            var r = FastQ_Horarios.LeerHoraCero(12m);

            var cero = (HoraSemana)Assert.Single((ArrayList)r[0]);
            Assert.Equal(new[] { "07:00 - 09:00", "25", "", "", "", "", "", "" }, cero.Semana);
            var horario = (HoraSemana)Assert.Single((ArrayList)r[1]);
            Assert.Equal("10:00 - 11:00", horario.Semana[0]);
            // The row for day 3 lands in Semana[3].
            Assert.Equal("Aula 101", horario.Semana[3]);
            // The count 35 is read from SP_EstudiantesXCurso.
            Assert.Equal(35, r[2]);
            // ccHorarios reads the three procedures for the course inside a transaction that it rolls back
            foreach (var sp in new[] { "SP_HORA_CERO", "SP_EstudiantesXCurso", "SP_HorarioCurso" })
                Assert.Equal(12m, s.Ultima(sp)["@MxPar"]);
            Assert.Contains(s.Llamadas, c => c.Texto == "ROLLBACK TRANSACTION");
        }

        [Fact]
        public void Da_la_semana_de_un_aula()
        {
            var s = Servidor.Nuevo();
            // Two rows for the same hour and day share a slot; their texts are joined with <br>.
            s.Responder("SP_HorarioSemanaAula").Tabla(Ayuda.Tabla(Hora(1, 1, 7, "Física P1"), Hora(1, 1, 7, "Álgebra P2")));
            var fecha = new DateTime(2025, 3, 10);

            var semana = FastQ_Horarios.LeerHorarioSemana(1, fecha, "A-101");

            var h = (HoraSemana)Assert.Single(semana);
            Assert.Equal("07:00 - 08:00", h.Semana[0]);
            // Álgebra P2 comes first in the joined text, although its row arrived second.
            Assert.Equal("Álgebra P2<br>Física P1", h.Semana[1]);
            var l = s.Ultima("SP_HorarioSemanaAula");
            Assert.Equal(1, l["@uni_codigo"]);
            // The date is passed through unchanged as @fecha.
            Assert.Equal(fecha, l["@fecha"]);
            Assert.Equal("A-101", l["@aula"]);
        }

        [Fact]
        public void Guarda_la_ultima_hora_aunque_no_se_una_a_la_anterior()
        {
            var s = Servidor.Nuevo();
            // Day 1 at 7:00 and day 2 at 10:00 are not consecutive, so they cannot merge.
            s.Responder("SP_HorarioSemanaAula").Tabla(Ayuda.Tabla(Hora(1, 1, 7, "Física"), Hora(2, 4, 10, "Álgebra")));

            var semana = FastQ_Horarios.LeerHorarioSemana(1, new DateTime(2025, 3, 10), "A-101");

            // The second slot still appears, so the slot in progress is saved after the last row.
            Assert.Equal(new[] { "07:00 - 08:00", "10:00 - 11:00" }, semana.Cast<HoraSemana>().Select(h => h.Semana[0]));
            // Day 2 lands in Semana[2].
            Assert.Equal("Álgebra", ((HoraSemana)semana[1]).Semana[2]);
        }

        [Fact]
        public void Lista_los_edificios_de_una_sede_por_nombre()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM [dbo].[edificio]").Tabla(Ayuda.Tabla(
                new { edi_nombre = "Bloque A", uni_codigo = 2m },
                new { edi_nombre = "Bloque B", uni_codigo = 2m }));

            // A LINQ query over edificio, filtered by sede and sorted by name.
            var edificios = FastQ_Horarios.ObtenerEdificios(2);

            Assert.Equal(new[] { "Bloque A", "Bloque B" }, edificios.Select(e => e.edi_nombre));
            var l = s.Ultima("FROM [dbo].[edificio]");
            Assert.Contains("WHERE [t0].[uni_codigo] = @p0", l.Texto);
            Assert.Contains("ORDER BY [t0].[edi_nombre]", l.Texto);
            // The sede is bound as the decimal 2 in @p0.
            Assert.Equal(2m, l["@p0"]);
        }
    }
}
