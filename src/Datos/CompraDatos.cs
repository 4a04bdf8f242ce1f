/*
 * Writes purchase records to SQL Server through stored procedures, one database call per method,
 * all reached through the lazily created single CompraDatos instance. Deposit and voucher methods
 * send a ticket or user with a few values, return true once the procedure runs, and log and
 * rethrow any error. The purchase header is written one of three ways: by RegistroCompraIndividual
 * with RegistroDetalleCompra called per item, each on its own connection; by PurchaseDataRecord,
 * which reads the ticket back from the procedure, followed by CartDataRecord; or by
 * RegistrarCompraAndDetalle, which writes the header and all items in one transaction.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Datos
{
    public partial class CompraDatos
    {
        /// <summary>
        /// The one shared instance, created by the first getInstance call and returned on every
        /// call after that.
        /// </summary>
        private static CompraDatos _compraDatos;
        /// <summary>
        /// Holds the message of the last exception caught in RegistrarCompraAndDetalle; it is set
        /// only there and keeps its value across later calls.
        /// </summary>
        private string errores = "";
        /// <summary>
        /// Private so that code outside the class cannot construct it and must go through
        /// getInstance.
        /// </summary>
        private CompraDatos()
        {

        }
        /// <summary>
        /// Returns the shared instance, so the errores field is shared by every caller of this
        /// class.
        /// </summary>
        public static CompraDatos getInstance()
        {
            // Builds the instance only on the first call; later calls skip this and return the
            // same object.
            if (_compraDatos == null)
            {
                _compraDatos = new CompraDatos();
            }
            return _compraDatos;
        }

        /// <summary>
        /// Runs USP_RegistrarDepositoAndActualizarCompra with the deposit values. It returns true
        /// only when the procedure reports at least one affected row. It returns false when zero
        /// rows are affected, and it logs and rethrows on error.
        /// </summary>
        public bool RegistrarDepositoAndActualizarCompra(string ticket, string numOperacion, string banco, DateTime fechaVaucher, double monto, string vaucherFoto, string idopGartaTia, string despacho2)
        {
            bool resultado = false;
            SqlConnection cnn = null;
            try
            {
                // Conexion supplies the connection object, and this method opens it before
                // building the command.
                cnn = Conexion.getInstance().Conectar();
                cnn.Open();
                SqlCommand cmd = new SqlCommand("USP_RegistrarDepositoAndActualizarCompra", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ticket", ticket);
                cmd.Parameters.AddWithValue("@numOperacion", numOperacion);
                cmd.Parameters.AddWithValue("@banco", banco);
                cmd.Parameters.AddWithValue("@fechaVaucher", fechaVaucher);
                cmd.Parameters.AddWithValue("@monto", monto);
                cmd.Parameters.AddWithValue("@fotoVaucher", vaucherFoto);
                cmd.Parameters.AddWithValue("@idopGartaTia", idopGartaTia);
                cmd.Parameters.AddWithValue("@despacho2", despacho2);
                // ExecuteNonQuery returns the number of affected rows. Any count of 1 or more sets
                // the result, while 0 leaves it false.
                if (cmd.ExecuteNonQuery() > 0)
                {
                    resultado = true;
                }
            }
            catch (Exception ex)
            {

                // Records the class, method and procedure names with the message before
                // rethrowing, so the caller still sees the failure.
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistrarDepositoAndActualizarCompra", "USP_RegistrarDepositoAndActualizarCompra", ex.Message);
                throw ex;
            }
            finally
            {
                // The null check keeps Close from running when Conectar itself failed before a
                // connection was assigned.
                if (cnn != null)
                    cnn.Close();
            }
            return resultado;
        }

        /// <summary>
        /// Runs RegistrarVoucherTemporal with the user and file path. The row count is ignored, so
        /// the result is true whenever the call does not throw; errors are logged and rethrown, so
        /// false is never actually returned.
        /// </summary>
        public bool RegistrarVoucherTemporal(string usuario, string ruta)
        {
            bool resultado = false;
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("RegistrarVoucherTemporal", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Usuario", usuario);
                cmd.Parameters.AddWithValue("@Ruta", ruta);
                // The connection is opened only after the command and its parameters are built,
                // just before execution.
                cn.Open();
                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistrarVoucherTemporal", "RegistrarVoucherTemporal", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }

            return resultado;

        }
        /// <summary>
        /// Runs EliminarVoucherTemporal for the user, using the same pattern as
        /// RegistrarVoucherTemporal: true if no exception occurs, otherwise the error is logged and
        /// rethrown. The call succeeds even when no row matches the user.
        /// </summary>
        public bool EliminarVoucherTemporal(string usuario)
        {
            bool resultado = false;
            SqlConnection cn = null;
            try
            {
                cn=Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("EliminarVoucherTemporal", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Usuario", usuario);
                cn.Open();
                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "EliminarVoucherTemporal", "EliminarVoucherTemporal", ex.Message);
                throw ex;
            }
            finally
            { cn.Close(); }
            return resultado;
        }

        /// <summary>
        /// Passes the ticket and the three move values to USP_UPDATECOMPRAMOVE. It returns true
        /// whenever execution does not throw, regardless of how many rows changed.
        /// </summary>
        public bool ActualizarCompraMove(string ticket, string idMove, string idLiqui, string estadMove)
        {
            bool resultado = false;
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATECOMPRAMOVE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ticket", ticket);
                cmd.Parameters.AddWithValue("@idMove", idMove);
                // The C# argument idLiqui is sent under the parameter name @idLiquid, and
                // estadMove under @estadoIdmove. The procedure's parameter names, not the argument
                // names, must match.
                cmd.Parameters.AddWithValue("@idLiquid", idLiqui);
                cmd.Parameters.AddWithValue("@estadoIdmove", estadMove);
                cn.Open();
                cmd.ExecuteNonQuery();
                resultado=true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarCompraMove", "USP_UPDATECOMPRAMOVE", ex.Message);
                throw ex;
            }
            finally { cn.Close(); }
            return resultado;

        }

        /// <summary>
        /// Sends the ticket and idDop to USP_UPDATECOMPRADEPOSITO. It returns true if the call
        /// completes and logs and rethrows otherwise.
        /// </summary>
        public bool ActualizarIdopYEstadoCompra(string ticket, string idDop)
        {
            bool resultado=false;
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATECOMPRADEPOSITO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ticket", ticket);
                cmd.Parameters.AddWithValue("@idDop", idDop);
                // A CommandTimeout of 0 lets the procedure run with no time limit instead of the
                // default 30 seconds.
                cmd.CommandTimeout = 0;

                cn.Open();
                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarIdopYEstadoCompra", "USP_UPDATECOMPRADEPOSITO", ex.Message);
                throw ex;
            }
            finally { cn.Close(); }
            return resultado;

        }

        /// <summary>
        /// Calls USP_UPDATEDEPOSITODUPLICADO with only the ticket. It returns true unless an
        /// exception is raised, in which case it logs and rethrows.
        /// </summary>
        public bool ActualizarDepositoDuplicado(string ticket)
        {
            bool resultado = false;
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATEDEPOSITODUPLICADO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ticket", ticket);

                cn.Open();
                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarDepositoDuplicado", "USP_UPDATEDEPOSITODUPLICADO", ex.Message);
                throw ex;
            }
            finally { cn.Close(); }
            return resultado;

        }
        /// <summary>
        /// Calls USP_UPDATEDEPOSITOVALIDADO with the ticket and an integer estado, which is passed
        /// through unchanged. It returns true on completion and logs and rethrows on failure.
        /// </summary>
        public bool ActualizarDepositoValidado(string ticket, int estado)
        {
            bool resultado = false;
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATEDEPOSITOVALIDADO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ticket", ticket);
                cmd.Parameters.AddWithValue("@estado",estado);

                cn.Open();
                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarDepositoValidado", "USP_UPDATEDEPOSITOVALIDADO", ex.Message);
                throw ex;
            }
            finally { cn.Close(); }
            return resultado;

        }

        /// <summary>
        /// Inserts one purchase header through SP_RegistrarCompra_Peru without detail rows or a
        /// transaction. It returns the ticket from GenerarTicket, which is the value callers then
        /// pass to RegistroDetalleCompra for each item.
        /// </summary>
        public string RegistroCompraIndividual(Compra compra)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            string ticket = "";
            // The ticket is produced before the connection is made and is not among the parameters
            // sent to the procedure. The returned value is the one generated here.
            ticket = GenerarTicket();
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_RegistrarCompra_Peru", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@idopGartaTia", compra.IdopGartaTia);
                // Trim runs while parameters are built, so a null CodCliente, PaqueteSocio or
                // PaquetePosterior throws NullReferenceException here; that exception is caught
                // below, logged and rethrown.
                cmd.Parameters.AddWithValue("@codCliente", compra.CodCliente.Trim());
                cmd.Parameters.AddWithValue("@cantidad", compra.Cantidad);
                cmd.Parameters.AddWithValue("@montoTotal", compra.MontoTotal);
                cmd.Parameters.AddWithValue("@puntosTotal", compra.PuntosTotal);
                cmd.Parameters.AddWithValue("@puntosTotalPromo", compra.PuntosTotalPromo);
                cmd.Parameters.AddWithValue("@montoAPagar", compra.MontoAPagar);
                cmd.Parameters.AddWithValue("@fechaPago", compra.FechaPago);
                cmd.Parameters.AddWithValue("@fechaStock", compra.FechaStock);
                cmd.Parameters.AddWithValue("@FECHAEXPIRACION", compra.FechaExpiracionRecaudo);
                cmd.Parameters.AddWithValue("@estado", compra.Estado);
                cmd.Parameters.AddWithValue("@tipoPago",compra.TipoPago);
                cmd.Parameters.AddWithValue("@idTipoCompra",compra.idTipoCompra);
                cmd.Parameters.AddWithValue("@tipoCompra", compra.TipoCompra);
                cmd.Parameters.AddWithValue("@montoComi",compra.montoComision);
                cmd.Parameters.AddWithValue("@cantPromo", compra.cantPromo);
                cmd.Parameters.AddWithValue("@idpromo", compra.IdPromo);
                cmd.Parameters.AddWithValue("@cantRegalo", compra.cantRegalo);
                cmd.Parameters.AddWithValue("@puntosGastados", compra.puntosGastados);
                cmd.Parameters.AddWithValue("@montoComiCI", compra.montoComisionCI);
                cmd.Parameters.AddWithValue("@IdPago", compra.IdPago);
                cmd.Parameters.AddWithValue("@Transaction_Date", compra.Transaction_Date);
                cmd.Parameters.AddWithValue("@Merchant", compra.Merchant);
                cmd.Parameters.AddWithValue("@Id_Unico", compra.Id_Unico);
                cmd.Parameters.AddWithValue("@Transaction_ID", compra.Transaction_ID);
                cmd.Parameters.AddWithValue("@CardS", compra.CardS);
                cmd.Parameters.AddWithValue("@Aauthorization_Code", compra.Aauthorization_Code);
                cmd.Parameters.AddWithValue("@AMOUNT", compra.AMOUNT);
                cmd.Parameters.AddWithValue("@CURRENCY", compra.CURRENCY);
                cmd.Parameters.AddWithValue("@BRAND", compra.BRAND);
                cmd.Parameters.AddWithValue("@STATUSS", compra.STATUSS);
                cmd.Parameters.AddWithValue("@ACTION_DESCRIPTION", compra.ACTION_DESCRIPTION);
                cmd.Parameters.AddWithValue("@NotaDelivery", compra.NotaDelivery);
                cmd.Parameters.AddWithValue("@COMPROBANTE", compra.Comprobante);
                cmd.Parameters.AddWithValue("@RUC", compra.Ruc);
                cmd.Parameters.AddWithValue("@PAQUETE", compra.PaqueteSocio.Trim());
                cmd.Parameters.AddWithValue("@PAQUETE_POSTERIOR", compra.PaquetePosterior.Trim());
                cmd.Parameters.AddWithValue("@CORAZONES", compra.Corazones);
                cmd.Parameters.AddWithValue("@IDP", compra.IDP);
                cmd.Parameters.AddWithValue("@DIRRUC", compra.DireccionRUC);
                // The country code is fixed to "01" for every header written by this method; the
                // Compra object does not supply it.
                cmd.Parameters.AddWithValue("@PAIS", "01");
               
                cmd.Parameters.AddWithValue("@depostioFraccionado", compra.DepositoFraccionado);
                cmd.Parameters.AddWithValue("@fechaDeposito", compra.FechaDeposito);
                // A zero deposit total is sent as the double literal 0d, and any other value is
                // sent unchanged.
                if (compra.DepositoTotal == 0)
                {
                    cmd.Parameters.AddWithValue("@depositoTotal", 0d);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@depositoTotal", compra.DepositoTotal);
                }
                // Only an empty string is converted to DBNull. A null Despacho fails this test and
                // is passed as it is in the else branch.
                if (compra.Despacho == "")
                {
                    cmd.Parameters.AddWithValue("@despacho", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@despacho", compra.Despacho);
                }

                // The connection opens only after all parameters are in place, so an error while
                // building parameters never opens it.
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroCompraIndividual", "SP_RegistrarCompra_Peru", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            // Reached only when the insert did not throw, since the catch block rethrows.
            return ticket;
        }
        /// <summary>
        /// Inserts one cart line under the given ticket on its own connection, so a failure partway
        /// through a loop of calls leaves the earlier lines in place. Errors are logged and
        /// rethrown.
        /// </summary>
        public void RegistroDetalleCompra(ProductoCarrito lista,string ticket)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("SP_RegistrarDetalleCompra", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ticket", ticket);
                cmd.Parameters.AddWithValue("@codProducto", lista.Codigo);
                cmd.Parameters.AddWithValue("@cantidad", lista.Cantidad);
                cmd.Parameters.AddWithValue("@subTotal", lista.SubTotal);
                // The computed value is quantity times montoSend. For example, Cantidad 3 and
                // montoSend 12.5 give 37.5.
                cmd.Parameters.AddWithValue("@SubTotal_PS", lista.Cantidad * lista.montoSend);
                cmd.Parameters.AddWithValue("@precioUnitario", lista.PrecioUnitario);
                cmd.Parameters.AddWithValue("@cantiPS", lista.cantidadGartaTia);
                cmd.Parameters.AddWithValue("@preciPS", lista.montoSend);
                cmd.Parameters.AddWithValue("@precioStr", lista.precioStr);
                cmd.Parameters.AddWithValue("@puntos", lista.PuntosPromocion);
                cmd.Parameters.AddWithValue("@corazones", lista.Corazones);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroDetalleCompra", "SP_RegistrarDetalleCompra", e.Message);
                throw e;
            
        }
            finally
            {
                cn.Close();
            }
        }
        /// <summary>
        /// Writes a purchase header through SP_RegistrarCompra_Peru and takes the ticket from the
        /// TICKET column of the procedure's result set. Errors are logged but not rethrown, so on
        /// failure the method returns the empty string.
        /// </summary>
        public string PurchaseDataRecord(Compra compra)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            string ticket = "";
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("SP_RegistrarCompra_Peru", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@idopGartaTia", compra.IdopGartaTia);
                cmd.Parameters.AddWithValue("@codCliente", compra.CodCliente.Trim());
                cmd.Parameters.AddWithValue("@cantidad", compra.Cantidad);
                cmd.Parameters.AddWithValue("@montoTotal", compra.MontoTotal);
                cmd.Parameters.AddWithValue("@puntosTotal", compra.PuntosTotal);
                cmd.Parameters.AddWithValue("@puntosTotalPromo", compra.PuntosTotalPromo);
                cmd.Parameters.AddWithValue("@montoAPagar", compra.MontoAPagar);
                cmd.Parameters.AddWithValue("@fechaPago", compra.FechaPago);
                cmd.Parameters.AddWithValue("@fechaStock", compra.FechaStock);
                cmd.Parameters.AddWithValue("@FECHAEXPIRACION", compra.FechaExpiracionRecaudo);
                cmd.Parameters.AddWithValue("@estado", compra.Estado);
                cmd.Parameters.AddWithValue("@tipoPago", compra.TipoPago);
                cmd.Parameters.AddWithValue("@idTipoCompra", compra.idTipoCompra);
                cmd.Parameters.AddWithValue("@tipoCompra", compra.TipoCompra);
                cmd.Parameters.AddWithValue("@montoComi", compra.montoComision);
                cmd.Parameters.AddWithValue("@cantPromo", compra.cantPromo);
                cmd.Parameters.AddWithValue("@idpromo", compra.IdPromo);
                cmd.Parameters.AddWithValue("@cantRegalo", compra.cantRegalo);
                cmd.Parameters.AddWithValue("@puntosGastados", compra.puntosGastados);
                cmd.Parameters.AddWithValue("@montoComiCI", compra.montoComisionCI);
                cmd.Parameters.AddWithValue("@IdPago", compra.IdPago);
                cmd.Parameters.AddWithValue("@Transaction_Date", compra.Transaction_Date);
                cmd.Parameters.AddWithValue("@Merchant", compra.Merchant);
                cmd.Parameters.AddWithValue("@Id_Unico", compra.Id_Unico);
                cmd.Parameters.AddWithValue("@Transaction_ID", compra.Transaction_ID);
                cmd.Parameters.AddWithValue("@CardS", compra.CardS);
                cmd.Parameters.AddWithValue("@Aauthorization_Code", compra.Aauthorization_Code);
                cmd.Parameters.AddWithValue("@AMOUNT", compra.AMOUNT);
                cmd.Parameters.AddWithValue("@CURRENCY", compra.CURRENCY);
                cmd.Parameters.AddWithValue("@BRAND", compra.BRAND);
                cmd.Parameters.AddWithValue("@STATUSS", compra.STATUSS);
                cmd.Parameters.AddWithValue("@ACTION_DESCRIPTION", compra.ACTION_DESCRIPTION);
                cmd.Parameters.AddWithValue("@NotaDelivery", compra.NotaDelivery);
                cmd.Parameters.AddWithValue("@COMPROBANTE", compra.Comprobante);
                cmd.Parameters.AddWithValue("@RUC", compra.Ruc);
                cmd.Parameters.AddWithValue("@PAQUETE", compra.PaqueteSocio.Trim());
                cmd.Parameters.AddWithValue("@PAQUETE_POSTERIOR", compra.PaquetePosterior.Trim());
                cmd.Parameters.AddWithValue("@CORAZONES", compra.Corazones);
                cmd.Parameters.AddWithValue("@IDP", compra.IDP);
                cmd.Parameters.AddWithValue("@DIRRUC", compra.DireccionRUC);
                cmd.Parameters.AddWithValue("@PAIS", "01");
                // When DepositoTotal is 0 the ternary sends a literal 0; otherwise it sends the
                // value unchanged.
                cmd.Parameters.AddWithValue("@depositoTotal", (compra.DepositoTotal == 0) ? 0 : compra.DepositoTotal);
                cmd.Parameters.AddWithValue("@depostioFraccionado", compra.DepositoFraccionado);
                cmd.Parameters.AddWithValue("@fechaDeposito", compra.FechaDeposito);
                // Unlike the other header methods, Despacho is passed as is, so an empty string
                // reaches the procedure as an empty string rather than NULL.
                cmd.Parameters.AddWithValue("@despacho", compra.Despacho);
                // No command timeout, so the procedure may run for as long as it needs.
                cmd.CommandTimeout = 0;
                cn.Open();
                dr = cmd.ExecuteReader();
                // If the result set has several rows, each one overwrites ticket and the last row
                // read wins. With no rows, ticket stays empty.
                while (dr.Read())
                {
                    ticket = dr["TICKET"].ToString();
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // Entries from this method are logged under the labels RegistrarCompraAndDetalle
                // and SP_RegistrarCompra. Searching the log by this method's own name will not
                // find them.
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistrarCompraAndDetalle", "SP_RegistrarCompra", ex.Message);
            }
            finally
            {
                // Close runs only when the connection is open. Dispose then runs in every case.
                if (cn.State == System.Data.ConnectionState.Open)
                    cn.Close();
                cn.Dispose();
            }
            // The return value is either the ticket that was read or "", so callers should check
            // for the empty string before writing detail rows.
            return ticket;
        }
        /// <summary>
        /// Writes every cart line under one ticket, using a single connection opened once and a new
        /// command for each item. There is no transaction, so if one item fails the loop stops, but
        /// the lines already written stay.
        /// </summary>
        public void CartDataRecord(List<ProductoCarrito> listaCarrito, string ticket)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                // The connection is opened before the loop and shared by every item, which avoids
                // one connection per line. An empty list opens it, writes nothing and returns.
                cn.Open();
                foreach (ProductoCarrito lista in listaCarrito)
                {
                    // A fresh command is built for each item so that parameters from the previous
                    // item do not carry over.
                    cmd = new SqlCommand("SP_RegistrarDetalleCompra", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ticket", ticket);
                    cmd.Parameters.AddWithValue("@codProducto", lista.Codigo);
                    cmd.Parameters.AddWithValue("@cantidad", lista.Cantidad);
                    cmd.Parameters.AddWithValue("@subTotal", lista.SubTotal);
                    cmd.Parameters.AddWithValue("@SubTotal_PS", lista.Cantidad * lista.montoSend);
                    cmd.Parameters.AddWithValue("@precioUnitario", lista.PrecioUnitario);
                    cmd.Parameters.AddWithValue("@cantiPS", lista.cantidadGartaTia);
                    cmd.Parameters.AddWithValue("@preciPS", lista.montoSend);
                    cmd.Parameters.AddWithValue("@precioStr", lista.precioStr);
                    cmd.Parameters.AddWithValue("@puntos", lista.PuntosPromocion);
                    cmd.Parameters.AddWithValue("@corazones", lista.Corazones);
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                // Failures are logged under the class label ClienteDAO, not CompraDatos.
                Conexion.getInstance().RegistrarError("ClienteDAO", "CartDataRecord", "SP_RegistrarDetalleCompra", e.Message);
                // A bare throw rethrows the exception and keeps its original stack trace.
                throw;
            }
            finally
            {
                // The finally block closes and disposes the shared connection, then disposes the
                // command held in cmd, which is the one built for the last item reached.
                if (cn.State == System.Data.ConnectionState.Open)
                    cn.Close();
                cn.Dispose();
                if (cmd != null)
                    cmd.Dispose();
            }
        }
        /// <summary>
        /// Writes the purchase header and all cart lines in one SQL transaction, so either every
        /// row is committed or none is. It returns the ticket on success. It returns null on a
        /// total mismatch or on any failure while the commands run.
        /// </summary>
        public string RegistrarCompraAndDetalle(Compra compra, List<ProductoCarrito> listaCarrito)
        {
            // The check is an exact equality between the amount to pay and the sum of the items'
            // SubTotalNeto values. For example, 150 against items of 100 and 50 passes, while 150
            // against 100 and 40 fails. An empty list sums to 0.
            if (compra.MontoAPagar != listaCarrito.Sum(x => x.SubTotalNeto))
            {
                // The early return happens before any connection is opened, so a mismatch writes
                // nothing.
                return null;
            }
            SqlConnection cn = null;
            SqlCommand cmd = null;
            string ticket = "";
            ticket = GenerarTicket();
            // Connecting, opening and BeginTransaction sit outside the try block. A failure in any
            // of them surfaces as an exception to the caller instead of a null return.
            cn = Conexion.getInstance().Conectar();
            cn.Open();
            // SqlClient requires every command on a connection with a pending local transaction to
            // be assigned that transaction; each command below sets Transaction before it runs.
            SqlTransaction transaction = cn.BeginTransaction();
            cmd = new SqlCommand("SP_RegistrarCompra_Peru", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@idopGartaTia", compra.IdopGartaTia);
            cmd.Parameters.AddWithValue("@codCliente", compra.CodCliente.Trim());
            cmd.Parameters.AddWithValue("@cantidad", compra.Cantidad);
            cmd.Parameters.AddWithValue("@montoTotal", compra.MontoTotal);
            cmd.Parameters.AddWithValue("@puntosTotal", compra.PuntosTotal);
            cmd.Parameters.AddWithValue("@puntosTotalPromo", compra.PuntosTotalPromo);
            cmd.Parameters.AddWithValue("@montoAPagar", compra.MontoAPagar);
            cmd.Parameters.AddWithValue("@fechaPago", compra.FechaPago);
            cmd.Parameters.AddWithValue("@fechaStock", compra.FechaStock);
            cmd.Parameters.AddWithValue("@FECHAEXPIRACION", compra.FechaExpiracionRecaudo);
            cmd.Parameters.AddWithValue("@estado", compra.Estado);
            cmd.Parameters.AddWithValue("@tipoPago", compra.TipoPago);
            cmd.Parameters.AddWithValue("@idTipoCompra", compra.idTipoCompra);
            cmd.Parameters.AddWithValue("@tipoCompra", compra.TipoCompra);
            cmd.Parameters.AddWithValue("@montoComi", compra.montoComision);
            cmd.Parameters.AddWithValue("@cantPromo", compra.cantPromo);
            cmd.Parameters.AddWithValue("@idpromo", compra.IdPromo);
            cmd.Parameters.AddWithValue("@cantRegalo", compra.cantRegalo);
            cmd.Parameters.AddWithValue("@puntosGastados", compra.puntosGastados);
            cmd.Parameters.AddWithValue("@montoComiCI", compra.montoComisionCI);
            cmd.Parameters.AddWithValue("@IdPago", compra.IdPago);
            cmd.Parameters.AddWithValue("@Transaction_Date", compra.Transaction_Date);
            cmd.Parameters.AddWithValue("@Merchant", compra.Merchant);
            cmd.Parameters.AddWithValue("@Id_Unico", compra.Id_Unico);
            cmd.Parameters.AddWithValue("@Transaction_ID", compra.Transaction_ID);
            cmd.Parameters.AddWithValue("@CardS", compra.CardS);
            cmd.Parameters.AddWithValue("@Aauthorization_Code", compra.Aauthorization_Code);
            cmd.Parameters.AddWithValue("@AMOUNT", compra.AMOUNT);
            cmd.Parameters.AddWithValue("@CURRENCY", compra.CURRENCY);
            cmd.Parameters.AddWithValue("@BRAND", compra.BRAND);
            cmd.Parameters.AddWithValue("@STATUSS", compra.STATUSS);
            cmd.Parameters.AddWithValue("@ACTION_DESCRIPTION", compra.ACTION_DESCRIPTION);
            cmd.Parameters.AddWithValue("@NotaDelivery", compra.NotaDelivery);
            cmd.Parameters.AddWithValue("@COMPROBANTE", compra.Comprobante);
            cmd.Parameters.AddWithValue("@RUC", compra.Ruc);
            cmd.Parameters.AddWithValue("@PAQUETE", compra.PaqueteSocio.Trim());
            cmd.Parameters.AddWithValue("@PAQUETE_POSTERIOR", compra.PaquetePosterior.Trim());
            cmd.Parameters.AddWithValue("@CORAZONES", compra.Corazones);
            cmd.Parameters.AddWithValue("@IDP", compra.IDP);
            cmd.Parameters.AddWithValue("@DIRRUC", compra.DireccionRUC);
            cmd.Parameters.AddWithValue("@PAIS", "01");
            if(compra.DepositoTotal==0)
            {
                
                cmd.Parameters.AddWithValue("@depositoTotal",0d);
            }
            else
            {
                cmd.Parameters.AddWithValue("@depositoTotal",compra.DepositoTotal);
            }
            cmd.Parameters.AddWithValue("@depostioFraccionado",compra.DepositoFraccionado);
            cmd.Parameters.AddWithValue("@fechaDeposito",compra.FechaDeposito);
            if (compra.Despacho == "")
            {
                cmd.Parameters.AddWithValue("@despacho",DBNull.Value);
            }
            else
            {
                cmd.Parameters.AddWithValue("@despacho",compra.Despacho);
            }
            
            try
            {
                // The header is written first, before any detail row, inside the transaction.
                cmd.Transaction = transaction;
                cmd.ExecuteNonQuery();
                // Each item gets its own command carrying the same ticket. With an empty list,
                // only the header is written before the commit.
                foreach (ProductoCarrito lista in listaCarrito)
                {
                    SqlCommand cmd2 = new SqlCommand("SP_RegistrarDetalleCompra", cn);
                    cmd2.CommandType = CommandType.StoredProcedure;
                    cmd2.Parameters.AddWithValue("@ticket", ticket);
                    cmd2.Parameters.AddWithValue("@codProducto", lista.Codigo);
                    cmd2.Parameters.AddWithValue("@cantidad", lista.Cantidad);
                    cmd2.Parameters.AddWithValue("@subTotal", lista.SubTotal);
                    cmd2.Parameters.AddWithValue("@SubTotal_PS", lista.Cantidad * lista.montoSend);
                    cmd2.Parameters.AddWithValue("@precioUnitario", lista.PrecioUnitario);
                    cmd2.Parameters.AddWithValue("@cantiPS", lista.cantidadGartaTia);
                    cmd2.Parameters.AddWithValue("@preciPS", lista.montoSend);
                    cmd2.Parameters.AddWithValue("@precioStr", lista.precioStr);
                    cmd2.Parameters.AddWithValue("@puntos", lista.PuntosPromocion);
                    cmd2.Parameters.AddWithValue("@corazones", lista.Corazones);
                    cmd2.Transaction = transaction;
                    // Detail inserts may run for up to 90000 seconds each before timing out.
                    cmd2.CommandTimeout = 90000;
                    cmd2.ExecuteNonQuery();
                }

                // Commit is reached only after the header and every line succeed, and it makes all
                // of those rows visible together.
                transaction.Commit();

                return ticket;
            }
            catch (Exception ex)
            {

                // The failure is logged, its message is kept in errores, and it is not rethrown,
                // so callers see only the null return.
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistrarCompraAndDetalle", "SP_RegistrarCompra", ex.Message);
                errores = ex.Message;
                // The rollback undoes the header and any lines already inserted under this
                // transaction.
                transaction.Rollback();
                return null;
            }
            finally
            {
                // Cleanup runs after the commit, after the rollback, and after the early returns
                // inside the try block.
                if (cn.State == System.Data.ConnectionState.Open)
                    cn.Close();
                cn.Dispose();
            }
        }


    }
}
