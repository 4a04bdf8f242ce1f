/*
 * Checks the static Syllabus data methods, which build SQL text from their arguments and run it on
 * the fake server. Many methods take one string of pipe-separated fields and place each field at a
 * fixed position in an INSERT or UPDATE. The tests assert that placement in the recorded SQL,
 * along with the codes read back as strings.
 */
using Xunit;
using Syllabus = Datos.Docente.Syllabus.Syllabus;

namespace Datos.Tests
{
    public class SyllabusTests
    {
        [Fact]
        public void Crea_el_syllabus_del_docente_y_lee_su_codigo()
        {
            var s = Servidor.Nuevo();
            s.Responder("select top 1 sxdoc_codigo").Tabla(Ayuda.Tabla(new { sxdoc_codigo = 7 }));

            // The docente code 15 is inserted as a number together with getdate(), and the
            // syllabus code 7 is read back as the string "7".
            Assert.True(Syllabus.ingresarNuevoSyllabus("15"));
            Assert.Equal("7", Syllabus.cargarCodSyllabus("15"));

            Assert.Contains("(15,getdate())", s.Ultima("INSERT INTO [dbo].[SD_informacionSyllabusDocente]").Texto);
            Assert.Contains("where [doc_codigo] = 15", s.Ultima("select top 1 sxdoc_codigo").Texto);
        }

        [Fact]
        public void Carga_los_periodos_del_docente()
        {
            var s = Servidor.Nuevo();
            s.Responder("dbo.fn_periodo_lectivo").Tabla(Ayuda.Tabla(new { codPeriodo = 42, NombrePeriodo = "2025 - 1" }));

            var ds = Syllabus.cargarPeriodoLectivo("15");

            Assert.Equal("2025 - 1", ds.Tables[0].Rows[0]["NombrePeriodo"]);
            Assert.Contains("d.doc_codigo = 15", s.Ultima("dbo.fn_periodo_lectivo").Texto);
        }

        [Fact]
        public void Asigna_una_materia_y_detecta_la_duplicada()
        {
            var s = Servidor.Nuevo();
            s.Responder("select sxmat_codigo from SD_SyllabusMateria").Tabla(Ayuda.Tabla(new { sxmat_codigo = 3 }));

            // "7|33" becomes values(7,33): the syllabus code, then the docente's materia code,
            // which the duplicate check then finds.
            Assert.True(Syllabus.insertarMateria("7|33"));
            Assert.True(Syllabus.validarMateriaDuplicada("33"));

            Assert.Contains("values(7,33)", s.Ultima("insert into SD_SyllabusMateria").Texto);
            Assert.Contains("mxdoc_codigo = 33", s.Ultima("select sxmat_codigo").Texto);
        }

        [Fact]
        public void Guarda_los_datos_informativos()
        {
            var s = Servidor.Nuevo();

            // Fields go by position. The first (4) goes to sxdoc_numHoraCompo, the fourth (12) to
            // sxdoc_totalNumSesion, and the last (7) selects the row by sxdoc_codigo.
            Assert.True(Syllabus.insertarDatosInformativos("4|2|6|12|1|2|7"));

            var sql = s.Ultima("UPDATE [dbo].[SD_informacionSyllabusDocente]").Texto;
            Assert.Contains("[sxdoc_numHoraCompo] = 4", sql);
            Assert.Contains("[sxdoc_totalNumSesion] = 12", sql);
            Assert.Contains("WHERE sxdoc_codigo = 7", sql);
        }

