/*
 * Checks the report data-access methods against the fake SQL server built by Servidor.Nuevo. Each
 * test scripts the rows a stored procedure returns, calls the shared ReportesDatos instance, and
 * asserts both the mapped objects and the parameters the procedure last received. Dates given with
 * dashes reach the procedures with slashes, and a server error is logged through
 * USP_RegistrarLogErrores rather than thrown.
 */
using System;
using Xunit;

namespace Datos.Tests
{
    public class ReportesDatosTests
    {
        /// <summary>
        /// The DAO is a singleton, and every test in the class uses this one instance.
        /// </summary>
        ReportesDatos dao = ReportesDatos.getInstance();

        [Fact]
        public void Reporte_CDR_por_rango_de_fechas()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REPORTECDR").Tabla(Ayuda.Tabla(new
            {
                IdopGartaTia = " OP1 ", Apodo = "Tienda Sur", FechaVaucher = new DateTime(2024, 3, 2), Nombre = "Té",
                CantiGartaTia = 2, precioCDR = (double?)null, Puntos = 5.0, PuntosTotal = 10.0, PRECIO = (double?)40.0
            }));

            // The space-padded IdopGartaTia comes back trimmed and the DateTime becomes slash
            // text, so the mapping trims and formats each value rather than passing it through.
            var r = Assert.Single(dao.ListaReporteCDR("2024-03-01", "2024-03-31"));
            Assert.Equal(new object[] { "OP1", "Tienda Sur", "2024/03/02", 2 }, new object[] { r.Idop, r.Establecimiento, r.Fecha, r.CantidadProducto });
            Assert.Equal(0.0, r.PrecioCDR);      // NULL price counts as 0
            // MontoTotal follows the PRECIO column (40.0), not CantiGartaTia times a price.
            Assert.Equal(40.0, r.MontoTotal);
            var l = s.Ultima("USP_REPORTECDR");
            Assert.Equal("2024/03/01", l["@FECHA1"]);
            Assert.Equal("2024/03/31", l["@FECHA2"]);
        }

        [Fact]
        public void Reporte_Simplex_por_rango_de_fechas()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_CSV_SIMPLEX").Tabla(Ayuda.Tabla(new
            {
                FECHA = new DateTime(2024, 3, 9), DNI = "111 ", DNIPATRO = "222", PAQUETE = "02", TIPOCOMPRA = "01",
                PUNTOS = 100, MONTO = (double?)12.5, IDOP = "OP7", NOMBRES = "Ana "
            }));

            var r = Assert.Single(dao.ListaReporteSimplex("2024-03-01", "2024-03-31"));
            // DNI and NOMBRES lose their trailing spaces, and MONTO 12.5 lands in montoComision.
            Assert.Equal(new object[] { "111", "222", 100, 12.5, "2024/03/09", "Ana" },
                new object[] { r.DNICliente, r.DNIPatrocinador, r.PuntosTotal, r.montoComision, r.fechaSimplex, r.NombreCliente });
            Assert.Equal("2024/03/31", s.Ultima("USP_LISTA_CSV_SIMPLEX")["@FECHA2"]);
        }

        [Fact]
        public void Un_error_se_registra_y_devuelve_lista_vacia()
        {
            var s = Servidor.Nuevo();
            // Error 50000 makes the procedure fail. The method must swallow the error, log its own
            // name as @Metodo and return an empty list.
            s.Responder("USP_LISTA_CSV_SIMPLEX").Error(50000, "fallo");

            Assert.Empty(dao.ListaReporteSimplex("2024-03-01", "2024-03-31"));
            Assert.Equal("ListaReporteSimplex", s.Ultima("USP_RegistrarLogErrores")["@Metodo"]);
        }
    }
}
