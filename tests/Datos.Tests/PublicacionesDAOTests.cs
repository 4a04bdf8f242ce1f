/*
 * Takes one publication through register, list, update and delete. It then shows that registering
 * returns false when the procedure affects no rows.
 */
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class PublicacionesDAOTests
    {
        [Fact]
        public void Publicaciones_se_registran_listan_actualizan_y_eliminan()
        {
            var s = Servidor.Nuevo();
            var dao = PublicacionesDAO.getInstance();
            s.Responder("USP_REGISTROPUBLICACION").Filas(1);
            s.Responder("USP_LISTAPUBLICACION").Tabla(Ayuda.Tabla(new
            {
                ID_PUB = 8, TITULO = "Nuevo", MENSAJE = "Hola", ENLACE = "http://x", IMAGEN = "n.jpg", ESTADO = true, FECHA = "2024-03-05"
            }));
            var p = new Publicacion { titulo = "Nuevo", mensaje = "Hola", enlace = "http://x", imagen = "n.jpg", estado = true, fecha = "2024-03-05" };

            Assert.True(dao.RegistroPublicaciones(p));
            Assert.Equal("Nuevo", s.Ultima("USP_REGISTROPUBLICACION")["@TITULO"]);
            var l = Assert.Single(dao.ListaPublicacion());
            // ID_PUB is numeric in the row, but idPublicacion comes back as the string 8. That
            // string is then used for the update and the delete.
            Assert.Equal("8", l.idPublicacion);
            Assert.True(l.estado);
            Assert.True(dao.ActualizarPublicacion(l));
            Assert.Equal("8", s.Ultima("USP_UPDATEPUBLICACION")["@ID_PUB"]);
            Assert.True(dao.EliminarPublicacion("8"));
            Assert.Equal("8", s.Ultima("USP_DELETEPUBLICACION")["@ID_PUB"]);

            // The new reply replaces the earlier one. Zero affected rows make
            // RegistroPublicaciones return false.
            s.Responder("USP_REGISTROPUBLICACION").Filas(0);
            Assert.False(dao.RegistroPublicaciones(p));
        }
    }
}
