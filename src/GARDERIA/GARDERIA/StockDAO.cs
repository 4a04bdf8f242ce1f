/*
 * Runs SQL Server stored procedures that list, register, adjust and query product stock per DNI,
 * and that create, update, list and delete purchase requests and their payment data. Every
 * database method takes the same path: get a connection from Conexion, build a stored-procedure
 * command, bind parameters with AddWithValue, open the connection, then either read rows into
 * StockCDR objects or run a non-query, and close the connection in finally. On any exception a
 * method logs the class name, method name, procedure name and message through
 * Conexion.RegistrarError, then rethrows. GenerarIDSolicitud returns the new request id as text,
 * while the methods that bind @IDSOLICITUD or @IDSOLI take an int.
 */
using System;
using System.Collections.Generic;
using Modelos;
using System.Data.SqlClient;
using System.Data;
using static Modelos.Cliente.CDR;

namespace Datos
{
    /// <summary>
    /// Data-access class for the stock and request procedures. The private constructor and the
    /// static field make getInstance the only way to get an instance, so all callers share one
    /// object. No method keeps per-call data in fields: the connection, the reader and the result
    /// list are locals, so sharing the instance carries no data from one call to the next.
    /// </summary>
    public class StockDAO
    {
        /// <summary>
        /// Holds the shared instance. It stays null until the first getInstance call creates it,
        /// and is never reset afterwards.
        /// </summary>
        private static StockDAO daoStock;
        /// <summary>
        /// Private, so code outside the class cannot write new StockDAO() and must go through
        /// getInstance.
        /// </summary>
        private StockDAO()
        {
        }
        /// <summary>
        /// Creates the instance on the first call. Once the field is set, each later call skips the
        /// null check's branch and returns the stored object.
        /// </summary>
        public static StockDAO getInstance()
        {
            if (daoStock == null)
            {
                daoStock = new StockDAO();
            }
            return daoStock;
        }

        /// <summary>
        /// Fills the stock holder combo list from USP_COMBOCDRSTOCK, which takes no parameters.
        /// Each row becomes a StockCDR with only DNICDR, CDRPS and Apodo set, and every other
        /// property keeps its default. If the procedure returns no rows, the result is an empty
        /// list, not null.
        /// </summary>
        public List<StockCDR> ListadoCDR()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            // Created before the try, so a call that reads zero rows still returns an empty list
            // and callers need no null check.
            List<StockCDR> listaStock = new List<StockCDR>();


