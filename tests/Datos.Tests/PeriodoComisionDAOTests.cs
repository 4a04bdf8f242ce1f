/*
 * Tests PeriodoComisionDAO: reading the active period and its error path, listing unilevel
 * commissions and billing periods, and the mirror sync. The unilevel listing runs whichever
 * procedure name the caller passes. When that procedure fails, the SqlException propagates and an
 * error-log call is still made.
 */
using System.Data.SqlClient;
using Xunit;

namespace Datos.Tests
{
    public class PeriodoComisionDAOTests
    {
        static PeriodoComisionDAO Dao => PeriodoComisionDAO.getInstance();

        [Fact]
        public void Muestra_el_periodo_de_comision_activo()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_MOSTRAR_IDPERIODO_COMISION_ACTIVO").Tabla(Ayuda.Tabla(new { IDPERIODO_COMISION = 12 }));

            // The IDPERIODO_COMISION of the single row becomes the return value.
            Assert.Equal(12, Dao.MostrarIdPeriodoComisionActivo());
        }

        [Fact]
        public void Lista_la_comision_unilevel_por_nivel_con_el_procedimiento_que_da_el_llamador()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_UNILEVEL_NIVEL3").Tabla(Ayuda.Tabla(new { PatrNv = "C9", BFNv = 45.5 }, new { PatrNv = "C7", BFNv = 10.0 }));

            // The second argument is the name of the procedure to execute.
            var r = Dao.ListaComisionUnilevelxNivel(12, "USP_UNILEVEL_NIVEL3");

            Assert.Equal(2, r.Count);
            // PatrNv maps to idCliente and BFNv to COMUNI, in row order.
            Assert.Equal(("C9", 45.5), (r[0].idCliente, r[0].COMUNI));
            var l = s.Ultima("USP_UNILEVEL_NIVEL3");
            // The name is run as a stored procedure, not as command text.
            Assert.True(l.EsProcedimiento);
            Assert.Equal(12, l["@IDP"]);
        }

        [Fact]
        public void Si_falla_la_comision_unilevel_lanza_y_lo_registra()
        {
            var s = Servidor.Nuevo();
            // The procedure fails with a server error numbered 50000.
            s.Responder("USP_UNILEVEL_NIVEL3").Error(50000, "fallo");

            Assert.Throws<SqlException>(() => Dao.ListaComisionUnilevelxNivel(12, "USP_UNILEVEL_NIVEL3"));
            // Even though the exception escapes, USP_RegistrarLogErrores is called before it
            // reaches the test.
            Assert.Contains(s.Llamadas, c => c.Texto == "USP_RegistrarLogErrores");
        }

        [Fact]
        public void Lista_los_periodos_de_facturacion_de_un_socio()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_PERIODO_FACTURACION_MODAL").Tabla(Ayuda.Tabla(new { IDPERIODO_COMISION = 12, NOMBRE = "MAYO" }));

            var p = Assert.Single(Dao.ListaPeriodoComisionFacturacionModal("C9", 12));

            Assert.Equal((12, "MAYO"), (p.idPeriodo, p.nombrePeriodo));
            var l = s.Ultima("USP_LISTA_PERIODO_FACTURACION_MODAL");
            // The casts show the types that were bound: a string client id and an int period.
            Assert.Equal(("C9", 12), ((string)l["@ID_CLIENTE"], (int)l["@ID_PERIODO"]));
        }

        [Fact]
        public void Sincroniza_el_espejo_de_comisiones_de_un_periodo()
        {
            var s = Servidor.Nuevo();

            // No response is scripted and nothing is returned; only the period sent as @IDPC is
            // checked.
            Dao.Sincronizar_Espejo_Comision_FS(12);

            Assert.Equal(12, s.Ultima("USP_SINCRONIZAR_COMI_FS_ESPEJO")["@IDPC"]);
        }
    }
}
