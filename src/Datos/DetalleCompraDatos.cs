/*
 * Reads and updates purchase records for one ticket, and builds lookup lists, by running stored
 * procedures on connections taken from the shared Conexion singleton. Callers get the one instance
 * from getInstance and may then call the methods in any order, because none of them calls another.
 * Every method except ListadoEstadoDetalle opens a connection, runs one procedure, copies each
 * result row into a new model object and closes the connection again. On failure every
 * database-backed method logs through RegistrarError. The ticket-based lists then store the
 * message in errores and return whatever rows were read, while the lookup and update methods
 * rethrow.
 */
using Modelos;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using static Modelos.Compra;
using static Modelos.Cliente;

namespace Datos
{
    /// <summary>
    /// Single shared data-access object; the private constructor leaves getInstance as the only way
    /// to obtain it.
    /// </summary>
    public class DetalleCompraDatos
    {
        /// <summary>
        /// Holds the single instance, created on the first getInstance call.
        /// </summary>
        private static DetalleCompraDatos _detalleCompraDatos;
        /// <summary>
        /// Overwritten with the exception message whenever a ticket-based list method catches a
        /// failure, so each failure replaces the previous message.
        /// </summary>
        string errores = "";

        private DetalleCompraDatos() { }
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static DetalleCompraDatos getInstance()
        {
            if (_detalleCompraDatos == null)
            {
                _detalleCompraDatos = new DetalleCompraDatos();
            }
            return _detalleCompraDatos;
        }
        /// <summary>
        /// Returns the detail lines of the purchase identified by ticket, one DetalleCompra per row
        /// of USP_ListarDetalleCompraByTicket. On any exception the error is logged and the list is
        /// returned with only the rows read before the failure, so an empty list can mean either no
        /// lines or a failed query.
        /// </summary>
        public List<DetalleCompra> ListaDetalleCompraDelCliente(String ticket)
        {
            List<DetalleCompra> detalleCompraLista = new List<DetalleCompra>();
            SqlConnection sqlCon = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;


            try
            {

                sqlCon = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_ListarDetalleCompraByTicket", sqlCon);
                cmd.CommandType = CommandType.StoredProcedure;

                // The ticket string is sent as the procedure's @ticket parameter, with the SQL
                // type inferred from the .NET string.
                cmd.Parameters.AddWithValue("@ticket", ticket);

                dr = null;

                // The connection is opened only after the command and its parameter are fully
                // built; the finally block closes it only if it reached the Open state.
                sqlCon.Open();

                dr = cmd.ExecuteReader();

                // Each Read advances to the next row, and the loop ends when the result set is
                // exhausted; zero rows leave the list empty.
                while (dr.Read())
                {

                    DetalleCompra deC = new DetalleCompra();

                    deC.Nombre = Convert.ToString(dr["Nombre"]);
                    deC.Foto = Convert.ToString(dr["Foto"]);
                    deC.Cantidad = Convert.ToInt32(dr["Cantidad"]);
                    // The SubTotal column is stored in MontoTotalNeto here, whereas
                    // ListaDetalleCompraGeneral stores the same column in SubTotalDC.
                    deC.MontoTotalNeto = Convert.ToDouble(dr["SubTotal"]);
                    deC.IdProductoPeruShop = Convert.ToString(dr["IdProductoPeruShop"]);
                    deC.CantiPS = Convert.ToInt32(dr["CantiPeruShop"]);
                    deC.PrecioPS = Convert.ToDouble(dr["preciPeruShop"]);
                    // The idLinea column is kept as text in LineaSend rather than parsed as a
                    // number.
                    deC.LineaSend = Convert.ToString(dr["idLinea"]);
                    deC.Puntos = Convert.ToInt32(dr["Puntos"]);
                    deC.precioStr = Convert.ToString(dr["precioStr"]);
                    deC.idPaquete = Convert.ToString(dr["IdPaquete"]);
                    deC.CodigoProductoDC = Convert.ToString(dr["CodigoProducto"]);


                    detalleCompraLista.Add(deC);

                }
                dr.Close();

            }
            catch (Exception ex)
            {
                // Logs the class, method and procedure names with the message, then keeps the
                // message in errores instead of rethrowing, so the caller receives the partial
                // list.
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListaDetalleCompraDelCliente", "USP_ListarDetalleCompraByTicket", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                // Close runs only on an open connection; the connection and command are then
                // disposed whether or not the query succeeded.
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                sqlCon.Dispose();
                cmd.Dispose();
            }

            return detalleCompraLista;
        }

