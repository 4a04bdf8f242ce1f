/*
 * Reads and writes purchase records through SQL Server stored procedures, opening a new connection
 * per method from Conexion.getInstance().Conectar(). The Visa registration path first asks
 * GenerarTicket for a ticket code. It then inserts the purchase header and one detail row per cart
 * item inside a single SqlTransaction, returning the ticket on success or an empty string after
 * rollback. Each list method runs one procedure and maps every reader row into a new Compra,
 * filling only the columns that procedure returns. Failures go to RegistrarError; most methods
 * also keep the message in the shared errores field and return what they have, while the four
 * general report methods rethrow.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public partial class CompraDatos
    {
        /// <summary>
        /// Returns the new ticket code when the header and all detail rows commit, or an empty
        /// string when any insert fails and the transaction is rolled back. compra.CodCliente and
        /// compra.PaqueteSocio must not be null, because Trim is called on them while the
        /// parameters are built.
        /// </summary>
        public string RegistrarCompraAndDetalleVisa(Compra compra, List<ProductoCarrito> listaCarrito)
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;
            string ticket = "";
            // The ticket comes from a separate call with its own connection, made before trans
            // exists. That call is not part of the transaction below, so the rollback does not
            // undo it.
            ticket = GenerarTicket();

            // Connecting, opening and BeginTransaction happen before the try block. An exception
            // at any of these steps, or while the parameters are built, reaches the caller
            // directly, without going through RegistrarError or a rollback.
            conexion = Conexion.getInstance().Conectar();
            conexion.Open();
            SqlTransaction trans = conexion.BeginTransaction();

            // The header procedure receives the Compra fields but no ticket parameter; only the
            // detail rows below carry the ticket.
            comando = new SqlCommand("SP_RegistrarCompra", conexion);
            comando.CommandType = CommandType.StoredProcedure;

            // Each name must match the procedure's declared parameter exactly as written,
            // including @Aauthorization_Code and @depostioFraccionado. AddWithValue infers each
            // SQL type from the CLR type of the value it is given.
            comando.Parameters.AddWithValue("@idopPeruShop", compra.IdopPeruShop);
            comando.Parameters.AddWithValue("@codCliente", compra.CodCliente.Trim());
            comando.Parameters.AddWithValue("@cantidad", compra.Cantidad);
            comando.Parameters.AddWithValue("@montoTotal", compra.MontoTotal);
            comando.Parameters.AddWithValue("@puntosTotal", compra.PuntosTotal);
            comando.Parameters.AddWithValue("@puntosTotalPromo", compra.PuntosTotalPromo);
            comando.Parameters.AddWithValue("@montoAPagar", compra.MontoAPagar);
            comando.Parameters.AddWithValue("@fechaPago", compra.FechaPago);
            comando.Parameters.AddWithValue("@fechaStock", compra.FechaStock);
            comando.Parameters.AddWithValue("@estado", compra.Estado);
            comando.Parameters.AddWithValue("@tipoPago", compra.TipoPago);
            comando.Parameters.AddWithValue("@idTipoCompra", compra.idTipoCompra);
            comando.Parameters.AddWithValue("@tipoCompra", compra.TipoCompra);
            comando.Parameters.AddWithValue("@montoComi", compra.montoComision);
            comando.Parameters.AddWithValue("@cantPromo", compra.cantPromo);
            comando.Parameters.AddWithValue("@idpromo", compra.IdPromo);
            comando.Parameters.AddWithValue("@cantRegalo", compra.cantRegalo);
            comando.Parameters.AddWithValue("@puntosGastados", compra.puntosGastados);
            comando.Parameters.AddWithValue("@montoComiCI", compra.montoComisionCI);
            comando.Parameters.AddWithValue("@IdPago", compra.IdPago);
            comando.Parameters.AddWithValue("@Transaction_Date", compra.Transaction_Date);
            comando.Parameters.AddWithValue("@Merchant", compra.Merchant);
            comando.Parameters.AddWithValue("@Id_Unico", compra.Id_Unico);
            comando.Parameters.AddWithValue("@Transaction_ID", compra.Transaction_ID);
            comando.Parameters.AddWithValue("@CardS", compra.CardS);
            comando.Parameters.AddWithValue("@Aauthorization_Code", compra.Aauthorization_Code);
            comando.Parameters.AddWithValue("@AMOUNT", compra.AMOUNT);
            comando.Parameters.AddWithValue("@CURRENCY", compra.CURRENCY);
            comando.Parameters.AddWithValue("@BRAND", compra.BRAND);
            comando.Parameters.AddWithValue("@STATUSS", compra.STATUSS);
            comando.Parameters.AddWithValue("@ACTION_DESCRIPTION", compra.ACTION_DESCRIPTION);
            comando.Parameters.AddWithValue("@NotaDelivery", compra.NotaDelivery);
            comando.Parameters.AddWithValue("@COMPROBANTE", compra.Comprobante);
            comando.Parameters.AddWithValue("@RUC", compra.Ruc);
            comando.Parameters.AddWithValue("@PAQUETE", compra.PaqueteSocio.Trim());
            comando.Parameters.AddWithValue("@CORAZONES", compra.Corazones);
            // A zero deposit is sent as the double literal 0.00, so in that case the parameter
            // type is inferred from double rather than from DepositoTotal's own type.
            if (compra.DepositoTotal == 0)
            {
                comando.Parameters.AddWithValue("@depositoTotal", 0.00);
            }
            else
            {
                comando.Parameters.AddWithValue("@depositoTotal", compra.DepositoTotal);
            }
            comando.Parameters.AddWithValue("@depostioFraccionado", compra.DepositoFraccionado);
            comando.Parameters.AddWithValue("@fechaDeposito", compra.FechaDeposito);
            // Only an exact empty string becomes DBNull. A Despacho made only of spaces is sent as
            // text, and a null Despacho takes the else branch and is passed as it is.
            if (compra.Despacho == "")
            {
                comando.Parameters.AddWithValue("@despacho", DBNull.Value);
            }
            else
            {
                comando.Parameters.AddWithValue("@despacho", compra.Despacho);
            }

            try
            {
                // SqlClient requires every command run on a connection with an open local
                // transaction to have that transaction assigned. Without this line ExecuteNonQuery
                // throws InvalidOperationException.
                comando.Transaction = trans;
                comando.ExecuteNonQuery();

                // Each cart item gets its own command and detail row, all tied to the same ticket
                // and transaction, and an empty list commits the header alone. If the third item
                // fails, for example, the header and the first two details are rolled back
                // together.
                foreach (ProductoCarrito item in listaCarrito)
                {
                    SqlCommand comando2 = new SqlCommand("SP_RegistrarDetalleCompra", conexion);
                    comando2.CommandType = CommandType.StoredProcedure;

                    comando2.Parameters.AddWithValue("@ticket", ticket);
                    comando2.Parameters.AddWithValue("@codProducto", item.Codigo);
                    comando2.Parameters.AddWithValue("@cantidad", item.Cantidad);
                    comando2.Parameters.AddWithValue("@subTotal", item.SubTotal);
                    comando2.Parameters.AddWithValue("@precioUnitario", item.PrecioUnitario);
                    comando2.Parameters.AddWithValue("@cantiPS", item.cantidadPeruShop);
                    comando2.Parameters.AddWithValue("@preciPS", item.montoSend);
                    comando2.Parameters.AddWithValue("@precioStr", item.precioStr);
                    comando2.Parameters.AddWithValue("@puntos", item.PuntosPromocion);
                    comando2.Transaction = trans;
                    // CommandTimeout is in seconds, so each detail insert may run for up to 90000
                    // seconds (25 hours) before timing out.
                    comando2.CommandTimeout = 90000;
                    comando2.ExecuteNonQuery();
                }

                // Commit runs only after every insert has succeeded; this is the point where the
                // header and all details become permanent together.
                trans.Commit();
            }

            catch (Exception ex)
            {

                // Every failure in the try block is logged under SP_RegistrarCompra, whichever
                // command threw.
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistrarCompraAndDetalleVisa", "SP_RegistrarCompra", ex.Message);
                errores = ex.Message;
                // Rollback undoes the header and any detail rows already inserted. Clearing ticket
                // then makes the empty string the caller's failure signal.
                trans.Rollback();
                ticket = "";
            }
            finally
            {
                // The connection is closed if still open and then disposed on every path out of
                // the try, whether it committed or rolled back.
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
            }

            return ticket;
        }
        public string GenerarTicket()
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;
            conexion = Conexion.getInstance().Conectar();
            conexion.Open();

            comando = new SqlCommand("SP_GenerarTicketCompra ", conexion);
            comando.CommandType = CommandType.StoredProcedure;
            // The output parameter is declared as VarChar with size 9. Its Value is filled only
            // after ExecuteNonQuery completes, so it is read afterwards.
            comando.Parameters.Add("@CodGenerado", SqlDbType.VarChar, 9).Direction = ParameterDirection.Output;

            string codigo = "";

            try
            {
                comando.ExecuteNonQuery();

                // Convert.ToString turns a DBNull result into an empty string, so a procedure that
                // sets no code also yields "".
                codigo = Convert.ToString(comando.Parameters["@CodGenerado"].Value);
            }

            catch (Exception ex)
            {

                // On failure codigo keeps its initial empty string, and that is what the caller
                // receives.
                Conexion.getInstance().RegistrarError("CompraDatos", "GenerarTicket", "SP_GenerarTicketCompra", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                comando.Dispose();
            }
            return codigo;
        }
        /// <summary>
        /// Follows the same steps as GenerarTicket, but calls SP_GenerarCodigoDetalleCompra with an
        /// 8-character output and a 90000-second timeout. Returns the code, or an empty string on
        /// failure.
        /// </summary>
        public string GenerarCodDetalleCompra()
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;
            conexion = Conexion.getInstance().Conectar();
            conexion.Open();

            comando = new SqlCommand("SP_GenerarCodigoDetalleCompra ", conexion);
            comando.CommandType = CommandType.StoredProcedure;
            comando.Parameters.Add("@CodGenerado", SqlDbType.VarChar, 8).Direction = ParameterDirection.Output;

            string codigo = "";

            try
            {
                comando.CommandTimeout = 90000;
                comando.ExecuteNonQuery();

                codigo = Convert.ToString(comando.Parameters["@CodGenerado"].Value);
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "GenerarCodDetalleCompra", "SP_GenerarCodigoDetalleCompra", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                comando.Dispose();
            }

            return codigo;
        }

        /// <summary>
        /// Returns one Compra per row of SP_ListarComprasByCliente with only FechaPago and
        /// PuntosTotal filled; every other property keeps the default of a new Compra.
        /// </summary>
        public List<Compra> ListarComprasByCliente(string numDocCliente)
        {
            List<Compra> listaCompras = new List<Compra>();
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader registro = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                comando = new SqlCommand("SP_ListarComprasByCliente", conexion) { CommandType = CommandType.StoredProcedure, };
                // numDocCliente is bound to @idcliente as given, without trimming.
                comando.Parameters.AddWithValue("@idcliente", numDocCliente);
                registro = null;
                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra c = new Compra();

                    // A DBNull FechaPago or PuntosTotal makes Convert throw, which ends the loop.
                    // Rows already added are still returned, because the catch does not clear the
                    // list.
                    c.FechaPago = Convert.ToDateTime(registro["FechaPago"]);
                    c.PuntosTotal = Convert.ToDouble(registro["PuntosTotal"]);
                    listaCompras.Add(c);
                }
                registro.Close();
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and kept in errores, and the method returns
                // normally. The list alone therefore does not tell an empty result apart from a
                // failed one.
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarComprasByCliente", "SP_ListarComprasByCliente", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                comando.Dispose();
            }

            return listaCompras;
        }
        /// <summary>
        /// Lists the client's purchases to complete via USP_ListarComprasACompletar. It maps the
        /// same columns as ListaComprasPendientesDelClienteDeposito, plus HasDelivery.
        /// </summary>
        public List<Compra> ListaComprasCompletarDelClienteDeposito(string numDocCliente)
        {
            List<Compra> listaComprasPendientes = new List<Compra>();
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader registro = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                // The bracketed name is passed as it is; SQL Server accepts a quoted identifier as
                // the procedure name.
                comando = new SqlCommand("[USP_ListarComprasACompletar]", conexion)
                {
                    CommandType = CommandType.StoredProcedure
                };
                comando.Parameters.AddWithValue("@idcliente", numDocCliente);

                registro = null;
                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra x = new Compra();
                    x.Ticket = Convert.ToString(registro["Ticket"]);
                    x.Cantidad = Convert.ToInt32(registro["Cantidad"]);
                    x.MontoAPagar = Convert.ToDouble(registro["MontoAPagar"]);
                    x.PuntosTotal = Convert.ToDouble(registro["PuntosTotal"]);
                    x.PuntosTotalPromo = Convert.ToDouble(registro["puntosTotalPromo"]);
                    // FechaPago is read as text into FechaPago2 rather than as a DateTime, so its
                    // format is whatever Convert.ToString produces for the column value under the
                    // current culture.
                    x.FechaPago2 = Convert.ToString(registro["FechaPago"]);
                    x.Estado = Convert.ToInt32(registro["Estado"]);
                    x.FotoVaucher = Convert.ToString(registro["FotoVaucher"]);
                    x.Despacho = Convert.ToString(registro["Despacho"]);
                    x.ApodoYW = Convert.ToString(registro["Apodo"]);
                    x.NombreCliente = Convert.ToString(registro["NOMBRECOMPLETO"]);
                    x.idTipoCompra = Convert.ToString(registro["idTipoCompra"]);
                    x.TipoCompra = Convert.ToString(registro["TipoCompra"]);
                    x.NotaDelivery = Convert.ToString(registro["NotaDelivery"]);
                    x.Ruc = Convert.ToString(registro["RUC"]);
                    // Convert.ToBoolean throws on DBNull, so the procedure must return a non-null
                    // HasDelivery for every row or the read stops here.
                    x.HasDelivery = Convert.ToBoolean(registro["HasDelivery"]);
                    listaComprasPendientes.Add(x);
                }

                registro.Close();
            }

            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasPendientesDelClienteDeposito", "USP_ListarComprasPendientes", ex.Message);
                errores = ex.Message;
            }

            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                comando.Dispose();
            }

            return listaComprasPendientes;
        }
        /// <summary>
        /// Lists pending purchases for the client via USP_ListarComprasPendientes. Null text
        /// columns become empty strings through Convert.ToString, while a null Cantidad,
        /// MontoAPagar, PuntosTotal, puntosTotalPromo or Estado throws and stops the read.
        /// </summary>
        public List<Compra> ListaComprasPendientesDelClienteDeposito(string numDocCliente)
        {
            List<Compra> listaComprasPendientes = new List<Compra>();
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader registro = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                comando = new SqlCommand("USP_ListarComprasPendientes", conexion)
                {
                    CommandType = CommandType.StoredProcedure
                };
                comando.Parameters.AddWithValue("@idcliente", numDocCliente);

                registro = null;
                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra x = new Compra();
                    x.Ticket = Convert.ToString(registro["Ticket"]);
                    x.Cantidad = Convert.ToInt32(registro["Cantidad"]);
                    x.MontoAPagar = Convert.ToDouble(registro["MontoAPagar"]);
                    x.PuntosTotal = Convert.ToDouble(registro["PuntosTotal"]);
                    x.PuntosTotalPromo = Convert.ToDouble(registro["puntosTotalPromo"]);
                    x.FechaPago2 = Convert.ToString(registro["FechaPago"]);
                    x.Estado = Convert.ToInt32(registro["Estado"]);
                    x.FotoVaucher = Convert.ToString(registro["FotoVaucher"]);
                    x.Despacho = Convert.ToString(registro["Despacho"]);
                    x.ApodoYW = Convert.ToString(registro["Apodo"]);
                    x.NombreCliente = Convert.ToString(registro["NOMBRECOMPLETO"]);
                    x.idTipoCompra = Convert.ToString(registro["idTipoCompra"]);
                    x.TipoCompra = Convert.ToString(registro["TipoCompra"]);
                    x.NotaDelivery = Convert.ToString(registro["NotaDelivery"]);
                    x.Ruc = Convert.ToString(registro["RUC"]);
                    listaComprasPendientes.Add(x);
                }

                registro.Close();
            }

            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasPendientesDelClienteDeposito", "USP_ListarComprasPendientes", ex.Message);
                errores = ex.Message;
            }

            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                comando.Dispose();
            }

            return listaComprasPendientes;
        }

        /// <summary>
        /// Lists completed purchases for the client through USP_ListarComprasRealizadas. It fills
        /// fewer fields than the pending list: no client name, RUC, idTipoCompra or NotaDelivery.
        /// </summary>
        public List<Compra> ListaComprasRealizadasDelCliente(string numDocCliente)
        {
            List<Compra> listaComprasRealizadas = new List<Compra>();
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader registro = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                comando = new SqlCommand("USP_ListarComprasRealizadas", conexion)
                {
                    CommandType = CommandType.StoredProcedure
                };
                comando.Parameters.AddWithValue("@idcliente", numDocCliente);

                registro = null;
                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra x = new Compra();
                    x.Ticket = Convert.ToString(registro["Ticket"]);
                    x.Cantidad = Convert.ToInt32(registro["Cantidad"]);
                    x.MontoAPagar = Convert.ToDouble(registro["MontoAPagar"]);
                    x.PuntosTotal = Convert.ToDouble(registro["PuntosTotal"]);
                    x.PuntosTotalPromo = Convert.ToDouble(registro["puntosTotalPromo"]);
                    x.FechaPago2 = Convert.ToString(registro["FechaPago"]);
                    x.Estado = Convert.ToInt32(registro["Estado"]);
                    x.FotoVaucher = Convert.ToString(registro["FotoVaucher"]);
                    x.Despacho = Convert.ToString(registro["Despacho"]);
                    x.ApodoYW = Convert.ToString(registro["Apodo"]);
                    x.TipoCompra = Convert.ToString(registro["TipoCompra"]);
                    listaComprasRealizadas.Add(x);
                }

                registro.Close();
            }

            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasRealizadasDelCliente", "USP_ListarComprasRealizadas", ex.Message);
                errores = ex.Message;
            }

            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                comando.Dispose();
            }

            return listaComprasRealizadas;
        }
        public List<Compra> ListaComprasRealizadasVisaNet(string idcliente)
        {
            List<Compra> listaComprasRealizadas = new List<Compra>();
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader registro = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                comando = new SqlCommand("USP_ListarComprasRealizadasVisaNet", conexion)
                {
                    CommandType = CommandType.StoredProcedure
                };
                comando.Parameters.AddWithValue("@idcliente", idcliente);

                registro = null;
                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra x = new Compra();
                    x.Ticket = Convert.ToString(registro["Ticket"]);
                    x.Cantidad = Convert.ToInt32(registro["Cantidad"]);
                    x.MontoAPagar = Convert.ToDouble(registro["MontoAPagar"]);
                    x.PuntosTotal = Convert.ToDouble(registro["PuntosTotal"]);
                    x.PuntosTotalPromo = Convert.ToDouble(registro["puntosTotalPromo"]);
                    x.FechaPago2 = Convert.ToString(registro["FechaPago"]);
                    x.Estado = Convert.ToInt32(registro["Estado"]);
                    x.FotoVaucher = Convert.ToString(registro["FotoVaucher"]);
                    x.Despacho = Convert.ToString(registro["Despacho"]);
                    x.ApodoYW = Convert.ToString(registro["Apodo"]);
                    x.TipoCompra = Convert.ToString(registro["TipoCompra"]);
                    listaComprasRealizadas.Add(x);
                }

                registro.Close();
            }

            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasRealizadasVisaNet", "USP_ListarComprasRealizadasVisaNet", ex.Message);
                errores = ex.Message;
            }

            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                comando.Dispose();
            }

            return listaComprasRealizadas;
        }
        /// <summary>
        /// Loads every row returned by USP_LISTACOMPRASGENERALMISCOMPRAS, with no filter parameter.
        /// Unlike the client lists, a failure is logged and rethrown, so callers get an exception
        /// instead of a partial list.
        /// </summary>
        public List<Compra> ListaComprasGeneralMisCompras()
        {
            List<Compra> listaComprasRealizadas = new List<Compra>();
            SqlConnection conexion = null;
            SqlDataReader registro = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_LISTACOMPRASGENERALMISCOMPRAS", conexion);
                comando.CommandType = CommandType.StoredProcedure;

                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra x = new Compra();
                    x.Ticket = registro["TICKET"].ToString();
                    x.FechaPagoReporte = registro["FECHA"].ToString();
                    x.IdopPeruShop = registro["IDOP"].ToString();
                    x.Cantidad = Convert.ToInt32(registro["CANTIDAD"].ToString());
                    x.MontoAPagar = Convert.ToDouble(registro["MONTO"].ToString());
                    x.PuntosTotal = Convert.ToDouble(registro["PUNTOS"].ToString());
                    x.Estado = Convert.ToInt32(registro["ESTADO"].ToString());
                    x.NombreCliente = registro["NOMBRES"].ToString();
                    x.ApellidoPat = registro["APELLIDOPAT"].ToString();
                    x.ApellidoMat = registro["APELLIDOMAT"].ToString();
                    x.FotoVaucher = registro["FOTOVOUCH"].ToString();
                    // The column names DESCPACHO, FOTOVOUCH and TIPOPAG must match the procedure's
                    // result set exactly as spelled here.
                    x.Despacho = registro["DESCPACHO"].ToString();
                    x.TipoPago = registro["TIPOPAG"].ToString();

                    listaComprasRealizadas.Add(x);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasGeneralMisCompras", "USP_LISTACOMPRASGENERALMISCOMPRAS", ex.Message);
                throw ex;
            }
            finally
            {
                // The finally closes the connection whether the read finished or the exception is
                // being rethrown.
                conexion.Close();
            }

            return listaComprasRealizadas;
        }
        /// <summary>
        /// Runs the general purchase report for a window computed from the local clock and returns
        /// one Compra per row. The procedure's error is logged and rethrown to the caller.
        /// </summary>
        public List<Compra> ListaComprasGeneral()
        {
            List<Compra> listaComprasRealizadas = new List<Compra>();
            SqlConnection conexion = null;
            SqlDataReader registro = null;

            // @FECHA1 comes from now minus three hours and @FECHA2 from now minus one day, both
            // cut to a date. At 10:00 @FECHA1 is today and @FECHA2 yesterday. At 02:00 the
            // three-hour shift also lands on yesterday, so both parameters name the same day.
            DateTime fecha = DateTime.Now.AddHours(-3);

            DateTime fecha2 = DateTime.Now.AddDays(-1);

            // In a custom .NET format string, '/' is replaced by the current culture's date
            // separator. The values are sent as strings, so the procedure receives text rather
            // than date values.
            string dia1 = fecha.ToString("yyyy/MM/dd");
            string dia2 = fecha2.ToString("yyyy/MM/dd");

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_LISTACOMPRASGENERAL", conexion) { CommandType = CommandType.StoredProcedure };

                comando.Parameters.AddWithValue("@FECHA1", dia1);
                comando.Parameters.AddWithValue("@FECHA2", dia2);
                // A CommandTimeout of 0 removes the time limit, so the call waits however long the
                // procedure runs.
                comando.CommandTimeout = 0;

                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra x = new Compra();
                    x.Ticket = registro["TICKET"].ToString();
                    x.FechaPagoReporte = registro["FECHA"].ToString();
                    x.IdopPeruShop = registro["IDOP"].ToString();
                    x.Cantidad = Convert.ToInt32(registro["CANTIDAD"].ToString());
                    x.MontoAPagar = Convert.ToDouble(registro["MONTO"].ToString());
                    x.PuntosTotal = Convert.ToDouble(registro["PUNTOS"].ToString());
                    x.Estado = Convert.ToInt32(registro["ESTADO"].ToString());
                    x.NombreCliente = registro["NOMBRES"].ToString();
                    x.ApellidoPat = registro["APELLIDOPAT"].ToString();
                    x.ApellidoMat = registro["APELLIDOMAT"].ToString();
                    x.Despacho = registro["DESCPACHO"].ToString();
                    x.TipoPago = registro["TIPOPAG"].ToString();
                    // This report also fills PaqueteSocio from PAQUETECLIENTE, as
                    // ListaComprasGeneralFiltrado does.
                    x.PaqueteSocio = registro["PAQUETECLIENTE"].ToString();


                    listaComprasRealizadas.Add(x);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasGeneral", "USP_LISTACOMPRASGENERAL", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            return listaComprasRealizadas;
        }

        /// <summary>
        /// Returns the rows of USP_LISTACOMPRASEFECTIVO with client, dispatch, document, invoice
        /// and address fields, trimming most text values. Failures are logged and rethrown.
        /// </summary>
        public List<Compra> ListaComprasEfectivo()
        {
            List<Compra> listaComprasRealizadas = new List<Compra>();
            SqlConnection conexion = null;
            SqlDataReader registro = null;

            // The window here reaches back three days: at 10:00 @FECHA1 is today and @FECHA2 three
            // days earlier. No CommandTimeout is set, so ADO.NET's default of 30 seconds applies.
            DateTime fecha = DateTime.Now.AddHours(-3);

            DateTime fecha2 = DateTime.Now.AddDays(-3);

            string dia1 = fecha.ToString("yyyy/MM/dd");
            string dia2 = fecha2.ToString("yyyy/MM/dd");

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_LISTACOMPRASEFECTIVO", conexion) { CommandType = CommandType.StoredProcedure };

                comando.Parameters.AddWithValue("@FECHA1", dia1);
                comando.Parameters.AddWithValue("@FECHA2", dia2);

                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra x = new Compra();
                    x.Ticket = registro["TICKET"].ToString();
                    x.FechaPagoReporte = registro["FECHA"].ToString();
                    x.IdopPeruShop = registro["IDOP"].ToString();
                    x.Cantidad = Convert.ToInt32(registro["CANTIDAD"].ToString());
                    x.MontoAPagar = Convert.ToDouble(registro["MONTO"].ToString());
                    x.PuntosTotal = Convert.ToDouble(registro["PUNTOS"].ToString());
                    x.Estado = Convert.ToInt32(registro["ESTADO"].ToString());
                    // Name, dispatch, document, address, RUC and delivery-note fields are trimmed,
                    // so surrounding spaces are removed. TipoPago, IDTIPOCOMPRA, TIPOCOMPRA,
                    // IDCLIENTE and COMPROBANTE are kept untrimmed.
                    x.NombreCliente = registro["NOMBRES"].ToString().Trim();
                    x.ApellidoPat = registro["APELLIDOPAT"].ToString().Trim();
                    x.ApellidoMat = registro["APELLIDOMAT"].ToString().Trim();
                    x.Despacho = registro["DESCPACHO"].ToString().Trim();
                    x.TipoPago = registro["TIPOPAG"].ToString();
                    x.DNICliente = registro["NUMDOC"].ToString().Trim();
                    x.DNIDespacho = registro["NUMDESPACHO"].ToString().Trim();
                    x.idTipoCompra = registro["IDTIPOCOMPRA"].ToString();
                    x.TipoCompra = registro["TIPOCOMPRA"].ToString();
                    x.CodCliente = registro["IDCLIENTE"].ToString();
                    x.NotaDelivery = registro["NOTADELIVERY"].ToString().Trim();
                    x.Comprobante = registro["COMPROBANTE"].ToString();
                    // The address column is requested as Direccion in mixed case. SqlDataReader's
                    // string indexer first tries an exact match and then a case-insensitive one.
                    x.DireccionCliente = registro["Direccion"].ToString().Trim();
                    x.Ruc = registro["RUC"].ToString().Trim();
                    x.DireccionRUC = registro["DIRECCION_RUC"].ToString().Trim();



                    listaComprasRealizadas.Add(x);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasEfectivo", "USP_LISTACOMPRASEFECTIVO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            return listaComprasRealizadas;
        }

        /// <summary>
        /// Produces the same report as ListaComprasGeneral, but for caller-supplied dates. Both
        /// strings are parsed by Convert.ToDateTime under the current culture before the try, so an
        /// unparsable date throws straight to the caller without being logged.
        /// </summary>
        public List<Compra> ListaComprasGeneralFiltrado(string fecha1, string fecha2)
        {
            List<Compra> listaComprasRealizadas = new List<Compra>();
            SqlConnection conexion = null;
            SqlDataReader registro = null;

            DateTime dateVal1 = Convert.ToDateTime(fecha1);
            DateTime dateVal2 = Convert.ToDateTime(fecha2);

            // Reformatting drops any time of day in the input. fecha1 and fecha2 keep their order
            // and are passed unchanged as @FECHA1 and @FECHA2.
            string dia1 = dateVal1.ToString("yyyy/MM/dd");
            string dia2 = dateVal2.ToString("yyyy/MM/dd");

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_LISTACOMPRASGENERAL", conexion) { CommandType = CommandType.StoredProcedure };

                comando.Parameters.AddWithValue("@FECHA1", dia1);
                comando.Parameters.AddWithValue("@FECHA2", dia2);
                // As in ListaComprasGeneral, 0 means the command never times out.
                comando.CommandTimeout = 0;

                conexion.Open();

                registro = comando.ExecuteReader();

                while (registro.Read())
                {
                    Compra x = new Compra();
                    x.Ticket = registro["TICKET"].ToString();
                    x.FechaPagoReporte = registro["FECHA"].ToString();
                    x.IdopPeruShop = registro["IDOP"].ToString();
                    x.Cantidad = Convert.ToInt32(registro["CANTIDAD"].ToString());
                    x.MontoAPagar = Convert.ToDouble(registro["MONTO"].ToString());
                    x.PuntosTotal = Convert.ToDouble(registro["PUNTOS"].ToString());
                    x.Estado = Convert.ToInt32(registro["ESTADO"].ToString());
                    x.NombreCliente = registro["NOMBRES"].ToString();
                    x.ApellidoPat = registro["APELLIDOPAT"].ToString();
                    x.ApellidoMat = registro["APELLIDOMAT"].ToString();
                    x.Despacho = registro["DESCPACHO"].ToString();
                    x.TipoPago = registro["TIPOPAG"].ToString();
                    x.PaqueteSocio = registro["PAQUETECLIENTE"].ToString();


                    listaComprasRealizadas.Add(x);
                }
            }
            catch (Exception ex)
            {
                // Logged with this method's name and the shared procedure name, then rethrown so
                // the caller sees the failure.
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprasGeneralFiltrado", "USP_LISTACOMPRASGENERAL", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            return listaComprasRealizadas;
        }
    }
}
