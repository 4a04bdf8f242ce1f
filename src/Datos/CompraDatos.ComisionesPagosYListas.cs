/*
 * Runs stored procedures for purchases, vouchers, points, commissions and payment records, with
 * one public method per procedure. Each method gets a connection from
 * Conexion.getInstance().Conectar(), builds a StoredProcedure SqlCommand with named parameters,
 * opens the connection, executes, and maps reader columns into Compra or DatosPedidosVisaNet
 * objects. The connection is closed in a finally block. Errors follow one of two patterns. Most
 * methods log through RegistrarError and rethrow. cantidadTotalStock, ObtenerMontoTiburon,
 * DatosPuntosYMontosCompra, ListarPedidoXIdPago, ListarProductosXIdPago and
 * ListarComprasAntiguasGeneral instead log, copy the message into errores and return whatever they
 * had built. ListarPedidoXIdPago calls ListarProductosXIdPago once per row it reads.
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
        /// Lists one user's temporary vouchers through ListarVoucherTemporal, turning each row's
        /// IdVoucher, Ruta and Usuario into a new Compra. An empty list means the procedure
        /// returned no rows. Any failure is logged and rethrown, never returned as an empty list.
        /// </summary>
        public List<Compra> DevolverVoucherTemporal(String usuario)
        {
            SqlConnection con = null;
            SqlDataReader leer = null;
            List<Compra> lista = new List<Compra>();

            try
            {
                // Conectar hands back a connection that is opened explicitly further down, so the
                // command and its parameters are built before Open.
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("ListarVoucherTemporal", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Usuario", usuario);

                con.Open();

                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    Compra c = new Compra();
                    // Convert.ToInt32 throws on a NULL IdVoucher, which sends control to the catch
                    // block and discards the rows already read.
                    c.IdVoucher = Convert.ToInt32(leer["IdVoucher"]);
                    c.Ruta = Convert.ToString(leer["Ruta"]);
                    c.Usuario = Convert.ToString(leer["Usuario"]);
                    lista.Add(c);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                // The log entry carries the class, method and procedure names so it can be traced
                // back to this call; the error then propagates to the caller.
                Conexion.getInstance().RegistrarError("CompraDatos", "DevolverVoucherTemporal", "ListarVoucherTemporal", err.Message);
                throw err;
            }
            finally
            {
                // Runs on both success and failure, so the connection is released even when
                // reading throws.
                con.Close();
            }

            return lista;
        }

        /// <summary>
        /// Returns one product's stock quantity as text, taken from the Cantidad column of
        /// USP_SUMAXPRODUCTOSINSTOCK. With several rows the last one wins; with none the result
        /// stays the empty string rather than "0". Errors are not rethrown: they are logged, copied
        /// into errores, and the current Total is returned. Callers must check errores to tell a
        /// failure from real data.
        /// </summary>
        public string cantidadTotalStock(string IDPPS)
        {
            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader leer = null;
            String Total = "";
            try
            {
                con = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_SUMAXPRODUCTOSINSTOCK", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // The product id is trimmed before it is sent, so ids padded with spaces still
                // reach the procedure without them.
                cmd.Parameters.AddWithValue("@IDPRODUCTO", IDPPS.Trim());

                leer = null;
                con.Open();
                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    // Convert.ToString turns a NULL Cantidad into an empty string, so a product
                    // with no summed stock is reported as "0" instead of "".
                    if (Convert.ToString(leer["Cantidad"]) == "" | Convert.ToString(leer["Cantidad"]) == null)
                    {
                        Total = "0";
                    }
                    else
                    {
                        Total = Convert.ToString(leer["Cantidad"]);
                    }
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "cantidadTotalStock", "USP_SUMAXPRODUCTOSINSTOCK", err.Message);
                // errores keeps only the most recent message, so any later failure in another
                // method overwrites this one.
                errores = err.Message;
                return Total;
            }
            finally
            {
                // Close is called only when the connection actually reached the Open state;
                // Dispose then releases the connection and the command on both paths.
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                con.Dispose();
                cmd.Dispose();
            }
            return Total;
        }

        public bool EliminarCompraCliente(string ticket)
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ELIMINARCOMPRACLIENTE", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDCOMPRA", ticket);

                con.Open();

                cmd.ExecuteNonQuery();

                // Set only after ExecuteNonQuery completes without throwing. The affected row
                // count is not inspected, so a ticket that matches nothing still yields true.
                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "EliminarCompraCliente", "USP_ELIMINARCOMPRACLIENTE", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }

            return resultado;
        }
        public bool EliminarCompraCliente_EEUU(string ticket)
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ELIMINARCOMPRACLIENTE_EEUU", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDCOMPRA", ticket);

                con.Open();

                cmd.ExecuteNonQuery();

                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "EliminarCompraCliente_EEUU", "USP_ELIMINARCOMPRACLIENTE_EEUU", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }

            return resultado;
        }

        public bool EliminarClienteSinCompras(string idCliente)
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ELIMINARCLIENTESINCOMPRAS", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente);

                con.Open();

                cmd.ExecuteNonQuery();

                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "EliminarClienteSinCompras", "USP_ELIMINARCLIENTESINCOMPRAS", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Sends a document number with PP, VP, VR, VG, an amount and IDP to
        /// USP_ACTUALIZARPUNTOSCOMISIONES. It returns nothing, so success is signalled only by the
        /// absence of an exception.
        /// </summary>
        public void ActualizarPuntosComisiones(string documento, double PP, double VP, double VR, double VG, Double monto, int IDP)
        {
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZARPUNTOSCOMISIONES", con);

                cmd.CommandType = CommandType.StoredProcedure;

                // Only the document is trimmed; the numbers pass through unchanged. AddWithValue
                // types each double as a SQL float and IDP as an int.
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@PP", PP);
                cmd.Parameters.AddWithValue("@VP", VP);
                cmd.Parameters.AddWithValue("@VR", VR);
                cmd.Parameters.AddWithValue("@VG", VG);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                con.Open();

                cmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarPuntosComisiones", "USP_ACTUALIZARPUNTOSCOMISIONES", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Sends the VIP value for a document and IDP to USP_ACTUALIZAR_VIP. Unlike
        /// ActualizarPuntosComisiones, the document is not trimmed, so trailing spaces reach the
        /// procedure as given.
        /// </summary>
        public bool ActualizarPuntosVIP(string documento, double VIP, int IDP)
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_VIP", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@VIP", VIP);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                con.Open();

                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarPuntosVIP", "USP_ACTUALIZAR_VIP", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }
            return resultado;
        }

        /// <summary>
        /// Writes a full set of commission values for one document in a single call: eight COM
        /// amounts, five level amounts and IDP, each bound to the parameter of the same name.
        /// Parameters are matched by name, so their order here does not matter. A renamed or
        /// missing parameter makes the call fail, and that error is logged and rethrown.
        /// </summary>
        public bool ActualizarComisionesAutomatico(string documento, Double COMUNI, Double COMCI, Double COMCON, Double COMAFI, Double COMTIBU, Double COMBRON, Double COMESCO, Double COMMERCA, Double NIVEL1, Double NIVEL2, Double NIVEL3, Double NIVEL4, Double NIVEL5, int IDP)
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZARCOMISIONES_AUTOMATICO", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@COMUNI", COMUNI);
                cmd.Parameters.AddWithValue("@COMCI", COMCI);
                cmd.Parameters.AddWithValue("@COMCON", COMCON);
                cmd.Parameters.AddWithValue("@COMAFI", COMAFI);
                cmd.Parameters.AddWithValue("@COMTIBU", COMTIBU);
                cmd.Parameters.AddWithValue("@COMBRON", COMBRON);
                cmd.Parameters.AddWithValue("@COMESCO", COMESCO);
                cmd.Parameters.AddWithValue("@COMMERCA", COMMERCA);
                cmd.Parameters.AddWithValue("@NIVEL1", NIVEL1);
                cmd.Parameters.AddWithValue("@NIVEL2", NIVEL2);
                cmd.Parameters.AddWithValue("@NIVEL3", NIVEL3);
                cmd.Parameters.AddWithValue("@NIVEL4", NIVEL4);
                cmd.Parameters.AddWithValue("@NIVEL5", NIVEL5);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                con.Open();

                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarComisionesAutomatico", "USP_ACTUALIZARCOMISIONES_AUTOMATICO", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }
            return resultado;
        }

        public bool ActualizarComisionAfiliacion(string documento, Double COMAFI, int IDP, double nivel1, double nivel2, double nivel3, double nivel4, double nivel5)
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZARMONTOAFILIACION", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@COMAFI", COMAFI);
                cmd.Parameters.AddWithValue("@NIVEL1", nivel1);
                cmd.Parameters.AddWithValue("@NIVEL2", nivel2);
                cmd.Parameters.AddWithValue("@NIVEL3", nivel3);
                cmd.Parameters.AddWithValue("@NIVEL4", nivel4);
                cmd.Parameters.AddWithValue("@NIVEL5", nivel5);

                con.Open();

                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarComisionAfiliacion", "USP_ACTUALIZARMONTOAFILIACION", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }
            return resultado;
        }

        public bool ActualizarComUniIdcliente(
            string idcliente, 
            Double COMAFI, 
            int IDP, 
            string nom_nivel, 
            Double monto_nivel
            )
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_COMUNI_IDCLIENTE", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@COMAFI", COMAFI);
                cmd.Parameters.AddWithValue("@NOM_NIVEL", nom_nivel);
                cmd.Parameters.AddWithValue("@MONTO_NIVEL", monto_nivel);

                con.Open();

                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarComUniIdcliente", "USP_ACTUALIZAR_COMUNI_IDCLIENTE", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }
            return resultado;
        }

        /// <summary>
        /// Sends the same client id, IDP, level name and amount as ActualizarComUniIdcliente, but
        /// without COMAFI, to USP_REGISTRO_TABLA_ESPEJO. It returns nothing and rethrows after
        /// logging.
        /// </summary>
        public void ActualizarComUni_Espejo(string idcliente, int IDP, string nom_nivel, double monto_nivel)
        {
            SqlConnection con = null;
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_REGISTRO_TABLA_ESPEJO", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@NOM_NIVEL", nom_nivel);
                cmd.Parameters.AddWithValue("@MONTO_NIVEL", monto_nivel);


                con.Open();

                cmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarComUni_Espejo", "USP_REGISTRO_TABLA_ESPEJO", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Reads COMTIBU for a document through USP_OBTENER_MONTO_TIBURON and returns it as a
        /// double. With several rows it keeps the last one; with none it returns 0. Failures are
        /// swallowed: the message goes to errores and the value held so far is returned, so 0 can
        /// mean either no data or an error.
        /// </summary>
        public double ObtenerMontoTiburon(string documento)
        {
            List<Cliente> lista = new List<Cliente>();

            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader leer = null;


            Double monto = 0;
            try
            {
                con = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_OBTENER_MONTO_TIBURON", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // The document is trimmed before it is sent; a null document throws inside the
                // try, so that case is handled by the catch.
                cmd.Parameters.AddWithValue("@DNI", documento.Trim());

                leer = null;
                con.Open();
                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    monto = Convert.ToDouble(leer["COMTIBU"]);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ObtenerMontoTiburon", "USP_OBTENER_MONTO_TIBURON", err.Message);
                errores = err.Message;
                return monto;
            }
            finally
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                con.Dispose();
                cmd.Dispose();
            }

            return monto;
        }

        /// <summary>
        /// Returns the dispatch text and amount due for a ticket from USP_DESPACHOXTICKET, one
        /// Compra per row. An empty list means the ticket has no rows.
        /// </summary>
        public List<Compra> CDRxTicket(string ticket)
        {
            SqlConnection con = null;
            SqlDataReader leer = null;
            List<Compra> lista = new List<Compra>();

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_DESPACHOXTICKET", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", ticket);

                con.Open();

                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    Compra c = new Compra();
                    // Despacho is trimmed so padded database values compare cleanly. A NULL
                    // MontoAPagar on the next line throws, and that error is rethrown after
                    // logging.
                    c.Despacho = Convert.ToString(leer["Despacho"]).Trim();
                    c.MontoAPagar = Convert.ToDouble(leer["MontoAPagar"]);

                    lista.Add(c);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CDRxTicket", "USP_DESPACHOXTICKET", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }

            return lista;
        }

        /// <summary>
        /// Loads the points and commission totals for one ticket. The result is null when the
        /// procedure returns no rows, and also when it fails before the first row, since the catch
        /// returns c as it stands. Callers must therefore handle null. With several rows only the
        /// last survives, because c is replaced on each pass.
        /// </summary>
        public Compra DatosPuntosYMontosCompra(string ticket)
        {
            Compra c = null;
            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader leer = null;

            try
            {
                con = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_PUNTOSYMONTOCOMPRA", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TICKET", ticket);

                leer = null;
                con.Open();
                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    c = new Compra();
                    c.Corazones = Convert.ToDouble(leer["PuntosCorazones"]);
                    c.PuntosTotalPromo = Convert.ToDouble(leer["puntosTotalPromo"]);
                    c.PuntosTotal = Convert.ToDouble(leer["PuntosTotal"]);
                    c.montoComision = Convert.ToDouble(leer["montoComision"]);
                    // The reader key must match, exactly as written here, the column name
                    // USP_PUNTOSYMONTOCOMPRA returns; it is spelled differently from the property
                    // it fills.
                    c.montoComisionCI = Convert.ToDouble(leer["montoComicionCI"]);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "DatosPuntosYMontosCompra", "USP_PUNTOSYMONTOCOMPRA", err.Message);
                errores = err.Message;
                return c;
            }
            finally
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                con.Dispose();
                cmd.Dispose();
            }

            return c;
        }

        /// <summary>
        /// Calls USP_SUMAVPR with a document and IDP. Nothing is computed here: the method only
        /// runs the procedure and returns true, or rethrows.
        /// </summary>
        public bool ActualizarVPR(string documento, int IDP)
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_SUMAVPR", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                con.Open();

                cmd.ExecuteNonQuery();
                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarVPR", "USP_SUMAVPR", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }
            return resultado;
        }

        /// <summary>
        /// Builds an eight-character payment id by left-padding with zeros the random_num value
        /// from USP_BUSCAR_ID_PAGO_CLIENTE. For example, 42 has length 2, takes the "000000" branch
        /// and becomes "00000042". A value of eight or more characters is used as is. An empty
        /// value, a NULL or no row at all gives "00000001". Errors are logged and rethrown.
        /// </summary>
        public string getIdPago()
        {
            SqlConnection con = null;
            SqlDataReader leer = null;
            string codigoAlet = "";
            string idAleatorio1 = "";
            try
            {
                con = Conexion.getInstance().Conectar();
                // Here the connection is opened before the command is built, the reverse of the
                // other methods; either order works as long as Open comes before execution.
                con.Open();
                SqlCommand cmd = new SqlCommand("USP_BUSCAR_ID_PAGO_CLIENTE", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();

                leer = null;
                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    // Convert.ToString turns a NULL random_num into an empty string, which this
                    // branch maps to the default id.
                    if (Convert.ToString(leer["random_num"]) == "")
                    {
                        codigoAlet = "00000001";
                    }
                    else
                    {
                        idAleatorio1 = Convert.ToString(leer["random_num"]);
                        // Each branch adds eight minus the length in zeros, so every length from 1
                        // to 7 ends at eight characters; 1234567 becomes 01234567. With several
                        // rows the last row decides the result.
                        var idAleatorio = idAleatorio1.ToString();

                        if (idAleatorio.Length == 1)
                        {
                            codigoAlet = "0000000" + idAleatorio;
                        }
                        else if (idAleatorio.Length == 2)
                        {
                            codigoAlet = "000000" + idAleatorio;
                        }
                        else if (idAleatorio.Length == 3)
                        {
                            codigoAlet = "00000" + idAleatorio;
                        }
                        else if (idAleatorio.Length == 4)
                        {
                            codigoAlet = "0000" + idAleatorio;
                        }
                        else if (idAleatorio.Length == 5)
                        {
                            codigoAlet = "000" + idAleatorio;
                        }
                        else if (idAleatorio.Length == 6)
                        {
                            codigoAlet = "00" + idAleatorio;
                        }
                        else if (idAleatorio.Length == 7)
                        {
                            codigoAlet = "0" + idAleatorio;
                        }
                        else
                        {
                            codigoAlet = idAleatorio;
                        }
                    }
                }

                // Covers the case where the reader returned no rows, which leaves codigoAlet at
                // its initial empty value.
                codigoAlet = (codigoAlet == "") ? "00000001" : codigoAlet;

                leer.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "getIdPago", "USP_BUSCAR_ID_PAGO_CLIENTE", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            // Removes surrounding spaces that an id of eight or more characters may still carry,
            // since that branch copies the value unchanged.
            return codigoAlet.Trim();
        }

        /// <summary>
        /// Records a payment row that links the payment id, client, product, price and token
        /// through USP_GUARDAR_PAGO_CLIENTE. All five values are strings, so the price travels as
        /// text and any conversion happens on the database side. Returns true once the call
        /// completes; otherwise the logged exception propagates.
        /// </summary>
        public bool SavePagoPorCliente(string idpago, string idcliente, string idproducto, string precioProducto, string token)
        {
            bool resultado = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_GUARDAR_PAGO_CLIENTE", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IdPago", idpago);
                cmd.Parameters.AddWithValue("@IdCliente", idcliente);
                cmd.Parameters.AddWithValue("@IdProducto", idproducto);
                cmd.Parameters.AddWithValue("@PrecioProducto", precioProducto);
                cmd.Parameters.AddWithValue("@TokenAccess", token);

                con.Open();

                cmd.ExecuteNonQuery();

                resultado = true;
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "SavePagoPorCliente", "USP_GUARDAR_PAGO_CLIENTE", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Builds the order view for a payment id from USP_LISTAPEDIDOXIDPAGO: dispatch, phone,
        /// address, card, date, amount, holder and action description, all kept as strings. For
        /// each row it also fetches the product names through ListarProductosXIdPago with the same
        /// id, so every order gets its own copy of the same product list. Errors are logged and
        /// stored in errores, and the rows built so far are returned.
        /// </summary>
        public List<DatosPedidosVisaNet> ListarPedidoXIdPago(string idPago)
        {
            List<DatosPedidosVisaNet> lista = new List<DatosPedidosVisaNet>();
            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader leer = null;

            try
            {
                con = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTAPEDIDOXIDPAGO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPAGO", idPago);

                leer = null;
                con.Open();
                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    DatosPedidosVisaNet c = new DatosPedidosVisaNet();
                    c.Despacho = Convert.ToString(leer["Despacho"]);
                    c.Telefono = Convert.ToString(leer["Telefono"]);
                    c.Direccion = Convert.ToString(leer["Direccion"]);
                    // IdPedido is filled from the IdPago column, so the order id shown is the
                    // payment id.
                    c.IdPedido = Convert.ToString(leer["IdPago"]);
                    c.NumTarjeta = Convert.ToString(leer["CardS"]);
                    c.FechaHora = Convert.ToString(leer["Transaction_Date"]);
                    c.Importe = Convert.ToString(leer["AMOUNT"]); 
                    c.TarjetaHabiente = Convert.ToString(leer["NOMBRES"]);
                    c.CodigoAccion = Convert.ToString(leer["ACTION_DESCRIPTION"]);
                    // Runs while this reader is still open; the nested method gets its connection
                    // through its own Conectar call. If it fails, it returns an empty or partial
                    // list and sets errores instead of throwing.
                    c.Productos = getInstance().ListarProductosXIdPago(idPago);

                    lista.Add(c);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarPedidoXIdPago", "USP_LISTAPEDIDOXIDPAGO", err.Message);
                // A message stored by the nested product call can be overwritten here, since
                // errores holds a single value.
                errores = err.Message;
                return lista;
            }
            finally
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                con.Dispose();
                cmd.Dispose();
            }
            return lista;
        }

        /// <summary>
        /// Lists the product names for a payment id through LISTAPRODUCTOSXIDPAGO, copying only the
        /// Nombre column into Descripcion. Errors are logged and stored in errores, and the list
        /// built so far is returned.
        /// </summary>
        public List<DatosPedidosVisaNet.ListProductos> ListarProductosXIdPago(string idPago)
        {
            List<DatosPedidosVisaNet.ListProductos> lista = new List<DatosPedidosVisaNet.ListProductos>();
            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader leer = null;

            try
            {
                con = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("LISTAPRODUCTOSXIDPAGO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPAGO", idPago);

                leer = null;
                con.Open();
                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    DatosPedidosVisaNet.ListProductos c = new DatosPedidosVisaNet.ListProductos();
                    c.Descripcion = Convert.ToString(leer["Nombre"]);

                    lista.Add(c);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarProductosXIdPago", "LISTAPRODUCTOSXIDPAGO", err.Message);
                errores = err.Message;
                return lista;
            }
            finally
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                con.Dispose();
                cmd.Dispose();
            }
            return lista;
        }

        /// <summary>
        /// Lists one client's tickets from USP_LISTATICKETXSOCIO, each trimmed and held in a Compra
        /// with only Ticket set.
        /// </summary>
        public List<Compra> ListaTicketXCliente(string idCliente)
        {
            SqlConnection con = null;
            SqlDataReader leer = null;
            List<Compra> lista = new List<Compra>();

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTATICKETXSOCIO", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente);

                con.Open();

                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    Compra c = new Compra();
                    c.Ticket = Convert.ToString(leer["Ticket"]).Trim();

                    lista.Add(c);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaTicketXCliente", "USP_LISTATICKETXSOCIO", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }

            return lista;
        }

        /// <summary>
        /// Returns the commission amount and trimmed document number of affiliation purchases
        /// between two dates. The dates are sent as strings, so the format they need depends on the
        /// procedure's parameter types. A NULL montoComision throws and is rethrown after logging.
        /// </summary>
        public List<Compra> ListaCompraAfiliacion(string fechaInicio, string fechaFin)
        {
            SqlConnection con = null;
            SqlDataReader leer = null;
            List<Compra> lista = new List<Compra>();

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRAS_AFILIACION", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@INICIO", fechaInicio);
                cmd.Parameters.AddWithValue("@FIN", fechaFin);

                con.Open();

                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    Compra c = new Compra();
                    c.montoComision = Convert.ToDouble(leer["montoComision"]);
                    c.DNICliente = Convert.ToString(leer["NumeroDoc"]).Trim();

                    lista.Add(c);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaCompraAfiliacion", "USP_LISTA_COMPRAS_AFILIACION", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }

            return lista;
        }

        /// <summary>
        /// Makes the same date-range call for unilevel purchases, mapping both commission amounts
        /// plus document, client type, sponsor document and client id. Any conversion failure
        /// abandons the whole list and propagates.
        /// </summary>
        public List<Compra> ListaComprUnilevel(string fechaInicio, string fechaFin)
        {
            SqlConnection con = null;
            SqlDataReader leer = null;
            List<Compra> lista = new List<Compra>();

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRAS_UNILEVEL", con);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@INICIO", fechaInicio);
                cmd.Parameters.AddWithValue("@FIN", fechaFin);

                con.Open();

                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    Compra c = new Compra();
                    c.montoComision = Convert.ToDouble(leer["montComi"]);
                    c.montoComisionCI = Convert.ToDouble(leer["montComiCI"]);
                    // Every text field in this mapping is trimmed, so values padded with spaces
                    // come back without them.
                    c.DNICliente = Convert.ToString(leer["NumeroDoc"]).Trim();
                    c.tipoCliente = Convert.ToString(leer["TipoCliente"]).Trim();
                    c.DNIPatrocinador = Convert.ToString(leer["Patrocinador"]).Trim();
                    c.IdCliente = Convert.ToString(leer["IDCLIENTE"]).Trim();

                    lista.Add(c);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaComprUnilevel", "USP_LISTA_COMPRAS_UNILEVEL", err.Message);
                throw err;
            }
            finally
            {
                con.Close();
            }

            return lista;
        }

        /// <summary>
        /// Lists older purchases for all clients with no filter parameters, mapping ticket, stock
        /// date, payment type, country and period date. A NULL in fechaStock or FECHA_P makes
        /// Convert.ToDateTime throw. Because errors are swallowed here, the caller gets only the
        /// rows read before that point, with the message in errores.
        /// </summary>
        public List<Compra> ListarComprasAntiguasGeneral()
        {
            List<Compra> lista = new List<Compra>();
            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader leer = null;

            try
            {
                con = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTADO_COMPRAS_ANTIGUAS_GENERAL", con);
                cmd.CommandType = CommandType.StoredProcedure;

                leer = null;
                con.Open();
                leer = cmd.ExecuteReader();

                while (leer.Read())
                {
                    Compra c = new Compra();
                    // The ticket is not trimmed here, unlike in ListaTicketXCliente, so comparing
                    // it with tickets from that method may need a Trim.
                    c.Ticket = Convert.ToString(leer["Ticket"]);
                    c.FechaPago = Convert.ToDateTime(leer["fechaStock"]);
                    c.TipoPago = Convert.ToString(leer["TipoPago"]).Trim();
                    c.Pais = Convert.ToString(leer["PAIS"]).Trim();
                    c.FechaPeriodo = Convert.ToDateTime(leer["FECHA_P"]);

                    lista.Add(c);
                }
                leer.Close();
            }
            catch (Exception err)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListarComprasAntiguasGeneral", "USP_LISTADO_COMPRAS_ANTIGUAS_GENERAL", err.Message);
                errores = err.Message;
                return lista;
            }
            finally
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                con.Dispose();
                cmd.Dispose();
            }
            return lista;
        }

    }
}
