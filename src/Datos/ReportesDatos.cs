/*
 * Reads two date-range reports from SQL Server stored procedures and turns each returned row into
 * a model object in a list. Callers get the one lazily created instance through getInstance. Each
 * report method formats its two date strings, gets a connection from Conexion, runs its procedure
 * and reads rows until none are left. A failure is logged through Conexion.RegistrarError and
 * stored in errores, and the rows read so far are returned instead of an exception. Both methods
 * close and dispose the connection and command in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Modelos;

namespace Datos
{
    public class ReportesDatos
    {
       /// <summary>
       /// Created on the first getInstance call; the private constructor keeps other code from
       /// making more instances.
       /// </summary>
       private static ReportesDatos _reporteDatos;
        /// <summary>
        /// Message of the latest exception from either report method; each failure overwrites it,
        /// and a successful call does not clear it.
        /// </summary>
        private string errores = "";
        private ReportesDatos() { }

        public static ReportesDatos getInstance()
        {
            if (_reporteDatos == null)
            {
                _reporteDatos = new ReportesDatos();
            }
            return _reporteDatos;
        }


        //Reporte CDR
        public List<ReporteCDRModelo> ListaReporteCDR(string fecha1, string fecha2)
        {
            List<ReporteCDRModelo> lista = new List<ReporteCDRModelo>();
            //Convierte
            DateTime fi = Convert.ToDateTime(fecha1);
            // Parsing uses the current culture and runs before the try block, so a bad date string
            // throws to the caller without being logged.
            DateTime ff = Convert.ToDateTime(fecha2);

            //Luego de la conversion la toma
            string fecFinal = fi.ToString("yyyy/MM/dd");
            // Any time part is dropped and the dates are sent as text. In a custom format, "/"
            // becomes the current culture's date separator, so the separator can differ between
            // machines.
            string ffFinal = ff.ToString("yyyy/MM/dd");


            SqlConnection cnn = null;
            SqlCommand laconexion = null;
            SqlDataReader lectura = null;

            try
            {
                cnn = Conexion.getInstance().Conectar();

                laconexion = new SqlCommand("USP_REPORTECDR", cnn);
                laconexion.CommandType = CommandType.StoredProcedure;

                laconexion.Parameters.AddWithValue("@FECHA1", fecFinal);
                laconexion.Parameters.AddWithValue("@FECHA2", ffFinal);

                lectura = null;
                // The connection is opened only after the command and its parameters are ready.
                cnn.Open();
                lectura = laconexion.ExecuteReader();
                while (lectura.Read())
                {
                    ReporteCDRModelo tabla = new ReporteCDRModelo();

                    // A NULL FechaVaucher makes this conversion throw. The catch then ends the
                    // loop, and only the earlier rows are kept.
                    DateTime FVaucher = Convert.ToDateTime(lectura["FechaVaucher"]);

                    string FechaVoucher = FVaucher.ToString("yyyy/MM/dd");

                    // Convert.ToString turns a NULL text column into an empty string, so Trim
                    // never sees null.
                    tabla.Idop = Convert.ToString(lectura["IdopGartaTia"]).Trim();
                    tabla.Establecimiento = Convert.ToString(lectura["Apodo"]).Trim();
                    tabla.Fecha = Convert.ToString(FechaVoucher);
                    tabla.NombreProducto = Convert.ToString(lectura["Nombre"]).Trim();
                    tabla.CantidadProducto = Convert.ToInt32(lectura["CantiGartaTia"]);
                    // Only precioCDR and PRECIO fall back to 0 on NULL. A NULL in CantiGartaTia,
                    // Puntos or PuntosTotal throws and stops reading.
                    if (lectura["precioCDR"] == DBNull.Value)
                    {
                        tabla.PrecioCDR = Convert.ToDouble(0.00);
                    }
                    else
                    {
                        tabla.PrecioCDR = Convert.ToDouble(lectura["precioCDR"]);
                    }
                    tabla.PuntosCDR = Convert.ToDouble(lectura["Puntos"]);
                    tabla.PuntosTotal = Convert.ToDouble(lectura["PuntosTotal"]);
                    if (lectura["PRECIO"] == DBNull.Value)
                    {
                        tabla.MontoTotal = Convert.ToDouble(0.00);
                    }
                    else
                    {
                        tabla.MontoTotal = Convert.ToDouble(lectura["PRECIO"]);
                    }
                    lista.Add(tabla);
                }

                lectura.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("ReportesDatos", "ListaReporteCDR", "USP_REPORTECDR", e.Message);
                errores = e.Message;
            }
            finally
            {
                // After a failure the connection may already be closed, so Close is called only
                // when it is still open. Both objects are disposed either way.
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }

                cnn.Dispose();
                laconexion.Dispose();
            }
            // An empty list can mean either no matching rows or a failure before the first row.
            return lista;
        }



        //Reporte simplex
        public List<ReporteSimplexModelo> ListaReporteSimplex(string fecha1, string fecha2)
        {
            // Uses the same steps as ListaReporteCDR, with the simplex procedure and its column
            // names.
            List<ReporteSimplexModelo> lista = new List<ReporteSimplexModelo>();
            //Convierte
            DateTime fi = Convert.ToDateTime(fecha1);
            DateTime ff = Convert.ToDateTime(fecha2);

            //Luego de la conversion la toma
            string fecFinal = fi.ToString("yyyy/MM/dd");
            string ffFinal = ff.ToString("yyyy/MM/dd");


            SqlConnection cnn = null;
            SqlCommand laconexion = null;
            SqlDataReader lectura = null;

            try
            {
                cnn = Conexion.getInstance().Conectar();

                laconexion = new SqlCommand("USP_LISTA_CSV_SIMPLEX", cnn);
                laconexion.CommandType = CommandType.StoredProcedure;

                laconexion.Parameters.AddWithValue("@FECHA1", fecFinal);
                laconexion.Parameters.AddWithValue("@FECHA2", ffFinal);

                lectura = null;
                cnn.Open();
                lectura = laconexion.ExecuteReader();
                while (lectura.Read())
                {
                    ReporteSimplexModelo tabla = new ReporteSimplexModelo();

                    // FECHA is formatted the same way as the input dates, so it shows the same
                    // culture-dependent separator.
                    DateTime fsimplex = Convert.ToDateTime(lectura["FECHA"]);

                    string fechaSimplex = fsimplex.ToString("yyyy/MM/dd");

                    tabla.DNICliente = Convert.ToString(lectura["DNI"]).Trim();
                    tabla.DNIPatrocinador = Convert.ToString(lectura["DNIPATRO"]).Trim();
                    // PAQUETE and TIPOCOMPRA keep their spaces, while the other text columns are
                    // trimmed.
                    tabla.idPaquete = Convert.ToString(lectura["PAQUETE"]);
                    tabla.TipoCompra = Convert.ToString(lectura["TIPOCOMPRA"]);
                    // If PUNTOS arrives as a fraction, Convert.ToInt32 rounds it to the nearest
                    // integer with ties to even, so 2.5 becomes 2.
                    tabla.PuntosTotal = Convert.ToInt32(lectura["PUNTOS"]);
                    // A NULL MONTO becomes a commission of 0; no other column in this method has a
                    // NULL fallback.
                    if (lectura["MONTO"] == DBNull.Value)
                    {
                        tabla.montoComision = Convert.ToDouble(0.00);
                    }
                    else
                    {
                        tabla.montoComision = Convert.ToDouble(lectura["MONTO"]);
                    }

                    tabla.IdopGartaTia = Convert.ToString(lectura["IDOP"]).Trim();
                    tabla.fechaSimplex = Convert.ToString(fechaSimplex).Trim();
                    tabla.NombreCliente = Convert.ToString(lectura["NOMBRES"]).Trim();

                    lista.Add(tabla);
                }

                lectura.Close();
            }
            catch (Exception e)
            {
                // The log entry names the class, the method and the procedure, so the failing
                // report can be found.
                Conexion.getInstance().RegistrarError("ReportesDatos", "ListaReporteSimplex", "USP_LISTA_CSV_SIMPLEX", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open)
                {
                    cnn.Close();
                }

                cnn.Dispose();
                laconexion.Dispose();
            }
            return lista;
        }



    }
}
