/*
 * Walks FechasLimiteDAO through register, list, general list and both update paths in one test.
 * Each step checks the result mapping or the parameter sent to its procedure.
 */
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class FechasLimiteDAOTests
    {
        [Fact]
        public void Limites_de_dias_y_horas_se_registran_listan_y_actualizan()
        {
            var s = Servidor.Nuevo();
            var dao = FechasLimiteDAO.getInstance();
            // A count of one affected row is scripted for the insert; RegistroLimites is expected
            // to report it as true.
            s.Responder("USP_REGISTROLIMITE").Filas(1);
            s.Responder("USP_LISTADOLIMITES").Tabla(Ayuda.Tabla(new { IdLimite = 2, DiasLimite = 15 }));
            s.Responder("USP_LISTAGENERAL_HORAS_LIMITE").Tabla(Ayuda.Tabla(new { IdLimite = 3, DiasLimite = 48, Descripcion = "Horas de pago" }));

            Assert.True(dao.RegistroLimites(new LimiteDias { numeroDias = 15, descripcion = "Días de canje" }));
            // numeroDias 15 is sent as @LIMITE.
            Assert.Equal(15, s.Ultima("USP_REGISTROLIMITE")["@LIMITE"]);
            var l = Assert.Single(dao.ListaLimites(2));
            // The DiasLimite column fills numeroDias.
            Assert.Equal(15, l.numeroDias);
            Assert.Equal(2, s.Ultima("USP_LISTADOLIMITES")["@IDLIMITE"]);
            Assert.Equal("Horas de pago", Assert.Single(dao.ListaGeneralHorasLimites()).descripcion);

            // No response is scripted for either update, so their true results rest on the
            // Servidor's default reply.
            Assert.True(dao.ActualizarLimite(new LimiteDias { idLimite = 3, numeroDias = 24, descripcion = "Horas" }));
            // The manual update goes through the _V2 procedure.
            Assert.Equal(24, s.Ultima("USP_UPDATELIMITE_V2")["@LIMITE"]);
            Assert.True(dao.ActualizarLimiteAutomático(new LimiteDias { idLimite = 3, numeroDias = 12 }));
            // The automatic update identifies the limit by @IDLIMITE 3.
            Assert.Equal(3, s.Ultima("USP_UPDATELIMITE_AUTOMATICO")["@IDLIMITE"]);
        }
    }
}
