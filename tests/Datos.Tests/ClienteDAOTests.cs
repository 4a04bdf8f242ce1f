/*
 * Exercises ClienteDAO against a scripted fake server. Each test creates a fresh Servidor and
 * tells it which table or error a named procedure should answer with. It then calls one DAO method
 * and reads back the parameters of the last recorded call to that procedure. The assertions fix
 * how result columns map to model properties, which values are trimmed, reformatted or turned into
 * strings, and how a failing call is logged before it is rethrown or replaced by a default.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class ClienteDAOTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for each test, so every test gets its own
        /// ClienteDAO.
        /// </summary>
        readonly ClienteDAO dao = new ClienteDAO();

        [Fact]
        public void A_lee_los_datos_de_un_socio()
        {
            var s = Servidor.Nuevo();
            // The scripted row carries only the three name columns, and each one is expected on
            // its own property of the single returned Cliente.
            s.Responder("USP_LISTADOCLIENTEPORIDCLIENTE").Tabla(Ayuda.Tabla(new { NOMBRES = "Ana", APELLIDOPAT = "Paz", APELLIDOMAT = "Rios" }));
            var c = Assert.Single(dao.ListarClientePorIdCliente("15"));
            Assert.Equal(("Ana", "Paz", "Rios"), (c.nombre, c.apellidoPat, c.apellidoMat));
            // The id goes out as the same string the test passed in, not as a number.
            Assert.Equal("15", s.Ultima("USP_LISTADOCLIENTEPORIDCLIENTE")["@IDCLIENTE"]);
        }

        [Fact]
        public void B_actualiza_el_perfil_y_manda_NULL_si_no_hay_establecimiento()
        {
            var s = Servidor.Nuevo();
            var c = new Cliente();
            // Every string property is set to its own name, so each asserted parameter value shows
            // which property fed it; for example, @DISTRITO must carry "ditrito".
            foreach (var p in typeof(Cliente).GetProperties().Where(p => p.PropertyType == typeof(string)))
                p.SetValue(c, p.Name);
            // A tipoEstablecimiento of "0" makes the DAO send DBNull for @ESTABLECIMIENTO, while
            // the premio id "7" is passed through unchanged as @CDPREMIO.
            c.tipoEstablecimiento = "0";
            c.idtipoEstablecimientoPremio = "7";
            Assert.True(dao.ActualizarPerfilSocio(c));
            var l = s.Ultima("USP_UPDATEPERFILSOCIO");
            Assert.Equal(new[] { "idCliente", "numeroDoc", "ditrito" }, new[] { l["@IDSOCIO"], l["@DOCUMENTO"], l["@DISTRITO"] });
            Assert.Equal(DBNull.Value, l["@ESTABLECIMIENTO"]);
            Assert.Equal("7", l["@CDPREMIO"]);
        }

        [Fact]
        public void C_cuenta_los_socios_con_un_documento()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_VALIDAR_CANTIDAD_DOCUMENTO").Tabla(Ayuda.Tabla(new { CANT = 2 }));
            // The CANT value 2 comes back as the method's int result.
            Assert.Equal(2, dao.ValidarCantidadDocumento("0102"));
            Assert.Equal("0102", s.Ultima("USP_VALIDAR_CANTIDAD_DOCUMENTO")["@NUMERODOC"]);
        }

        [Fact]
        public void D_lista_los_preregistros_de_un_patrocinador()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_PREREGISTRO_BY_PATROCINADOR").Tabla(Ayuda.Tabla(new
            {
                FechaRegistro = "2024-01-05", NumeroDoc = "0102", Nombres = "Ana", Apellidos = "Paz", Upline = "Luis",
                Paquete = "Oro", IdPackete = 3, idcliente = 15, CBO_PREREGISTRO = 1, TipoCliente = "Socio"
            }));
            // Integer columns come back as strings: IdPackete 3 becomes IdPaquete "3", idcliente
            // 15 becomes "15" and CBO_PREREGISTRO 1 becomes "1"; the Upline column feeds
            // Nombres_Upline.
            var p = Assert.Single(dao.ListarClientesPreRegistro("0900"));
            Assert.Equal(("0102", "Luis", "3", "15", "1"), (p.Documento, p.Nombres_Upline, p.IdPaquete, p.IdCliente, p.CboPreregistro));
            Assert.Equal("0900", s.Ultima("USP_LISTA_PREREGISTRO_BY_PATROCINADOR")["@PATROCINADOR"]);
        }

        [Fact]
        public void E_valida_la_clave_de_un_usuario()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_VAlIDAR_LOGIN").Tabla(Ayuda.Tabla(new { mensaje = "OK" }));
            // The result is the text of the mensaje column, and all three arguments are sent
            // unchanged.
            Assert.Equal("OK", dao.ValidarClaveUsuario("ana", "secreta", "1"));
            var l = s.Ultima("USP_VAlIDAR_LOGIN");
            Assert.Equal(new[] { "ana", "secreta", "1" }, new[] { l["@Usuario"], l["@Clave"], l["@Tipo"] });
        }

        [Fact]
        public void F_guarda_y_valida_un_token()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_ValidateToken").Tabla(Ayuda.Tabla(new { CANT = 1 }));
            // InsertToken has no scripted reply, so only its parameters are checked; ValidateToken
            // returns the CANT value 1.
            dao.InsertToken("15", "T0K");
            Assert.Equal(1, dao.ValidateToken("15", "T0K"));
            var i = s.Ultima("USP_InsertToken");
            var v = s.Ultima("USP_ValidateToken");
            // The two procedures use differently cased parameter names (@IdCliente against
            // @IDCLIENTE), and each one is read by its exact name.
            Assert.Equal(new[] { "15", "T0K", "15", "T0K" }, new[] { i["@IdCliente"], i["@Token"], v["@IDCLIENTE"], v["@TOKEN"] });
        }

        [Fact]
        public void G_lista_los_establecimientos()
        {
            var s = Servidor.Nuevo();
            // The padded IdPeruShop " P01 " must come back trimmed as "P01".
            s.Responder("USP_LISTADOTIPOESTABLECIMIENTO").Tabla(Ayuda.Tabla(new { IdPeruShop = " P01 ", Apodo = "Centro", NumeroDoc = "0102" }));
            var c = Assert.Single(dao.ListaEstablecimiento());
            Assert.Equal(("P01", "Centro", "0102"), (c.IdPeruShop, c.apodo, c.numeroDoc));
        }

        [Fact]
        public void H_lee_los_puntajes_de_la_portada()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_PUNTAJEPERSONAL").Tabla(Ayuda.Tabla(new { VQ = 1.5, PP = 100.0, VP = 2.0, VG = 3.0, VIP = 4.0, RANGO = "Oro" }));
            var c = Assert.Single(dao.ListarDatosIndex("0102"));
            // Only VQ, PP, VIP and RANGO are asserted; VP and VG are in the row but not checked.
            Assert.Equal((1.5, 100.0, 4.0, "Oro"), (c.VQ, c.PP, c.VIP, c.rango));
            Assert.Equal("0102", s.Ultima("USP_PUNTAJEPERSONAL")["@DNI"]);
        }

        [Fact]
        public void I_lista_el_top_de_inactivos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_TOP_INACTIVOS").Tabla(Ayuda.Tabla(new
            {
                Periodos_Inactivo = 2, Nombres_y_Apellidos = "Ana Paz", celular = "999", Rango_Maximo = "Oro",
                Patrocinador = "Luis", celular_patrocinador = "888", Diamante_Ascendente = "Eva", celular_Diamante_Ascendente = "777"
            }));
            var t = Assert.Single(dao.Lista_TopInactivos("15", 40));
            // Periodos_Inactivo 2 becomes the string "2", and celular_Diamante_Ascendente feeds
            // Celular_Ascendente.
            Assert.Equal(("2", "Ana Paz", "777"), (t.Periodo_Inactivo, t.Nombres_Apellidos, t.Celular_Ascendente));
            var l = s.Ultima("USP_TOP_INACTIVOS");
            // The leader id stays the string "15" and the period stays the int 40.
            Assert.Equal(new object[] { "15", 40 }, new[] { l["@idlider"], l["@IDP"] });
        }

        [Fact]
        public void J_cuenta_directos_y_red_de_un_socio()
        {
            var s = Servidor.Nuevo();
            // One call of ListarCantidadDirectos reads the directos row and then the separate
            // network counts from the procedures scripted below.
            s.Responder("USP_OBTENER_CANT_SOCIOS_DIRECTOS").Tabla(Ayuda.Tabla(new
            {
                SOCIOS_DIRECTOS = 1, CI_DIRECTOS = 2, CON_DIRECTOS = 3, SOCIOS_ACTIVOS = 4, CI_ACTIVOS = 5,
                CON_ACTIVOS = 6, NUEVOS_SOCIOS = 7, NUEVOS_CI = 8, NUEVOS_CON = 9
            }));
            s.Responder("USP_OBTENER_CANT_SOCIOS_RED").Tabla(Ayuda.Tabla(new { CANTIDAD = 10 }));
            s.Responder("USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR_ACTIVOS").Tabla(Ayuda.Tabla(new { CANTIDAD = 20 }));
            s.Responder("USP_OBTENER_CANT_SOCIOS_RED_NUEVOS").Tabla(Ayuda.Tabla(new { CANTIDAD = 30 }));
            var d = Assert.Single(dao.ListarCantidadDirectos(" 0102 ", 40));
            // Worked mapping: CantSocios 1 comes from SOCIOS_DIRECTOS and NuevoCON 9 from
            // NUEVOS_CON. CantSociosRed 10 comes from the RED reply. CantCIRedActivos and
            // CantCONRedActivos both get 20 from the single RED_PATROCINADOR_ACTIVOS reply.
            // CantNuevosSociosRed is 30, and CantCIRed is expected to stay 0.
            Assert.Equal((1, 9, 10, 20, 20, 30, 0), (d.CantSocios, d.NuevoCON, d.CantSociosRed, d.CantCIRedActivos, d.CantCONRedActivos, d.CantNuevosSociosRed, d.CantCIRed));
            var l = s.Ultima("USP_OBTENER_CANT_SOCIOS_DIRECTOS");
            // The directos procedure receives the document untrimmed as " 0102 ".
            Assert.Equal(new object[] { " 0102 ", 40 }, new[] { l["@DNI"], l["@IDP"] });
            // The unscripted NUEVOS_PATROCINADOR call receives the trimmed "0102" together with
            // @TC "05", so all recorded calls are searched.
            Assert.Contains(s.Llamadas, c => c.Texto == "USP_OBTENER_CANT_SOCIOS_RED_NUEVOS_PATROCINADOR" && (string)c["@TC"] == "05" && (string)c["@DNI"] == "0102");
        }

        [Fact]
        public void K_lista_los_socios_para_el_calculo_de_puntaje()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTASOCIOSCALCULOPUNTAJE").Tabla(Ayuda.Tabla(new
            {
                NumeroDoc = "0102", IdCliente = 15, IDU = 9, factorComision = "0900", TipoCliente = "01", Patrocinador = "0800"
            }));
            var c = Assert.Single(dao.ListarClientePeriodo());
            // IDU feeds idClienteUpline, the factorComision column feeds upline, and the int
            // columns come back as strings.
            Assert.Equal(("0102", "15", "9", "0900", "0800"), (c.numeroDoc, c.idCliente, c.idClienteUpline, c.upline, c.patrocinador));
        }

        [Fact]
        public void L_lista_los_socios_tiburon_de_un_periodo()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTAR_CLIENTES_FECREGISTRO_TIBURON").Tabla(Ayuda.Tabla(new { DOCUMENTO = "0102", FechaRegistro = "2024-01-05", EVAL_TIBU_FEC = 1 }));
            var c = Assert.Single(dao.ListarClienteTiburon(40));
            // FechaRegistro is in the row but not asserted; EVAL_TIBU_FEC stays an int.
            Assert.Equal(("0102", 1), (c.numeroDoc, c.EvalTibuFec));
            Assert.Equal(40, s.Ultima("USP_LISTAR_CLIENTES_FECREGISTRO_TIBURON")["@IDP"]);
        }

        [Fact]
        public void M_lista_el_bono_de_mercadeo_con_fechas_en_texto()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_CALCULO_MERCADEO").Tabla(Ayuda.Tabla(new { DOCUMENTO = " 0102 ", MONTO = 150.5 }));
            // The eight period boundaries are passed as "yyyy-MM-dd" text.
            var b = Assert.Single(dao.ListarClienteBonoMercadeo("2024-01-01", "2024-01-31", "2024-02-01", "2024-02-29",
                "2024-03-01", "2024-03-31", "2024-04-01", "2024-04-30", 40));
            Assert.Equal(("0102", 150.5), (b.Documento, b.COMMERCA));
            var l = s.Ultima("USP_LISTA_CALCULO_MERCADEO");
            // Each boundary is sent as "yyyy/MM/dd" text; @FI0 takes the first argument and @FF3
            // the eighth. The padded DOCUMENTO comes back trimmed, and MONTO feeds COMMERCA.
            Assert.Equal(new object[] { "2024/01/01", "2024/04/30", 40 }, new[] { l["@FI0"], l["@FF3"], l["@IDP"] });
        }

        [Fact]
        public void N_lista_los_directos_de_un_socio_a_comprimir()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_SOCIOS_DIRECTOS").Tabla(Ayuda.Tabla(new { IdCliente = 16, NumeroDoc = "0103", TipoCliente = "01" }));
            var d = Assert.Single(dao.ListarDirectoSocios("0102"));
            // The int IdCliente 16 comes back as "16".
            Assert.Equal(("16", "0103", "01"), (d.IdCliente, d.Documento, d.TipoCliente));
            Assert.Equal("0102", s.Ultima("USP_LISTA_SOCIOS_DIRECTOS")["@DOCUMENTO"]);
        }

        [Fact]
        public void O_registra_el_recalculo_con_la_hora_menos_dos()
        {
            var s = Servidor.Nuevo();
            // No reply is scripted; the call only has to record its parameters.
            dao.RegistroRecalculoMultinivel("admin", "Recalculo", "ok");
            var l = s.Ultima("USP_REGISTRO_RECALCULO_MULTINIVEL");
            Assert.Equal(new[] { "admin", "Recalculo", "ok" }, new[] { l["@USUARIO"], l["@PROCESO"], l["@MENSAJE"] });
            // The window runs from one minute before to one second after the current time minus
            // two hours, measured after the call. Normal test latency therefore passes, while a
            // timestamp without the two-hour shift falls outside.
            Assert.InRange((DateTime)l["@FECHA"], DateTime.Now.AddHours(-2).AddMinutes(-1), DateTime.Now.AddHours(-2).AddSeconds(1));
        }

        [Fact]
        public void P_lista_los_mensajes_masivos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_MASIVOS").Tabla(Ayuda.Tabla(new { NUMERO = "999", MENSAJE = "Hola" }, new { NUMERO = "888", MENSAJE = "Chau" }));
            var m = dao.ListadoMensajes();
            // The two rows keep their order, so "999:Hola" comes before "888:Chau".
            Assert.Equal(new[] { "999:Hola", "888:Chau" }, m.Select(x => x.Numero + ":" + x.Mensaje));
        }

        [Fact]
        public void Q_lee_los_datos_de_delivery()
        {
            var s = Servidor.Nuevo();
            // Departamento "Lima " and Direccion " Av. 1 " are padded to check trimming; Provincia
            // is not asserted.
            s.Responder("USP_GET_DATA_FOR_DELIVERY_CALULATION").Tabla(Ayuda.Tabla(new { Departamento = "Lima ", Provincia = "Lima", Distrito = "Surco", Direccion = " Av. 1 " }));
            s.Responder("usp_GetYWDelivery").Tabla(Ayuda.Tabla(new { ZONA = "Norte" }, new { ZONA = "Sur" }));
            var d = dao.DataForDelivery("15");
            Assert.Equal(("Lima", "Surco", "Av. 1"), (d.departamento, d.distrito, d.direccion));
            Assert.Equal("15", s.Ultima("USP_GET_DATA_FOR_DELIVERY_CALULATION")["@IDCLIENTE"]);
            // GetYWDelivery takes no argument and returns the ZONA values in row order.
            Assert.Equal(new[] { "Norte", "Sur" }, dao.GetYWDelivery());
            // The zone query must be sent as a stored-procedure command.
            Assert.True(s.Ultima("usp_GetYWDelivery").EsProcedimiento);
        }

        [Fact]
        public void Un_fallo_se_registra_y_se_relanza_o_da_el_valor_por_defecto()
        {
            var s = Servidor.Nuevo();
            // Two failures are scripted so that both error paths can be checked in one test.
            s.Responder("USP_LISTASOCIOSCALCULOPUNTAJE").Error(50000, "fallo");
            s.Responder("USP_VALIDAR_CANTIDAD_DOCUMENTO").Error(50000, "otro fallo");
            // ListarClientePeriodo logs the failure and then rethrows the original SqlException.
            Assert.Contains("fallo", Assert.Throws<SqlException>(() => dao.ListarClientePeriodo()).Message);
            var l = s.Ultima("USP_RegistrarLogErrores");
            // The log row names the layer, the method and the procedure that failed.
            Assert.Equal(new[] { "ClienteDAO", "ListarClientePeriodo", "USP_LISTASOCIOSCALCULOPUNTAJE" }, new[] { l["@Capa"], l["@Metodo"], l["@StoreProcedure"] });
            // ValidarCantidadDocumento does not rethrow: it logs the error and returns 0.
            Assert.Equal(0, dao.ValidarCantidadDocumento("0102"));
            Assert.Contains("otro fallo", (string)s.Ultima("USP_RegistrarLogErrores")["@DescripcionError"]);
        }
    }
}
