/*
 * Covers the static ingresoAsistenciaEstudiantes methods for attendance records. They look up a
 * course's school and faculty, list its students, and insert or update an attendance row depending
 * on whether a lookup finds one. They also count attendances and run the blocking procedure. Most
 * checks read the recorded SQL text, because ids, state, reason and date are written into it.
 * Dates appear as day/month/year, so 5 March 2025 becomes '05/03/2025'.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace Datos.Tests
{
    public class ingresoAsistenciaEstudiantesTests
    {
        static readonly DateTime Fecha = new DateTime(2025, 3, 5);

        [Fact]
        public void Consulta_con_la_cadena_cifrada_y_rechaza_codigos_no_numericos()
        {
            var s = Servidor.Nuevo();
            s.Responder("from escuela where esc_codigo").Tabla(Ayuda.Tabla(new { fac_codigo = 3 }));

            // llenar_ddl runs the given text as is and returns a DataSet whose first table holds
            // the single canned row.
            Assert.Equal(1, ingresoAsistenciaEstudiantes.llenar_ddl("select fac_codigo from escuela where esc_codigo=4", "").Tables[0].Rows.Count);
            Assert.Equal("3", ingresoAsistenciaEstudiantes.getFacultadMateria("4"));
            // A code that does not parse as a number makes getFacultadMateria throw
            // FormatException. The numeric code "4" instead returns the fac_codigo 3 as the string
            // "3".
            Assert.Throws<FormatException>(() => ingresoAsistenciaEstudiantes.getFacultadMateria("4 or 1=1"));

            // Only two commands are recorded: the llenar_ddl query and the valid lookup. The
            // rejected code therefore throws before anything reaches the server.
            Assert.Equal(2, s.Llamadas.Count);
            Assert.Contains("esc_codigo=4", s.Ultima("from escuela").Texto);
        }

        [Fact]
        public void Carga_escuela_facultad_y_periodo_de_una_materia()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM MATERIAXPARALELO").Tabla(Ayuda.Tabla(new { ESC_NOMBRE = "Sistemas", FAC_NOMBRE = "Ingeniería" }));

            var ds = ingresoAsistenciaEstudiantes.getMaterias("DOCENTES", "12");

            Assert.Equal("Sistemas", ds.Tables["ESCUELA"].Rows[0]["ESC_NOMBRE"]);
            Assert.Contains("WHERE MXPAR_CODIGO=12", s.Ultima("FROM MATERIAXPARALELO").Texto);
            // The report header method reads the same MATERIAXPARALELO data as getMaterias, but
            // stores it under the table name the caller passes.
            Assert.Equal("Sistemas", ingresoAsistenciaEstudiantes.cargarEncabezadoHorarioReportRep("Encabezado", "12").Tables["Encabezado"].Rows[0]["ESC_NOMBRE"]);
        }

        [Fact]
        public void Lista_los_estudiantes_de_un_curso()
        {
            var s = Servidor.Nuevo();
            s.Responder("from materiaxestudiante MxE").Tabla(Ayuda.Tabla(
                new { mxest_codigo = 77, mxest_estado = 1, NOMBRE_EST = "ANA PEREZ" },
                new { mxest_codigo = 78, mxest_estado = 1, NOMBRE_EST = "LUIS VERA" }));

            var ds = ingresoAsistenciaEstudiantes.cargarListaEstudiantesRep("Lista", "12");

            Assert.Equal(new[] { "ANA PEREZ", "LUIS VERA" }, ds.Tables["Lista"].Rows.Cast<DataRow>().Select(r => (string)r["NOMBRE_EST"]));
            Assert.Contains("MxE.mxpar_codigo=12", s.Ultima("from materiaxestudiante MxE").Texto);
        }

        [Fact]
        public void Registra_la_asistencia_existente_y_bloquea_registros()
        {
            var s = Servidor.Nuevo();
            s.Responder("select *from TB_MAE_ASISTENCIAXESTUDIANTE").Tabla(Ayuda.Tabla(new { astxest_codigo = 501 }));

            // The lookup returns row 501, so the existing record is updated rather than inserted,
            // as the null insert check below confirms. The blocking procedure is called separately
            // and also reports true.
            Assert.True(ingresoAsistenciaEstudiantes.registroAsistenciaEst("1", "2", "3", "4", "12", "15", "8", "99", "Cita médica", Fecha, "0", "5"));
            Assert.True(ingresoAsistenciaEstudiantes.ejecutarProcedimientoBloquear());

            // The state "0" and the reason are written into the update text. The record is matched
            // by doc_codigo and the other ids, and the date is matched as text.
            Assert.Contains("set astxest_estado= 0 , astxest_motivo='Cita médica' where doc_codigo=1", s.Ultima("update TB_MAE_ASISTENCIAXESTUDIANTE").Texto);
            Assert.EndsWith(" and astxest_fecha='05/03/2025'", s.Ultima("update TB_MAE_ASISTENCIAXESTUDIANTE").Texto);
            Assert.EndsWith(" and astxest_fecha='05/03/2025'", s.Ultima("select *from TB_MAE_ASISTENCIAXESTUDIANTE").Texto);
            Assert.Null(s.Ultima("INSERT INTO [TB_MAE_ASISTENCIAXESTUDIANTE]"));

            // The lookup fragment is registered again, this time with an empty table of the same
            // column. With no matching row, the same call now takes the insert path, which writes
            // the date, state 0 and reason as literals.
            s.Responder("select *from TB_MAE_ASISTENCIAXESTUDIANTE").Tabla(new DataTable { Columns = { { "astxest_codigo", typeof(int) } } });
            Assert.True(ingresoAsistenciaEstudiantes.registroAsistenciaEst("1", "2", "3", "4", "12", "15", "8", "99", "Cita médica", Fecha, "0", "5"));
            Assert.EndsWith(",'05/03/2025',0,'Cita médica')", s.Ultima("INSERT INTO [TB_MAE_ASISTENCIAXESTUDIANTE]").Texto);
            Assert.NotNull(s.Ultima("exec SP_MAE_BloquearRegistrosEst"));
        }

        [Fact]
        public void Preactiva_una_ausencia_nueva_insertando_el_registro()
        {
            var s = Servidor.Nuevo();
            var vacia = new DataTable();
            vacia.Columns.Add("astxest_codigo", typeof(int));
            s.Responder("select *from TB_MAE_ASISTENCIAXESTUDIANTE").Tabla(vacia);

            // The empty lookup makes UpdatePreactivadoEst insert a new row. The six ids 1, 2, 3,
            // 4, 6 and 77 and the date open the values list, and the reason closes it.
            Assert.True(ingresoAsistenciaEstudiantes.UpdatePreactivadoEst("1", "2", "3", "4", "6", "77", Fecha, Fecha.AddHours(7), "1", "Enfermedad"));

            var sql = s.Ultima("insert into TB_MAE_ASISTENCIAXESTUDIANTE").Texto;
            Assert.Contains("values(1,2,3,4,6,77,'05/03/2025'", sql);
            Assert.Contains(",1,2,'Enfermedad')", sql);
        }

        [Fact]
        public void Cuenta_las_asistencias_de_una_clase()
        {
            var s = Servidor.Nuevo();
            s.Responder("select count(*) as suma").Tabla(Ayuda.Tabla(new { suma = 18 }));

            // The count is filtered on the class schedule 6, state 1 and the date. The canned
            // total 18 comes back in a table named RegistroAsistenciaTotales.
            var ds = ingresoAsistenciaEstudiantes.getAsistenciasxEstTotales("1", "2", "3", "4", "6", Fecha, "1", Fecha.AddHours(7));

            Assert.Equal(18, ds.Tables["RegistroAsistenciaTotales"].Rows[0]["suma"]);
            var sql = s.Ultima("select count(*) as suma").Texto;
            Assert.Contains("mxhor_codigo =6 and astxest_estado =1 and astxest_fecha='05/03/2025'", sql);
        }
    }
}