            try
            {
                // Conectar only supplies the connection object. It is opened further down, after
                // the command is configured, because SqlConnection.Open throws if the connection
                // is already open.
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_COMBOCDRSTOCK", cn);
                // Tells ADO.NET that the command text is a procedure name. Without it, the name
                // would be sent as plain SQL text and any bound parameters would not reach the
                // procedure as its arguments.
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                // The reader is forward-only. Each Read call moves to the next row and returns
                // false after the last one, which ends the loop.
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR sc = new StockCDR();
                    // ToString on a DBNull column gives an empty string, so a null NumeroDoc does
                    // not throw. Apodo is trimmed and the other two fields are not: a value of "
                    // Norte " is stored as "Norte".
                    sc.DNICDR = dr["NumeroDoc"].ToString();
                    sc.CDRPS = dr["IdPeruShop"].ToString();
                    sc.Apodo = dr["Apodo"].ToString().Trim();
                    listaStock.Add(sc);
                }
            }
            catch (Exception ex)
            {
                // Logs the failure first and then rethrows, so the caller still gets the exception
                // and no partial list is returned.
                Conexion.getInstance().RegistrarError("StockDAO", "ListadoCDR", "USP_COMBOCDRSTOCK", ex.Message);
                throw ex;
            }
            finally {
                // Runs on both success and failure. Closing the connection here also ends the
                // reader, because the reader runs on this connection.
                cn.Close();
            }
            return listaStock;
        }

        /// <summary>
        /// Lists the saved stock holders from USP_LISTACDRGUARDADOS. Unlike ListadoCDR, it trims
        /// DNICDR, Apodo and CDRPS and also fills Pais, which is stored untrimmed. An empty result
        /// gives an empty list.
        /// </summary>
        public List<StockCDR> ListarCDRStock()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaCDRStock = new List<StockCDR>();


            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTACDRGUARDADOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR ST = new StockCDR();
                    // Trimming removes padding that fixed-width char columns return. For example,
                    // a char(12) value "4471" comes back padded with spaces and is stored as
                    // "4471".
                    ST.DNICDR = dr["NumeroDoc"].ToString().Trim();
                    ST.Apodo = dr["Apodo"].ToString().Trim();
                    ST.CDRPS = dr["IdPeruShop"].ToString().Trim();
                    ST.Pais = dr["Pais"].ToString();
                    listaCDRStock.Add(ST);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarCDRStock", "USP_LISTACDRGUARDADOS", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaCDRStock;
        }
        /// <summary>
        /// Same column mapping and trimming as ListarCDRStock, but it reads
        /// USP_LISTACDRGUARDADOS_EEUU. The two lists can be handled by the same caller code, since
        /// they share one row shape.
        /// </summary>
        public List<StockCDR> ListarCDRStock_EEUU()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaCDRStock = new List<StockCDR>();


            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTACDRGUARDADOS_EEUU", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR ST = new StockCDR();
                    ST.DNICDR = dr["NumeroDoc"].ToString().Trim();
                    ST.Apodo = dr["Apodo"].ToString().Trim();
                    ST.CDRPS = dr["IdPeruShop"].ToString().Trim();
                    ST.Pais = dr["Pais"].ToString();
                    listaCDRStock.Add(ST);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarCDRStock", "USP_LISTACDRGUARDADOS", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaCDRStock;
        }
        /// <summary>
        /// Lists the products in stock for one DNI and country through USP_LISTAPRODUCTOSXSTOCK.
        /// Each row fills product ids, the image, the name, three quantities and the control flag.
        /// Any null in the integer or boolean columns makes Convert throw. The exception is then
        /// logged and rethrown, so one bad row aborts the whole list.
        /// </summary>
        public List<StockCDR> ListaProductosXCDR(string dniCDR, string pais)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaStock = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAPRODUCTOSXSTOCK", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the .NET value. A null dniCDR or pais
                // gives a parameter with a null Value, which ADO.NET does not send, so the
                // procedure runs without that argument and fails unless it declares a default.
                cmd.Parameters.AddWithValue("@DNI", dniCDR);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                    USP.Fila = dr["FILA"].ToString();
                    USP.IDProducto = dr["IDPRODUCTO"].ToString();
                    USP.IDProductoXPais = dr["IdProductoxPais"].ToString();
                    USP.IDPS = dr["IDPS"].ToString();
                    USP.Imagen= dr["IMAGEN"].ToString();
                    // Convert.ToInt32 accepts int, smallint or decimal columns. Decimals round to
                    // the nearest even integer, so 4.5 becomes 4 and 5.5 becomes 6. CANTIDAD,
                    // Cantidad_Disponible_Real and Stock_Inicial_Regularizado are three separate
                    // values with no relation between them enforced here.
                    USP.Cantidad = Convert.ToInt32(dr["CANTIDAD"]);
                    USP.CantidadReal = Convert.ToInt32(dr["Cantidad_Disponible_Real"]);
                    USP.StockInicial= Convert.ToInt32(dr["Stock_Inicial_Regularizado"]);
                    USP.NombreProducto = dr["Nombre"].ToString();
                    // A bit column of 1 becomes true and 0 becomes false. DBNull throws
                    // InvalidCastException.
                    USP.ControlStock = Convert.ToBoolean(dr["ActivarConsulta"]);
                    listaStock.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListaProductosXCDR", "USP_LISTAPRODUCTOSXSTOCK", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaStock;
        }

        /// <summary>
        /// Lists the product lines of one request through USP_LISTA_PRODUCTOSXSOLICITUD, keyed by
        /// the int request id. Besides quantity, each line carries TipoCompra, the unit price
        /// PrecioCDR and the units per presentation. The image comes from a column named Foto here,
        /// while ListaProductosXCDR reads IMAGEN into the same Imagen property.
        /// </summary>
        public List<StockCDR> ListaProductosXSolicitud(int idSolicitud)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaStock = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PRODUCTOSXSOLICITUD", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSOLICITUD", idSolicitud);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR ST = new StockCDR();
                    ST.Fila = dr["FILA"].ToString();
                    ST.NombreProducto = dr["Nombre"].ToString();
                    ST.Imagen = dr["Foto"].ToString();
                    ST.IDPS = dr["IDPS"].ToString();
                    ST.IDProductoXPais = dr["IdProductoxPais"].ToString();
                    ST.Cantidad = Convert.ToInt32(dr["CANTIDAD"]);
                    ST.TipoCompra = dr["TipoCompra"].ToString();
                    ST.IDProducto = dr["IDPRODUCTO"].ToString();
                    // A decimal column converts to double. For example, 12.50 becomes 12.5, but
                    // not every decimal value has an exact double form, so sums of many prices may
                    // differ slightly in the last digits.
                    ST.PrecioCDR = Convert.ToDouble(dr["PRECIOCDR"]);
                    ST.UnidadesXPrese = Convert.ToInt32(dr["UNIDADESPORPRESENTACION"]);
                    listaStock.Add(ST);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListaProductosXSolicitud", "USP_LISTA_PRODUCTOSXSOLICITUD", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaStock;
        }

        /// <summary>
        /// Lists the products a country can register into stock, through USP_LISTAPRODUCTOSTOCK.
        /// Each row fills ids, name, image, FILA and the promotion flag. IDPS is read from a
        /// differently named column than in ListaProductosXCDR. Quantities stay at their defaults.
        /// </summary>
        public List<StockCDR> ListarProductosRegistro(string pais)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaProductos = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAPRODUCTOSTOCK", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                    USP.IDProducto = dr["IdProducto"].ToString();
                    USP.IDProductoXPais= dr["IdProductoxPais"].ToString();
                    USP.NombreProducto = dr["Nombre"].ToString();
                    USP.Imagen = dr["Foto"].ToString();
                    USP.IDPS = dr["IdProductoPeruShop"].ToString();
                    USP.Fila = dr["FILA"].ToString();
                    // PROD_PROMO must be non-null. A 1 or 0 bit converts to true or false, while
                    // DBNull throws and aborts the list.
                    USP.ProdPromo = Convert.ToBoolean(dr["PROD_PROMO"]);
                    listaProductos.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarProductosRegistro", "USP_LISTAPRODUCTOSTOCK", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaProductos;
        }


        /// <summary>
        /// Registers a product in a holder's stock through USP_REGISTROSTOCK_INTERNACIONAL and
        /// reports whether any row was affected. The four string ids and the image are trimmed
        /// before binding. IDProductoXPais and Pais go in as they are. If any of the trimmed
        /// properties is null, Trim throws NullReferenceException, and that is logged and rethrown
        /// like a database error.
        /// </summary>
        public bool RegistroStock(StockCDR Stocks)
        {
            SqlConnection cn = null;
            bool registrado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTROSTOCK_INTERNACIONAL", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Trim runs while the parameters are built, so " 4471 " is stored as "4471" and
                // lookups keyed on the trimmed DNI still match.
                cmd.Parameters.AddWithValue("@DNI", Stocks.DNICDR.Trim());
                cmd.Parameters.AddWithValue("@IDPRODUCTO", Stocks.IDProducto.Trim());
                cmd.Parameters.AddWithValue("@IDPS", Stocks.IDPS.Trim());
                cmd.Parameters.AddWithValue("@IMAGEN", Stocks.Imagen.Trim());
                cmd.Parameters.AddWithValue("@CANTIDAD", Stocks.Cantidad);
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", Stocks.IDProductoXPais);
                cmd.Parameters.AddWithValue("@ACTIVARCONSULTA", Stocks.ControlStock);
                cmd.Parameters.AddWithValue("@PROD_PROMO", Stocks.ProdPromo);
                cmd.Parameters.AddWithValue("@PAIS", Stocks.Pais);
                cn.Open();
                // ExecuteNonQuery returns the rows affected. One inserted row gives 1, which
                // yields true. Zero gives false. A procedure that sets NOCOUNT ON reports -1,
                // which also yields false even though it ran.
                if(cmd.ExecuteNonQuery()>0)
                {
                    registrado = true;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "RegistroStock", "USP_REGISTROSTOCK_INTERNACIONAL", ex.Message);
                registrado = false;
                throw ex;
            }
            finally {
                cn.Close();
            }
            return registrado;
        }

        /// <summary>
        /// Adds one product line to an existing request through USP_REGISTRO_SOLICITUD_PRODUCTOS,
        /// linking it by Stocks.IdSolicitud. All four string ids are trimmed, including
        /// IDProductoXPais, which RegistroStock binds untrimmed. The result is true only when the
        /// procedure reports at least one affected row.
        /// </summary>
        public bool RegistroProductoSolicitud(StockCDR Stocks)
        {
            SqlConnection cn = null;
            bool registrado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_SOLICITUD_PRODUCTOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", Stocks.DNICDR.Trim());
                cmd.Parameters.AddWithValue("@IDPRODUCTO", Stocks.IDProducto.Trim());
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", Stocks.IDProductoXPais.Trim());
                cmd.Parameters.AddWithValue("@IDPS", Stocks.IDPS.Trim());
                cmd.Parameters.AddWithValue("@CANTIDAD", Stocks.Cantidad);
                // IdSolicitud is an int property, while GenerarIDSolicitud returns the id as a
                // string. The caller therefore has to parse the text into this property before
                // calling this method.
                cmd.Parameters.AddWithValue("@IDSOLI", Stocks.IdSolicitud);
                
                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    registrado = true;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "RegistroProductoSolicitud", "USP_REGISTRO_SOLICITUD_PRODUCTOS", ex.Message);
                registrado = false;
                throw ex;
            }
            finally {
                cn.Close();
            }
            return registrado;
        }

        /// <summary>
        /// Creates a request header through USP_REGISTRO_SOLICITUD_CDR and returns the id the
        /// procedure selects. The date is sent as trimmed text, so any conversion to a date type
        /// happens in the procedure. The method returns an empty string when the procedure produces
        /// no rows.
        /// </summary>
        public string GenerarIDSolicitud(string dni, string fecha, string TipoCompra,double monto)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            string idSoli = "";

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_SOLICITUD_CDR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", dni.Trim());
                cmd.Parameters.AddWithValue("@FECHA", fecha.Trim());
                cmd.Parameters.AddWithValue("@TIPOCOMPRA", TipoCompra.Trim());
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Each row overwrites the previous one, so the last row wins. If the procedure
                    // returns 10 and then 11, the result is "11". A single row holding 1045 gives
                    // "1045".
                    idSoli = dr["IDSOLICITUD"].ToString();
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "GenerarIDSolicitud", "USP_REGISTRO_SOLICITUD_CDR", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return idSoli;
        }
        /// <summary>
        /// Stores the PDF value for a request through USP_SAVE_PDF_PEDIDO_CDR. The row count is
        /// ignored and nothing is returned, so completion without an exception is the only success
        /// signal.
        /// </summary>
        public void RegistrarPDF_CDR(string pdf, int idPedido)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_SAVE_PDF_PEDIDO_CDR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSOLICITUD", idPedido);
                cmd.Parameters.AddWithValue("@PDF", pdf);
                cn.Open();

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "RegistrarPDF_CDR", "SAVE_PDF_PEDIDO_CDR", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
        }

        /// <summary>
        /// Sends a new quantity and stock-control flag for one holder, product-country id and
        /// country to USP_ACTUALIZARSTOCK_INTERNACIONAL. Returns true when at least one row was
        /// affected. The DNI and the product-country id are trimmed, while Pais is passed
        /// unchanged.
        /// </summary>
        public bool ActualizarStock(StockCDR Stocks)
        {
            SqlConnection cn = null;
            bool actualizado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZARSTOCK_INTERNACIONAL", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", Stocks.DNICDR.Trim());
                cmd.Parameters.AddWithValue("@IDPRODUCTOPAIS", Stocks.IDProductoXPais.Trim());
                cmd.Parameters.AddWithValue("@CANT", Stocks.Cantidad);
                cmd.Parameters.AddWithValue("@ACTIVARCONSULTA", Stocks.ControlStock);
                cmd.Parameters.AddWithValue("@PAIS", Stocks.Pais);
                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    actualizado = true;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ActualizarStock", "USP_ACTUALIZARSTOCK_INTERNACIONAL", ex.Message);
                actualizado = false;
                throw ex;
            }
            finally {
                cn.Close();
            }
            return actualizado;
        }

        /// <summary>
        /// Updates product-level data (IDPS, image and promotion flag) for a product-country id and
        /// country. No DNI is bound, so the change is not limited to one holder's stock row by this
        /// method. Returns true when rows were affected.
        /// </summary>
        public bool ActualizarProductoenStock(StockCDR Stocks)
        {
            SqlConnection cn = null;
            bool actualizado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZARPRODUCTOSTOCK_INTERNACIONAL", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPRODUCTOPAIS", Stocks.IDProductoXPais.Trim());
                cmd.Parameters.AddWithValue("@IDPS", Stocks.IDPS.Trim());
                cmd.Parameters.AddWithValue("@IMAGEN", Stocks.Imagen.Trim());
                cmd.Parameters.AddWithValue("@PROD_PROMO", Stocks.ProdPromo);
                cmd.Parameters.AddWithValue("@PAIS", Stocks.Pais);
                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    actualizado = true;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ActualizarProductoenStock", "USP_ACTUALIZARPRODUCTOSTOCK", ex.Message);
                actualizado = false;
                throw ex;
            }
            finally {
                cn.Close();
            }
            return actualizado;
        }

        /// <summary>
        /// Reads the stock quantity of one product for one holder and country through
        /// USP_LISTARSTOCKTIENDA, identified by both IDPS and IDPP. Returns 0 when the procedure
        /// returns no rows, so "no stock row" and "zero stock" look the same to the caller.
        /// </summary>
        public int CantidadStockCDR(string dniCDR, string IDPS, string pais,string IDPP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int cantidad = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTARSTOCKTIENDA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPS", IDPS);
                cmd.Parameters.AddWithValue("@IDPP", IDPP);
                cmd.Parameters.AddWithValue("@DNI", dniCDR);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // A DBNull CANTIDAD gives 0 instead of throwing. Otherwise Convert.ToInt32
                    // reads the value, so 7 gives 7. With several rows the last one wins: 3 then 5
                    // returns 5.
                    cantidad = dr["CANTIDAD"] == DBNull.Value || dr["CANTIDAD"].ToString() == null ? 0 : Convert.ToInt32(dr["CANTIDAD"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "CantidadStockCDR", "USP_LISTARSTOCKTIENDA", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return cantidad;
        }

        public bool DescontarStock(string dniCdr, string idProducto, int cantidad)
        {
            SqlConnection cn = null;
            bool actualizado = false;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DESCONTARSTOCK", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CANTIDAD", cantidad);
                cmd.Parameters.AddWithValue("@DNICDR", dniCdr);
                cmd.Parameters.AddWithValue("@IDPRODUCTOPAIS", idProducto);
                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    actualizado = true;
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "DescontarStock", "USP_DESCONTARSTOCK", ex.Message);
                actualizado = false;
                throw ex;
            }
            finally {
                cn.Close();
            }

            return actualizado;
        }

        public bool IncrementarStock(string dniCdr, string idProducto, int cantidad)
        {
            SqlConnection cn = null;
            bool actualizado = false;
            
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RECUPERARSTOCK", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CANTIDAD", cantidad);
                cmd.Parameters.AddWithValue("@DNICDR", dniCdr);
                cmd.Parameters.AddWithValue("@IDPRODUCTOPAIS", idProducto);
                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    actualizado = true;
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "IncrementarStock", "USP_RECUPERARSTOCK", ex.Message);
                actualizado = false;
                throw ex;
            }
            finally {
                cn.Close();
            }
            
            return actualizado;
        }

        /// <summary>
        /// Same binding as IncrementarStock, but it runs USP_RECUPERARSTOCK_PEDIDO_YW. The result
        /// is true only for a positive row count.
        /// </summary>
        public bool IncrementarStock_Pedido_YW(string dniCdr, string idProducto, int cantidad)
        {
            SqlConnection cn = null;
            bool actualizado = false;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RECUPERARSTOCK_PEDIDO_YW", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CANTIDAD", cantidad);
                cmd.Parameters.AddWithValue("@DNICDR", dniCdr);
                cmd.Parameters.AddWithValue("@IDPRODUCTOPAIS", idProducto);
                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    actualizado = true;
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "IncrementarStock", "USP_RECUPERARSTOCK_PEDIDO_YW", ex.Message);
                actualizado = false;
                throw ex;
            }
            finally {
                cn.Close();
            }

            return actualizado;
        }


        /// <summary>
        /// Updates a request's state through USP_ACTUALIZAR_ESTADO_PEDIDO. It binds the int request
        /// id, two operation ids and a validation date sent as text, so any date parsing happens in
        /// the procedure. Returns true only when rows were affected.
        /// </summary>
        public bool ActualizarEstadoSolicitud(int idSoli, string idop, string idop2,string fechaVal)
        {
            SqlConnection cn = null;
            bool actualizado = false;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_ESTADO_PEDIDO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSOLI", idSoli);
                cmd.Parameters.AddWithValue("@IDOP", idop);               
                cmd.Parameters.AddWithValue("@IDOP2", idop2);
                cmd.Parameters.AddWithValue("@FECHAVALIDADA", fechaVal);
                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    actualizado = true;
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ActualizarEstadoSolicitud", "USP_ACTUALIZAR_ESTADO_PEDIDO", ex.Message);
                actualizado = false;
                throw ex;
            }
            finally {
                cn.Close();
            }
            return actualizado;
        }
        /// <summary>
        /// Variant taking only the request id and one operation id, run against
        /// USP_ACTUALIZAR_ESTADO_PEDIDO_PE. It ignores the row count and returns nothing, so
        /// success means only that no exception was thrown.
        /// </summary>
        public void ActualizarEstadoSolicitudPE(int idSoli, string idop)
        {
            SqlConnection cn = null;
            

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_ESTADO_PEDIDO_PE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSOLI", idSoli);
                cmd.Parameters.AddWithValue("@IDOP", idop);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ActualizarEstadoSolicitudPE", "USP_ACTUALIZAR_ESTADO_PEDIDO_PE", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
        }
        /// <summary>
        /// Same shape as ActualizarEstadoSolicitudPE, but it runs
        /// USP_ACTUALIZAR_ESTADO_PEDIDO_TUPAY. Affected rows are not checked.
        /// </summary>
        public void ActualizarEstadoSolicitudTupay(int idSoli, string idop)
        {
            SqlConnection cn = null;
            

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_ESTADO_PEDIDO_TUPAY", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSOLI", idSoli);
                cmd.Parameters.AddWithValue("@IDOP", idop);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ActualizarEstadoSolicitudTupay", "USP_ACTUALIZAR_ESTADO_PEDIDO_TUPAY", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Lists the products that can be ordered in a country, with their unit price, through
        /// USP_LISTAPRODUCTOPEDIDOCDR. It uses the same id, name, image and FILA mapping as
        /// ListarProductosRegistro, with PrecioCDR in place of the promotion flag. A null price
        /// throws and aborts the list.
        /// </summary>
        public List<StockCDR> ListarProductosPedidoCDR(string pais)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaProductos = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAPRODUCTOPEDIDOCDR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                    USP.IDProducto = dr["IdProducto"].ToString();
                    USP.IDProductoXPais = dr["IdProductoxPais"].ToString();
                    USP.NombreProducto = dr["Nombre"].ToString();
                    USP.Imagen = dr["Foto"].ToString();
                    USP.IDPS = dr["IdProductoPeruShop"].ToString();
                    USP.Fila = dr["FILA"].ToString();
                    USP.PrecioCDR = Convert.ToDouble(dr["precioCDR"]);
                    listaProductos.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarProductosPedidoCDR", "USP_LISTAPRODUCTOPEDIDOCDR", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaProductos;
        }

        /// <summary>
        /// Lists one DNI's requests through USP_LISTA_SOLICITUD_GENERADA. Here Cantidad holds
        /// CantTotal, a per-request total, not a per-product quantity as in the product lists, even
        /// though the same StockCDR type carries it. MontoTotal and IdSolicitud must be non-null or
        /// Convert throws.
        /// </summary>
        public List<StockCDR> ListarSolicitudesGeneradas(string dni)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaSoli = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_SOLICITUD_GENERADA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", dni);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                    USP.Fila = dr["FILA"].ToString();
                    // ToString on a date column formats with the current thread culture, so the
                    // same value can read differently on servers with different regional settings.
                    USP.FechaSolicitud = dr["FECHASOLICITUD"].ToString();
                    USP.CDRPS = dr["IdPeruShop"].ToString();
                    USP.TipoCompra = dr["TipoCompra"].ToString();
                    USP.PDF = dr["PDF"].ToString();
                    USP.Estado = dr["ESTADO"].ToString();
                    USP.IdSolicitud = Convert.ToInt32(dr["IDSOLICITUD"]);
                    USP.MontoTotal = Convert.ToDouble(dr["Monto"]);
                    USP.Cantidad = Convert.ToInt32(dr["CantTotal"]);
                    listaSoli.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarSolicitudesGeneradas", "USP_LISTA_SOLICITUD_GENERADA", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaSoli;
        }


        /// <summary>
        /// Lists one DNI's requests with their voucher data through
        /// USP_LISTA_SOLICITUD_COMPROBANTES. FILA, PDF and Estado are not read, so they stay at
        /// their defaults.
        /// </summary>
        public List<StockCDR> ListarSolicitudesPendientes_Voucher(string dni)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaSoli = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_SOLICITUD_COMPROBANTES", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", dni);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
               
                    USP.FechaSolicitud = dr["FECHASOLICITUD"].ToString();
                    USP.CDRPS = dr["IdPeruShop"].ToString();
                    USP.TipoCompra = dr["TipoCompra"].ToString();
               
                    USP.IdSolicitud = Convert.ToInt32(dr["IDSOLICITUD"]);
                    USP.MontoTotal = Convert.ToDouble(dr["Monto"]);
                    // Convert.ToString on DBNull returns an empty string, so a request with no
                    // voucher yet gets "" rather than null.
                    USP.Voucher = Convert.ToString(dr["VOUCHER"]);
                    listaSoli.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarSolicitudesPendientes_Voucher", "USP_LISTA_SOLICITUD_COMPROBANTES", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaSoli;
        }

        /// <summary>
        /// Same mapping as ListarSolicitudesPendientes_Voucher, read from
        /// USP_LISTA_SOLICITUD_COMPROBANTES_CANJE, for the same DNI argument.
        /// </summary>
        public List<StockCDR> ListarSolicitudesPendientes_Canje(string dni)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaSoli = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_SOLICITUD_COMPROBANTES_CANJE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", dni);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                  
                    USP.FechaSolicitud = dr["FECHASOLICITUD"].ToString();
                    USP.CDRPS = dr["IdPeruShop"].ToString();
                    USP.TipoCompra = dr["TipoCompra"].ToString();
                    USP.IdSolicitud = Convert.ToInt32(dr["IDSOLICITUD"]);
                    USP.MontoTotal = Convert.ToDouble(dr["Monto"]);
                    USP.Voucher = Convert.ToString(dr["VOUCHER"]);
                    listaSoli.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarSolicitudesPendientes_Canje", "USP_LISTA_SOLICITUD_COMPROBANTES_CANJE", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaSoli;
        }

        /// <summary>
        /// Lists every holder's requests between two dates through USP_LISTA_SOLICITUDES_CDR. The
        /// dates are sent as strings, so their format must be one the procedure can convert. This
        /// list also carries DNICDR, both operation ids, Estado, the voucher and FechaHora.
        /// </summary>
        public List<StockCDR> ListarSolicitudesTotales(string fecha1, string fecha2)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaSoli = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_SOLICITUDES_CDR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA1", fecha1);
                cmd.Parameters.AddWithValue("@FECHA2", fecha2);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                    USP.Fila = dr["FILA"].ToString();
                    USP.FechaSolicitud = dr["FECHASOLICITUD"].ToString();
                    USP.IDOP1 = dr["IDOP"].ToString();
                    USP.IDOP2 = dr["IDOP2"].ToString();
                    USP.CDRPS = dr["IdPeruShop"].ToString();
                    USP.IdSolicitud = Convert.ToInt32(dr["IDSOLICITUD"]);
                    USP.Estado = dr["Estado"].ToString();
                    USP.DNICDR = dr["DNICDR"].ToString();
                    USP.TipoCompra = dr["TipoCompra"].ToString();
                    USP.Voucher = dr["VOUCHER"].ToString();
                    USP.FechaHora = dr["FechaHora"].ToString();
                    USP.MontoTotal = Convert.ToDouble(dr["Monto"]);
                    listaSoli.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarSolicitudesTotales", "USP_LISTA_SOLICITUDES_CDR", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaSoli;
        }


        /// <summary>
        /// Same parameters and mapping as ListarSolicitudesTotales, read from
        /// USP_LISTA_SOLICITUDES_CDR_BOLIVIA, except that FechaHora is not read and keeps its
        /// default.
        /// </summary>
        public List<StockCDR> ListarSolicitudesTotalesBolivia(string fecha1, string fecha2)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaSoli = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_SOLICITUDES_CDR_BOLIVIA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA1", fecha1);
                cmd.Parameters.AddWithValue("@FECHA2", fecha2);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                    USP.Fila = dr["FILA"].ToString();
                    USP.FechaSolicitud = dr["FECHASOLICITUD"].ToString();
                    USP.IDOP1 = dr["IDOP"].ToString();
                    USP.IDOP2 = dr["IDOP2"].ToString();
                    USP.CDRPS = dr["IdPeruShop"].ToString();
                    USP.IdSolicitud = Convert.ToInt32(dr["IDSOLICITUD"]);
                    USP.Estado = dr["Estado"].ToString();
                    USP.DNICDR = dr["DNICDR"].ToString();
                    USP.TipoCompra = dr["TipoCompra"].ToString();
                    USP.Voucher = dr["VOUCHER"].ToString();
                    USP.MontoTotal = Convert.ToDouble(dr["Monto"]);
                    listaSoli.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListarSolicitudesTotales", "USP_LISTA_SOLICITUDES_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return listaSoli;
        }


        /// <summary>
        /// Returns the units per presentation for one product, or 0 when the procedure returns no
        /// row. With several rows the last value wins, and a DBNull value throws.
        /// </summary>
        public int UnidadPorPresentacionXProducto(string idProducto)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int cantidadPorPresentacion = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_CANTIDADPACK_PRODUCTO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPRODUCTO", idProducto);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    cantidadPorPresentacion = Convert.ToInt32(dr["UnidadesPorPresentacion"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "UnidadPorPresentacionXProducto", "USP_OBTENER_CANTIDADPACK_PRODUCTO", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }

            return cantidadPorPresentacion;
        }
        public void RegistroDatosPagoEfectivoCDR(DatosPagoEfectivoCDR objCDR)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("REGISTRO_DATOS_PAGO_EFECTIVO_CDR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPEDIDO", objCDR.IdDatos);
                cmd.Parameters.AddWithValue("@DNICDR", objCDR.DniCDR);
                cmd.Parameters.AddWithValue("@FECHACREACION", objCDR.FechaCreacion);
                cmd.Parameters.AddWithValue("@FECHAEXPIRACION", objCDR.FechaExpiracion);
                cmd.Parameters.AddWithValue("@CIP", objCDR.CIP);
                cmd.Parameters.AddWithValue("@MONTO", objCDR.Monto);
                cmd.Parameters.AddWithValue("@CODE_STATUS", objCDR.CodeStatus);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "RegistroDatosPagoEfectivoCDR", "REGISTRO_DATOS_PAGO_EFECTIVO_CDR", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
        }

        /// <summary>
        /// Reads the stock-control flag for one IDPP and holder. Returns false when no row comes
        /// back, so callers cannot tell "control off" from "not found". A DBNull flag throws.
        /// </summary>
        public bool ObtenerControlStockXIDPP(string Idpp, string DniCDR)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            bool controlStock = false;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_CONTROL_STOCK_IDPP", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPP", Idpp);
                cmd.Parameters.AddWithValue("@DNICDR", DniCDR);
                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    controlStock = Convert.ToBoolean(dr["ActivarConsulta"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ObtenerControlStockXIDPP", "USP_OBTENER_CONTROL_STOCK_IDPP", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }

            return controlStock;
        }

        public double ObtenerPrecioCdrXIDPP(string idPP, string dniYW)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            double precioVP = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_PRECIO_CDR_BY_IDPP", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPP", idPP);
                cmd.Parameters.AddWithValue("@DNI_YW", dniYW);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    precioVP = Convert.ToDouble(dr["precioCDR"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ObtenerPrecioCdrXIDPP", "USP_OBTENER_PRECIO_CDR_BY_IDPP", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }

            return precioVP;
        }

        /// <summary>
        /// Reads a price for an IDPP from the PRECIOUNITARIO column, with no DNI argument. It
        /// returns 0 if no row is found, so a zero price and a missing product give the same
        /// result.
        /// </summary>
        public double ObtenerPrecioXidPP_SD(string idPP) 
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            double precioVP = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_PRECIO_BY_IDPP_SD", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPP", idPP);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    precioVP = Convert.ToDouble(dr["PRECIOUNITARIO"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ObtenerPrecioXIDPP_SD", "USP_OBTENER_PRECIO_BY_IDPP_SD", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }

            return precioVP;
        }

        /// <summary>
        /// Runs USP_ELIMINAR_PEDIDO_CDR for one request id. The row count is ignored, so an id that
        /// matches nothing still completes without an error.
        /// </summary>
        public void EliminarPedidoCDR(int idSoli)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_PEDIDO_CDR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSOLICITUD", idSoli);
                cn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "EliminarPedidoCDR", "USP_ELIMINAR_PEDIDO_CDR", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
        }

        

        /// <summary>
        /// Lists the holders listed by USP_LISTA_PEDIDO_REPOSICION. Only DNICDR is filled on each
        /// StockCDR, and it is not trimmed.
        /// </summary>
        public List<StockCDR> ListaCDR_Reposicion()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaStock = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PEDIDO_REPOSICION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                    USP.DNICDR = dr["DNICDR"].ToString();
                    listaStock.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListaCDR_Reposicion", "USP_LISTA_PEDIDO_REPOSICION", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaStock;
        }

        /// <summary>
        /// Runs the same procedure with the same one-column mapping as ListaCDR_Reposicion, so for
        /// the same data both return lists with the same DNICDR values in the same order.
        /// </summary>
        public List<StockCDR> ListaCDR_Reposicion_()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR> listaStock = new List<StockCDR>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PEDIDO_REPOSICION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR USP = new StockCDR();
                    USP.DNICDR = dr["DNICDR"].ToString();
                    listaStock.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListaCDR_Reposicion", "USP_LISTA_PEDIDO_REPOSICION", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaStock;
        }

        public List<StockCDR.Reposicion> ListaProductos_Reposicion(string dniCDR)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            List<StockCDR.Reposicion> listaProductos = new List<StockCDR.Reposicion>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_STOCK_REPOSICION_CDR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI_CDR", dniCDR);
                cn.Open();

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    StockCDR.Reposicion USP = new StockCDR.Reposicion();
                    USP.IdProducto = dr["IDPRODUCTO"].ToString();
                    USP.IdProductoXPais = dr["IDPRODUCTOXPAIS"].ToString();
                    USP.IDPS = dr["IDPS"].ToString();
                    USP.cantidad = Convert.ToInt32(dr["CANTIDAD"]);
                    USP.precioCDR = Convert.ToDouble(dr["PRECIOCDR"]);
                    listaProductos.Add(USP);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("StockDAO", "ListaCDR_Reposicion", "USP_LISTA_PEDIDO_REPOSICION", ex.Message);
                throw ex;
            }
            finally {
                cn.Close();
            }
            return listaProductos;
        }

    }
}
