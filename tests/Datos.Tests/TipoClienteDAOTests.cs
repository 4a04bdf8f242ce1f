/*
 * Checks that the TipoClienteDAO singleton maps each row of USP_LISTADOTIPOCLIENTE, in order, to
 * IdTipo and tipo.
 */
using Xunit;

namespace Datos.Tests
{
    public class TipoClienteDAOTests
    {
        [Fact]
        public void T1_lista_los_tipos_de_cliente()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTADOTIPOCLIENTE").Tabla(Ayuda.Tabla(new { IdCliente = "01", Tipo = "Socio" }, new { IdCliente = "03", Tipo = "CI" }));
            var l = TipoClienteDAO.getInstance().ListarTipo();
            Assert.Equal(new[] { ("01", "Socio"), ("03", "CI") }, l.ConvertAll(t => (t.IdTipo, t.tipo)));
            // The listing runs as a stored procedure call, not as text.
            Assert.True(s.Ultima("USP_LISTADOTIPOCLIENTE").EsProcedimiento);
        }
    }
}
