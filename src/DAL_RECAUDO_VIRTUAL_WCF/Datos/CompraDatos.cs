/*
 * Wraps a set of SQL Server stored procedures, one method each, as part of the CompraDatos class.
 * Each method gets a new SqlConnection from Conexion.getInstance().Conectar() and builds a
 * StoredProcedure command. It binds the arguments with AddWithValue, opens the connection, and
 * then either runs ExecuteNonQuery or reads the result rows into Compra objects or Compra's nested
 * types. When the try block fails, every method sends the class name, method name, procedure name
 * and message to Conexion.RegistrarError. The write methods, the purchase lists and the ticket
 * checks then rethrow, while ListaSociosPendienteFacturas, ObtenerEstadoTareaCompras and
 * CantidadTicket_DPE store the message in errores and return what they had. The using static
 * import lets nested members of Modelos.Cliente be named without the Cliente prefix.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using static Modelos.Cliente;

namespace Datos
{
    public partial class CompraDatos
    {

        /* Eliminar campo archivo en recaudo virtual (inicio) */
        public void EliminarNombrePDF_ControlCanjes(int idDatos)
        {
            // Each call gets its own connection and closes it in finally, so nothing is held open
            // between calls; the procedure receives only the record id, bound as an int.
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_ARCHIVO_REGISTRO_CONTROL_CANJES", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_DATOS", idDatos);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "EliminarNombrePDF_ControlCanjes", "USP_ELIMINAR_ARCHIVO_REGISTRO_CONTROL_CANJES", ex.Message);
                // After logging, the same exception object is thrown again, so callers still see
                // the failure; with throw ex the stack trace they receive starts at this line, not
                // where the error first arose.
                throw ex;
            }
            finally
            {
                // This runs on success and on failure. SqlConnection.Close on a connection that is
                // already closed does nothing, so closing after a failed Open is harmless.
                cn.Close();
            }
        }
        /* Eliminar campo archivo en recaudo virtual (fin) */

        /* Sellar registro en recaudo virtual (inicio) */
        public void SellarRegistro_ControlCanjes(int idDatos)
        {
            // Same shape as EliminarNombrePDF_ControlCanjes: one int id, no result read, errors
            // logged and rethrown.
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_SELLAR_REGISTRO_CONTROL_CANJES", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_DATOS", idDatos);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "SellarRegistro_ControlCanjes", "USP_SELLAR_REGISTRO_CONTROL_CANJES", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }
        /* Sellar registro en recaudo virtual (fin) */

        /* Eliminar registro en recaudo virtual (inicio) */
        public void EliminarRegistro_ControlCanjes(int idDatos)
        {
            // Same shape again, calling the delete procedure for the given id; the row count that
            // ExecuteNonQuery returns is discarded, so deleting an id that matches nothing raises
            // no error here.
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_REGISTRO_CONTROL_CANJES", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_DATOS", idDatos);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "EliminarRegistro_ControlCanjes", "USP_ELIMINAR_REGISTRO_CONTROL_CANJES", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }
        /* Eliminar registro en recaudo virtual (fin) */

        public void ActualizarFacturacionSocios(Compra.Facturacion objFactura)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_FACTURACION_SOCIOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                // All six values come from the Compra.Facturacion object. AddWithValue infers each
                // SQL type from the property's runtime type. A property that is null, not DBNull,
                // such as RUC or Archivo, leaves its parameter without a value, and SQL Server
                // reports that as a missing parameter unless the procedure declares a default.
                cmd.Parameters.AddWithValue("@ID_DATOS", objFactura.Id_Datos);
                cmd.Parameters.AddWithValue("@ID_PERIODO", objFactura.IdPeriodo);
                cmd.Parameters.AddWithValue("@ID_CLIENTE", objFactura.IdCliente);
                cmd.Parameters.AddWithValue("@TIPO_CLIENTE", objFactura.TipoCliente);
                cmd.Parameters.AddWithValue("@RUC", objFactura.RUC);
                cmd.Parameters.AddWithValue("@ARCHIVO", objFactura.Archivo);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarFacturacionSocios", "USP_ACTUALIZAR_FACTURACION_SOCIOS", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Builds one PendienteFacturacion per row for the given period id. Rows are added as they
        /// are read, so if a conversion fails part way the rows already collected are still
        /// returned. With no rows, or a failure before the first row, the result is an empty list.
        /// </summary>
        public List<Compra.PendienteFacturacion> ListaSociosPendienteFacturas(int periodo)
        {
            List<Compra.PendienteFacturacion> lstCompras = new List<Compra.PendienteFacturacion>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_SOCIOS_FACTURACION_PENDIENTE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPERIODO", periodo);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra.PendienteFacturacion objCompra = new Compra.PendienteFacturacion();
                    // Convert.ToString turns a DBNull column into an empty string, so the five
                    // text fields do not fail on nulls. Convert.ToInt32 on IDPERIODO_COMI does
                    // throw for DBNull, which ends the loop through the catch block.
                    objCompra.IdCliente = Convert.ToString(dr["IDSOCIO"]);
                    objCompra.DniCliente = Convert.ToString(dr["NumeroDoc"]);
                    objCompra.Nombres = Convert.ToString(dr["NOMBRES"]);
                    objCompra.Celular = Convert.ToString(dr["Celular"]);
                    objCompra.Correo = Convert.ToString(dr["Correo"]);
                    objCompra.IdPeriodo = Convert.ToInt32(dr["IDPERIODO_COMI"]);
                    lstCompras.Add(objCompra);
                }
                // This is reached only on success; on an error, closing the connection in finally
                // also closes the open reader.
                dr.Close();
            }
            catch (Exception Ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaSociosPendienteFacturas", "USP_LISTA_SOCIOS_FACTURACION_PENDIENTE", Ex.Message);
                // The error is not rethrown. The message goes into errores and the method falls
                // through to return the rows collected so far, so a caller has to check errores to
                // tell an empty period from a failed query.
                errores = Ex.Message;
            }
            finally
            {
                // The state check avoids closing a connection that never opened. Connection and
                // command are then disposed, because neither is used after this method.
                if (cn.State == ConnectionState.Open) { cn.Close(); }
                cn.Dispose();
                cmd.Dispose();
            }
            return lstCompras;
        }

        /// <summary>
        /// Sends the id, the client id string and the amount. The double is bound as SQL float by
        /// AddWithValue, so no decimal rounding happens on this side.
        /// </summary>
        public void ActualizarCorazonesRed(int idp, string idcliente, double corazones)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_PUNTOS_CORAZONES", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDP", idp);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@CORAZONES", corazones);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarCorazonesRed", "USP_ACTUALIZAR_PUNTOS_CORAZONES", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Writes one bool through the procedure; AddWithValue binds it as SQL bit, true as 1 and
        /// false as 0.
        /// </summary>
        public void ActualizarEstadoTareaCompras(bool Estado)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_ESTADO_TAREA_COMPRAS", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ESTADO", Estado);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarEstadoTareaCompras", "USP_ACTUALIZAR_ESTADO_TAREA_COMPRAS", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Each returned row overwrites Estado, so the last row decides the result. If no rows come
        /// back, or an error happens before the first row is converted, the method returns false,
        /// because the error is logged into errores rather than thrown.
        /// </summary>
        public bool ObtenerEstadoTareaCompras()
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            bool Estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_CONSULTA_ESTADO_TAREA_COMPRAS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Convert.ToBoolean takes a bit column directly. A DBNull value throws
                    // InvalidCastException, which lands in the catch and leaves whatever value an
                    // earlier row set.
                    Estado = Convert.ToBoolean(dr["ESTADO"]);
                }
                dr.Close();
            }
            catch (Exception Ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ObtenerEstadoTareaCompras", "USP_CONSULTA_ESTADO_TAREA_COMPRAS", Ex.Message);
                errores = Ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) { cn.Close(); }
                cn.Dispose();
                cmd.Dispose();
            }
            return Estado;
        }

        public int CantidadTicket_DPE(string ticket, string idcliente)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int resultado = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_COUNT_TICKET_DPE", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                // Both arguments are trimmed before binding, so " T001 " and "T001" give the same
                // count. A null argument throws NullReferenceException inside the try; it is
                // logged, and the method returns 0.
                cmd.Parameters.AddWithValue("@TICKET", ticket.Trim());
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente.Trim());

                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Convert.ToString of DBNull is an empty string, so a null CANTIDAD becomes 0
                    // instead of throwing. Non-numeric text would throw in Convert.ToInt32 and go
                    // to the catch. With several rows, the last row's count is returned.
                    resultado = Convert.ToString(dr["CANTIDAD"]) == "" ? 0 : Convert.ToInt32(dr["CANTIDAD"]);
                }
                dr.Close();
            }
            catch (Exception Ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadTicket_DPE", "USP_COUNT_TICKET_DPE", Ex.Message);
                // Swallowed like the other read methods, so a return of 0 can mean either no
                // matching tickets or a failed query; errores tells them apart.
                errores = Ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) { cn.Close(); }
                cn.Dispose();
                cmd.Dispose();
            }

            return resultado;
        }

        #region SECCION CALL

        public List<Compra> ListaComprasCall()
        {
            List<Compra> lstCompras = new List<Compra>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            // Taking three hours off the server clock before using the date means that between
            // midnight and 03:00 the query still covers the previous day. At 02:30 both bounds are
            // yesterday; from 03:00 both are today. Start and end are always the same single day.
            DateTime hoy = DateTime.Now.AddHours(-3);
            // In a custom format string the slash stands for the current culture's date separator,
            // so the text sent can differ between server cultures. AddWithValue binds it as
            // nvarchar text, not as a date.
            string fecha1 = hoy.ToString("yyyy/MM/dd");
            string fecha2 = hoy.ToString("yyyy/MM/dd");

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRA_CALL", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA_INICIO", fecha1);
                cmd.Parameters.AddWithValue("@FECHA_FIN", fecha2);
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Estado and MontoAPagar go through Convert, which throws on DBNull. The text
                    // columns use ToString, which gives an empty string for DBNull. FechaPago is
                    // kept only as a short date string formatted in the server's culture.
                    Compra objCompra = new Compra();
                    objCompra.Ticket = dr["Ticket"].ToString();
                    objCompra.Estado = Convert.ToInt32(dr["Estado"]);
                    objCompra.IdopGartaTia = dr["IdopGartaTia"].ToString();
                    objCompra.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    objCompra.FechaPagoReporte = Convert.ToDateTime(dr["FechaPago"]).ToShortDateString();
                    // Apodo is trimmed before it is stored as Despacho, so padded values from a
                    // fixed-width column reach the caller without trailing spaces.
                    objCompra.Despacho = dr["Apodo"].ToString().Trim();
                    objCompra.TipoPago = dr["TipoPago"].ToString();
                    objCompra.CIP = dr["CIP"].ToString();

                    lstCompras.Add(objCompra);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasCall", "USP_LISTA_COMPRA_CALL", ex.Message);
                // Unlike ListaSociosPendienteFacturas, a failure here is rethrown, so the caller
                // never receives a partly filled list.
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstCompras;
        }

        public List<Compra> ListaComprasCallFiltrado(string fecha1, string fecha2)
        {
            List<Compra> lstCompras = new List<Compra>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            // The parsing sits before the try block. An unparseable string throws FormatException
            // straight to the caller with no RegistrarError entry. Convert.ToDateTime uses the
            // current culture, so the same text can mean different days on differently configured
            // servers.
            DateTime f1 = Convert.ToDateTime(fecha1);
            DateTime f2 = Convert.ToDateTime(fecha2);

            // Re-formatting drops any time part, so each bound covers a whole day in whatever way
            // the procedure treats the date text.
            string filtroFechaInicio = f1.ToString("yyyy/MM/dd");
            string filtroFechaFin = f2.ToString("yyyy/MM/dd");

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRA_CALL", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Same procedure and row mapping as ListaComprasCall; only the caller-chosen range
                // differs.
                cmd.Parameters.AddWithValue("@FECHA_INICIO", filtroFechaInicio);
                cmd.Parameters.AddWithValue("@FECHA_FIN", filtroFechaFin);
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra objCompra = new Compra();
                    objCompra.Ticket = dr["Ticket"].ToString();
                    objCompra.Estado = Convert.ToInt32(dr["Estado"]);
                    objCompra.IdopGartaTia = dr["IdopGartaTia"].ToString();
                    objCompra.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    objCompra.FechaPagoReporte = Convert.ToDateTime(dr["FechaPago"]).ToShortDateString();
                    objCompra.Despacho = dr["Apodo"].ToString().Trim();
                    objCompra.TipoPago = dr["TipoPago"].ToString();
                    objCompra.CIP = dr["CIP"].ToString();

                    lstCompras.Add(objCompra);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasCallFiltrado", "USP_LISTA_COMPRA_CALL", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstCompras;
        }

        #endregion

        #region SECCION QR

        public List<Compra> ListaComprasQR()
        {
            List<Compra> lstCompras = new List<Compra>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            // Uses the same three-hour shift as ListaComprasCall, so early-morning calls still
            // list the previous day.
            DateTime hoy = DateTime.Now.AddHours(-3);
            string fecha1 = hoy.ToString("yyyy/MM/dd");
            string fecha2 = hoy.ToString("yyyy/MM/dd");

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRA_QR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA_INICIO", fecha1);
                cmd.Parameters.AddWithValue("@FECHA_FIN", fecha2);
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra objCompra = new Compra();
                    objCompra.Ticket = dr["Ticket"].ToString();
                    // Compared with the call lists, QR rows also carry Nombres and EstadoRecojo
                    // but no CIP.
                    objCompra.Nombres = dr["Nombres"].ToString();
                    objCompra.Estado = Convert.ToInt32(dr["Estado"]);
                    objCompra.IdopGartaTia = dr["IdopGartaTia"].ToString();
                    objCompra.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    objCompra.FechaPagoReporte = Convert.ToDateTime(dr["FechaPago"]).ToShortDateString();
                    objCompra.Despacho = dr["Apodo"].ToString().Trim();
                    objCompra.TipoPago = dr["TipoPago"].ToString();
                    // EstadoRecojo goes through Convert.ToInt32, so a DBNull there aborts the
                    // whole list through the catch and rethrow.
                    objCompra.EstadoRecojo = Convert.ToInt32(dr["EstadoRecojo"]);

                    lstCompras.Add(objCompra);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasQR", "USP_LISTA_COMPRA_QR", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstCompras;
        }

        public List<Compra> ListaComprasQR_Filtrado(string fecha1, string fecha2)
        {
            List<Compra> lstCompras = new List<Compra>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            // The same pre-try, culture-dependent parsing as ListaComprasCallFiltrado applies; bad
            // input escapes without being logged.
            DateTime f1 = Convert.ToDateTime(fecha1);
            DateTime f2 = Convert.ToDateTime(fecha2);

            string filtroFechaInicio = f1.ToString("yyyy/MM/dd");
            string filtroFechaFin = f2.ToString("yyyy/MM/dd");

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRA_QR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA_INICIO", filtroFechaInicio);
                cmd.Parameters.AddWithValue("@FECHA_FIN", filtroFechaFin);
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra objCompra = new Compra();
                    objCompra.Ticket = dr["Ticket"].ToString();
                    objCompra.Nombres = dr["Nombres"].ToString();
                    objCompra.Estado = Convert.ToInt32(dr["Estado"]);
                    objCompra.IdopGartaTia = dr["IdopGartaTia"].ToString();
                    objCompra.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    objCompra.FechaPagoReporte = Convert.ToDateTime(dr["FechaPago"]).ToShortDateString();
                    objCompra.Despacho = dr["Apodo"].ToString().Trim();
                    // Same columns as ListaComprasQR, only assigned in a different order.
                    objCompra.EstadoRecojo = Convert.ToInt32(dr["EstadoRecojo"]);
                    objCompra.TipoPago = dr["TipoPago"].ToString();

                    lstCompras.Add(objCompra);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasQR_Filtrado", "USP_LISTA_COMPRA_QR", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstCompras;
        }

        #endregion

        #region SECCION REGISTRO DATOS DELIVERY

        public void RegistroDatosPedidoCall(DatosDeliveryCall objCall)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_REGISTRO_DATOS_DELIVERY_CALL", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                // Twelve fields are bound exactly as given, with no trimming.
                // ActualizarDatosPedidoCall trims and also sends comprobante and payment type. Any
                // null string property here leaves its parameter unset, as described for
                // ActualizarFacturacionSocios.
                cmd.Parameters.AddWithValue("@TICKET", objCall.Ticket);
                cmd.Parameters.AddWithValue("@NOMBRES", objCall.Nombres);
                cmd.Parameters.AddWithValue("@APELLIDOS", objCall.Apellidos);
                cmd.Parameters.AddWithValue("@CELULAR", objCall.Celular);
                cmd.Parameters.AddWithValue("@CORREO", objCall.Correo);
                cmd.Parameters.AddWithValue("@TIPO_DOC", objCall.Tipo_Documento);
                cmd.Parameters.AddWithValue("@DOCUMENTO", objCall.Documento);
                cmd.Parameters.AddWithValue("@DIRECCION", objCall.Direccion);
                cmd.Parameters.AddWithValue("@REFERENCIA", objCall.Referencia);
                cmd.Parameters.AddWithValue("@LATITUD", objCall.Latitud);
                cmd.Parameters.AddWithValue("@LONGITUD", objCall.Longitud);
                cmd.Parameters.AddWithValue("@DOC_COMPROBANTE", objCall.Doc_Comprobante);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroDatosPedidoCall", "USP_REGISTRO_DATOS_DELIVERY_CALL", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        public void ActualizarDatosPedidoCall(DatosDeliveryCall objCall)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_UPDATE_DATOS_DELIVERY_CALL", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", objCall.Ticket);
                // Every text field except Ticket and the three type fields is trimmed. A null in
                // any trimmed property therefore throws NullReferenceException before the
                // procedure runs; it is logged and rethrown.
                cmd.Parameters.AddWithValue("@NOMBRES", objCall.Nombres.Trim());
                cmd.Parameters.AddWithValue("@APELLIDOS", objCall.Apellidos.Trim());
                cmd.Parameters.AddWithValue("@CELULAR", objCall.Celular.Trim());
                cmd.Parameters.AddWithValue("@CORREO", objCall.Correo.Trim());
                cmd.Parameters.AddWithValue("@TIPO_DOC", objCall.Tipo_Documento);
                cmd.Parameters.AddWithValue("@DOCUMENTO", objCall.Documento.Trim());
                cmd.Parameters.AddWithValue("@DIRECCION", objCall.Direccion.Trim());
                cmd.Parameters.AddWithValue("@REFERENCIA", objCall.Referencia.Trim());
                cmd.Parameters.AddWithValue("@LATITUD", objCall.Latitud.Trim());
                cmd.Parameters.AddWithValue("@LONGITUD", objCall.Longitud.Trim());
                cmd.Parameters.AddWithValue("@DOC_COMPROBANTE", objCall.Doc_Comprobante.Trim());
                // These two parameters exist only in the update; the insert path never sends them.
                cmd.Parameters.AddWithValue("@COMPROBANTE", objCall.Tipo_Comprobante);
                cmd.Parameters.AddWithValue("@TIPO_PAGO", objCall.Tipo_Pago);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarDatosPedidoCall", "USP_UPDATE_DATOS_DELIVERY_CALL", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        #endregion

        public void EliminarCompraCall(string ticket)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_DELETE_COMPRAS_CALL", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                // The ticket is passed untrimmed, unlike in CantidadTicket_DPE, so surrounding
                // spaces reach the procedure as part of the value.
                cmd.Parameters.AddWithValue("@TICKET", ticket);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "EliminarCompraCall", "USP_DELETE_COMPRAS_CALL", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        public void ActualizarFecha_Envio_PS(string ticket, DateTime fecha)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_FECHA_ENVIO_PS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // A timeout of 0 makes ExecuteNonQuery wait with no limit, so this call blocks
                // until the procedure finishes, however long that takes.
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@TICKET", ticket);
                // The DateTime is bound as SQL datetime. Values below that type's range, such as
                // DateTime.MinValue, fail at execution and go through the log-and-rethrow path.
                cmd.Parameters.AddWithValue("@FECHA_ENVIO", fecha);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarFecha_Envio_PS", "USP_ACTUALIZAR_FECHA_ENVIO_PS", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        public List<Compra> ListaDatosComprasRecaudo(string ticket)
        {
            List<Compra> lstCompras = new List<Compra>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DATOS_RECAUDO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TICKET", ticket);

                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra objCompra = new Compra();
                    // FechaPago is kept here as a DateTime, not as the report string used by the
                    // call and QR lists. A DBNull in either date or in MontoAPagar throws, and the
                    // failure is logged and rethrown.
                    objCompra.TipoCompra = dr["TIPOCOMPRA"].ToString();                    
                    objCompra.FechaPago = Convert.ToDateTime(dr["FECHAPAGO"]);
                    objCompra.FechaExpiracionRecaudo = Convert.ToDateTime(dr["FechaExpiracion"]);
                    objCompra.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    objCompra.NombreCliente = dr["NOMBRES"].ToString();
                    objCompra.DNICliente = dr["NumeroDoc"].ToString();
                    objCompra.Comprobante = dr["COMPROBANTE"].ToString();

                    lstCompras.Add(objCompra);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaDatosComprasRecaudo", "USP_LISTA_DATOS_RECAUDO", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstCompras;
        }

        public List<Compra.ConsultaCompraBBVA> ValidarTicket_Recaudo(string ticket)
        {
            // Returns the CODIGO/DESCRIPCION pairs the procedure produces, one object per row, as
            // plain strings. An empty list means the procedure returned no rows. The meaning of
            // each code is left to the caller.
            List<Compra.ConsultaCompraBBVA> lstQuerys = new List<Compra.ConsultaCompraBBVA>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_VALIDAR_ESTADO_COMPRA_RECAUDO_BBVA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TICKET", ticket);

                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra.ConsultaCompraBBVA q = new Compra.ConsultaCompraBBVA();
                    q.codigo = dr["CODIGO"].ToString();
                    q.descripcion = dr["DESCRIPCION"].ToString();
                    lstQuerys.Add(q);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ValidarTicketBBVA", "USP_VALIDAR_ESTADO_COMPRA_RECAUDO_BBVA", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstQuerys;
        }

        public List<Compra.ConsultaCompraBBVA> ValidarTicketPagoBBVA(string ticket)
        {
            List<Compra.ConsultaCompraBBVA> lstQuerys = new List<Compra.ConsultaCompraBBVA>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                // Same mapping as ValidarTicket_Recaudo, but the state is checked by the
                // payment-validation procedure.
                SqlCommand cmd = new SqlCommand("USP_VALIDAR_ESTADO_COMPRA_PAGO_RECAUDO_BBVA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TICKET", ticket);

                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra.ConsultaCompraBBVA q = new Compra.ConsultaCompraBBVA();
                    q.codigo = dr["CODIGO"].ToString();
                    q.descripcion = dr["DESCRIPCION"].ToString();
                    lstQuerys.Add(q);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ValidarTicketPagoBBVA", "USP_VALIDAR_ESTADO_COMPRA_PAGO_RECAUDO_BBVA", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstQuerys;
        }

        public List<Compra.ConsultaCompraBBVA> ValidarTicketExtornoBBVA(string ticket)
        {
            List<Compra.ConsultaCompraBBVA> lstQuerys = new List<Compra.ConsultaCompraBBVA>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                // Same mapping again, this time through the reversal-validation procedure; all
                // three checks report errors by rethrowing.
                SqlCommand cmd = new SqlCommand("USP_VALIDAR_ESTADO_COMPRA_EXTORNO_RECAUDO_BBVA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TICKET", ticket);

                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra.ConsultaCompraBBVA q = new Compra.ConsultaCompraBBVA();
                    q.codigo = dr["CODIGO"].ToString();
                    q.descripcion = dr["DESCRIPCION"].ToString();
                    lstQuerys.Add(q);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ValidarTicketExtornoBBVA", "USP_VALIDAR_ESTADO_COMPRA_EXTORNO_RECAUDO_BBVA", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstQuerys;
        }

    }
}