        [Fact]
        public void Inserta_un_resultado_de_aprendizaje_o_lo_actualiza_si_tiene_codigo()
        {
            var s = Servidor.Nuevo();

            // An empty second argument inserts a new row. A code such as "9" updates that row
            // instead, here setting rxsyl_nivel to 3 from the fourth field.
            Assert.True(Syllabus.insertarResultadosAprendizaje("7|1|Analiza casos|2|1", ""));
            Assert.True(Syllabus.insertarResultadosAprendizaje("7|1|Analiza casos|3|1", "9"));

            Assert.Contains("(7,1,'Analiza casos',2,1)", s.Ultima("INSERT INTO [dbo].[SD_resultadoAsignaturaSyllabus]").Texto);
            Assert.Contains("[rxsyl_nivel] = 3 where rxsyl_codigo = 9", s.Ultima("update SD_resultadoAsignaturaSyllabus").Texto);
        }

        [Fact]
        public void Inserta_una_unidad_de_contenido_y_lee_su_codigo()
        {
            var s = Servidor.Nuevo();
            s.Responder("select cxasi_codigo").Tabla(Ayuda.Tabla(new { cxasi_codigo = 11 }));

            // The empty eighth field is left out of the inserted values, so 'Unidad I' directly
            // follows 'Tema uno'.
            Assert.True(Syllabus.insertarContenidoAsignatura("7|1|3|2|2|4|Tema uno||Unidad I"));
            Assert.Equal("11", Syllabus.obtenerCodigoContenidoAsig("7"));
            // consultaActividadContenidoAsig only builds query text that declares the activity
            // code 11; it does not run it.
            Assert.Contains("set @codActividad = 11\r\n", Syllabus.consultaActividadContenidoAsig("11"));

            Assert.Contains("(7,1,3,2,2,4,'Tema uno','Unidad I')", s.Ultima("INSERT INTO [dbo].[SD_contenidoAsignaturaSyllabus]").Texto);
        }

        [Fact]
        public void Guarda_y_lista_la_bibliografia()
        {
            var s = Servidor.Nuevo();
            s.Responder("declare @biblioBasica").Tabla(Ayuda.Tabla(new { lista = "- Libro A" }));

            // The trailing empty field is ignored, so the values are the type, the title and the
            // syllabus code: (1,'Libro A',7).
            Assert.True(Syllabus.insertaBibliografiaSyllabus("1|Libro A|7|"));
            // The list is read for syllabus 7 and bibliography type 1, taken in that argument
            // order.
            Assert.Equal("- Libro A", Syllabus.cargarBibliografia("7", "1"));

            Assert.Contains("values (1,'Libro A',7)", s.Ultima("insert into SD_bibliografiaSyllabus").Texto);
            Assert.Contains("sxdoc_codigo = 7 and sxbib_tipoBibliografia = 1", s.Ultima("declare @biblioBasica").Texto);
        }

        [Fact]
        public void Numera_el_syllabus_impreso_con_el_contador_de_la_sede()
        {
            var s = Servidor.Nuevo();
            s.Responder("from SGC_Documento").Tabla(Ayuda.Tabla(new { SGCN_codigo = 5 }));
            s.Responder("as Nomenclatura").Tabla(Ayuda.Tabla(new { Nomenclatura = "ZALVIVIA-B-C-D-25-0004" }));

            // Takes three steps. It finds the SGC_Documento row for sede 2, then reads the
            // nomenclature in the same batch that increments that row's counter, and finally
            // stores the text on syllabus 7.
            Assert.Equal("ZALVIVIA-B-C-D-25-0004", Syllabus.obtenerNomenclatura("2", "7"));

            Assert.Contains("uni_codigo = 2", s.Ultima("from SGC_Documento").Texto);
            Assert.Contains("det_cat_codigo = 2394", s.Ultima("from SGC_Documento").Texto);
            // The counter is updated on SGCN_codigo 5, the code returned by the first query.
            Assert.Contains("update SGC_Numeracion set sgcn_ffff = (sgcn_ffff + 1) where SGCN_codigo = 5", s.Ultima("as Nomenclatura").Texto);
            Assert.Contains("= 'ZALVIVIA-B-C-D-25-0004' where sxdoc_codigo = 7", s.Ultima("set sxdoc_nomenclatura_Syllabus").Texto);
        }
    }
}