        /// <summary>
        /// Same flow as ListaDetalleCompraDelCliente against USP_ListaCompraPendientePagoByTicket,
        /// but each row fills fewer fields and adds the voucher photo path.
        /// </summary>
        public List<DetalleCompra> ListaCompraPendientePagoDelCliente(String ticket)
        {
            List<DetalleCompra> detalleCompraLista = new List<DetalleCompra>();
            SqlConnection sqlCon = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;


            try
            {

                sqlCon = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_ListaCompraPendientePagoByTicket", sqlCon);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ticket", ticket);

                dr = null;

                sqlCon.Open();

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    DetalleCompra deC = new DetalleCompra();

                    deC.Nombre = Convert.ToString(dr["Nombre"]);
                    deC.Foto = Convert.ToString(dr["Foto"]);
                    deC.Cantidad = Convert.ToInt32(dr["Cantidad"]);
                    deC.MontoTotalNeto = Convert.ToDouble(dr["SubTotal"]);
                    deC.IdProductoPeruShop = Convert.ToString(dr["IdProductoPeruShop"]);
                    // The result-set column is spelled FotoVaucher and the property FotoVoucher;
                    // the lookup is by name, so renaming the column breaks the read.
                    deC.FotoVoucher = Convert.ToString(dr["FotoVaucher"]);

                    detalleCompraLista.Add(deC);

                }
                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListaCompraPendientePagoDelCliente", "USP_ListaCompraPendientePagoByTicket", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                sqlCon.Dispose();
                cmd.Dispose();
            }

