/*
 * Reads purchase data from SQL Server by running stored procedures and mapping each result row
 * onto Modelos objects: mostly Modelos.Compra, plus Modelos.TipoPago and Modelos.HoraCantidad, or
 * single counts and sums. Every method follows the same sequence: get a connection from the
 * Conexion singleton, build a StoredProcedure command, add parameters, open, read every row, then
 * close in finally. Three methods log failures through RegistrarError and rethrow. The others log,
 * keep the message in the errores field and return what they have: an empty or partial list, null,
 * or 0. Date-range methods reformat their text dates before sending them.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace Datos
{
    public partial class CompraDatos
    {
        /// <summary>
        /// Returns every purchase the USP_LISTACOMPRASEFECTIVO procedure yields for a date range,
        /// with the buyer, dispatch, invoice and address columns copied onto one Compra per row.
        /// Any failure is logged and rethrown, so callers get either the complete list or an
        /// exception, never a partial list.
        /// </summary>
        public List<Modelos.Compra> ListaComprasEfectivoFiltrado(String fecha1, String fecha2)
        {
            List<Modelos.Compra> listaCompras = new List<Modelos.Compra>();
            SqlConnection con = null;
            SqlDataReader dr = null;
            // The date parsing sits outside the try, so an unparseable fecha1 or fecha2 throws a
            // FormatException to the caller before any connection is made, and RegistrarError
            // never sees it. Convert.ToDateTime reads the text with the current culture's date
            // order.
            DateTime convertirFecha1 = Convert.ToDateTime(fecha1);
            DateTime convertirFecha2 = Convert.ToDateTime(fecha2);
            // Rewrites each date as four-digit year, two-digit month and two-digit day. The '/' in
            // a .NET custom format is replaced by the current culture's date separator, so the
            // exact text sent depends on that culture.
            string fecha1convertida = convertirFecha1.ToString("yyyy/MM/dd");
            string fecha2convertida = convertirFecha2.ToString("yyyy/MM/dd");

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand com = new SqlCommand("USP_LISTACOMPRASEFECTIVO", con);
                com.CommandType = System.Data.CommandType.StoredProcedure;
                // AddWithValue receives strings here, so both dates reach the procedure as text
                // parameters rather than as date values, and the server does the conversion.
                com.Parameters.AddWithValue("@FECHA1", fecha1convertida);
                com.Parameters.AddWithValue("@FECHA2", fecha2convertida);
                con.Open();
                dr = com.ExecuteReader();
                // Each row becomes a new Compra. Rows arrive in whatever order the procedure
                // returns them, and the list keeps that order.
                while (dr.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();
                    compra.Ticket = dr["TICKET"].ToString();
                    compra.FechaPagoReporte = dr["FECHA"].ToString();
                    compra.IdopGartaTia = dr["IDOP"].ToString();
                    compra.Cantidad = Convert.ToInt32(dr["CANTIDAD"].ToString());
                    compra.MontoAPagar = Convert.ToDouble(dr["MONTO"].ToString());
                    compra.PuntosTotal = Convert.ToDouble(dr["PUNTOS"].ToString());
                    compra.Estado = Convert.ToInt32(dr["ESTADO"].ToString());
                    // The text columns that are trimmed lose their leading and trailing spaces,
                    // while Ticket, FECHA, IDOP, TIPOPAG and the other untrimmed fields are copied
                    // as the reader returns them.
                    compra.NombreCliente = dr["NOMBRES"].ToString().Trim();
                    compra.ApellidoPat = dr["APELLIDOPAT"].ToString().Trim();
                    compra.ApellidoMat = dr["APELLIDOMAT"].ToString().Trim();
                    compra.Despacho = dr["DESCPACHO"].ToString().Trim();
                    compra.TipoPago = dr["TIPOPAG"].ToString();
                    compra.DNICliente = dr["NUMDOC"].ToString().Trim();
                    compra.DNIDespacho = dr["NUMDESPACHO"].ToString().Trim();
                    compra.idTipoCompra = dr["IDTIPOCOMPRA"].ToString();
                    compra.TipoCompra = dr["TIPOCOMPRA"].ToString();
                    compra.CodCliente = dr["IDCLIENTE"].ToString();
                    compra.NotaDelivery = dr["NOTADELIVERY"].ToString().Trim();
                    compra.Comprobante = dr["COMPROBANTE"].ToString();
                    compra.DireccionCliente = dr["Direccion"].ToString().Trim();
                    compra.Ruc = dr["RUC"].ToString().Trim();
                    compra.DireccionRUC = dr["DIRECCION_RUC"].ToString().Trim();
                    listaCompras.Add(compra);
                }
            }
            catch (Exception ex)
            {
                // Logs the class, method and procedure names with the message, then rethrows, so
                // the caller still has to handle the exception.
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasEfectivoFiltrado", "USP_LISTACOMPRASEFECTIVO", ex.Message);
                throw ex;
            }
            finally
            {
                // The connection is closed on both the success and the failure path. The reader is
                // never closed on its own here.
                con.Close();
            }
            return listaCompras;
        }

        /// <summary>
        /// Lists all pending purchases, with no filter parameter, through
        /// USP_ListarComprasPendientesGeneral. Like ListaComprasEfectivoFiltrado it logs and
        /// rethrows on any error, so a partial list is never returned.
        /// </summary>
        public List<Modelos.Compra> ListaComprasPendientesGeneral()
        {
            List<Modelos.Compra> lstCompra = new List<Modelos.Compra>();                                     
            SqlConnection con = null;
            SqlDataReader dr = null;
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand com = new SqlCommand("USP_ListarComprasPendientesGeneral", con);
                com.CommandType = System.Data.CommandType.StoredProcedure;
                con.Open();
                dr = com.ExecuteReader();
                while (dr.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();
                    compra.Ticket = Convert.ToString(dr["Ticket"]);
                    compra.Cantidad = Convert.ToInt32(dr["Cantidad"]);
                    compra.MontoAPagar = Convert.ToDouble(dr["MontoAPagar"]);
                    compra.PuntosTotal = Convert.ToDouble(dr["PuntosTotal"]);
                    // FechaPago is kept as a DateTime here. The per-client methods below keep the
                    // same column as text in FechaPago2 instead.
                    compra.FechaPago = Convert.ToDateTime(dr["FechaPago"]);
                    compra.Estado = Convert.ToInt32(dr["Estado"]);
                    compra.FotoVaucher = Convert.ToString(dr["FotoVaucher"]);
                    compra.Despacho = Convert.ToString(dr["Despacho"]);
                    compra.IdopGartaTia = Convert.ToString(dr["IdopGartaTia"]);
                    // The lower-case column name still resolves, because SqlDataReader's name
                    // lookup falls back to a case-insensitive match when no exact match exists.
                    compra.IdMove = Convert.ToString(dr["idmove"]);
                    lstCompra.Add(compra);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasPendientesGeneral", "USP_ListarComprasPendientesGeneral", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return lstCompra;
        }

        /// <summary>
        /// Lists one client's purchases awaiting approval, including the promo points, voucher and
        /// dispatch-voucher fields. Errors are logged and swallowed: the caller gets whatever rows
        /// were read before the failure, or an empty list, and must check errores to tell an error
        /// from no data.
        /// </summary>
        public List<Modelos.Compra> ListaComprasPendientesAprobacionDelCliente(string numDocCliente)
        {
            List<Modelos.Compra> listaCompras = new List<Modelos.Compra>();                       
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {                         
                conexion = Conexion.getInstance().Conectar();              
                command = new SqlCommand("USP_ListarComprasPendientesAprobacion", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                // The value sent as @idcliente is the client's document number that the caller
                // passes in, exactly as given, with no trimming.
                command.Parameters.AddWithValue("@idcliente", numDocCliente);
                reader = null;                        
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();                                        
                    compra.Ticket= Convert.ToString(reader["Ticket"]);
                    compra.Cantidad = Convert.ToInt32(reader["Cantidad"]);
                    compra.MontoAPagar = Convert.ToDouble(reader["MontoAPagar"]);
                    compra.PuntosTotal = Convert.ToDouble(reader["PuntosTotal"]);
                    compra.PuntosTotalPromo = Convert.ToDouble(reader["puntosTotalPromo"]);
                    // The date is stored as text in FechaPago2, so no DateTime parsing takes place
                    // and a NULL date becomes an empty string instead of an error.
                    compra.FechaPago2 = Convert.ToString(reader["FechaPago"]);
                    compra.Estado = Convert.ToInt32(reader["Estado"]);
                    compra.FotoVaucher = Convert.ToString(reader["FotoVaucher"]);
                    compra.Despacho = Convert.ToString(reader["Despacho"]);
                    compra.DespachoVoucher= Convert.ToString(reader["DespachoVoucher"]);
                    compra.ApodoYW = Convert.ToString(reader["Apodo"]);
                    compra.TipoCompra = Convert.ToString(reader["TipoCompra"]);
                    listaCompras.Add(compra); 
                }
                // The reader is closed only on the success path. After a failure, the finally
                // block below still closes and disposes the connection.
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasPendientesAprobacionDelCliente", "USP_ListarComprasPendientesAprobacion", ex.Message);
                // Only the message is kept in the errores field. A later failing call in this
                // class overwrites it.
                errores = ex.Message;
            }
            finally
            {                
                // The check on State means Close runs only when Open succeeded. Dispose is then
                // called on the connection and the command on every path.
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }
                      
            return listaCompras;
        }

        /// <summary>
        /// Lists one client's pending cash purchases from USP_ListarComprasPendientesEfectivo. It
        /// maps the same fields as the approval list except the voucher columns, and it follows the
        /// same log, store and return-partial error handling.
        /// </summary>
        public List<Modelos.Compra> ListaComprasPendientesEfectivo(string idcliente)
        {            
            List<Modelos.Compra> pagosEfectivo = new List<Modelos.Compra>();
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_ListarComprasPendientesEfectivo", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@idcliente", idcliente);
                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();
                    compra.Ticket = Convert.ToString(reader["Ticket"]);
                    compra.Cantidad = Convert.ToInt32(reader["Cantidad"]);
                    compra.MontoAPagar = Convert.ToDouble(reader["MontoAPagar"]);
                    compra.PuntosTotal = Convert.ToDouble(reader["PuntosTotal"]);
                    compra.PuntosTotalPromo = Convert.ToDouble(reader["puntosTotalPromo"]);
                    compra.FechaPago2 = Convert.ToString(reader["FechaPago"]);
                    compra.Estado = Convert.ToInt32(reader["Estado"]);
                    compra.Despacho = Convert.ToString(reader["Despacho"]);
                    compra.ApodoYW = Convert.ToString(reader["Apodo"]);
                    compra.TipoCompra = Convert.ToString(reader["TipoCompra"]);
                    pagosEfectivo.Add(compra);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasPendientesEfectivo", "USP_ListarComprasPendientesEfectivo", ex.Message);
                errores = ex.Message;
            }
            finally
            {                
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }           
            return pagosEfectivo;
        }

        /// <summary>
        /// Lists one client's pending purchases from USP_ListarComprasPendientesBBVA. The row
        /// mapping, parameters and error handling are the same as in
        /// ListaComprasPendientesEfectivo, and the result variable carries that method's name.
        /// </summary>
        public List<Modelos.Compra> ListaComprasPendientesBBVA(string idcliente)
        {          
            List<Modelos.Compra> pagosEfectivo = new List<Modelos.Compra>();          
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {                
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_ListarComprasPendientesBBVA", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@idcliente", idcliente);
                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();
                    compra.Ticket = Convert.ToString(reader["Ticket"]);
                    compra.Cantidad = Convert.ToInt32(reader["Cantidad"]);
                    compra.MontoAPagar = Convert.ToDouble(reader["MontoAPagar"]);
                    compra.PuntosTotal = Convert.ToDouble(reader["PuntosTotal"]);
                    compra.PuntosTotalPromo = Convert.ToDouble(reader["puntosTotalPromo"]);
                    compra.FechaPago2 = Convert.ToString(reader["FechaPago"]);
                    compra.Estado = Convert.ToInt32(reader["Estado"]);
                    compra.Despacho = Convert.ToString(reader["Despacho"]);
                    compra.ApodoYW = Convert.ToString(reader["Apodo"]);
                    compra.TipoCompra = Convert.ToString(reader["TipoCompra"]);
                    pagosEfectivo.Add(compra);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasPendientesEfectivo", "USP_ListarComprasPendientesBBVA", ex.Message);
                errores = ex.Message;
            }
            finally
            {          
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }         
            return pagosEfectivo;
        }

        /// <summary>
        /// Lists one client's cancelled purchases from USP_ListarComprasAnuladas. No promo points
        /// are read here, but FotoVaucher is, and errors are logged and stored in errores as in the
        /// other per-client lists.
        /// </summary>
        public List<Modelos.Compra> ListaComprasAnuladasDelCliente(string numDocCliente)
        {
            List<Modelos.Compra> listaCompras = new List<Modelos.Compra>();           
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {               
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_ListarComprasAnuladas", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@idcliente", numDocCliente);
                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();
                    compra.Ticket  = Convert.ToString(reader["Ticket"]);
                    compra.Cantidad = Convert.ToInt32(reader["Cantidad"]);
                    compra.MontoAPagar = Convert.ToDouble(reader["MontoAPagar"]);
                    compra.PuntosTotal = Convert.ToDouble(reader["PuntosTotal"]);
                    compra.FechaPago2 = Convert.ToString(reader["FechaPago"]);
                    compra.Estado = Convert.ToInt32(reader["Estado"]);
                    compra.FotoVaucher = Convert.ToString(reader["FotoVaucher"]);
                    compra.Despacho = Convert.ToString(reader["Despacho"]);
                    compra.ApodoYW = Convert.ToString(reader["Apodo"]);
                    compra.TipoCompra = Convert.ToString(reader["TipoCompra"]);
                    listaCompras.Add(compra);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasAnuladasDelCliente", "USP_ListarComprasAnuladas", ex.Message);
                errores = ex.Message;
            }
            finally
            {               
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }          
            return listaCompras;
        }

        /// <summary>
        /// Looks up one purchase by ticket and returns only its client document number, dispatch
        /// and address. It returns null when the ticket has no row or when the query fails, so
        /// callers must check for null before using the result.
        /// </summary>
        public Modelos.Compra DatosCompraParaObtenerIdopGartaTia(string ticket)
        {
            Modelos.Compra compra = null;
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {                
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_DatosCompraParaObtenerIdopGartaTia", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ticket", ticket);
                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                // A new Compra is created for each row and replaces the previous one, so if the
                // procedure returns several rows only the last one is returned.
                while (reader.Read())
                {
                    compra = new Modelos.Compra();
                    // CodCliente is filled from the NumDocuCliente column, which is the document
                    // number and not a separate client id column.
                    compra.CodCliente = Convert.ToString(reader["NumDocuCliente"]);
                    compra.Despacho = Convert.ToString(reader["Despacho"]);
                    compra.DireccionCliente = Convert.ToString(reader["Direccion"]);                   
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "DatosCompraParaObtenerIdopGartaTia", "USP_DatosCompraParaObtenerIdopGartaTia", ex.Message);
                errores = ex.Message;
            }
            finally
            {                
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }          
            return compra;
        }

        /// <summary>
        /// Returns the payment-type catalogue from USP_LISTATIPOPAGO as id and description pairs,
        /// both copied as text. On failure it logs and rethrows, like the other two rethrowing
        /// methods.
        /// </summary>
        public List<Modelos.TipoPago> ListaTipoPago()
        {
            List<Modelos.TipoPago> lstTipoPago = new List<Modelos.TipoPago>();                      
            SqlConnection con = null;
            SqlDataReader dr = null;
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand com = new SqlCommand("USP_LISTATIPOPAGO", con);
                com.CommandType = System.Data.CommandType.StoredProcedure;
                con.Open();
                dr = com.ExecuteReader();                
                while (dr.Read())
                {
                    Modelos.TipoPago tipopago = new Modelos.TipoPago();
                    tipopago.idPago = dr["ID"].ToString();
                    tipopago.descripcion = dr["DESCRIPCION"].ToString();                    
                    lstTipoPago.Add(tipopago);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaTipoPago", "USP_LISTATIPOPAGO", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return lstTipoPago;
        }

        /// <summary>
        /// Lists a client's purchases with promo points inside a date range, giving points, payment
        /// date, IdopGartaTia and promo id for each. Like the other per-client methods, on error it
        /// returns whatever was read and stores the message in errores.
        /// </summary>
        public List<Modelos.Compra> ListaPuntajePromo(String idCliente,string fecha1, string fecha2)
        {
            List<Modelos.Compra> listaCompras = new List<Modelos.Compra>();
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;
            // As in ListaComprasEfectivoFiltrado, the dates are parsed before the try, so bad date
            // text throws straight to the caller and is not logged. Only the client id goes into
            // the procedure untrimmed.
            DateTime convertirFecha1 = Convert.ToDateTime(fecha1);
            DateTime convertirFecha2 = Convert.ToDateTime(fecha2);
            string fecha1convertida = convertirFecha1.ToString("yyyy/MM/dd");
            string fecha2convertida = convertirFecha2.ToString("yyyy/MM/dd");
            try
            {
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_SUMAPUNTAJEPROMO", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;               
                command.Parameters.AddWithValue("@idcliente", idCliente);
                command.Parameters.AddWithValue("@FECHA1", fecha1convertida);
                command.Parameters.AddWithValue("@FECHA2", fecha2convertida);
                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();
                    // PuntosTotal is read through Convert.ToInt32 and then stored in a double
                    // property, and FechaPago must not be NULL, because ToDateTime throws on
                    // DBNull.
                    compra.PuntosTotal = Convert.ToInt32(reader["PuntosTotal"]);
                    compra.FechaPago = Convert.ToDateTime(reader["FechaPago"]);
                    compra.IdopGartaTia = Convert.ToString(reader["IdopGartaTia"]);
                    compra.IdPromo = Convert.ToString(reader["idpromo"]);
                    listaCompras.Add(compra);                    
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaPuntajePromo", "USP_SUMAPUNTAJEPROMO", ex.Message);
                errores = ex.Message;
            }
            finally
            {               
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }          
            return listaCompras;
        }

        /// <summary>
        /// Returns a single count from USP_CANTPROMO for one client, one promo and one date range.
        /// The result is 0 when the procedure returns no row, returns a NULL sum, or the call
        /// fails.
        /// </summary>
        public int CantidadPromo(string idCliente, string idPromo, string fecha1, string fecha2)
        {
            List<Modelos.PuntosComisiones> listaPuntos = new List<Modelos.PuntosComisiones>();
            SqlConnection conexion = null;

            SqlCommand command = null;

            SqlDataReader reader = null;
            DateTime convertirFecha1 = Convert.ToDateTime(fecha1);
            DateTime convertirFecha2 = Convert.ToDateTime(fecha2);
            string fecha1convertida = convertirFecha1.ToString("yyyy/MM/dd");
            string fecha2convertida = convertirFecha2.ToString("yyyy/MM/dd");
            int suma = 0;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_CANTPROMO", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;

                // Both ids are trimmed before they are sent. Because this happens inside the try,
                // a null idPromo or idCliente throws here, is logged, and the method returns 0;
                // finally then sees a connection that is not open and only disposes it.
                command.Parameters.AddWithValue("@IDPROMO", idPromo.Trim());
                command.Parameters.AddWithValue("@FECHA1", fecha1convertida);
                command.Parameters.AddWithValue("@FECHA2", fecha2convertida);
                command.Parameters.AddWithValue("@IDCLIENTE", idCliente.Trim());

                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {

                    // A NULL SUMACAN comes back from Convert.ToString as an empty string and is
                    // treated as 0. If more than one row arrives, the value from the last row
                    // wins.
                    if (Convert.ToString(reader["SUMACAN"]) == "")
                    {
                        suma = 0;
                    }
                    else
                    {
                        suma = Convert.ToInt32(reader["SUMACAN"]);
                    }

                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadPromo", "USP_CANTPROMO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }
            
            return suma;
        }

        /// <summary>
        /// Returns the count from USP_CANTREGALO for the same client, promo and date-range
        /// parameters as CantidadPromo. NULL sums, missing rows and failures are handled the same
        /// way, each giving 0.
        /// </summary>
        public int CantidadRegalo(string idCliente, string idPromo, string fecha1, string fecha2)
        {
            List<Modelos.PuntosComisiones> listaPuntos = new List<Modelos.PuntosComisiones>();
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;
            DateTime convertirFecha1 = Convert.ToDateTime(fecha1);
            DateTime convertirFecha2 = Convert.ToDateTime(fecha2);
            string fecha1convertida = convertirFecha1.ToString("yyyy/MM/dd");
            string fecha2convertida = convertirFecha2.ToString("yyyy/MM/dd");
            int suma = 0;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_CANTREGALO", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;

                command.Parameters.AddWithValue("@IDPROMO", idPromo.Trim());
                command.Parameters.AddWithValue("@FECHA1", fecha1convertida);
                command.Parameters.AddWithValue("@FECHA2", fecha2convertida);
                command.Parameters.AddWithValue("@IDCLIENTE", idCliente.Trim());

                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {

                    // A NULL SUMACAN gives 0. Otherwise the value is converted to int, and with
                    // several rows the last one wins.
                    if (Convert.ToString(reader["SUMACAN"]) == "")
                    {
                        suma = 0;
                    }
                    else
                    {
                        suma = Convert.ToInt32(reader["SUMACAN"]);
                    }

                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadRegalo", "USP_CANTREGALO", ex.Message);
                errores = ex.Message;
            }
            finally
            {

                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }

            return suma;
        }

        /// <summary>
        /// Returns the total from USP_PUNTOSGASTADOS for one client, one promo and one date range.
        /// The result is typed double, but the value is read through Convert.ToInt32. An empty
        /// result, a NULL sum or an error all give 0.
        /// </summary>
        public double PuntosGastados(string idCliente, string idPromo, string fecha1, string fecha2)
        {
            List<Modelos.PuntosComisiones> listaPuntos = new List<Modelos.PuntosComisiones>();
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;
            DateTime convertirFecha1 = Convert.ToDateTime(fecha1);
            DateTime convertirFecha2 = Convert.ToDateTime(fecha2);
            string fecha1convertida = convertirFecha1.ToString("yyyy/MM/dd");
            string fecha2convertida = convertirFecha2.ToString("yyyy/MM/dd");
            double suma = 0;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_PUNTOSGASTADOS", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;

                command.Parameters.AddWithValue("@IDPROMO", idPromo.Trim());
                command.Parameters.AddWithValue("@FECHA1", fecha1convertida);
                command.Parameters.AddWithValue("@FECHA2", fecha2convertida);
                command.Parameters.AddWithValue("@IDCLIENTE", idCliente.Trim());

                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {

                    // The same SUMACAN handling as in CantidadPromo: a NULL becomes 0, and with
                    // several rows only the last row's value is kept.
                    if (Convert.ToString(reader["SUMACAN"]) == "")
                    {
                        suma = 0;
                    }
                    else
                    {
                        suma = Convert.ToInt32(reader["SUMACAN"]);
                    }

                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "PuntosGastados", "USP_PUNTOSGASTADOS", ex.Message);
                errores = ex.Message;
            }
            finally
            {

                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }

            return suma;
        }

        /// <summary>
        /// Lists a client's purchases from USP_LISTARCOMPRASANTIGUAS, giving only the ticket and
        /// payment date for each. A NULL FechaPago raises an exception, which is logged, and the
        /// method returns the rows read before it.
        /// </summary>
        public List<Modelos.Compra> ListarComprasAntiguas(string idcliente)
        {
            List<Modelos.Compra> listaCompras = new List<Modelos.Compra>();
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {       
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_LISTARCOMPRASANTIGUAS", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;

                command.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();
                    compra.Ticket = Convert.ToString(reader["Ticket"]);
                    compra.FechaPago = Convert.ToDateTime(reader["FechaPago"]);
                    listaCompras.Add(compra);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarComprasAntiguas", "USP_LISTARCOMPRASANTIGUAS", ex.Message);
                errores = ex.Message;
            }
            finally
            {              
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }           
            return listaCompras;
        }

        /// <summary>
        /// Returns the product lines of one ticket as Compra objects, each carrying its product
        /// ids, quantity and dispatch. An unknown ticket or a failure gives an empty or partial
        /// list, and in the failure case the message is kept in errores.
        /// </summary>
        public List<Modelos.Compra> ListarProductosxTicket(string ticket)
        {
            List<Modelos.Compra> listaCompras = new List<Modelos.Compra>();

            SqlConnection conexion = null;      
            SqlCommand command = null;        
            SqlDataReader reader = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_LISTAPRODUCTOSXTICKET", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;

                command.Parameters.AddWithValue("@TICKET", ticket);

                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Modelos.Compra compra = new Modelos.Compra();
                    // idProductoPS is filled from the IdProductoGartaTia column, while
                    // IdProductoPais is filled from IdProductoxPais.
                    compra.idProductoPS = Convert.ToString(reader["IdProductoGartaTia"]);
                    compra.Cantidad = Convert.ToInt32(reader["Cantidad"]);
                    compra.Despacho = Convert.ToString(reader["Despacho"]);
                    compra.IdProductoPais = Convert.ToString(reader["IdProductoxPais"]);
                    listaCompras.Add(compra);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarProductosxTicket", "USP_LISTAPRODUCTOSXTICKET", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }
           
            return listaCompras;
        }

        /// <summary>
        /// Returns the purchase count that USP_LISTARCOMPRASTOTALES reports for a client, with the
        /// id trimmed first. A null id, a missing row, a NULL count or a failure each give 0.
        /// </summary>
        public int CantidadCompras(string idCliente)
        {
            List<Modelos.PuntosComisiones> listaPuntos = new List<Modelos.PuntosComisiones>();
            SqlConnection conexion = null;          
            SqlCommand command = null;        
            SqlDataReader reader = null;          
            int cantidad=0;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_LISTARCOMPRASTOTALES", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@IDCLIENTE", idCliente.Trim());

                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // An empty string, which is how a NULL CANTIDAD comes back, maps to 0.
                    // Otherwise the value is converted, and with several rows the last row wins.
                    cantidad = Convert.ToString(reader["CANTIDAD"]) == "" ? 0 : Convert.ToInt32(reader["CANTIDAD"]);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadCompras", "USP_LISTARCOMPRASTOTALES", ex.Message);
                errores = ex.Message;
            }
            finally
            {
               
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }
           
            return cantidad;
        }

        /// <summary>
        /// Returns the stock date and quantity pairs for one product id from
        /// USP_OBTENERHORACOMPRASTOCK, with both values kept as text. The list is never empty: when
        /// nothing was read, including after a logged failure, it holds one entry with fecha "0"
        /// and cantidad "0".
        /// </summary>
        public List<Modelos.HoraCantidad> ObtenerHoraCompraStock(string IDPPS)
        {
            List<Modelos.HoraCantidad> listaCompras = new List<Modelos.HoraCantidad>();
            SqlConnection conexion = null;
            SqlCommand command = null;
            SqlDataReader reader = null;   
            try
            {
                conexion = Conexion.getInstance().Conectar();
                command = new SqlCommand("USP_OBTENERHORACOMPRASTOCK", conexion);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@IDPRODUCTO", IDPPS.Trim());

                reader = null;
                conexion.Open();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Modelos.HoraCantidad compra = new Modelos.HoraCantidad();
                    // A NULL fechaStock comes back from Convert.ToString as an empty string and is
                    // stored as "0", the same marker the empty-result case uses. Callers therefore
                    // cannot tell a missing date from no rows.
                    if (Convert.ToString(reader["fechaStock"]) == "" | Convert.ToString(reader["fechaStock"]) == null)
                    {
                        compra.fecha = "0";
                    }
                    else
                    {
                        compra.fecha = Convert.ToString(reader["fechaStock"]);                        
                    }
                    // Cantidad is copied as text with no conversion, so a NULL quantity becomes an
                    // empty string here rather than "0".
                    compra.cantidad = reader["Cantidad"].ToString();
                    listaCompras.Add(compra);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ObtenerHoraCompraStock", "USP_OBTENERHORACOMPRASTOCK", ex.Message);
                errores = ex.Message;
              
            }
            finally
            {
              
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                command.Dispose();
            }
           
            // This runs after finally, so the placeholder entry is added both when the product has
            // no rows and when the query failed before reading any.
            if (listaCompras.Count == 0)
            {
                Modelos.HoraCantidad compra = new Modelos.HoraCantidad();
                compra.fecha = "0";
                compra.cantidad = "0";
                listaCompras.Add(compra);
            }
            return listaCompras;
        }
    }
}
