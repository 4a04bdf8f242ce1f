/*
 * Tests the three tree builders of ElementosTreeGridDAO. Each one maps a procedure row onto a tree
 * node with EmployeeID and ReportsTo links and converts column types along the way, and each test
 * checks the parameters that were sent.
 */
using Xunit;

namespace Datos.Tests
{
    public class ElementosTreeGridDAOTests
    {
        /// <summary>
        /// A field initializer, so xUnit's per-test class instance calls getInstance again for
        /// every test.
        /// </summary>
        readonly ElementosTreeGridDAO dao = ElementosTreeGridDAO.getInstance();

        [Fact]
        public void G1_arma_el_arbol_de_patrocinio_de_un_socio()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_ESTRUCTURATREEGRIDPATROCINIO").Tabla(Ayuda.Tabla(new
            {
                NumeroDoc = 102L, Patrocinador = 900L, Apellidos = "Paz", TELEFONO = "999", IDRANGO = 2,
                TIPOC = "01", PAQUETE = "Oro", PAIS = "Peru", FECHAREG = "2024-01-05", PP = 100
            }));
            var t = Assert.Single(dao.ListaTreeGridPatrocinador("0102"));
            // NumeroDoc and Patrocinador become the node and parent ids; the integer PP 100 is
            // exposed as the string "100".
            Assert.Equal((102L, 900L, "Paz", "Oro", "100"), (t.EmployeeID, t.ReportsTo, t.LastName, t.PAQUETE, t.PP));
            Assert.Equal("0102", s.Ultima("USP_ESTRUCTURATREEGRIDPATROCINIO")["@DOCUMENTO"]);
        }

        [Fact]
        public void G2_arma_la_estadistica_de_socios()
        {
            var s = Servidor.Nuevo();
            // Here NumeroDoc and Upline arrive as strings, unlike the long values in G1.
            s.Responder("USP_ESTADISTICASOCIO").Tabla(Ayuda.Tabla(new { NumeroDoc = "103", Upline = "102", Apellidos = "Rios", PP = 50, VP = 60, TELEFONO = "888", IDRANGO = 1 }));
            var t = Assert.Single(dao.ListaTreeGridSocio("0102"));
            // The strings "103" and "102" must parse into the long ids 103 and 102, and PP 50 and
            // VP 60 become "50" and "60".
            Assert.Equal((103L, 102L, "50", "60"), (t.EmployeeID, t.ReportsTo, t.PP, t.VP));
            Assert.Equal("0102", s.Ultima("USP_ESTADISTICASOCIO")["@DOCUMENTO"]);
        }

        [Fact]
        public void G3_consulta_el_mapa_de_patrocinio()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_CONSULTA_MAPA_PATROCINIO").Tabla(Ayuda.Tabla(new
            {
                NumeroDoc = "0103", Apellidos = "Rios", PP = 50, TIPOCLIENTE = "01", Packete = "Oro", Celular = "888",
                PAIS = "Peru", FechaRegistro = "2024-01-05", RED = 1, IDSOCIO = 16, IDSOCIO_PATROCINADOR = 15
            }));
            var t = Assert.Single(dao.ListaTreeTable_Patrocinador("15", 1, 40));
            // Integer IDSOCIO 16 and IDSOCIO_PATROCINADOR 15 come back as the strings "16" and
            // "15".
            Assert.Equal(("0103", "Rios", "888", "16", "15"), (t.DOCUMENTO, t.NOMBRES, t.Telefono, t.IDSOCIO, t.IDPATROCINADOR));
            var l = s.Ultima("USP_CONSULTA_MAPA_PATROCINIO");
            // The call ("15", 1, 40) maps its third argument to @IDP, its first to @IDCLIENTE and
            // its second to @CONDICION.
            Assert.Equal(new object[] { 40, "15", 1 }, new[] { l["@IDP"], l["@IDCLIENTE"], l["@CONDICION"] });
        }
    }
}
