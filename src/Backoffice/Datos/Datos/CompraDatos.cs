/*
 * Data-access methods that each run one SQL Server stored procedure for purchases, Tupay and
 * PagoEfectivo payment records, client RUC ids, and partner billing and redemption ("canje")
 * records. Every call takes a new connection from Conexion.getInstance().Conectar(), opens it only
 * after its parameters are set, and closes it before returning, so no connection or transaction is
 * shared between calls and a sequence of calls commits step by step. Write methods log a failure
 * through RegistrarError and rethrow it to the caller. Read methods log it, copy the message into
 * errores and return whatever they had built so far: a possibly partial list, 0 or "".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Modelos;

namespace Datos
{
    public partial class CompraDatos
    {
        /// <summary>
        /// Runs USP_REESTABLECER_ESTADO_PAGOEFECTIVO for one ticket. The result is true whenever
        /// the call returns, because any failure leaves as an exception instead of a false value.
        /// </summary>
        public bool ReestablecerEstadoPagoEfectivo(string ticket)
        {
            bool respuesta = false;
            SqlConnection cn = null;

            try
            {
                // The connection comes back unopened; it is opened only once the command and its
                // parameters are ready, which keeps it open for as short a time as possible.
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_REESTABLECER_ESTADO_PAGOEFECTIVO", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                // AddWithValue takes the SQL type of each parameter from the runtime type of the
                // value, here a string.
                cmd.Parameters.AddWithValue("@TICKET", ticket);
                cn.Open();
                // The affected-row count is discarded, so a ticket the procedure does not match
                // still counts as success.
                cmd.ExecuteNonQuery();
                // Reached only when ExecuteNonQuery finished without throwing.
                respuesta = true;
               
            }
            catch (Exception ex)
            {
                // Logs the class, method and procedure names with the message before rethrowing,
                // so the failure is recorded even if the caller handles it.
                Conexion.getInstance().RegistrarError("CompraDatos", "ReestablecerEstadoPagoEfectivo", "USP_REESTABLECER_ESTADO_PAGOEFECTIVO", ex.Message);
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, returning the connection before the result or
                // the exception leaves the method.
                cn.Close();
            }

            return respuesta;
        }

        /// <summary>
        /// Sends one Tupay deposit (ticket, client, deposit id, dates, amount, status, reference
        /// and URL) to REGISTRO_DATOS_TUPAY. It returns nothing, so success is the absence of an
        /// exception.
        /// </summary>
        public  void RegistroDatosTupay(DatosTupay objPago)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("REGISTRO_DATOS_TUPAY", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                // Each property of objPago maps to exactly one procedure parameter; adding a field
                // to the record means adding a matching parameter here and in the procedure.
                cmd.Parameters.AddWithValue("@TICKET", objPago.Ticket);
                cmd.Parameters.AddWithValue("@IDCLIENTE", objPago.IdCliente);
                cmd.Parameters.AddWithValue("@DEPOSIT_ID", objPago.DepositID);
                cmd.Parameters.AddWithValue("@FECHACREACION", objPago.FechaCreacion);
                cmd.Parameters.AddWithValue("@FECHAEXPIRACION", objPago.FechaExpiracion);
                cmd.Parameters.AddWithValue("@MONTO", objPago.Monto);
                cmd.Parameters.AddWithValue("@STATUS", objPago.Status);
                cmd.Parameters.AddWithValue("@REFERENCE", objPago.Reference);
                cmd.Parameters.AddWithValue("@URL", objPago.URL);
                cn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // The procedure name in the log entry carries the dbo. prefix, unlike the name
                // used in the command itself.
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroDatosTupay", "dbo.REGISTRO_DATOS_TUPAY", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Sends notification data for a Tupay deposit (notification date, Estado, Status, payment
        /// method and type) to UPDATE_DATOS_TUPAY, passing DepositID as the link to the registered
        /// deposit.
        /// </summary>
        public void ActualizarDatosTupay(DatosTupay objPago)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("UPDATE_DATOS_TUPAY", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                cmd.Parameters.AddWithValue("@DEPOSIT_ID", objPago.DepositID);
                // FechaNotificacion and Estado are set only by this update path;
                // RegistroDatosTupay does not send them.
                cmd.Parameters.AddWithValue("@FECHA_NOTIFICACION", objPago.FechaNotificacion);
                cmd.Parameters.AddWithValue("@ESTADO", objPago.Estado);
                cmd.Parameters.AddWithValue("@STATUS", objPago.Status);
                cmd.Parameters.AddWithValue("@PAYMENT_METHOD", objPago.PaymentMethod);
                cmd.Parameters.AddWithValue("@PAYMENT_TYPE", objPago.PaymentType);
                cn.Open();

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // The log text adds Status, DepositID and PaymentMethod to the message, joined by
                // hyphens. For example, message "timeout", status "PAID", deposit 15 and method
                // "CARD" give "timeout-PAID-15-CARD".
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarDatosTupay", "dbo.UPDATE_DATOS_TUPAY", ex.Message + "-" + objPago.Status + "-" + objPago.DepositID.ToString() + "-" + objPago.PaymentMethod);
                 throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Same parameters and error handling as ActualizarDatosTupay, but it calls
        /// UPDATE_DATOS_TUPAY_YW, so callers pick the variant by choosing which method to call.
        /// </summary>
        public void ActualizarDatosTupay_YW(DatosTupay objPago)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("UPDATE_DATOS_TUPAY_YW", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                cmd.Parameters.AddWithValue("@DEPOSIT_ID", objPago.DepositID);
                cmd.Parameters.AddWithValue("@FECHA_NOTIFICACION", objPago.FechaNotificacion);
                cmd.Parameters.AddWithValue("@ESTADO", objPago.Estado);
                cmd.Parameters.AddWithValue("@STATUS", objPago.Status);
                cmd.Parameters.AddWithValue("@PAYMENT_METHOD", objPago.PaymentMethod);
                cmd.Parameters.AddWithValue("@PAYMENT_TYPE", objPago.PaymentType);
                cn.Open();

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarDatosTupay_YW", "dbo.UPDATE_DATOS_TUPAY_YW", ex.Message + "-" + objPago.Status + "-" + objPago.DepositID.ToString() + "-" + objPago.PaymentMethod);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Returns the CANTIDAD value that GET_COUNT_DEPOSIT_ID reports for one deposit id, or 0
        /// when the procedure returns no rows or the call fails.
        /// </summary>
        public int CantidadDepositID(int depositID)
        {
            SqlConnection cn=null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int cantidad = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("GET_COUNT_DEPOSIT_ID", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DEPOSIT_ID", depositID);
                // The reader is created only after the connection is opened, as ExecuteReader
                // needs an open connection.
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();
                // Each row overwrites cantidad, so when several rows come back only the last one
                // counts.
                while (dr.Read())
                {

                    // Convert.ToString turns a database NULL into an empty string, which maps to 0
                    // here; a value of 3 is read as "3" and then converted to 3.
                    cantidad = Convert.ToString(dr["CANTIDAD"])==""?0: Convert.ToInt32(dr["CANTIDAD"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadDepositID", "GET_COUNT_DEPOSIT_ID", ex.Message);
                // The failure is not rethrown, so the caller receives 0 and must read errores to
                // tell a failure from a real count of zero.
                errores = ex.Message;
            }
            finally
            {
                // Close is called only on an open connection; the connection and the command are
                // then disposed so that each call frees them.
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return cantidad;
               
        }


        /// <summary>
        /// Returns every row of GET_ALL_COUNT_DEPOSIT_ID for a deposit id as a count paired with
        /// its TipoConsulta label, one list entry per row and in the order the procedure returns
        /// them.
        /// </summary>
        public List<CountDepositID> GetAllCountDepositID(int depositID)
        {
            List< CountDepositID> ListCountDepositID = new List<CountDepositID>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("GET_ALL_COUNT_DEPOSIT_ID", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DEPOSIT_ID", depositID);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    CountDepositID obj = new CountDepositID();
                    // Unlike CantidadDepositID, a NULL CANTIDAD is not mapped to 0:
                    // Convert.ToInt32 throws on it, the catch records the error, and the list
                    // keeps only the rows read before that one.
                    obj.Cantidad = Convert.ToInt32(dr["CANTIDAD"]);
                    obj.TipoConsulta = Convert.ToString(dr["TipoConsulta"]);
                    ListCountDepositID.Add(obj);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "GetAllCountDepositID", "GET_ALL_COUNT_DEPOSIT_ID", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return ListCountDepositID;

        }

        /// <summary>
        /// Runs USP_ACTUALIZAR_ESTADO_TUPAY for one ticket, with nothing sent besides the ticket.
        /// Failures are logged and rethrown.
        /// </summary>
        public void ActualizarEstadoTupay(string ticket)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_ESTADO_TUPAY", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                cmd.Parameters.AddWithValue("@TICKET", ticket);
                cn.Open();

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarEstadoTupay", "USP_ACTUALIZAR_ESTADO_TUPAY", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Registers a Tupay deposit against a CDR request: it sends IdSolicitud_CDR and DNI_CDR
        /// where RegistroDatosTupay sends ticket and client id, and sends the same deposit, date,
        /// amount, status, reference and URL fields.
        /// </summary>
        public void RegistroDatosTupay_CDR(DatosTupay objPago)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("REGISTRO_DATOS_TUPAY_CDR", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@ID_SOLICITUD", objPago.IdSolicitud_CDR);
                cmd.Parameters.AddWithValue("@DNICDR", objPago.DNI_CDR);
                cmd.Parameters.AddWithValue("@DEPOSIT_ID", objPago.DepositID);
                cmd.Parameters.AddWithValue("@FECHACREACION", objPago.FechaCreacion);
                cmd.Parameters.AddWithValue("@FECHAEXPIRACION", objPago.FechaExpiracion);
                cmd.Parameters.AddWithValue("@MONTO", objPago.Monto);
                cmd.Parameters.AddWithValue("@STATUS", objPago.Status);
                cmd.Parameters.AddWithValue("@REFERENCE", objPago.Reference);
                cmd.Parameters.AddWithValue("@URL", objPago.URL);
                cn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroDatosTupay_CDR", "dbo.REGISTRO_DATOS_TUPAY_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Turns each row of USP_LISTA_DATOS_COMPRAXTICKET for a ticket into one Compra with
        /// dispatch, note, client, payment, brand, RUC, receipt and CIP data. An empty list means
        /// either no rows or a failure recorded in errores.
        /// </summary>
        public List<Compra> ListaCompraDatosxTicket(string ticket)
        {
            List<Compra> ListaCompra = new List<Compra>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_DATOS_COMPRAXTICKET", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TICKET", ticket);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                // All columns go through Convert.ToString, so a NULL column becomes an empty
                // string rather than throwing, and every row read is kept.
                while (dr.Read())
                {
                    Compra objCompra = new Compra();
                    objCompra.Despacho = Convert.ToString(dr["Despacho"]);
                    objCompra.NotaPS = Convert.ToString(dr["NotaPS"]);
                    // The column names differ from the property names: NumeroDoc fills DNICliente
                    // and Nombres fills NombreCliente.
                    objCompra.DNICliente = Convert.ToString(dr["NumeroDoc"]);
                    objCompra.NombreCliente = Convert.ToString(dr["Nombres"]);
                    objCompra.DireccionCliente = Convert.ToString(dr["Direccion"]);
                    objCompra.TipoPago = Convert.ToString(dr["TipoPago"]);
                    objCompra.BRAND = Convert.ToString(dr["BRAND"]);
                    objCompra.Ruc = Convert.ToString(dr["RUC"]);
                    objCompra.Comprobante = Convert.ToString(dr["COMPROBANTE"]);
                    objCompra.DireccionRUC = Convert.ToString(dr["DIRECCION_RUC"]);
                    objCompra.CIP = Convert.ToString(dr["CIP"]);
                    objCompra.tipoCliente = Convert.ToString(dr["TipoCliente"]);
                    ListaCompra.Add(objCompra);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaCompraDatosxTicket", "USP_LISTA_DATOS_COMPRAXTICKET", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return ListaCompra;
        }

        /// <summary>
        /// Looks up the IDRUC that CONSULTA_IDRUC returns for a document number, returning "" when
        /// no row comes back or the call fails.
        /// </summary>
        public string ConsultaIdRUC(string documento)
        {
            SqlDataReader dr = null;
            SqlConnection cn = null;
            SqlCommand cmd = null;
            string idRUC = "";
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("CONSULTA_IDRUC", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The document is trimmed before it is sent, so " 12345 " and "12345" look up the
                // same value; a null document throws here and is caught, which yields "".
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Convert.ToString returns an empty string for a NULL column, so a NULL IDRUC
                    // gives "". With several rows, the last row's value is the one returned.
                    idRUC = Convert.ToString(dr["IDRUC"]) == null ? "" : Convert.ToString(dr["IDRUC"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ConsultaIdRUC", "CONSULTA_IDRUC", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return idRUC;
        }

        /// <summary>
        /// Same lookup as ConsultaIdRUC against CONSULTA_IDRUC_YW, with the same trimming, last-row
        /// and "" rules.
        /// </summary>
        public string ConsultaIdRUC_YW(string documento)
        {
            SqlDataReader dr = null;
            SqlConnection cn = null;
            SqlCommand cmd = null;
            string idRUC = "";
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("CONSULTA_IDRUC_YW", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    idRUC = Convert.ToString(dr["IDRUC"]) == null ? "" : Convert.ToString(dr["IDRUC"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // The log entry carries the method label ConsultaIdRUC, so the procedure name
                // CONSULTA_IDRUC_YW is what tells this call apart from ConsultaIdRUC in the log.
                Conexion.getInstance().RegistrarError("CompraDatos", "ConsultaIdRUC", "CONSULTA_IDRUC_YW", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return idRUC;
        }

        /// <summary>
        /// Stores a document-to-IDRUC pair with the given date through USP_REGISTRO_IDRUC. The
        /// document is sent as passed, without the trimming the lookup methods apply.
        /// </summary>
        public bool RegistroIdRuc(string documento, string idruc, DateTime fecha)
        {
            bool respuesta = false;
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_REGISTRO_IDRUC", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                cmd.Parameters.AddWithValue("@FECHA", fecha);
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDRUC", idruc);
                cn.Open();
                cmd.ExecuteNonQuery();
                // As in ReestablecerEstadoPagoEfectivo, the method only ever returns true; a
                // failure reaches the caller as the rethrown exception.
                respuesta = true;

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroIdRuc", "USP_REGISTRO_IDRUC", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }

            return respuesta;
        }

        /// <summary>
        /// The _YW registration also sends tipoCliente to USP_REGISTRO_IDRUC_YW and returns
        /// nothing, so success is the absence of an exception.
        /// </summary>
        public void RegistroIdRucYW(string documento, string idruc, DateTime fecha, string tipoCliente)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_REGISTRO_IDRUC_YW", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                cmd.Parameters.AddWithValue("@FECHA", fecha);
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDRUC", idruc);
                cmd.Parameters.AddWithValue("@TIPOCLIENTE", tipoCliente);
                cn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroIdRucYW", "USP_REGISTRO_IDRUC_YW", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Reads, for one ticket, the client document, email, id, names and amount due that
        /// USP_LISTA_DATOS_NUEVO_CIP returns, one Compra.NuevoCIP per row.
        /// </summary>
        public List<Compra.NuevoCIP> ListaDatosNuevoCIP(string ticket)
        {
            List<Compra.NuevoCIP> ListaCompra = new List<Compra.NuevoCIP>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_DATOS_NUEVO_CIP", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TICKET", ticket);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Compra.NuevoCIP objCompra = new Compra.NuevoCIP();
                    // Every text column is trimmed after conversion; a NULL column becomes ""
                    // first, so Trim does not fail on it.
                    objCompra.Documento = Convert.ToString(dr["NumeroDoc"]).Trim();
                    objCompra.Correo = Convert.ToString(dr["Correo"]).Trim();
                    objCompra.IdCliente = Convert.ToString(dr["IdCliente"]).Trim();
                    objCompra.Nombres = Convert.ToString(dr["Nombres"]).Trim();
                    objCompra.Apellidos = Convert.ToString(dr["Apellidos"]).Trim();
                    // A NULL MontoAPagar makes Convert.ToDecimal throw, which ends the loop; the
                    // rows already added are still returned.
                    objCompra.MontoAPagar = Convert.ToDecimal(dr["MontoAPagar"]);
                    ListaCompra.Add(objCompra);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaDatosNuevoCIP", "USP_LISTA_DATOS_NUEVO_CIP", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return ListaCompra;
        }

        /// <summary>
        /// Sends a PagoEfectivo payment code (CIP) with its ticket, dates, amount and status code
        /// to ACTUALIZAR_DATOS_PAGO_EFECTIVO. Failures are logged and rethrown.
        /// </summary>
        public void ActualizarDatosPagoEfectivo(DatosPagoEfectivo objPago)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("ACTUALIZAR_DATOS_PAGO_EFECTIVO", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                cmd.Parameters.AddWithValue("@TICKET", objPago.Ticket);
                cmd.Parameters.AddWithValue("@FECHACREACION", objPago.FechaCreacion);
                cmd.Parameters.AddWithValue("@FECHAEXPIRACION", objPago.FechaExpiracion);
                cmd.Parameters.AddWithValue("@CIP", objPago.CIP);
                cmd.Parameters.AddWithValue("@MONTO", objPago.Monto);
                cmd.Parameters.AddWithValue("@CODE_STATUS", objPago.CodeStatus);
                cn.Open();

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarDatosPagoEfectivo", "ACTUALIZAR_DATOS_PAGO_EFECTIVO", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Lists the billing records of one client from USP_LISTAR_FACTURACION_SOCIOS, mapping each
        /// row to a Compra.Facturacion that holds commission, period, redemption state and sealing
        /// flag.
        /// </summary>
        public List<Compra.Facturacion> ListaFacturacionSocios(string idCliente)
        {
            List<Compra.Facturacion> ListaCompra = new List<Compra.Facturacion>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTAR_FACTURACION_SOCIOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Compra.Facturacion objCompra = new Compra.Facturacion();
                    objCompra.DniCliente = Convert.ToString(dr["DNI_CLIENTE"]);
                    objCompra.Nombres = Convert.ToString(dr["NOMBRES_COMPLETO"]);
                    objCompra.Comision = Convert.ToDecimal(dr["COMISION"]);
                    // Keeps only the first 16 characters of the registration date's string form; a
                    // value shorter than 16 characters, such as a NULL that becomes "", makes
                    // Substring throw and stops the loop there.
                    objCompra.FechaS = Convert.ToString(dr["FECHA_REGISTRO"]).Substring(0, 16);
                    objCompra.TipoCliente = Convert.ToString(dr["TIPO_CLIENTE"]);
                    objCompra.RUC = Convert.ToString(dr["RUC"]);
                    objCompra.Archivo = Convert.ToString(dr["ARCHIVO"]);

                    objCompra.Observacion = Convert.ToString(dr["OBSERVACION"]);
                    objCompra.MontoCanje = Convert.ToDecimal(dr["MONTO_CANJE"]);
                    objCompra.NombrePeriodo = Convert.ToString(dr["NOMBRE"]);
                    objCompra.EstadoCanje = Convert.ToString(dr["ESTADO_CANJE"]);
                    objCompra.EstadoSaldoDisponible = Convert.ToString(dr["ESTADO_SALDO_DISPONIBLE"]);
                    // HABILITAR_CORRECCION is read as a string into Correcion, the same property
                    // ActualizarDetalleCanjesAbono sends back as @HABILITAR_CORRECCION.
                    objCompra.Correcion = Convert.ToString(dr["HABILITAR_CORRECCION"]);


                    objCompra.Id_Datos = Convert.ToInt32(dr["ID_DATOS"]);
                    objCompra.IdPeriodo = Convert.ToInt32(dr["ID_PERIODO"]);
                    // SELLADO must convert to a boolean; Convert.ToBoolean throws on a NULL, which
                    // would end the list at that row.
                    objCompra.Sellado = Convert.ToBoolean(dr["SELLADO"]);
                    ListaCompra.Add(objCompra);
                }
                dr.Close();
            }
            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "ListaFacturacionSocios", "USP_LISTAR_FACTURACION_SOCIOS", ex.Message);
                // Earlier rows stay in ListaCompra, so a failure partway through returns a
                // shortened list rather than an empty one.
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return ListaCompra;
        }

        /// <summary>
        /// Registers a client's billing record for a period through
        /// USP_REGISTRO_FACTURACION_SOCIOS. It sends FechaRegistro, whereas ListaFacturacionSocios
        /// fills only the string FechaS, so a record read back from the list needs FechaRegistro
        /// set before it is passed here.
        /// </summary>
        public void RegistrarFacturacionSocios(Compra.Facturacion objFactura)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_REGISTRO_FACTURACION_SOCIOS", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@ID_PERIODO", objFactura.IdPeriodo);
                cmd.Parameters.AddWithValue("@ID_CLIENTE", objFactura.IdCliente);
                cmd.Parameters.AddWithValue("@TIPO_CLIENTE", objFactura.TipoCliente);
                cmd.Parameters.AddWithValue("@RUC", objFactura.RUC);
                cmd.Parameters.AddWithValue("@ARCHIVO", objFactura.Archivo);
                cmd.Parameters.AddWithValue("@DNI_CLIENTE", objFactura.DniCliente);
                cmd.Parameters.AddWithValue("@NOMBRES_COMPLETO", objFactura.Nombres);
                cmd.Parameters.AddWithValue("@FECHA_REGISTRO", objFactura.FechaRegistro);
                cn.Open();

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistrarFacturacionSocios", "USP_REGISTRO_FACTURACION_SOCIOS", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Lists the redemption and payment records of one period from
        /// USP_LISTA_CANJES_ABONO_ADMIN, with client id, RUC, file, available balance and its
        /// state, and the sealing flag for each.
        /// </summary>
        public List<Compra.Facturacion> ListaCanjesAbono(int periodo)
        {
            List<Compra.Facturacion> ListaCanje = new List<Compra.Facturacion>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_CANJES_ABONO_ADMIN", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPERIODO", periodo);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Compra.Facturacion objCanje = new Compra.Facturacion();
                    objCanje.Id_Datos = Convert.ToInt32(dr["ID_DATOS"]);
                    objCanje.DniCliente = Convert.ToString(dr["DNI_CLIENTE"]);
                    objCanje.Nombres = Convert.ToString(dr["NOMBRES_COMPLETO"]);
                    objCanje.Comision = Convert.ToDecimal(dr["COMISION"]);
                    // TipoCliente is filled from the TERCERO column here, while
                    // ListaFacturacionSocios fills it from TIPO_CLIENTE.
                    objCanje.TipoCliente = Convert.ToString(dr["TERCERO"]);
                    objCanje.RUC = Convert.ToString(dr["RUC"]);
                    objCanje.Archivo = Convert.ToString(dr["ARCHIVO"]);
                    objCanje.EstadoSaldoDisponible = Convert.ToString(dr["ESTADO_SALDO_DISPONIBLE"]);
                    objCanje.SaldoDisponible = Convert.ToDecimal(dr["SALDO_DISPONIBLE"]);

                    // ID_CLIENTE is read here but not in the detail list, so
                    // ActualizarDetalleCanjesAbono needs IdCliente from this list or set by the
                    // caller.
                    objCanje.IdCliente = Convert.ToString(dr["ID_CLIENTE"]);
                    objCanje.Sellado= Convert.ToBoolean(dr["SELLADO"]);
                    objCanje.IdPeriodo = Convert.ToInt32(dr["ID_PERIODO"]);
                    ListaCanje.Add(objCanje);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaCanjesAbono", "USP_LISTA_CANJES_ABONO_ADMIN", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return ListaCanje;
        }

        /// <summary>
        /// Returns the redemption detail rows for one ID_DATOS from USP_DETALLE_CANJES_ABONO_ADMIN:
        /// period, balance state, requested redemption, amount, state, tickets, observation and
        /// correction flag.
        /// </summary>
        public List<Compra.Facturacion> ListaDatalleCanjesAbono(int idDatos)
        {
            List<Compra.Facturacion> ListaCanje = new List<Compra.Facturacion>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_DETALLE_CANJES_ABONO_ADMIN", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID_DATOS", idDatos);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Compra.Facturacion objCanje = new Compra.Facturacion();
                    objCanje.IdPeriodo = Convert.ToInt32(dr["ID_PERIODO"]);
                    objCanje.EstadoSaldoDisponible = Convert.ToString(dr["ESTADO_SALDO_DISPONIBLE"]);
                    // SOLICITA_CANJE is stored in SolicitudCanjeCombo, while the update method
                    // sends SolicitudCanje, so a record read here does not carry that value into
                    // an update unless the caller copies it across.
                    objCanje.SolicitudCanjeCombo = Convert.ToString(dr["SOLICITA_CANJE"]);
                    objCanje.MontoCanje = Convert.ToDecimal(dr["MONTO_CANJE"]);
                    objCanje.EstadoCanje = Convert.ToString(dr["ESTADO_CANJE"]);
                    objCanje.Tickets = Convert.ToString(dr["TICKETS"]);
                    objCanje.Observacion = Convert.ToString(dr["OBSERVACION"]);
                    objCanje.Correcion = Convert.ToString(dr["HABILITAR_CORRECCION"]);

                    ListaCanje.Add(objCanje);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaDatalleCanjesAbono", "USP_DETALLE_CANJES_ABONO_ADMIN", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }
                cn.Dispose();
                cmd.Dispose();
            }
            return ListaCanje;
        }


        /// <summary>
        /// Writes the edited redemption control fields of a record back through
        /// USP_ACTUALIZAR_REGISTRO_CONTROL_CANJES, passing Id_Datos and IdPeriodo along with them
        /// and the client id.
        /// </summary>
        public void ActualizarDetalleCanjesAbono(Compra.Facturacion objFactura)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_REGISTRO_CONTROL_CANJES", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                // Id_Datos and IdPeriodo come from the list methods; ListaDatalleCanjesAbono does
                // not fill Id_Datos, so a record taken from it needs that set first.
                cmd.Parameters.AddWithValue("@ID_DATOS", objFactura.Id_Datos);
                cmd.Parameters.AddWithValue("@ID_PERIODO", objFactura.IdPeriodo);
                cmd.Parameters.AddWithValue("@ESTADO_SALDO_DISPONIBLE", objFactura.EstadoSaldoDisponible);
                cmd.Parameters.AddWithValue("@SOLICITUD_CANJE", objFactura.SolicitudCanje);
                cmd.Parameters.AddWithValue("@MONTO_CANJE", objFactura.MontoCanje);
                cmd.Parameters.AddWithValue("@ESTADO_CANJE", objFactura.EstadoCanje);
                cmd.Parameters.AddWithValue("@TICKETS", objFactura.Tickets);
                cmd.Parameters.AddWithValue("@OBSERVACION", objFactura.Observacion);
                cmd.Parameters.AddWithValue("@HABILITAR_CORRECCION", objFactura.Correcion);
                cmd.Parameters.AddWithValue("@ID_CLIENTE", objFactura.IdCliente);
                
                cn.Open();

                // As with the other writes, the affected-row count is not checked, so an update
                // that matches no row still returns normally.
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarDetalleCanjesAbono", "USP_ACTUALIZAR_REGISTRO_CONTROL_CANJES", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

    }
}
