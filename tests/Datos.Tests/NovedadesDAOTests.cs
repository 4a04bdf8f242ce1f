/*
 * Runs NovedadesDAO through register, list, update and delete in one test, checking the mapping
 * and the id or flag sent each time.
 */
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class NovedadesDAOTests
    {
        [Fact]
        public void Novedades_se_registran_listan_actualizan_y_eliminan()
        {
            var s = Servidor.Nuevo();
            var dao = NovedadesDAO.getInstance();
            s.Responder("USP_REGISTRONOVEDADES").Filas(1);
            s.Responder("USP_LISTANOVEDADES").Tabla(Ayuda.Tabla(new
            {
                ID_NOVE = 3, TITULO = "Aviso", MENSAJE = "Cierre", ENLACE = "", IMAGEN = "a.jpg", ESTADO = false, FECHA = "2024-03-05"
            }));

            Assert.True(dao.RegistroNovedades(new Novedad { titulo = "Aviso", mensaje = "Cierre", enlace = "", imagen = "a.jpg", estado = true, fecha = "2024-03-05" }));
            // The bool estado is sent as @ESTADO.
            Assert.Equal(true, s.Ultima("USP_REGISTRONOVEDADES")["@ESTADO"]);
            var n = Assert.Single(dao.ListaNovedad());
            // The integer ID_NOVE 3 comes back as the string "3".
            Assert.Equal("3", n.idNovedades);
            Assert.False(n.estado);
            // The listed item is sent back unchanged; no response is scripted for the update or
            // the delete.
            Assert.True(dao.ActualizarNovedad(n));
            Assert.Equal("3", s.Ultima("USP_UPDATENOVEDADES")["@ID_NOV"]);
            Assert.True(dao.EliminarNovedad("3"));
            // Delete takes the id as a string and sends it as @ID_NOV.
            Assert.Equal("3", s.Ultima("USP_DELETENOVEDADES")["@ID_NOV"]);
        }
    }
}
