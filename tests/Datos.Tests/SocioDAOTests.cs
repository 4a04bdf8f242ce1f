/*
 * Checks the SocioDAO singleton against the fake SQL server. Each test scripts the rows one stored
 * procedure returns, calls one DAO method, and asserts the mapped model fields and the parameters
 * sent. String identifiers such as "15" go out as text, while period and range numbers stay
 * integers.
 */
using System.Collections.Generic;
using System.Linq;
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class SocioDAOTests
    {
        readonly SocioDAO dao = SocioDAO.getInstance();

        [Fact]
        public void S1_lista_los_uplines()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_ListarUpLine").Tabla(Ayuda.Tabla(new { NumeroDoc = "0102", Nombre = "Ana Paz" }));
            var u = Assert.Single(dao.ListarUpline("0102"));
            // NumeroDoc maps to Documento and Nombre to NombreCompleto, and the document is sent
            // as @numeroDoc.
            Assert.Equal(("0102", "Ana Paz"), (u.Documento, u.NombreCompleto));
            Assert.Equal("0102", s.Ultima("USP_ListarUpLine")["@numeroDoc"]);
        }

        [Fact]
        public void S2_lee_la_retencion_generada_de_directos_y_red()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_CANT_RETENCION").Tabla(Ayuda.Tabla(new
            {
                SOCIO_DIRECTO_TOTAL = 1, CI_DIRECTO_TOTAL = 2, CONSULTOR_DIRECTO_TOTAL = 3,
                SOCIO_DIRECTO_ACTIVO = 4, CI_DIRECTO_ACTIVO = 5, CONSULTOR_DIRECTO_ACTIVO = 6,
                SOCIO_DIRECTO_NUEVO = 7, CI_DIRECTO_NUEVO = 8, CONSULTOR_DIRECTO_NUEVO = 9,
                SOCIO_RED_TOTAL = 10, CI_RED_TOTAL = 11, CONSULTOR_RED_TOTAL = 12,
                SOCIO_RED_ACTIVO = 13, CI_RED_ACTIVO = 14, CONSULTOR_RED_ACTIVO = 15,
                SOCIO_RED_NUEVO = 16, CI_RED_NUEVO = 17, CONSULTOR_RED_NUEVO = 18
            }));
            // Every column carries a distinct value from 1 to 18, so each asserted number shows
            // which column its property reads. CantCIDirectos is 5 from CI_DIRECTO_ACTIVO,
            // NuevoCON is 9 from CONSULTOR_DIRECTO_NUEVO, CantCONRed is 12 from
            // CONSULTOR_RED_TOTAL and CantNuevosCIRed is 17 from CI_RED_NUEVO.
            var d = Assert.Single(dao.ListarRetencionGenerada("0102", 40));
            Assert.Equal((1, 5, 9, 12, 13, 14, 15, 17), (d.CantSocios, d.CantCIDirectos, d.NuevoCON, d.CantCONRed,
                d.CantSociosRedActivos, d.CantCIRedActivos, d.CantCONRedActivos, d.CantNuevosCIRed));
            var l = s.Ultima("USP_LISTA_CANT_RETENCION");
            Assert.Equal(new object[] { "0102", 40 }, new[] { l["@DNI"], l["@IDP"] });
        }

        [Fact]
        public void S3_evalua_las_lineas_calificadas_para_el_rango()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_GET_LINEA_CALIFICADA_CALIFICACION").Tabla(Ayuda.Tabla(new { CANTIDAD = 2, NUM_CALIFICADA = 3 }));
            // Returns one object rather than a list: CANTIDAD fills Eval_Obtenida and
            // NUM_CALIFICADA fills Eval_Calificada.
            var t = dao.Tabla_Calificada_Lineas("15", 5, 40);
            Assert.Equal((2, 3), (t.Eval_Obtenida, t.Eval_Calificada));
            var l = s.Ultima("USP_GET_LINEA_CALIFICADA_CALIFICACION");
            Assert.Equal(new object[] { "15", 5, 40 }, new[] { l["@IDCLIENTE"], l["@IDRANGO"], l["@IDP"] });
        }

        [Fact]
        public void S4_lee_los_datos_de_preregistro_de_un_socio()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_ACTUALIZACION_DATOS_PREREGISTRO").Tabla(Ayuda.Tabla(new { TipoCliente = "01", Upline = "0900" }));
            var c = Assert.Single(dao.ListarActualizacionDatosPreregistro("15"));
            Assert.Equal(("01", "0900"), (c.tipoCliente, c.upline));
            Assert.Equal("15", s.Ultima("USP_LISTA_ACTUALIZACION_DATOS_PREREGISTRO")["@IDCLIENTE"]);
        }

        [Fact]
        public void S5_lista_la_estructura_de_clientes_directos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LIST_STRUCTURE_CLIENTS").Tabla(Ayuda.Tabla(new { IDCLIENTE = 16 }, new { IDCLIENTE = 17 }));
            // Two scripted rows give exactly two entries, and the result's runtime type must be
            // List<DirectCustumerStructure>.
            var r = Assert.IsType<List<DirectCustumerStructure>>(dao.ListDirectsCustomers("15", 40));
            Assert.Equal(2, r.Count);
            var l = s.Ultima("USP_LIST_STRUCTURE_CLIENTS");
            Assert.Equal(new object[] { "15", 40 }, new[] { l["@IDSOCIO"], l["@IDP"] });
        }
    }
}