            return detalleCompraLista;
        }

        /// <summary>
        /// Returns rows from LISTARDETALLECOMPRAGENERAL for the ticket. Each DetalleCompra carries
        /// both line fields and the purchase fields ending in COM, and ActualizarCompraDetalle
        /// later sends those COM fields back.
        /// </summary>
        public List<DetalleCompra> ListaDetalleCompraGeneral(string ticket)
        {
            List<DetalleCompra> detalleCompraLista = new List<DetalleCompra>();
            SqlConnection sqlCon = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;


            try
            {

                sqlCon = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("LISTARDETALLECOMPRAGENERAL", sqlCon);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ticket", ticket);

                dr = null;

                sqlCon.Open();

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    DetalleCompra deC = new DetalleCompra();

                    deC.Nombre = Convert.ToString(dr["Nombre"]);
                    deC.Foto = Convert.ToString(dr["Foto"]);
                    deC.IdProductoPeruShop = Convert.ToString(dr["IdProductoPeruShop"]);
                    deC.Puntos = Convert.ToInt32(dr["Puntos"]);
                    // Cantidad is filled from CantiPeruShop here, while the Cantidad column goes
                    // to CantidadCOM further down.
                    deC.Cantidad = Convert.ToInt32(dr["CantiPeruShop"]);
                    deC.SubTotalDC = Convert.ToDouble(dr["SubTotal"]);
                    deC.PrecioPS = Convert.ToDouble(dr["preciPeruShop"]);
                    deC.CodigoDC = Convert.ToString(dr["Codigo"]);
                    deC.PrecioUnitarioDC = Convert.ToDouble(dr["PrecioUnitario"]);
                    deC.CodigoProductoDC = Convert.ToString(dr["CodigoProducto"]);
                    deC.EstadoCOM = Convert.ToInt32(dr["Estado"]);
                    deC.TipoPagoCOM = Convert.ToString(dr["TipoPago"]);
                    deC.IdopCOM = Convert.ToString(dr["IdopPeruShop"]);
                    deC.CantidadCOM = Convert.ToInt32(dr["Cantidad"]);
                    deC.MontoTotalCOM = Convert.ToDouble(dr["MontoTotal"]);
                    deC.PuntosTotalCOM = Convert.ToDouble(dr["PuntosTotal"]);
                    deC.MontoPagarCOM = Convert.ToDouble(dr["MontoAPagar"]);
                    // montoComision may be NULL and is then mapped to 0 instead of throwing,
                    // unlike the other numeric columns read here.
                    deC.MontoComisionCOM = dr["montoComision"] == DBNull.Value ? 0 : Convert.ToDouble(dr["montoComision"]);
                    deC.TicketCOM = Convert.ToString(dr["Ticket"]);
                    // FechaPago becomes a DateTime and then a short date string in the current
                    // culture, dropping the time part; a NULL FechaPago throws and ends the read.
                    deC.FechaCOM = (Convert.ToDateTime(dr["FechaPago"])).ToShortDateString();
                    // The idTipoCompra column is stored as text in TipoCompraCOM, not in the
                    // idTipoCompra lookup field.
                    deC.TipoCompraCOM = Convert.ToString(dr["idTipoCompra"]);
                    deC.descDespacho = Convert.ToString(dr["Despacho"]);
                    detalleCompraLista.Add(deC);

                }
                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListaDetalleCompraGeneral", "LISTARDETALLECOMPRAGENERAL", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                sqlCon.Dispose();
                cmd.Dispose();
            }

            return detalleCompraLista;
        }

        /// <summary>
        /// Builds the purchase-type lookup from USP_LISTATIPOCOMPRADETALLE. Each row fills only
        /// idTipoCompra and nombreTipoCom, read with ToString so NULLs become empty strings. A
        /// failure is logged and rethrown, so callers never get a partial list.
        /// </summary>
        public List<DetalleCompra> ListadoTipoCompraDetalle()
        {

            SqlConnection sqlcon = null;
            SqlDataReader dr = null;
            List<DetalleCompra> lista = new List<DetalleCompra>();

            try
            {


                sqlcon = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTATIPOCOMPRADETALLE", sqlcon);

                cmd.CommandType = CommandType.StoredProcedure;

                sqlcon.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    DetalleCompra deC = new DetalleCompra();
                    deC.idTipoCompra = dr["IdPackete"].ToString();
                    deC.nombreTipoCom = dr["Packete"].ToString();

                    lista.Add(deC);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListadoTipoCompraDetalle", "USP_LISTATIPOCOMPRADETALLE", ex.Message);
                // The exception is rethrown after logging, and the finally block still closes the
                // connection.
                throw ex;
            }
            finally
            {
                // Only the connection is closed here; Close on a connection that is already closed
                // does nothing.
                sqlcon.Close();
            }
            return lista;
        }
        public List<DetalleCompra> ListadoTipoPagoDetalle()
        {

            SqlConnection sqlcon = null;
            SqlDataReader dr = null;
            List<DetalleCompra> lista = new List<DetalleCompra>();

            try
            {


                sqlcon = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTATIPOCPAGODETALLE", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;

                sqlcon.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    DetalleCompra deC = new DetalleCompra();
                    deC.idTipoPago = dr["ID"].ToString();
                    deC.nombreTipoPago = dr["DESCRIPCION"].ToString();

                    lista.Add(deC);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListadoTipoPagoDetalle", "USP_LISTATIPOCPAGODETALLE", ex.Message);
                throw ex;
            }
            finally
            {
                sqlcon.Close();
            }
            return lista;
        }

        /// <summary>
        /// Builds the dispatch lookup. idDespacho and descDespacho are both taken from the same
        /// column and trimmed of surrounding spaces, so the id and the displayed text are
        /// identical.
        /// </summary>
        public List<DetalleCompra> ListadoDespachoDetalle()
        {
            SqlConnection sqlcon = null;
            SqlDataReader dr = null;
            List<DetalleCompra> lista = new List<DetalleCompra>();

            try
            {

                sqlcon = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADESPACHODETALLE", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;

                sqlcon.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    DetalleCompra deC = new DetalleCompra();
                    deC.idDespacho = dr["IdPeruShop"].ToString().Trim();
                    deC.descDespacho = dr["IdPeruShop"].ToString().Trim();
                    lista.Add(deC);

                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListadoDespachoDetalle", "USP_LISTADESPACHODETALLE", ex.Message);
                throw ex;
            }
            finally
            {
                sqlcon.Close();
            }
            return lista;
        }

        public List<DetalleCompra> ListadoEstadoDetalle()
        {

            List<DetalleCompra> lista = new List<DetalleCompra>();

            try
            {
                DetalleCompra r = new DetalleCompra();
                r.idEstado = 0;
                r.descEstado = "Realizado";
                lista.Add(r);

                DetalleCompra p = new DetalleCompra();
                p.idEstado = 1;
                p.descEstado = "Pendiente";
                lista.Add(p);

                DetalleCompra p2 = new DetalleCompra();
                p2.idEstado = 2;
                p2.descEstado = "Pendiente de Aprobacion";
                lista.Add(p2);

                DetalleCompra a = new DetalleCompra();
                a.idEstado = 3;
                a.descEstado = "Anulado";
                lista.Add(a);


            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListadoEstadoDetalle", "ListadoEstadoDetalle", ex.Message);
                throw ex;
            }
            return lista;
        }
        /// <summary>
        /// Sends one purchase's edited values to USP_ACTUALIZARCOMPRAADMIN, keyed by TicketCOM. Any
        /// failure is logged and rethrown, so the method returns true whenever it returns at all.
        /// The affected-row count is ignored, so a ticket that matches no row also yields true.
        /// </summary>
        public Boolean ActualizarCompraDetalle(DetalleCompra objCompra)
        {

            bool respuesta = false;

            SqlConnection sqlcon = null;

            try
            {
                sqlcon = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZARCOMPRAADMIN", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", objCompra.TicketCOM);
                cmd.Parameters.AddWithValue("@MONTOPAGAR", objCompra.MontoPagarCOM);
                cmd.Parameters.AddWithValue("@MONTOCOMISION", objCompra.MontoComisionCOM);
                cmd.Parameters.AddWithValue("@PUNTOSTOTAL", objCompra.PuntosTotalCOM);
                cmd.Parameters.AddWithValue("@MONTOTOTAL", objCompra.MontoTotalCOM);
                // FechaCOM is a string, the short date produced when ListaDetalleCompraGeneral
                // read it, so the procedure receives text formatted by that culture.
                cmd.Parameters.AddWithValue("@FECHA", objCompra.FechaCOM);
                cmd.Parameters.AddWithValue("@CANTIDADPRO", objCompra.CantidadCOM);
                cmd.Parameters.AddWithValue("@IDOP", objCompra.IdopCOM);
                // The type, payment, state and dispatch values come from the lookup fields
                // idTipoCompra, nombreTipoCom, idTipoPago, idEstado and idDespacho, not from the
                // COM fields that ListaDetalleCompraGeneral fills. The caller must set them on the
                // object before this call.
                cmd.Parameters.AddWithValue("@IDTIPOCOM", objCompra.idTipoCompra);
                cmd.Parameters.AddWithValue("@TIPOCOM", objCompra.nombreTipoCom);
                cmd.Parameters.AddWithValue("@TIPOPAGO", objCompra.idTipoPago);
                cmd.Parameters.AddWithValue("@ESTADO", objCompra.idEstado);
                cmd.Parameters.AddWithValue("@DESPACHO", objCompra.idDespacho);


                sqlcon.Open();
                cmd.ExecuteNonQuery();
                respuesta = true;


            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ActualizarCompraDetalle", "USP_ACTUALIZARCOMPRAADMIN", ex.Message);
                throw ex;
            }
            finally
            {
                sqlcon.Close();
            }


            return respuesta;

        }


        /// <summary>
        /// Runs USP_RETORNARCOMPRA for the ticket. As with ActualizarCompraDetalle, it returns true
        /// whenever the call completes, ignores how many rows changed and rethrows any failure
        /// after logging it.
        /// </summary>
        public Boolean RetornarCompra(string ticket)
        {

            bool respuesta = false;

            SqlConnection sqlcon = null;

            try
            {
                sqlcon = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_RETORNARCOMPRA", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", ticket);
                

                sqlcon.Open();
                cmd.ExecuteNonQuery();
                respuesta = true;


            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "RetornarCompra", "USP_RETORNARCOMPRA", ex.Message);
                throw ex;
            }
            finally
            {
                sqlcon.Close();
            }


            return respuesta;

        }

        /// <summary>
        /// Reads the lines for a ticket from USP_DETALLE_COMPRA_GENERAL into Nombre, Foto, Cantidad
        /// and PrecioPS, using upper-case column names. Failures are logged and swallowed like in
        /// the other ticket lists.
        /// </summary>
        public List<DetalleCompra> ListaDetalleCompraGeneral_Modal(String ticket)
        {
            List<DetalleCompra> detalleCompraLista = new List<DetalleCompra>();
            SqlConnection sqlCon = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;


            try
            {

                sqlCon = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_DETALLE_COMPRA_GENERAL", sqlCon);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", ticket);

                dr = null;

                sqlCon.Open();

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    DetalleCompra deC = new DetalleCompra();

                    deC.Nombre = Convert.ToString(dr["NOMBRE"]);
                    deC.Foto = Convert.ToString(dr["Foto"]);
                    deC.Cantidad = Convert.ToInt32(dr["CANTIDAD"]);
                    // PRECIOUNITARIO is stored in PrecioPS, the same property that the other lists
                    // fill from preciPeruShop.
                    deC.PrecioPS = Convert.ToDouble(dr["PRECIOUNITARIO"]);
                    detalleCompraLista.Add(deC);

                }
                dr.Close();

            }
            catch (Exception ex)
            {
                // Errors from this method are logged under the method name ListaDetalleCompraCall.
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListaDetalleCompraCall", "USP_DETALLE_COMPRA_GENERAL", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                sqlCon.Dispose();
                cmd.Dispose();
            }

            return detalleCompraLista;
        }

        public List<DatosDeliveryCall> ListaDetalleDatosCall(String ticket)
        {
            List<DatosDeliveryCall> dlist = new List<DatosDeliveryCall>();
            SqlConnection sqlCon = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;


            try
            {

                sqlCon = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_DATOS_DELIVERY_CALL_TICKET", sqlCon);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", ticket);

                dr = null;

                sqlCon.Open();

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    DatosDeliveryCall deC = new DatosDeliveryCall();

                    deC.Nombres = dr["NOMBRES"].ToString();
                    deC.Apellidos = dr["APELLIDOS"].ToString();
                    deC.Celular = dr["CELULAR"].ToString();
                    deC.Correo = dr["CORREO"].ToString();
                    deC.Tipo_Documento = dr["TIPO_DOC"].ToString();
                    deC.Documento = dr["DOCUMENTO"].ToString();
                    deC.Direccion = dr["DIRECCION"].ToString();
                    deC.Referencia = dr["REFERENCIA"].ToString();
                    // Latitude and longitude are kept as text exactly as returned, with no numeric
                    // parsing.
                    deC.Latitud = dr["LATITUD"].ToString();
                    deC.Longitud = dr["LONGITUD"].ToString();
                    deC.Comprobante = dr["COMPROBANTE"].ToString();
                    deC.Doc_Comprobante = dr["DOC_COMPROBANTE"].ToString();
                    deC.MontoCompra = Convert.ToDouble(dr["MontoAPagar"]);


                    dlist.Add(deC);

                }
                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListaDetalleDatosCall", "USP_LISTA_DATOS_DELIVERY_CALL_TICKET", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                sqlCon.Dispose();
                cmd.Dispose();
            }

            return dlist;
        }
        /// <summary>
        /// Builds DetalleQR entries for a ticket from USP_GET_DETAIL_DATA_DELIVERY; failures are
        /// logged and swallowed like in the other ticket lists.
        /// </summary>
        public List<DetalleQR> ListaDetalleDatosQR(String ticket)
        {
            List<DetalleQR> dlist = new List<DetalleQR>();
            SqlConnection sqlCon = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;


            try
            {

                sqlCon = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_GET_DETAIL_DATA_DELIVERY", sqlCon);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", ticket);

                dr = null;

                sqlCon.Open();

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    DetalleQR deC = new DetalleQR();

                    deC.ticket = dr["Ticket"].ToString();
                    deC.comprobante = dr["COMPROBANTE"].ToString();
                    // The document number depends on the receipt type. When COMPROBANTE equals
                    // exactly Boleta, with the comparison case-sensitive and untrimmed, the
                    // trimmed NumeroDoc is used; otherwise the trimmed RUC is used. For example,
                    // COMPROBANTE values of boleta or of Boleta with a trailing space both take
                    // the RUC branch.
                    deC.doc_comprobante = dr["COMPROBANTE"].ToString() == "Boleta" ? dr["NumeroDoc"].ToString().Trim() : dr["RUC"].ToString().Trim();
                    // The billing address comes from DIRECCION_RUC and the delivery address from
                    // DIRECCION, so the two may differ for the same ticket.
                    deC.direccion_facturacion = dr["DIRECCION_RUC"].ToString();
                    deC.direccion_delivery = dr["DIRECCION"].ToString();


                    dlist.Add(deC);

                }
                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DetalleCompraDatos", "ListaDetalleDatosQR", "USP_GET_DETAIL_DATA_DELIVERY", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                sqlCon.Dispose();
                cmd.Dispose();
            }

            return dlist;
        }
    }
}
