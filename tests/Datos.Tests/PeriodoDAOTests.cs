/*
 * Exercises the period data-access singleton. Each test starts a fresh Servidor and, where a
 * result is needed, gives it a reply for one stored procedure by name. It then calls one DAO
 * method and reads the parameters recorded on the last call to that procedure. Scripted one-row
 * tables supply the returned ids. A scripted error checks that a failed update throws SqlException
 * and still calls USP_RegistrarLogErrores. The write methods whose procedures get no reply here
 * still return true.
 */
using System;
using System.Data.SqlClient;
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class PeriodoDAOTests
    {
        /// <summary>
        /// The DAO comes from getInstance on every access. Each test is kept separate by the
        /// Servidor.Nuevo call at its start, not by the DAO.
        /// </summary>
        static PeriodoDAO Dao => PeriodoDAO.getInstance();

        [Fact]
        public void Registra_un_periodo_de_puntos_y_devuelve_su_id()
        {
            var s = Servidor.Nuevo();
            // RegistroPeriodo takes its return value from this one-row table, so IDPERIODO 31
            // comes back as the id.
            s.Responder("USP_REGISTRARPERIODO").Tabla(Ayuda.Tabla(new { IDPERIODO = 31 }));

            var id = Dao.RegistroPeriodo(new Periodo { fechaInicio = "2024-05-01", fechaFin = "2024-05-31", nombre = "MAYO", estado = true });

            Assert.Equal(31, id);
            var l = s.Ultima("USP_REGISTRARPERIODO");
            Assert.Equal("MAYO", l["@NOMBRE"]);
            // estado reaches @ESTADO as a boolean, not as text or a number.
            Assert.Equal(true, l["@ESTADO"]);
        }

        [Fact]
        public void Si_falla_la_actualizacion_lanza_y_lo_registra()
        {
            var s = Servidor.Nuevo();
            // Error number 50000 is the user-defined number SQL Server raises for a message-string
            // error, so the DAO receives a genuine SqlException.
            s.Responder("USP_UPDATEPERIODO").Error(50000, "fallo");

            Assert.Throws<SqlException>(() => Dao.ActualizarPeriodo(new Periodo { idPeriodo = 1, fechaInicio = "a", fechaFin = "b", nombre = "c" }));
            // The test matches the log call by command text only. It shows that the failure is
            // both logged and rethrown.
            Assert.Contains(s.Llamadas, c => c.Texto == "USP_RegistrarLogErrores");
        }

        [Fact]
        public void Obtiene_el_periodo_de_puntos_de_una_fecha()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_OBTENER_IDP_PUNTOS_FECHA").Tabla(Ayuda.Tabla(new { IDPERIODO_RANGO = 30 }));

            Assert.Equal(30, Dao.ObtenerIdperiodoRango_Fecha(new DateTime(2024, 5, 10)));
            // The date travels as a DateTime parameter, so no string formatting happens on the
            // way.
            Assert.Equal(new DateTime(2024, 5, 10), s.Ultima("USP_OBTENER_IDP_PUNTOS_FECHA")["@FECHA_ACTUAL"]);
        }

        [Fact]
        public void Actualiza_el_upline_de_un_socio_sin_espacios()
        {
            var s = Servidor.Nuevo();

            // The arguments are upline, socio and period, in that order. Both strings are padded,
            // and the assertion below expects them trimmed.
            Assert.True(Dao.ActualizarUplinePeriodo(" 4455 ", " C9 ", 30));

            var l = s.Ultima("USP_UPDATEUPLINEPUNTAJE");
            Assert.Equal(("4455", "C9", 30), ((string)l["@UPLINE"], (string)l["@IDSOCIO"], (int)l["@IDPERIODO"]));
        }

        [Fact]
        public void Registra_un_periodo_de_comision_ligado_al_de_puntos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REGISTRARPERIODOCOMISION").Tabla(Ayuda.Tabla(new { IDPERIODO_COMISION = 12 }));

            // idPeriodo here is the points period that the commission period links to, and it is
            // sent as @IDPERIODO_RANGO.
            var id = Dao.RegistroPeriodoComision(new Periodo { fechaInicio = "2024-05-01", fechaFin = "2024-05-31", nombre = "MAYO", idPeriodo = 31, visualizar = true });

            Assert.Equal(12, id);
            var l = s.Ultima("USP_REGISTRARPERIODOCOMISION");
            Assert.Equal(31, l["@IDPERIODO_RANGO"]);
            Assert.Equal(true, l["@VISUALIZAR"]);
        }

        [Fact]
        public void Lista_los_periodos_de_comision()
        {
            var s = Servidor.Nuevo();
            s.Responder("USPLISTAPERIODOMULTIPLE_COMISION").Tabla(Ayuda.Tabla(new { IDPERIODO_COMISION = 12, FECHAINICIO = "2024-05-01", FECHAFIN = "2024-05-31" }));

            // Assert.Single fails on zero or several items, so the one scripted row must map to
            // exactly one Periodo.
            var p = Assert.Single(Dao.ListarIdPeriodoComision());
            Assert.Equal((12, "2024-05-01", "2024-05-31"), (p.idPeriodoComision, p.fechaInicio, p.fechaFin));
        }

        [Fact]
        public void Registra_el_calculo_de_comisiones_de_un_socio_de_eeuu()
        {
            var s = Servidor.Nuevo();

            // Of the six strings, the first, third and fifth are checked. They land in @DOCUMENTO,
            // @PATROCINADOR and @IDSOCIOUPLINE.
            Assert.True(Dao.RegistroCLientePeriodoComision_EEUU("4455", "1122", "3344", "C9", "C1", "03"));

            var l = s.Ultima("USP_REGISTROCALCULO_COMISIONES_EEUU");
            Assert.Equal(("4455", "3344", "C1"), ((string)l["@DOCUMENTO"], (string)l["@PATROCINADOR"], (string)l["@IDSOCIOUPLINE"]));
        }

        [Fact]
        public void Genera_un_socio_de_retencion()
        {
            var s = Servidor.Nuevo();

            // The second argument is the one sent as @DNI. The first is not checked.
            Assert.True(Dao.RegistroSociosRetencion("C9", "4455"));

            Assert.Equal("4455", s.Ultima("USP_GENERAR_SOCIOS_RETENCION")["@DNI"]);
        }

        [Fact]
        public void Genera_la_estructura_de_red_de_un_periodo()
        {
            var s = Servidor.Nuevo();

            // The return value is not checked. The test only shows that period 30 reaches @IDP.
            Dao.RegistroEstructuraPeriodo(30);

            Assert.Equal(30, s.Ultima("USP_GENERAR_ESTRUCTURA_PERIODO")["@IDP"]);
        }
    }
}
