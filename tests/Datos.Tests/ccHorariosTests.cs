/*
 * Exercises FastQ_Horarios lookups of faculties, schools, teacher names, teacher courses and free
 * classrooms. Each test registers canned tables by query fragment, calls the facade, then checks
 * the returned rows and the recorded command. That command shows which arguments are written into
 * the SQL text and which travel as named parameters. The classroom test also checks a display
 * column that the method derives from capacity.
 */
using System;
using Xunit;

namespace Datos.Tests
{
    // ccHorarios's methods are internal: they are reached through FastQ_Horarios, as callers do.
    public class ccHorariosTests
    {
        [Fact]
        public void Lista_las_facultades_y_escuelas_de_un_usuario()
        {
            var s = Servidor.Nuevo();
            s.Responder("fac.fac_nombre facultad").Tabla(Ayuda.Tabla(new { id = 3m, facultad = "Ingeniería" }));
            s.Responder("esc.esc_nombre escuela").Tabla(Ayuda.Tabla(new { id = 31m, escuela = "Sistemas" }));

            // In ObtenerFacultades(7, 2), the university 2 is written into the text as
            // fac.uni_codigo=2 and the user 7 is sent as @codigo. In ObtenerEscuelas(7, 3) it is
            // the other way round: the user appears inline and the faculty travels as @facId.
            var facultades = FastQ_Horarios.ObtenerFacultades(7, 2);
            var escuelas = FastQ_Horarios.ObtenerEscuelas(7, 3);

            Assert.Equal("Ingeniería", facultades.Rows[0]["facultad"]);
            Assert.Equal("Sistemas", escuelas.Rows[0]["escuela"]);
            var f = s.Ultima("fac.fac_nombre facultad");
            Assert.Contains("fac.uni_codigo=2", f.Texto);
            // The faculty query filters periods by a date window that starts 15 days before
            // plec_fecha_ini and ends at plec_fecha_fin.
            Assert.Contains("plec_fecha_ini - 15 and plec_fecha_fin + 0", f.Texto);
            Assert.Equal(7m, f["@codigo"]);
            var e = s.Ultima("esc.esc_nombre escuela");
            Assert.Contains("usuarioxescuela.usu_codigo=7", e.Texto);
            Assert.Equal(3m, e["@facId"]);
        }

        [Fact]
        public void Busca_nombres_y_los_cursos_de_un_docente()
        {
            var s = Servidor.Nuevo();
            s.Responder("f_FormarNombreN").Tabla(Ayuda.Tabla(new { Nombre = "PEREZ ANA" }));
            s.Responder("from v_DocentesPorCurso").Tabla(Ayuda.Tabla(new
            {
                mxpar_codigo = 120m, plec_codigo = 25m, Curso = "Álgebra A", Docente = "Ana Pérez",
                PeriodoLectivo = "2025-1", esc_codigo = 31m, Escuela = "Sistemas"
            }));

            // "ana perez" is split on the space into @nombre0 "ana" and @nombre1 "perez". Each
            // word gets its own LIKE clause, the whole input is also sent as @nombre, and two
            // selects are joined with UNION.
            var nombres = FastQ_Horarios.ListaNombres("ana perez", 5);
            var cursos = FastQ_Horarios.ListaCursos(8, 15);

            Assert.Equal(new[] { "PEREZ ANA" }, nombres);
            var n = s.Ultima("f_FormarNombreN");
            Assert.Contains("Nombre like '%' + @nombre0 + '%' and Nombre like '%' + @nombre1 + '%'", n.Texto);
            Assert.Contains(" UNION ", n.Texto);
            Assert.Equal("ana perez", n["@nombre"]);
            Assert.Equal("ana", n["@nombre0"]);
            Assert.Equal("perez", n["@nombre1"]);
            // The course list renames mxpar_codigo and esc_codigo to mxpar_Id and esc_Id, so 120
            // and 31 are read back under the new names.
            Assert.Equal(120m, cursos.Rows[0]["mxpar_Id"]);
            Assert.Equal(31m, cursos.Rows[0]["esc_Id"]);
            Assert.Contains("mat_codigo=8 and doc_codigo=15", s.Ultima("from v_DocentesPorCurso").Texto);
        }

        [Fact]
        public void Busca_aulas_libres_con_sus_puestos()
        {
            var s = Servidor.Nuevo();
            s.Responder("SP_BuscarAulasDisponibles").Tabla(Ayuda.Tabla(
                new { aula = "A-101", capacidad = 30 },
                new { aula = "Lab 2", capacidad = 1 }));
            var fecha = new DateTime(2025, 3, 10);

            // Each row gets a puestos column built from its capacity: 30 gives "<br>Puestos: 30",
            // while a capacity of 1 takes the singular "<br>Puesto: 1". The date, the two times
            // and the building code pass through unchanged as parameters.
            var aulas = FastQ_Horarios.BuscarAula(1, fecha, "07:00", "09:00", 4m);

            Assert.Equal("<br>Puestos: 30", aulas.Rows[0]["puestos"]);
            Assert.Equal("<br>Puesto: 1", aulas.Rows[1]["puestos"]);
            var l = s.Ultima("SP_BuscarAulasDisponibles");
            Assert.Equal(1, l["@uni_codigo"]);
            Assert.Equal(fecha, l["@fecha"]);
            Assert.Equal("07:00", l["@TiempoIni"]);
            Assert.Equal("09:00", l["@TiempoFin"]);
            Assert.Equal(4m, l["@edi_codigo"]);
        }
    }
}
