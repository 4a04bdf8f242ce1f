/*
 * Drives ConsultaDocente's teacher queries: subjects by teacher and period, syllabus creation with
 * a topic, and the check of a class given on a date. Each test asserts the parameters or SQL text
 * the server received.
 */
using Xunit;

namespace Datos.Tests
{
    public class ConsultaDocenteTests
    {
        [Fact]
        public void Carga_las_materias_del_docente_en_un_periodo()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM v_ControlDocenteWeb").Tabla(Ayuda.Tabla(new { mat_codigo = "MAT01", mat_nombre = "Cálculo" }));

            var ds = ConsultaDocente.CargarddlMaterias("15", "42");

            Assert.Equal("Cálculo", ds.Tables[0].Rows[0]["mat_nombre"]);
            var l = s.Ultima("FROM v_ControlDocenteWeb");
            // The arguments pass through unchanged as strings, teacher code first, then period.
            Assert.Equal("15", l["@docCodigo"]);
            Assert.Equal("42", l["@periodo"]);
        }

        [Fact]
        public void Carga_el_silabo_y_le_agrega_un_tema()
        {
            var s = Servidor.Nuevo();

            ConsultaDocente.ingresoSilabo("8");
            Assert.True(ConsultaDocente.ingresoSilaboxTema("5", "Unidad uno", "3"));

            Assert.Equal("8", s.Ultima("sp_ingresarSilabo")["@mxdoCod"]);
            // The topic name is upper-cased into the SQL text, and a literal '1' sits before the
            // last argument: ("5","Unidad uno","3") gives VALUES(5,'UNIDAD UNO','1',3).
            Assert.Contains("VALUES(5,'UNIDAD UNO','1',3)", s.Ultima("INSERT INTO [temaxsilabo]").Texto);
        }

        [Fact]
        public void Verifica_una_clase_dictada_por_fecha()
        {
            var s = Servidor.Nuevo();
            s.Responder("sp_verificarClasesADW").Tabla(Ayuda.Tabla(new { resultado = 1 }));

            var ds = ConsultaDocente.verificarClasesDictadas("8", "05/03/2025", "4");

            Assert.Equal(1, ds.Tables[0].Rows[0]["resultado"]);
            var l = s.Ultima("sp_verificarClasesADW");
            Assert.Equal("8", l["@mxdoCod"]);
            // The date string reaches the procedure exactly as given.
            Assert.Equal("05/03/2025", l["@fechaClaseNew"]);
            Assert.Equal("4", l["@temxsilCod"]);
        }
    }
}
