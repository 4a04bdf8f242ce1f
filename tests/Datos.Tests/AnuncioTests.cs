/*
 * Checks that Anuncio reads a docente's encuestado flag and uni_codigo, then sets the flag, with
 * the cédula written into the SQL text.
 */
using Xunit;

namespace Datos.Tests
{
    public class AnuncioTests
    {
        [Fact]
        public void Lee_y_marca_el_estado_de_encuesta_del_docente()
        {
            var s = Servidor.Nuevo();
            s.Responder("select distinct top 1  doc_encuestado").Tabla(Ayuda.Tabla(new { doc_encuestado = 0, uni_codigo = 2 }));

            // The row's ints 0 and 2 come back as strings, in column order.
            Assert.Equal(new[] { "0", "2" }, Anuncio.cargaEstadoEncuestadoSede("0102030405"));
            Assert.True(Anuncio.actualizarEncuestado("0102030405"));

            Assert.Contains("doc_cedula = '0102030405'", s.Ultima("doc_encuestado, uni_codigo").Texto);
            Assert.Contains("set doc_encuestado = 1 where doc_cedula = '0102030405'", s.Ultima("update docente").Texto);
        }
    }
}
