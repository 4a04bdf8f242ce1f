/*
 * Checks that FastQ_Canvas.ObtenerDetalleNotas fills a typed DataSet from two views. Each answer
 * is registered on Servidor under a text fragment, and Ultima returns the last recorded command
 * that contains a given fragment.
 */
using Xunit;

namespace Datos.Tests
{
    // ccCanvas's methods are internal: they are reached through FastQ_Canvas, as callers do.
    public class ccCanvasTests
    {
        [Fact]
        public void Lee_el_curso_y_el_detalle_de_sus_notas()
        {
            var s = Servidor.Nuevo();
            s.Responder("from v_Curso").Tabla(Ayuda.Tabla(new { MxParID = "M1", Curso = "Álgebra" }));
            s.Responder("from v_DetalleNotas_Curso").Tabla(Ayuda.Tabla(
                new { Cedula = "0102", Nombre = "Ana Pérez", NombreNota = "Deber 1", NotaPublicada = 9.0, NotaSobre = 10.0, NombreGrupo = "Deberes" }));

            // A single call sends both queries. The course key "M1" goes as the @MxPar parameter
            // of each, and each result lands in the typed table named after its view.
            var ds = FastQ_Canvas.ObtenerDetalleNotas("M1");

            Assert.Equal("Álgebra", ds.v_Curso.Rows[0]["Curso"]);
            Assert.Equal("Deber 1", ds.v_DetalleNotas_Curso.Rows[0]["NombreNota"]);
            Assert.Equal(9.0, ds.v_DetalleNotas_Curso.Rows[0]["NotaPublicada"]);
            Assert.Equal("M1", s.Ultima("from v_Curso")["@MxPar"]);
            Assert.Equal("M1", s.Ultima("from v_DetalleNotas_Curso")["@MxPar"]);
        }
    }
}
