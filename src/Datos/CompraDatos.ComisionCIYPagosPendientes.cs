/*
 * Reads and writes purchase records through stored procedures. It covers commission amounts per
 * IDP, per-client purchase counts and the latest ticket, pending and completed purchases for a
 * REFERENCE-based and a CIP-based payment channel, and unparameterised batches of purchases with
 * the client, sponsor and invoice data attached. Every method takes a connection from
 * Conexion.getInstance().Conectar(), runs one stored procedure, maps result columns by name into
 * Compra objects and closes the connection in its finally block. The reading methods log failures
 * through RegistrarError, keep the message in errores and return whatever they gathered. The
 * writing methods log and then rethrow, so their callers see the exception. The only state the
 * methods touch beyond their own locals is errores.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Datos
{
    public partial class CompraDatos
    {
        /// <summary>
        /// Returns one Compra per row of USP_COMPRAS_MONTO_COMISIONCI for the given IDP, filling
        /// only Ticket, montoComision and descuento, so every other Compra member stays at its
        /// default. If anything throws, the rows read before the failure are still returned. An
        /// empty list can therefore mean either that no rows exist or that the first row failed;
        /// errores tells the two apart only if the caller checks it.
        /// </summary>
        public List<Compra> ListarComprasComicionCI(int IDP)
        {
            List<Compra> comisiones = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_COMPRAS_MONTO_COMISIONCI", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                Cmd.Parameters.AddWithValue("@IDP", IDP);
                dr = null;
                Cn.Open();
                // ExecuteReader needs the connection opened on the line above; the reader is
                // forward-only, so each row is mapped once as the loop advances.
                dr = Cmd.ExecuteReader();

                while (dr.Read())
                {
                    Compra desc = new Compra();

                    desc.Ticket = Convert.ToString(dr["Ticket"]);
                    desc.montoComision = Convert.ToDouble(dr["montoComision"]);
                    // descuento is kept as text with every dot turned into a comma, so a value
                    // rendered as "12.5" becomes "12,5". A NULL renders as an empty string. If the
                    // current culture already formats the number with a comma, there is no dot to
                    // replace and the text passes through unchanged.
                    desc.descuento = Convert.ToString(dr["Descuento"].ToString().Replace(".", ","));

                    comisiones.Add(desc);
                }
                // The reader is closed here only on the normal path; the finally block below
                // closes the connection either way.
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarComprasComicionCI", "USP_COMPRAS_MONTO_COMISIONCI", e.Message);
                errores = e.Message;
            }
            finally
            {
                // The state check means the finally block closes the connection only if Open
                // succeeded. When the failure came before or during Open, there is nothing open to
                // close and only the Dispose calls run.
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return comisiones;
        }

        /// <summary>
        /// Stores monto as the commission amount of the purchase identified by ticket. res is set
        /// only after ExecuteNonQuery returns, and any failure is logged and rethrown, so the
        /// method either returns true or throws; false never reaches the caller.
        /// </summary>
        public bool ActualizarMontoComisionCI(string ticket, double monto)
        {
            bool res = false;
            SqlConnection Cn = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_ACTUALIZAR_MONTO_COMISIONCI", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                // AddWithValue infers the SQL type from the CLR value: the double is sent as float
                // and the string as nvarchar, and the procedure's declared parameter types decide
                // any further conversion. Because the parameters are named, the order in which
                // they are added does not matter to the procedure.
                Cmd.Parameters.AddWithValue("@MONTOCOMICION", monto);
                Cmd.Parameters.AddWithValue("@TICKET", ticket);
                Cn.Open();
                Cmd.ExecuteNonQuery();
                res = true;

            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarMontoComisionCI", "USP_ACTUALIZAR_MONTO_COMISIONCI", e.Message);
                // Rethrowing after logging lets the caller react to a failed update, unlike the
                // list methods in this class, which only record the message.
                throw e;
            }
            finally { Cn.Close(); }

            return res;
        }

        /// <summary>
        /// Lists, for one IDP, the CI commission amount and the sponsor's document number per row
        /// of USP_LISTA_COMPRAS_COMISICIONCI. Only montoComisionCI and DNIPatrocinador are set on
        /// each Compra.
        /// </summary>
        public List<Compra> ListarComprasCalculoComisionCI(int IDP)
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_LISTA_COMPRAS_COMISICIONCI", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                Cmd.Parameters.AddWithValue("@IDP", IDP);
                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();

                while (dr.Read())
                {
                    Compra com = new Compra();

                    // The column name montoComicionCI must match the result set exactly. A missing
                    // column makes the reader's name indexer throw IndexOutOfRangeException, which
                    // the catch block turns into an empty or partial list.
                    com.montoComisionCI = Convert.ToDouble(dr["montoComicionCI"]);
                    // NumeroDoc is read as text; a NULL becomes an empty string rather than an
                    // exception.
                    com.DNIPatrocinador = Convert.ToString(dr["NumeroDoc"]);

                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarComprasCalculoComisionCI", "USP_LISTA_COMPRAS_COMISICIONCI", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Same shape as the CI listing above, but it reads montoComision from the recalculation
        /// procedure. The result therefore lands in montoComision, not montoComisionCI, and callers
        /// must read the matching property.
        /// </summary>
        public List<Compra> ListarComprasCalculoComisionConsultor(int IDP)
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_LISTA_COMPRAS_COMISION_CONSULTOR_RECALCULO", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                Cmd.Parameters.AddWithValue("@IDP", IDP);
                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();

                while (dr.Read())
                {
                    Compra com = new Compra();

                    com.montoComision = Convert.ToDouble(dr["montoComision"]);
                    com.DNIPatrocinador = Convert.ToString(dr["NumeroDoc"]);

                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarComprasCalculoComisionConsultor", "USP_LISTA_COMPRAS_COMISION_CONSULTOR_RECALCULO", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }
        
        /// <summary>
        /// Returns the count reported by USP_CANTIDAD_COMPRAS_SOCIO for one client. The result is 0
        /// when the procedure returns no rows, when the count is NULL or empty, or when any step
        /// fails.
        /// </summary>
        public int CantidadComprasConIDOP(string idCliente)
        {
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            int cantidad = 0;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_CANTIDAD_COMPRAS_SOCIO", Cn);

                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                // Trim removes surrounding spaces before the value is sent, so " C001 " and "C001"
                // query the same client. A null idCliente throws here, inside the try, so the
                // method logs it and returns 0.
                Cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente.Trim());
                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                // Each row overwrites cantidad, so with several rows only the last one counts:
                // rows carrying 3 and then 5 give 5.
                while (dr.Read())
                {
                    // Convert.ToString of DBNull yields an empty string, which maps a NULL count
                    // to 0 instead of letting Convert.ToInt32 throw. Non-numeric text still throws
                    // FormatException, which is caught, leaving cantidad at its last assigned
                    // value.
                    cantidad = (Convert.ToString(dr["CANTIDAD"]) == "") ? 0 : Convert.ToInt32(dr["CANTIDAD"]);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadComprasConIDOP", "USP_CANTIDAD_COMPRAS_SOCIO", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return cantidad;
        }

        /// <summary>
        /// Same pattern as the purchase count above, applied to the pending-purchase procedure. It
        /// returns 0 on no rows, a NULL or empty count, or failure.
        /// </summary>
        public int CantidadComprasPendientes(string idCliente)
        {
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            int cantidad = 0;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_CANTIDAD_COMPRAS_PENDIENTES_SOCIO", Cn);

                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                Cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente.Trim());
                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                // As above, the value from the last row read wins.
                while (dr.Read())
                {
                    cantidad = (Convert.ToString(dr["CANTIDAD"]) == "") ? 0 : Convert.ToInt32(dr["CANTIDAD"]);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadComprasPendientes", "USP_CANTIDAD_COMPRAS_PENDIENTES_SOCIO", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return cantidad;
        }

        /// <summary>
        /// Returns the Ticket of the last row produced by OBTENER_TICKET_ULTIMA_COMPRA for the
        /// client. It returns an empty string when there are no rows, the ticket is NULL, or the
        /// call fails, and those three cases look the same to the caller.
        /// </summary>
        public string UltimoTicketXCliente(string idCliente)
        {
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            string ticket = "";
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("OBTENER_TICKET_ULTIMA_COMPRA", Cn);

                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                Cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente.Trim());
                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                // If the procedure returns several rows, the loop keeps overwriting ticket, so the
                // final row's value is the one returned.
                while (dr.Read())
                {
                    ticket = Convert.ToString(dr["Ticket"]);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "UltimoTicketXCliente", "OBTENER_TICKET_ULTIMA_COMPRA", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return ticket;
        }

        /// <summary>
        /// Lists a client's pending purchases on the REFERENCE-based channel. Besides amounts and
        /// points, each row carries the payment URL, the REFERENCE code stored in Codigo_Tupay, and
        /// the creation and expiry dates kept as text rather than DateTime.
        /// </summary>
        public List<Compra> ListaComprasPendientesTupay(string idcliente)
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_ListarComprasPendientesTupay", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Unlike the count methods, idcliente is sent untrimmed, so surrounding spaces
                // reach the procedure as part of the value.
                Cmd.Parameters.AddWithValue("@idcliente", idcliente);
                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra com = new Compra();
                    com.Ticket = Convert.ToString(dr["Ticket"]);
                    com.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    com.PuntosTotal = Convert.ToDouble(dr["PuntosTotal"]);
                    com.PuntosTotalPromo = Convert.ToDouble(dr["puntosTotalPromo"]);
                    com.FechaCreacion = Convert.ToString(dr["FECHACREACION"]);
                    com.FechaExpiracion = Convert.ToString(dr["FECHAEXPIRACION"]);
                    com.URL = Convert.ToString(dr["URL"]);
                    com.Codigo_Tupay = Convert.ToString(dr["REFERENCE"]);
                    com.Despacho = Convert.ToString(dr["Despacho"]);
                    com.ApodoYW = Convert.ToString(dr["Apodo"]);
                    com.TipoCompra = Convert.ToString(dr["TipoCompra"]);
                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasPendientesTupay", "USP_ListarComprasPendientesTupay", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Lists a client's completed purchases on the REFERENCE-based channel. FechaPago fills
        /// FechaPago2 and the notification date fills FechaPagada, both as text. URL and the expiry
        /// dates are not read here.
        /// </summary>
        public List<Compra> ListaComprasRealizadasTupay(string idcliente)
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_ListarComprasRealizadasTupay", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                Cmd.Parameters.AddWithValue("@idcliente", idcliente);
                // A CommandTimeout of 0 removes the default 30-second limit, so this call waits as
                // long as the procedure runs.
                Cmd.CommandTimeout = 0;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra com = new Compra();
                    com.Ticket = Convert.ToString(dr["Ticket"]);
                    com.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    com.PuntosTotal = Convert.ToDouble(dr["PuntosTotal"]);
                    com.PuntosTotalPromo = Convert.ToDouble(dr["puntosTotalPromo"]);
                    com.FechaPago2 = Convert.ToString(dr["FechaPago"]);
                    // Here FechaPagada comes from FECHA_NOTIFICACION; the CIP-based listing below
                    // fills the same property from FECHAPAGADA.
                    com.FechaPagada = Convert.ToString(dr["FECHA_NOTIFICACION"]);
                    com.Codigo_Tupay = Convert.ToString(dr["REFERENCE"]);
                    com.Despacho = Convert.ToString(dr["Despacho"]);
                    com.ApodoYW = Convert.ToString(dr["Apodo"]);
                    com.TipoCompra = Convert.ToString(dr["TipoCompra"]);
                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasRealizadasTupay", "USP_ListarComprasRealizadasTupay", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Sends one payment record for the CIP-based channel, mapping the seven DatosPagoEfectivo
        /// properties to the procedure's parameters. Nothing is returned: success is the absence of
        /// an exception, and a failure is logged and rethrown.
        /// </summary>
        public void RegistroDatosPagoEfectivo(DatosPagoEfectivo objPago)
        {
            SqlConnection Cn = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("REGISTRO_DATOS_PAGO_EFECTIVO", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Each property is sent as-is, with its SQL type inferred from its CLR type, so no
                // trimming or formatting happens on this side.
                Cmd.Parameters.AddWithValue("@TICKET", objPago.Ticket);
                Cmd.Parameters.AddWithValue("@IDCLIENTE", objPago.IdCliente);
                Cmd.Parameters.AddWithValue("@FECHACREACION", objPago.FechaCreacion);
                Cmd.Parameters.AddWithValue("@FECHAEXPIRACION", objPago.FechaExpiracion);
                Cmd.Parameters.AddWithValue("@CIP", objPago.CIP);
                Cmd.Parameters.AddWithValue("@MONTO", objPago.Monto);
                Cmd.Parameters.AddWithValue("@CODE_STATUS", objPago.CodeStatus);
                Cn.Open();
                Cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroDatosPagoEfectivo", "REGISTRO_DATOS_PAGO_EFECTIVO", e.Message);
                throw e;
            }
            finally { Cn.Close(); }
        }
        
        /// <summary>
        /// Lists a client's pending purchases on the CIP-based channel. The mapping matches the
        /// REFERENCE-based pending list, except that CIP replaces URL and Codigo_Tupay.
        /// </summary>
        public List<Compra> ListaComprasPendientesPagoEfectivo(string idcliente)
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_ListarComprasPendientesPagoEfec", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                Cmd.Parameters.AddWithValue("@idcliente", idcliente);
                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra com = new Compra();
                    com.Ticket = Convert.ToString(dr["Ticket"]);
                    com.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    com.PuntosTotal = Convert.ToDouble(dr["PuntosTotal"]);
                    com.PuntosTotalPromo = Convert.ToDouble(dr["puntosTotalPromo"]);
                    com.FechaCreacion = Convert.ToString(dr["FECHACREACION"]);
                    com.FechaExpiracion = Convert.ToString(dr["FECHAEXPIRACION"]);
                    // CIP is the identifier this channel uses. ActualizarDatosCompraPE later looks
                    // purchases up by the same value.
                    com.CIP = Convert.ToString(dr["CIP"]);
                    com.Despacho = Convert.ToString(dr["Despacho"]);
                    com.ApodoYW = Convert.ToString(dr["Apodo"]);
                    com.TipoCompra = Convert.ToString(dr["TipoCompra"]);
                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasPendientesPagoEfectivo", "USP_ListarComprasPendientesPagoEfec", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Lists a client's completed purchases on the CIP-based channel. It mirrors the
        /// REFERENCE-based completed list, but FechaPagada comes from FECHAPAGADA and CIP replaces
        /// Codigo_Tupay.
        /// </summary>
        public List<Compra> ListaComprasRealizadasPagoEfectivo(string idcliente)
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_ListarComprasRealizadasPagoEfec", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;
                Cmd.Parameters.AddWithValue("@idcliente", idcliente);
                // No time limit, as in the REFERENCE-based completed list.
                Cmd.CommandTimeout = 0;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra com = new Compra();
                    com.Ticket = Convert.ToString(dr["Ticket"]);
                    com.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    com.PuntosTotal = Convert.ToDouble(dr["PuntosTotal"]);
                    com.PuntosTotalPromo = Convert.ToDouble(dr["puntosTotalPromo"]);
                    com.FechaPago2 = Convert.ToString(dr["FechaPago"]);
                    com.FechaPagada = Convert.ToString(dr["FECHAPAGADA"]);
                    com.CIP = Convert.ToString(dr["CIP"]);
                    com.Despacho = Convert.ToString(dr["Despacho"]);
                    com.ApodoYW = Convert.ToString(dr["Apodo"]);
                    com.TipoCompra = Convert.ToString(dr["TipoCompra"]);
                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasRealizadasPagoEfectivo", "USP_ListarComprasRealizadasPagoEfec", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }
        public bool ActualizarDatosCompraPE(string cip, string fechapago, string numoperacion)
        {
            bool res = false;
            SqlConnection Cn = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_APROBACION_PAGO_EFECTIVO", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                Cmd.Parameters.AddWithValue("@CIP", cip);
                Cmd.Parameters.AddWithValue("@NUM_OPERACION", numoperacion);
                Cmd.Parameters.AddWithValue("@FECHAPAGADA", fechapago);
                // The approval may run for a long time, so the default command timeout is
                // disabled.
                Cmd.CommandTimeout = 0;
                Cn.Open();
                Cmd.ExecuteNonQuery();
                res = true;

            }
            catch (Exception e)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarDatosCompraPE", "USP_APROBACION_PAGO_EFECTIVO", e.Message);
                throw e;
            }
            finally { Cn.Close(); }

            return res;
        }

        /// <summary>
        /// Takes no arguments and returns every row of USP_LISTA_DATOS_COMPRAPE. Each row combines
        /// purchase fields, the client's and sponsor's identifiers, the package, the payment
        /// details and invoice data (RUC and its address), together with the row's IDP.
        /// </summary>
        public List<Compra> ListaCompraDatosPagoEfectivoPendiente()
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_LISTA_DATOS_COMPRAPE", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Text columns are trimmed after conversion. Convert.ToString turns DBNull
                    // into an empty string, so Trim never sees null and a NULL text column becomes
                    // "".
                    Compra com = new Compra();
                    //Datos Compra
                    com.Ticket = Convert.ToString(dr["Ticket"]).Trim();
                    com.Despacho = Convert.ToString(dr["Despacho"]).Trim();
                    com.NotaPS = Convert.ToString(dr["NotaPS"]).Trim();
                    com.NotaDelivery = Convert.ToString(dr["NotaDelivery"]).Trim();
                    // FechaPago is the only date converted to DateTime here; a NULL throws
                    // InvalidCastException and stops the list at that row. FechaPagada stays text.
                    com.FechaPago = Convert.ToDateTime(dr["FechaPago"]);
                    com.idTipoCompra = Convert.ToString(dr["idTipoCompra"]).Trim();

                    //Datos para socio cliente
                    com.DNICliente = Convert.ToString(dr["NumeroDoc"]).Trim();
                    com.NombreCliente = Convert.ToString(dr["Nombres"]).Trim();
                    com.DireccionCliente = Convert.ToString(dr["Direccion"]).Trim();
                    com.DNIFactorComision = Convert.ToString(dr["factorComision"]).Trim();
                    com.DNIPatrocinador = Convert.ToString(dr["Patrocinador"]).Trim();
                    com.PaqueteSocio = Convert.ToString(dr["IdPackete"]).Trim();

                    //Datos para pago_efectivo
                    com.CIP = Convert.ToString(dr["CIP"]).Trim();
                    com.FechaPagada = Convert.ToString(dr["FECHAPAGADA"]).Trim();
                    // MontoAPagar comes from the MONTO column here, not from a column named
                    // MontoAPagar as in the per-client lists.
                    com.MontoAPagar = Convert.ToDouble(dr["MONTO"]);
                    // NumOperacion and FechaPagada hold the values sent by
                    // ActualizarDatosCompraPE, since the columns share the @NUM_OPERACION and
                    // @FECHAPAGADA parameter names.
                    com.NumOperacion = Convert.ToString(dr["NUM_OPERACION"]).Trim();
                    com.Comprobante = Convert.ToString(dr["COMPROBANTE"]).Trim();
                    com.tipoCliente = Convert.ToString(dr["TipoCliente"]).Trim();
                    com.IdCliente = Convert.ToString(dr["IdCliente"]).Trim();
                    com.Ruc = Convert.ToString(dr["RUC"]).Trim();
                    com.DireccionRUC= Convert.ToString(dr["DIRECCION_RUC"]).Trim();
                    //COMPRAS
                    com.IDP = Convert.ToInt32(dr["IDP"]);
                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaCompraDatosPagoEfectivoPendiente", "USP_LISTA_DATOS_COMPRAPE", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Same batch shape as the CIP-based list above, but for the REFERENCE-based channel. It
        /// fills Codigo_Tupay instead of CIP and leaves CIP unset, so code that reads both lists
        /// must pick the identifier by channel.
        /// </summary>
        public List<Compra> ListaCompraDatosTupayPendiente()
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_LISTA_DATOS_COMPRA_TUPAY", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra com = new Compra();
                    //Datos Compra
                    com.Ticket = Convert.ToString(dr["Ticket"]).Trim();
                    com.Despacho = Convert.ToString(dr["Despacho"]).Trim();
                    com.NotaPS = Convert.ToString(dr["NotaPS"]).Trim();
                    com.NotaDelivery = Convert.ToString(dr["NotaDelivery"]).Trim();
                    com.FechaPago = Convert.ToDateTime(dr["FechaPago"]);
                    com.idTipoCompra = Convert.ToString(dr["idTipoCompra"]).Trim();

                    //Datos para socio cliente
                    com.DNICliente = Convert.ToString(dr["NumeroDoc"]).Trim();
                    com.NombreCliente = Convert.ToString(dr["Nombres"]).Trim();
                    com.DireccionCliente = Convert.ToString(dr["Direccion"]).Trim();
                    com.DNIFactorComision = Convert.ToString(dr["factorComision"]).Trim();
                    com.DNIPatrocinador = Convert.ToString(dr["Patrocinador"]).Trim();
                    com.PaqueteSocio = Convert.ToString(dr["IdPackete"]).Trim();

                    com.Codigo_Tupay = Convert.ToString(dr["REFERENCE"]).Trim();
                    // FechaPagada takes the notification date on this channel, kept as trimmed
                    // text.
                    com.FechaPagada = Convert.ToString(dr["FECHA_NOTIFICACION"]).Trim();
                    com.MontoAPagar = Convert.ToDouble(dr["MONTO"]);
                    // DEPOSIT_ID is stored in NumOperacion, so consumers read the operation number
                    // from the same property whichever channel produced the row.
                    com.NumOperacion = Convert.ToString(dr["DEPOSIT_ID"]).Trim();
                    com.Comprobante = Convert.ToString(dr["COMPROBANTE"]).Trim();
                    com.tipoCliente = Convert.ToString(dr["TipoCliente"]).Trim();
                    com.IdCliente = Convert.ToString(dr["IdCliente"]).Trim();
                    com.Ruc = Convert.ToString(dr["RUC"]).Trim();
                    com.DireccionRUC = Convert.ToString(dr["DIRECCION_RUC"]).Trim();
                    //COMPRAS
                    com.IDP = Convert.ToInt32(dr["IDP"]);
                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaCompraDatosTupayPendiente", "USP_LISTA_DATOS_COMPRA_TUPAY", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }

        /// <summary>
        /// A third batch source with the same client and invoice mapping. NotaDelivery is not read
        /// and keeps its default, and no payment-channel identifier is set; the payment data comes
        /// from NUM_OPERACION, FECHAOPERACION and MONTOAPAGAR.
        /// </summary>
        public List<Compra> ListaCompraDatosRecaudoPendiente()
        {
            List<Compra> list = new List<Compra>();
            SqlConnection Cn = null;
            SqlCommand Cmd = null;
            SqlDataReader dr = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                Cmd = new SqlCommand("USP_LISTA_COMPRAS_PENDIENTES_RECAUDO", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                dr = null;
                Cn.Open();
                dr = Cmd.ExecuteReader();
                while (dr.Read())
                {
                    Compra com = new Compra();
                    //Datos Compra
                    com.Ticket = Convert.ToString(dr["Ticket"]).Trim();
                    com.Despacho = Convert.ToString(dr["Despacho"]).Trim();
                    com.NotaPS = Convert.ToString(dr["NotaPS"]).Trim();
                    // As in the other batch lists, a NULL FechaPago throws and ends the list at
                    // that row.
                    com.FechaPago = Convert.ToDateTime(dr["FechaPago"]);
                    com.idTipoCompra = Convert.ToString(dr["idTipoCompra"]).Trim();

                    //Datos para socio cliente
                    com.DNICliente = Convert.ToString(dr["NumeroDoc"]).Trim();
                    com.NombreCliente = Convert.ToString(dr["Nombres"]).Trim();
                    com.DireccionCliente = Convert.ToString(dr["Direccion"]).Trim();
                    com.DNIFactorComision = Convert.ToString(dr["factorComision"]).Trim();
                    com.DNIPatrocinador = Convert.ToString(dr["Patrocinador"]).Trim();
                    com.PaqueteSocio = Convert.ToString(dr["IdPackete"]).Trim();

                    com.NumOperacion = Convert.ToString(dr["NUM_OPERACION"]).Trim();
                    // FechaPagada is filled from FECHAOPERACION here; the other two batch lists
                    // use FECHAPAGADA and FECHA_NOTIFICACION.
                    com.FechaPagada = Convert.ToString(dr["FECHAOPERACION"]).Trim();
                    com.MontoAPagar = Convert.ToDouble(dr["MONTOAPAGAR"]);
                    com.Comprobante = Convert.ToString(dr["COMPROBANTE"]).Trim();
                    com.tipoCliente = Convert.ToString(dr["TipoCliente"]).Trim();
                    com.IdCliente = Convert.ToString(dr["IdCliente"]).Trim();
                    com.Ruc = Convert.ToString(dr["RUC"]).Trim();
                    com.DireccionRUC = Convert.ToString(dr["DIRECCION_RUC"]).Trim();
                    //COMPRAS
                    com.IDP = Convert.ToInt32(dr["IDP"]);
                    list.Add(com);
                }
                dr.Close();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaCompraDatosRecaudoPendiente", "USP_LISTA_COMPRAS_PENDIENTES_RECAUDO", e.Message);
                errores = e.Message;
            }
            finally
            {
                if (Cn.State == System.Data.ConnectionState.Open)
                {
                    Cn.Close();
                }
                Cn.Dispose();
                Cmd.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Updates the CIP-channel state of the purchase identified by ticket. As with the other
        /// writers, it returns true once the procedure completes and otherwise logs and rethrows,
        /// so false is never returned.
        /// </summary>
        public bool ActualizarEstadoPagoEfectivo(string ticket)
        {
            bool res = false;
            SqlConnection Cn = null;
            try
            {
                Cn = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_ACTUALIZAR_ESTADO_PAGOEFECTIVO", Cn);
                Cmd.CommandType = System.Data.CommandType.StoredProcedure;

                // The ticket is sent untrimmed; the batch lists trim Ticket when reading it, so
                // passing a value taken from them sends the trimmed form.
                Cmd.Parameters.AddWithValue("@TICKET", ticket);
                Cn.Open();
                Cmd.ExecuteNonQuery();
                res = true;

            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarEstadoPagoEfectivo", "USP_ACTUALIZAR_ESTADO_PAGOEFECTIVO", e.Message);
                throw e;
            }
            finally { Cn.Close(); }
            return res;
        }
        
    }
}
