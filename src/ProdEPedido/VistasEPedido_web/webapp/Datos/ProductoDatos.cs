/*
 * Reads and writes product catalog, per-country product, CDR, rule and promotion data through SQL
 * Server stored procedures, with one shared ProductoDatos instance handed out by getInstance. Each
 * method gets a connection from Conexion.getInstance().Conectar(), binds its arguments by
 * parameter name, runs its procedure and maps reader columns by name into Modelos objects. Most
 * methods close the connection in a finally block, while FiltrarNombreProductos relies on a using
 * block. The eight catalog listing methods at the top use per-thread static connection, command
 * and reader fields; on failure they log through Conexion.RegistrarError and return whatever rows
 * they had read, while the other methods that have a handler log and rethrow. Product creation
 * depends on GenerarProducto for the code that ties each country row to the product, and promo
 * packages are registered first to obtain the key that the per-client-type and per-purchase-type
 * registrations then send.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Modelos;
using Dapper;
using System.Data.SqlTypes;

namespace Datos
{
    /// <summary>
    /// Reached only through getInstance, because the constructor is private. All callers share the
    /// one instance and its errores field, while the three static connection, command and reader
    /// fields hold a separate value on each thread.
    /// </summary>
    public class ProductoDatos
    {
        /// <summary>
        /// Created on the first getInstance call and returned by every later call for as long as
        /// the process lives.
        /// </summary>
        private static ProductoDatos _productoDatos;

        /// <summary>
        /// ThreadStatic gives every thread its own slot, so a listing method running on one thread
        /// does not replace the connection another thread is using. Only the eight catalog listing
        /// methods assign it; the later methods declare local variables of the same name that hide
        /// it.
        /// </summary>
        [ThreadStatic] static SqlConnection conexion;

        /// <summary>
        /// Per-thread reader for the catalog listing methods. Each of them sets it to null before
        /// executing, so if opening or executing fails the slot holds null rather than the previous
        /// call's reader.
        /// </summary>
        [ThreadStatic] static SqlDataReader dr;

        /// <summary>
        /// Per-thread command for the catalog listing methods; each finally block disposes it after
        /// the connection has been closed and disposed.
        /// </summary>
        [ThreadStatic] static SqlCommand cmd;

        /// <summary>
        /// Receives ex.Message in the catch blocks of the eight catalog listing methods. Because
        /// the field belongs to the shared instance, it holds whichever message any thread wrote
        /// last.
        /// </summary>
        string errores = "";
        /// <summary>
        /// Private, so getInstance is the only way to obtain an object of this class.
        /// </summary>
        private ProductoDatos() { }

        /// <summary>
        /// Returns the single shared ProductoDatos and creates it on the first call; the
        /// constructor does no work, so creation cannot fail.
        /// </summary>
        public static ProductoDatos getInstance()
        {
            // Only the first call finds the field null and builds the object; every later call
            // skips straight to the return.
            if (_productoDatos == null)
            {
                _productoDatos = new ProductoDatos();
            }
            return _productoDatos;
        }

        /// <summary>
        /// Lists a country's catalog for a given client type, purchase type, yw value and client
        /// id, all passed as strings to SP_ListarProductosByPais_V2. Each row becomes a Producto
        /// with only Codigo, Foto, NombreProducto and PrecioUnitario set. On any exception the
        /// error is logged and the rows read so far are returned, so a caller cannot tell a failure
        /// from a short or empty result.
        /// </summary>
        public List<Producto> ListarProductosByPais(string pais, string TipoCl, string tipoCompra, string yw, string idCliente)
        {
            // Created before the try so that a list is always returned. It is empty when the
            // procedure yields no rows or fails before the first one.
            List<Producto> lstProductoxPais = new List<Producto>();
            try
            {
                // Stores the new connection in the per-thread static slot, which the finally block
                // reads back to close and dispose it.
                conexion = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_ListarProductosByPais_V2", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers NVarChar from each string argument. A null argument leaves
                // the parameter value null, and SqlClient does not send such a parameter, so the
                // procedure then uses its own default for it or raises an error.
                cmd.Parameters.AddWithValue("@NombrePais", pais);
                cmd.Parameters.AddWithValue("@TipoCliente", TipoCl);
                cmd.Parameters.AddWithValue("@TipoCompra", tipoCompra); 
                cmd.Parameters.AddWithValue("@YW", yw);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente);
                dr = null;
                // Opened only after every parameter is attached. Conectar must return a closed
                // connection, because calling Open on one that is already open throws
                // InvalidOperationException.
                conexion.Open();
                dr = cmd.ExecuteReader();
                // Read advances one row per pass and returns false after the last row, which ends
                // the loop; a procedure returning no rows skips the loop entirely.
                while (dr.Read())
                {
                    Producto x = new Producto();
                    // Convert.ToString turns a DBNull into an empty string, so NULL codes, photos
                    // or names come back as "" instead of throwing.
                    x.Codigo = Convert.ToString(dr["idProducto"]);
                    x.Foto = Convert.ToString(dr["Foto"]);
                    x.NombreProducto = Convert.ToString(dr["Nombre"]);
                    x.PrecioUnitario = Convert.ToDouble(dr["PrecioUnitario"]);
                    
                    lstProductoxPais.Add(x);
                }
                // Closed inside the try. When an exception skips this line, the reader is released
                // when the finally block closes the connection.
                dr.Close();
            }
            catch (Exception ex)
            {
                // Recorded under the label SP_ListarProductosByPais, without the _V2 suffix of the
                // procedure actually called, so searches in the error log must use that label.
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductosByPais", "SP_ListarProductosByPais", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                // Close runs only when the connection reached the Open state. Dispose follows in
                // either case, and the command is disposed last.
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }

            return lstProductoxPais;
        }

        public List<Producto> ListarProductosByPaisv3(string pais, string Buscar,string tipoCL, string tipoCompra, string yw, string idCliente)
        {
            List<Producto> lstProductoxPais = new List<Producto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_ListarProductosByPaisv3_v2", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@nombrePais", pais);
                // Buscar is passed exactly as received. Any matching rule, and what an empty
                // string matches, is decided inside the procedure.
                cmd.Parameters.AddWithValue("@Buscar", Buscar);
                cmd.Parameters.AddWithValue("@TIPOC", tipoCL);
                cmd.Parameters.AddWithValue("@TipoCompra", tipoCompra);
                cmd.Parameters.AddWithValue("@YW", yw);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente);
                dr = null;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Producto x = new Producto();
                    x.Codigo = Convert.ToString(dr["idProducto"]);
                    x.Foto = Convert.ToString(dr["Foto"]);
                    x.NombreProducto = Convert.ToString(dr["Nombre"]);
                    x.PrecioUnitario = Convert.ToDouble(dr["PrecioUnitario"]);

                    lstProductoxPais.Add(x);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // Logged under the label SP_ListarProductosByPaisv3, without the _v2 suffix used
                // in the command.
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductosByPaisv3", "SP_ListarProductosByPaisv3", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }

            return lstProductoxPais;
        }

        public List<Producto> ListarProductosMasVendidos(string pais)
        {
            List<Producto> lstProductoxPais = new List<Producto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_ListarProductosMasVendidosxPais", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@nombrePais", pais);
                dr = null;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Producto x = new Producto();
                    x.Codigo = Convert.ToString(dr["idProducto"]);
                    x.Foto = Convert.ToString(dr["Foto"]);
                    x.NombreProducto = Convert.ToString(dr["Nombre"]);
                    // A NULL price throws here as well, ending the list at the rows already added.
                    x.PrecioUnitario = Convert.ToDouble(dr["PrecioUnitario"]);
                    lstProductoxPais.Add(x);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductosMasVendidos", "SP_ListarProductosMasVendidosxPais", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }

            return lstProductoxPais;
        }

        /// <summary>
        /// Counterpart of ListarProductosMasVendidos calling SP_ListarProductosMenosVendidosxPais,
        /// with the same single parameter, mapping and error handling.
        /// </summary>
        public List<Producto> ListarProductosMenosVendidos(string pais)
        {
            List<Producto> lstProductoxPais = new List<Producto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_ListarProductosMenosVendidosxPais", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@nombrePais", pais);
                dr = null;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Producto x = new Producto();
                    x.Codigo = Convert.ToString(dr["idProducto"]);
                    x.Foto = Convert.ToString(dr["Foto"]);
                    x.NombreProducto = Convert.ToString(dr["Nombre"]);
                    x.PrecioUnitario = Convert.ToDouble(dr["PrecioUnitario"]);
                    lstProductoxPais.Add(x);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductosMenosVendidos", "SP_ListarProductosMenosVendidosxPais", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }

            return lstProductoxPais;
        }

        /// <summary>
        /// Returns full detail for a product code. Besides the four basic fields it fills Linea,
        /// Descripcion, Puntos, IdProdPeruShop, idPaquete, PuntosPromocion, IncrementoPVP,
        /// Corazones, beneficios, ingredientes, consumo and Peso. It is still returned as a list,
        /// and errors yield the rows read so far.
        /// </summary>
        public List<Producto> ListarProductosByCodigo(string codigo)
        {
            List<Producto> lstProductoxPais = new List<Producto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_ListarProductosByCodigo", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@codigo", codigo);
                dr = null;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Producto x = new Producto();
                    // Codigo is filled from IdProductoxPais, the per-country id, whereas the other
                    // listing methods fill it from idProducto. Code that compares Codigo values
                    // across methods must keep the two kinds of id apart.
                    x.Codigo = Convert.ToString(dr["IdProductoxPais"]);
                    x.Foto = Convert.ToString(dr["Foto"]);
                    x.NombreProducto = Convert.ToString(dr["Nombre"]);
                    x.Linea = Convert.ToString(dr["idLinea"]);
                    x.PrecioUnitario = Convert.ToDouble(dr["PrecioUnitario"]);
                    x.Descripcion = Convert.ToString(dr["Descripcion"]);
                    x.Puntos = Convert.ToDouble(dr["Puntos"]);
                    x.IdProdPeruShop = Convert.ToString(dr["IdProductoPeruShop"]);
                    x.idPaquete = Convert.ToString(dr["IdPaquete"]);
                    x.PuntosPromocion = Convert.ToDouble(dr["PuntosPromocion"]);
                    x.IncrementoPVP = Convert.ToDouble(dr["IncrementoPVP"]);
                    x.Corazones = Convert.ToDouble(dr["corazones"]);

                    // The upper-case column names here must match the procedure's result set; a
                    // missing column makes the indexer throw IndexOutOfRangeException, which the
                    // catch logs.
                    x.beneficios = Convert.ToString(dr["BENEFICIOS"]);
                    x.ingredientes = Convert.ToString(dr["INGREDIENTES"]);
                    x.consumo=Convert.ToString(dr["CONSUMO"]);
                    // Peso is filled from the CONTENIDO column, converted to a double.
                    x.Peso = Convert.ToDouble(dr["CONTENIDO"]);

                    lstProductoxPais.Add(x);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductosByCodigo", "SP_ListarProductosByCodigo", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }

            return lstProductoxPais;
        }

        /// <summary>
        /// Looks products up by name through SP_ListarPorNombre, with the same four fields and the
        /// same log-and-return-partial handling as the other catalog listing methods.
        /// </summary>
        public List<Producto> ListarProductosByNombre(string nombre)
        {
            List<Producto> lstProductoxPais = new List<Producto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_ListarPorNombre", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@nombre", nombre);
                dr = null;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Producto x = new Producto();
                    x.Codigo = Convert.ToString(dr["idProducto"]);
                    x.Foto = Convert.ToString(dr["Foto"]);
                    x.NombreProducto = Convert.ToString(dr["Nombre"]);
                    x.PrecioUnitario = Convert.ToDouble(dr["PrecioUnitario"]);
                    lstProductoxPais.Add(x);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductosByNombre", "SP_ListarPorNombre", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }

            return lstProductoxPais;
        }

        /// <summary>
        /// Looks products up by code through SP_ListarPorCODIGO. Unlike ListarProductosByCodigo,
        /// Codigo is filled from idProducto and only the four basic fields are mapped.
        /// </summary>
        public List<Producto> ListarProductosByCodigoProdu(string codigo)
        {
            List<Producto> lstProductoxPais = new List<Producto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_ListarPorCODIGO", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CODIGO", codigo);
                dr = null;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Producto x = new Producto();
                    x.Codigo = Convert.ToString(dr["idProducto"]);
                    x.Foto = Convert.ToString(dr["Foto"]);
                    x.NombreProducto = Convert.ToString(dr["Nombre"]);
                    x.PrecioUnitario = Convert.ToDouble(dr["PrecioUnitario"]);
                    lstProductoxPais.Add(x);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductosByCodigoProdu", "SP_ListarPorCODIGO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }

            return lstProductoxPais;
        }

        /// <summary>
        /// Autocomplete source that returns only the Nombre column of each row from
        /// SP_AutoCompletarParaNombreProducto_V2, for the typed palabra and the client's type,
        /// purchase type, yw value and id. It has no catch, so errors reach the caller without
        /// being logged. It uses its own local connection, command and reader, not the per-thread
        /// static fields.
        /// </summary>
        public List<string> FiltrarNombreProductos(string palabra, string tipocliente, string tipocompra, string yw, string idCliente)
        {
            List<string> listaRetornar = new List<string>();
            // The using block disposes the connection when the return inside it runs, after
            // listaRetornar has been filled; disposing the connection also ends the open reader.
            using (SqlConnection conn = Conexion.getInstance().Conectar())
            {
                // This local cmd hides the static field, so the per-thread command used by the
                // listing methods is left untouched.
                SqlCommand cmd = new SqlCommand("SP_AutoCompletarParaNombreProducto_V2", conn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@palabra", palabra);
                cmd.Parameters.AddWithValue("@TipoCliente", tipocliente);
                cmd.Parameters.AddWithValue("@TipoCompra", tipocompra);
                cmd.Parameters.AddWithValue("@YW", yw);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idCliente);
                conn.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // ToString on a DBNull Nombre yields an empty string, so a NULL name adds ""
                    // to the list instead of throwing.
                    listaRetornar.Add(dr["Nombre"].ToString());
                }


                return listaRetornar;
            }
        }

        /// <summary>
        /// Lists products of one line through SP_ListarProductosByLinea, with the four basic fields
        /// and the same partial-result behaviour on failure.
        /// </summary>
        public List<Producto> ListarProductosByLinea(string linea)
        {
            List<Producto> lstProductoxPais = new List<Producto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("SP_ListarProductosByLinea", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@linea", linea);
                dr = null;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Producto x = new Producto();
                    x.Codigo = Convert.ToString(dr["idProducto"]);
                    x.Foto = Convert.ToString(dr["Foto"]);
                    x.NombreProducto = Convert.ToString(dr["Nombre"]);
                    x.PrecioUnitario = Convert.ToDouble(dr["PrecioUnitario"]);
                    lstProductoxPais.Add(x);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductosByLinea", "SP_ListarProductosByLinea", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }

            return lstProductoxPais;
        }


        /// <summary>
        /// Creates a product and its per-country rows. First it gets a new code from
        /// GenerarProducto, then it runs USP_REGISTROPRODUCTO with the shared attributes, then
        /// USP_REGISTROPRODUCTOPP once for each entry in PPais on the same connection. Failures are
        /// logged with both procedure names and rethrown.
        /// </summary>
        public Boolean RegistroProducto(ProductoV2 objProducto,List<ProductoPais> PPais)
        {
            SqlConnection conexion = null;
            bool respuesta = false;
            string producto ="";
            // The code is fetched before the try, on a separate connection inside GenerarProducto.
            // If that call fails, the exception is logged there and propagates from here before
            // any insert has run.
            producto = GenerarProducto();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                // USP_REGISTROPRODUCTO receives the product's shared attributes but not the
                // generated code; only the per-country rows below receive it.
                SqlCommand cmd = new SqlCommand("USP_REGISTROPRODUCTO", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@UNIDADMEDIDA", objProducto.UnidadMedida);
                cmd.Parameters.AddWithValue("@CONTENIDO", objProducto.Contenido);
                cmd.Parameters.AddWithValue("@IDPRESENTACION", objProducto.IdPresentacion);
                cmd.Parameters.AddWithValue("@UNIDADESPP", objProducto.UnidadPresentacion);
                cmd.Parameters.AddWithValue("@DESCRIPCION", objProducto.Descripcion);
                cmd.Parameters.AddWithValue("@IDLINEA", objProducto.Linea);
                // Parameter names bind by exact text, so this one must keep the spelling the
                // procedure declares.
                cmd.Parameters.AddWithValue("@PRECIOUNIATRIO", objProducto.PrecioUnitario);
                cmd.Parameters.AddWithValue("@PUNTOS", objProducto.Puntos);
                cmd.Parameters.AddWithValue("@IDPAQUETE", objProducto.Paquete);
                cmd.Parameters.AddWithValue("@PRECIOCDR", objProducto.precioCDR);
                cmd.Parameters.AddWithValue("@PROMOCION", objProducto.Promocion);
                cmd.Parameters.AddWithValue("@PUNTOSPROMO", objProducto.PuntosPromocion);
                cmd.Parameters.AddWithValue("@LINEACDR", objProducto.LineaCDR);
                cmd.Parameters.AddWithValue("@CORAZONES", objProducto.Corazones);
                cmd.Parameters.AddWithValue("@CANAL", objProducto.Canal);
                cmd.Parameters.AddWithValue("@PAIS", objProducto.Pais);
                conexion.Open();
                // ExecuteNonQuery returns the number of affected rows, or -1 when the procedure
                // suppresses counts with SET NOCOUNT ON; only a positive value sets respuesta to
                // true further down.
                int resultCode = cmd.ExecuteNonQuery();
                // Each country entry runs on the connection that is already open and uses the
                // generated code as @IDPRODUCTO, which ties the row to the product just created;
                // the row counts of these calls are not checked.
                foreach(ProductoPais p in PPais)
                {
                    SqlCommand cmd1 = new SqlCommand("USP_REGISTROPRODUCTOPP", conexion) { CommandType = CommandType.StoredProcedure };
                    cmd1.Parameters.AddWithValue("@IDPRODUCTO", producto);
                    cmd1.Parameters.AddWithValue("@CODIGOPAIS", p.Pais);
                    cmd1.Parameters.AddWithValue("@INCREMENTOPVP", p.IncrementoPVP);
                    cmd1.Parameters.AddWithValue("@FOTO", p.Foto);
                    // Names are stored in upper case. A null Nombre throws NullReferenceException
                    // here, which the catch logs and rethrows after the earlier statements in this
                    // method have already executed.
                    cmd1.Parameters.AddWithValue("@NOMBRE", p.Nombre.ToUpper());
                    cmd1.Parameters.AddWithValue("@ESTADO", p.Estado);
                    cmd1.Parameters.AddWithValue("@IDPERUSHOP", p.IdProductoPeruShop);
                    cmd1.Parameters.AddWithValue("@BENEFICIOS", p.Beneficios);
                    cmd1.Parameters.AddWithValue("@INGREDIENTES", p.Ingredientes);
                    cmd1.Parameters.AddWithValue("@CONSUMO", p.Consumo);
                    cmd1.Parameters.AddWithValue("@PROD_PROMO", p.Prod_Promo);
                    cmd1.ExecuteNonQuery();
                }
                // Example: a count of 1 from the main procedure gives true even if a country
                // insert affected 0 rows, while a count of 0 or -1 gives false even when every
                // country insert succeeded.
                if (resultCode > 0)
                {
                    respuesta = true;
                }
                
            }
            catch (Exception ex)
            {
                // Both procedure names go into one label because the exception may come from
                // either the main insert or any of the country inserts.
                Conexion.getInstance().RegistrarError("ProductoDatos", "RegistroProducto", "USP_REGISTROPRODUCTO,USP_REGISTROPRODUCTOPP", ex.Message);
                respuesta = false;
                // Callers see the exception itself when any step fails; they never receive a false
                // return from a failed insert.
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return respuesta;
        }
        /// <summary>
        /// Adds per-country rows for products that already exist. Unlike RegistroProducto, the
        /// product id comes from each entry's own IdProducto, so one call can add rows for several
        /// different products.
        /// </summary>
        public Boolean RegistroProductoPais(List<ProductoPais> PPais)
        {
            SqlConnection conexion = null;
            bool respuesta = false;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                conexion.Open();
                // Holds only the count of the last command run. Example: counts 1, 1 and 0 for
                // three entries give false; with an empty list no command runs, the value stays 0
                // and the method returns false.
                int resultCode = 0;
                foreach (ProductoPais p in PPais)
                {
                    // A new command is built for every entry, all sharing the single connection
                    // opened above.
                    SqlCommand cmd1 = new SqlCommand("USP_REGISTROPRODUCTOPP", conexion) { CommandType = CommandType.StoredProcedure };
                    cmd1.Parameters.AddWithValue("@IDPRODUCTO", p.IdProducto);
                    cmd1.Parameters.AddWithValue("@CODIGOPAIS", p.Pais);
                    cmd1.Parameters.AddWithValue("@INCREMENTOPVP", p.IncrementoPVP);
                    cmd1.Parameters.AddWithValue("@FOTO", p.Foto);
                    // Upper-cased just as in RegistroProducto; a null Nombre throws and is logged
                    // and rethrown by the catch below.
                    cmd1.Parameters.AddWithValue("@NOMBRE", p.Nombre.ToUpper());
                    cmd1.Parameters.AddWithValue("@ESTADO", p.Estado);
                    cmd1.Parameters.AddWithValue("@IDPERUSHOP", p.IdProductoPeruShop);
                    cmd1.Parameters.AddWithValue("@BENEFICIOS", p.Beneficios);
                    cmd1.Parameters.AddWithValue("@INGREDIENTES", p.Ingredientes);
                    cmd1.Parameters.AddWithValue("@CONSUMO", p.Consumo);
                    cmd1.Parameters.AddWithValue("@PROD_PROMO", p.Prod_Promo);
                    // Overwritten on every pass, so earlier counts have no effect on the result.
                    resultCode = cmd1.ExecuteNonQuery();
                }
                if (resultCode > 0)
                {
                    respuesta = true;
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "RegistroProductoPais", "USP_REGISTROPRODUCTOPP", ex.Message);
                respuesta = false;
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return respuesta;
        }

        public string GenerarProducto()
        {
            SqlConnection conexion = null;
            SqlCommand cmd = null;
            // The connection is created and opened before the try, so a failure to connect
            // propagates without being logged by this method.
            conexion = Conexion.getInstance().Conectar();
            conexion.Open();
            cmd = new SqlCommand("SP_GenerarCodigoProducto", conexion);
            cmd.CommandType = CommandType.StoredProcedure;
            // Declared as an Output parameter of type VarChar with size 8; the procedure writes
            // the code into it instead of returning a result set.
            cmd.Parameters.Add("@CodGenerado", SqlDbType.VarChar, 8).Direction = ParameterDirection.Output;
            string producto = "";
            try
            {
                cmd.ExecuteNonQuery();
                // Output values are filled in only once ExecuteNonQuery has finished, which is why
                // the value is read afterwards. A NULL output becomes an empty string through
                // Convert.ToString.
                producto = Convert.ToString(cmd.Parameters["@CodGenerado"].Value);

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "GenerarProducto", "SP_GenerarCodigoProducto", ex.Message);
                throw ex;
            }
            finally
            {
                // The connection is always open by this point, since it was opened before the try,
                // so the state check passes and the connection is closed, then disposed with the
                // command.
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                cmd.Dispose();
            }
            return producto;
        }

        /// <summary>
        /// Deletes through USP_ELIMINARPRODUCTO using both the product id and the per-country id.
        /// It returns true whenever the call completes, because the affected-row count is not
        /// examined, so a delete that matches nothing still reports true; failures are logged and
        /// rethrown.
        /// </summary>
        public Boolean EliminarProducto(string idproducto,string productoPais)
        {
            SqlConnection conexion = null;
            bool respuesta = false;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINARPRODUCTO", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPRODUCTO", idproducto);
                cmd.Parameters.AddWithValue("@IDPRODUCTOPAIS", productoPais);
                conexion.Open();
                int resultCode = cmd.ExecuteNonQuery();
                respuesta = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "EliminarProducto", "USP_ELIMINARPRODUCTO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return respuesta;
        }

        public Boolean ActualizarProducto(ProductoV2 objProducto)
        {
            bool respuesta = false;
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZARPRODUCTO", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPRODUCTO", objProducto.IdProducto);
                cmd.Parameters.AddWithValue("@UNIDADMEDIDA", objProducto.UnidadMedida);
                cmd.Parameters.AddWithValue("@CONTENIDO", objProducto.Contenido);
                cmd.Parameters.AddWithValue("@IDPRESENTACION", objProducto.IdPresentacion);
                cmd.Parameters.AddWithValue("@UNIDADESPP", objProducto.UnidadPresentacion);
                cmd.Parameters.AddWithValue("@DESCRIPCION", objProducto.Descripcion);
                cmd.Parameters.AddWithValue("@IDLINEA", objProducto.Linea);
                // Must keep the same spelling as in RegistroProducto, since both bind to names the
                // procedures declare.
                cmd.Parameters.AddWithValue("@PRECIOUNIATRIO", objProducto.PrecioUnitario);
                cmd.Parameters.AddWithValue("@PUNTOS", objProducto.Puntos);
                cmd.Parameters.AddWithValue("@IDPAQUETE", objProducto.Paquete);
                cmd.Parameters.AddWithValue("@PRECIOCDR", objProducto.precioCDR);
                cmd.Parameters.AddWithValue("@PROMOCION", objProducto.Promocion);
                cmd.Parameters.AddWithValue("@PUNTOSPROMO", objProducto.PuntosPromocion);
                cmd.Parameters.AddWithValue("@LINEACDR", objProducto.LineaCDR);
                cmd.Parameters.AddWithValue("@CORAZONES", objProducto.Corazones);
                cmd.Parameters.AddWithValue("@CANAL", objProducto.Canal);
                cmd.Parameters.AddWithValue("@PAIS", objProducto.Pais);
                conexion.Open();
                int resultCode = cmd.ExecuteNonQuery();
                respuesta = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ActualizarProducto", "USP_ACTUALIZARPRODUCTO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return respuesta;
        }

        /// <summary>
        /// Updates each country row, identified by IdProductoxPais, on one open connection. Nombre
        /// is sent as given, not upper-cased as in the two insert methods. An empty list opens and
        /// closes the connection without running a command and returns true.
        /// </summary>
        public Boolean ActualizarProductoXPais(List<ProductoPais> PPais)
        {
            bool respuesta = false;
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                conexion.Open();
                foreach (ProductoPais p in PPais)
                {
                    SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_PRODUCTO_PAIS", conexion) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@IDPRODUCTOPP", p.IdProductoxPais);
                    cmd.Parameters.AddWithValue("@CODIGOPAIS",p.Pais);
                    cmd.Parameters.AddWithValue("@INCREMENTOPVP",p.IncrementoPVP);
                    cmd.Parameters.AddWithValue("@FOTO", p.Foto);
                    cmd.Parameters.AddWithValue("@NOMBRE",p.Nombre);
                    cmd.Parameters.AddWithValue("@ESTADO",p.Estado);
                    cmd.Parameters.AddWithValue("@IDPERUSHOP", p.IdProductoPeruShop);
                    cmd.Parameters.AddWithValue("@BENEFICIOS",p.Beneficios);
                    cmd.Parameters.AddWithValue("@INGREDIENTES",p.Ingredientes);
                    cmd.Parameters.AddWithValue("@CONSUMO",p.Consumo);
                    cmd.Parameters.AddWithValue("@PROD_PROMO", p.Prod_Promo);
                    cmd.ExecuteNonQuery();
                }
                // Reached only after every entry was updated without an exception; the row counts
                // of the updates are not examined.
                respuesta = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ActualizarProductoXPais", "USP_ACTUALIZAR_PRODUCTO_PAIS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return respuesta;
        }

        /// <summary>
        /// Feeds a line selector: each row gives idLinea and Nombre to a CombosProducto, leaving
        /// its presentation fields unset. Errors are logged and rethrown.
        /// </summary>
        public List<CombosProducto> ListadoComboLinea()
        {
            SqlConnection conexion = null;
            // This local reader hides the per-thread static field; the same happens in every
            // method from here to the end of the class.
            SqlDataReader dr = null;
            List<CombosProducto> lstCombosProductos = new List<CombosProducto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOLINEA", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    CombosProducto objCombosProductos = new CombosProducto();
                    objCombosProductos.idLinea = dr["idLinea"].ToString();
                    objCombosProductos.nombreLinea = dr["Nombre"].ToString();
                    lstCombosProductos.Add(objCombosProductos);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListadoComboLinea", "USP_LISTADOLINEA", ex.Message);
                throw ex;
            }
            finally
            {
                // Closing the connection here also ends the reader, which is not closed on its
                // own.
                conexion.Close();
            }
            return lstCombosProductos;
        }

        /// <summary>
        /// Same mapping as ListadoComboLinea, but from USP_LISTADO_LINEA_COMISION_CDR, so the two
        /// selectors can list different sets of lines.
        /// </summary>
        public List<CombosProducto> ListadoLinea_Comision_CDR()
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            List<CombosProducto> lstCombosProductos = new List<CombosProducto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADO_LINEA_COMISION_CDR", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    CombosProducto objCombosProductos = new CombosProducto();
                    objCombosProductos.idLinea = dr["idLinea"].ToString();
                    objCombosProductos.nombreLinea = dr["Nombre"].ToString();
                    lstCombosProductos.Add(objCombosProductos);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListadoLinea_Comision_CDR", "USP_LISTADO_LINEA_COMISION_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return lstCombosProductos;

        }

        /// <summary>
        /// Package selector source: IdPaquete and Nombre of each row go into a PaqueteNatura.
        /// </summary>
        public List<PaqueteNatura> ListadoComboPaquete()
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            List<PaqueteNatura> lstCombosProductos = new List<PaqueteNatura>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOPAQUETECOMBO", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PaqueteNatura objPaqPais = new PaqueteNatura();
                    objPaqPais.idPaquete = dr["IdPaquete"].ToString();
                    objPaqPais.nombre = dr["Nombre"].ToString();
                    lstCombosProductos.Add(objPaqPais);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListadoComboPaquete", "USP_LISTADOPAQUETECOMBO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            return lstCombosProductos;
        }

        /// <summary>
        /// Presentation selector source. It uses the same CombosProducto type as the line lists but
        /// fills only idPresentacion and nombrePresentacion, so one object carries either a line
        /// pair or a presentation pair, never both.
        /// </summary>
        public List<CombosProducto> ListadoComboPresentacion()
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            List<CombosProducto> lstCombosProductos = new List<CombosProducto>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOPRESENTACION", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    CombosProducto objCombosProductos = new CombosProducto();
                    objCombosProductos.idPresentacion = dr["idPresentacion"].ToString();
                    objCombosProductos.nombrePresentacion = dr["Nombre"].ToString();
                    lstCombosProductos.Add(objCombosProductos);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListadoComboPresentacion", "USP_LISTADOPRESENTACION", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return lstCombosProductos;
        }

        /// <summary>
        /// Full product listing from USP_LISTADOPRODUCTOS. Each ProductoV2 carries the product id
        /// and the per-country id along with line, presentation, price, points, promotion, package,
        /// CDR and text fields. A conversion error on any row is logged and rethrown, so the caller
        /// gets no partial list.
        /// </summary>
        public List<ProductoV2> ListarProducto()
        {
            List<ProductoV2> lstProducto = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOPRODUCTOS", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objPaqPais = new ProductoV2();
                    objPaqPais.IdProducto = dr["IDPRODUCTO"].ToString();
                    objPaqPais.ProductoPais = dr["PRODUCTOPAIS"].ToString();
                    objPaqPais.Linea = dr["IDLINEA"].ToString();
                    objPaqPais.NombreLinea = dr["NOMBRELINEA"].ToString();
                    objPaqPais.NombreProducto = dr["NOMBREPRODUCTO"].ToString();
                    objPaqPais.Foto = dr["FOTO"].ToString();
                    objPaqPais.UnidadMedida = dr["MEDIDA"].ToString();
                    objPaqPais.Contenido = dr["CONTENIDO"].ToString();
                    // Numeric and boolean columns go through Convert, which throws on NULL; unlike
                    // the catalog listing methods, the exception is rethrown, so one bad row fails
                    // the whole listing.
                    objPaqPais.UnidadPresentacion = Convert.ToInt32(dr["UNIDADPP"]);
                    objPaqPais.Descripcion = dr["DESCRIPCION"].ToString();
                    objPaqPais.IdPresentacion = dr["PRESENTACION"].ToString();
                    objPaqPais.NombrePresen = dr["NOMPRESENTACION"].ToString();
                    // IncrementoPVP is read as a double, while Puntos, PuntosPromocion,
                    // PrecioUnitario and Corazones are read as decimal, following the ProductoV2
                    // property types.
                    objPaqPais.IncrementoPVP = Convert.ToDouble(dr["AUMENTO"]);
                    objPaqPais.Puntos = Convert.ToDecimal(dr["PUNTOS"]);
                    objPaqPais.LineaCDR = dr["LINEACDR"].ToString();
                    objPaqPais.PuntosPromocion = Convert.ToDecimal(dr["PUNTOSPROMO"]);
                    objPaqPais.PrecioUnitario = Convert.ToDecimal(dr["PRECIO"]);
                    objPaqPais.Estado = Convert.ToBoolean(dr["ESTADO"]);
                    objPaqPais.Promocion = Convert.ToBoolean(dr["PROMOCION"]);
                    objPaqPais.Prod_Promocion = Convert.ToBoolean(dr["PROD_PROMO"]);
                    objPaqPais.IdProductoPeruShop = dr["IDPERUSHOP"].ToString();
                    objPaqPais.Paquete = dr["PAQUETE"].ToString();
                    objPaqPais.Corazones = Convert.ToDecimal(dr["CORAZONES"]);
                    // PRECIOCDR is the one column with a NULL guard: DBNull.ToString() returns an
                    // empty string, so a NULL or an empty text value becomes 0, and any other
                    // value goes through Convert.ToDecimal.
                    if (dr["PRECIOCDR"].ToString() == "")
                    {
                        objPaqPais.precioCDR = Convert.ToDecimal(0);
                    }
                    else
                    {
                        objPaqPais.precioCDR = Convert.ToDecimal(dr["PRECIOCDR"]);
                    }
                    objPaqPais.Beneficios = dr["BENEFICIOS"].ToString();
                    objPaqPais.Ingredientes = dr["INGREDIENTES"].ToString();
                    objPaqPais.Consumo = dr["CONSUMO"].ToString();
                    objPaqPais.Canal = dr["CANAL"].ToString();
                    objPaqPais.Pais = dr["PAIS"].ToString();
                    lstProducto.Add(objPaqPais);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProducto", "USP_LISTADOPRODUCTOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return lstProducto;
        }

        /// <summary>
        /// Same mapping as ListarProducto, read from USP_LISTADOPRODUCTOS_PAISES, plus the country
        /// name in Name_Pais.
        /// </summary>
        public List<ProductoV2> ListarProductosPaises()
        {
            List<ProductoV2> lstProducto = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOPRODUCTOS_PAISES", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objPaqPais = new ProductoV2();
                    objPaqPais.IdProducto = dr["IDPRODUCTO"].ToString();
                    objPaqPais.ProductoPais = dr["PRODUCTOPAIS"].ToString();
                    objPaqPais.Linea = dr["IDLINEA"].ToString();
                    objPaqPais.NombreLinea = dr["NOMBRELINEA"].ToString();
                    objPaqPais.NombreProducto = dr["NOMBREPRODUCTO"].ToString();
                    objPaqPais.Foto = dr["FOTO"].ToString();
                    objPaqPais.UnidadMedida = dr["MEDIDA"].ToString();
                    objPaqPais.Contenido = dr["CONTENIDO"].ToString();
                    objPaqPais.UnidadPresentacion = Convert.ToInt32(dr["UNIDADPP"]);
                    objPaqPais.Descripcion = dr["DESCRIPCION"].ToString();
                    objPaqPais.IdPresentacion = dr["PRESENTACION"].ToString();
                    objPaqPais.NombrePresen = dr["NOMPRESENTACION"].ToString();
                    objPaqPais.IncrementoPVP = Convert.ToDouble(dr["AUMENTO"]);
                    objPaqPais.Puntos = Convert.ToDecimal(dr["PUNTOS"]);
                    objPaqPais.LineaCDR = dr["LINEACDR"].ToString();
                    objPaqPais.PuntosPromocion = Convert.ToDecimal(dr["PUNTOSPROMO"]);
                    objPaqPais.PrecioUnitario = Convert.ToDecimal(dr["PRECIO"]);
                    objPaqPais.Estado = Convert.ToBoolean(dr["ESTADO"]);
                    objPaqPais.Promocion = Convert.ToBoolean(dr["PROMOCION"]);
                    objPaqPais.Prod_Promocion = Convert.ToBoolean(dr["PROD_PROMO"]);
                    objPaqPais.IdProductoPeruShop = dr["IDPERUSHOP"].ToString();
                    objPaqPais.Paquete = dr["PAQUETE"].ToString();
                    objPaqPais.Corazones = Convert.ToDecimal(dr["CORAZONES"]);
                    // Same NULL-to-zero handling of PRECIOCDR as in ListarProducto.
                    if (dr["PRECIOCDR"].ToString() == "")
                    {
                        objPaqPais.precioCDR = Convert.ToDecimal(0);
                    }
                    else
                    {
                        objPaqPais.precioCDR = Convert.ToDecimal(dr["PRECIOCDR"]);
                    }
                    objPaqPais.Beneficios = dr["BENEFICIOS"].ToString();
                    objPaqPais.Ingredientes = dr["INGREDIENTES"].ToString();
                    objPaqPais.Consumo = dr["CONSUMO"].ToString();
                    objPaqPais.Canal = dr["CANAL"].ToString();
                    objPaqPais.Pais = dr["PAIS"].ToString();
                    objPaqPais.Name_Pais = dr["NAME_PAIS"].ToString();
                    lstProducto.Add(objPaqPais);
                }
            }
            catch (Exception ex)
            {
                // Failures here are recorded under the ListarProducto method and
                // USP_LISTADOPRODUCTOS labels, so log searches for this method must use those.
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProducto", "USP_LISTADOPRODUCTOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return lstProducto;
        }

        /// <summary>
        /// Lookup list from USP_LISTAIDOPXNOMBRE pairing each product name with its shop id,
        /// product id, per-country id and price; a NULL Precio throws and is logged and rethrown.
        /// </summary>
        public List<ProductoV2> ListaIdopxNombre()
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            List<ProductoV2> lstProducto = new List<ProductoV2>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAIDOPXNOMBRE", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objPaqPais = new ProductoV2();
                    objPaqPais.NombreProducto = dr["Nombre"].ToString();
                    objPaqPais.IdProductoPeruShop = dr["IdProductoPeruShop"].ToString();
                    objPaqPais.IdProducto = dr["IdProducto"].ToString();
                    objPaqPais.ProductoPais = dr["IdProductoxPais"].ToString();
                    objPaqPais.PrecioUnitario = Convert.ToDecimal(dr["Precio"]);
                    lstProducto.Add(objPaqPais);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListaIdopxNombre", "USP_LISTAIDOPXNOMBRE", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return lstProducto;
        }

        /// <summary>
        /// Returns the per-country rows of one product. Beneficios, Ingredientes, Consumo and
        /// IdProducto are not read, so they stay at their defaults in the returned objects.
        /// </summary>
        public List<ProductoPais> ListarProductoXIdProducto(string idProducto)
        {
            List<ProductoPais> lstProducto = new List<ProductoPais>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAR_PRODUCTOPAIS_IDPRODUCTO", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPRODUCTO",idProducto);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoPais objPaqPais = new ProductoPais();
                    objPaqPais.Pais = dr["CodigoPais"].ToString();
                    objPaqPais.IncrementoPVP = Convert.ToDouble(dr["IncrementoPVP"]);
                    objPaqPais.Foto = dr["Foto"].ToString();
                    objPaqPais.Nombre = dr["Nombre"].ToString();
                    // Estado and PROD_PROMO go through Convert.ToBoolean, so a NULL in either
                    // throws for that row and fails the whole call.
                    objPaqPais.Estado = Convert.ToBoolean(dr["Estado"]);
                    objPaqPais.IdProductoPeruShop = dr["IdProductoPeruShop"].ToString();
                    objPaqPais.IdProductoxPais = dr["IdProductoxPais"].ToString();
                    objPaqPais.Prod_Promo = Convert.ToBoolean(dr["PROD_PROMO"]);
                    lstProducto.Add(objPaqPais);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListarProductoXIdProducto", "USP_LISTAR_PRODUCTOPAIS_IDPRODUCTO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return lstProducto;
        }

        /// <summary>
        /// Returns the idLinea of the last row the procedure yields, or an empty string when it
        /// yields no row; a NULL idLinea also comes back as an empty string.
        /// </summary>
        public string ObtenerLineaIdProducto(string IdProducto)
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            string Linea = "";
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_LINEA_IDPRODUCTO", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPRODUCTO", IdProducto);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Each row overwrites the previous value, so with several rows only the last
                    // one counts.
                    Linea = Convert.ToString(dr["idLinea"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ObtenerLineaIdProducto", "USP_OBTENER_LINEA_IDPRODUCTO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            return Linea;
        }

        /// <summary>
        /// Maps a per-country id back to its product id. It returns the last row's IdProducto, or
        /// an empty string when there is no row or the value is NULL.
        /// </summary>
        public string ObtenerIdProductoXIdProductoPais(string IdProductoPais)
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            string IdProducto = "";
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_IDPRODUCTO_XIDPRODUCTOPAIS", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPRODUCTOPAIS", IdProductoPais);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    IdProducto = Convert.ToString(dr["IdProducto"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ObtenerIdProductoXIdProductoPais", "USP_OBTENER_IDPRODUCTO_XIDPRODUCTOPAIS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            return IdProducto;
        }

        /// <summary>
        /// Returns the CDR line and CDR price pairs for a per-country product id, one entry per
        /// row.
        /// </summary>
        public List<ProductoPais.Linea_PrecioCDR> ObtenerLineaPrecioCDR_By_IdProductoPais(string IdProductoPais)
        {
            List< ProductoPais.Linea_PrecioCDR> lstRetorn = new List<ProductoPais.Linea_PrecioCDR>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;            
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_LINEA_PRECIOCDR_BY_PRODUCTO", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IdProductoxPais", IdProductoPais);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoPais.Linea_PrecioCDR objLinea_PrecioCDR = new ProductoPais.Linea_PrecioCDR();
                    objLinea_PrecioCDR.idLinea = dr["LineaCDR"].ToString();
                    objLinea_PrecioCDR.PrecioCDR = Convert.ToDouble(dr["precioCDR"].ToString());
                    lstRetorn.Add(objLinea_PrecioCDR);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ObtenerLineaPrecioCDR_By_IdProductoPais", "USP_OBTENER_LINEA_PRECIOCDR_BY_PRODUCTO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            return lstRetorn;
        }
        
        /// <summary>
        /// Returns PORCENTAJE_LINEA for a CDR document number and a line. With no row the result
        /// stays 0; with several rows the last one wins. A NULL value throws and is logged and
        /// rethrown.
        /// </summary>
        public double ObtenerPorcentajeLineaCDR(string DniCDR, string Linea)
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            double Porcentaje = 0;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_PLINEA_BY_CDR", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@DNICDR", DniCDR);
                cmd.Parameters.AddWithValue("@IDLINEA", Linea);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Porcentaje = Convert.ToDouble(dr["PORCENTAJE_LINEA"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ObtenerPorcentajeLineaCDR", "USP_OBTENER_PLINEA_BY_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            return Porcentaje;
        }

        /// <summary>
        /// Name and id list from USP_LISTA_PRODUCTOS_CDR; every other ProductoV2 field stays at its
        /// default.
        /// </summary>
        public List<ProductoV2> ListaProductoCDR()
        {
            List<ProductoV2> Lista = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PRODUCTOS_CDR", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objProducto = new ProductoV2();

                    objProducto.NombreProducto = dr["NOMBRE"].ToString();
                    objProducto.IdProducto = dr["IDPRODUCTO"].ToString();

                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListaProductoCDR", "USP_LISTA_PRODUCTOS_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;

        }

        /// <summary>
        /// Same mapping as ListaProductoCDR, read from USP_LISTA_PRODUCTOS_CDR_BOLIVIA.
        /// </summary>
        public List<ProductoV2> ListaProductoCDR_Bolivia()
        {
            List<ProductoV2> Lista = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PRODUCTOS_CDR_BOLIVIA", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objProducto = new ProductoV2();

                    objProducto.NombreProducto = dr["NOMBRE"].ToString();
                    objProducto.IdProducto = dr["IDPRODUCTO"].ToString();

                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                // Recorded under the method label ListaProductoCDR, with this method's own
                // procedure name.
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListaProductoCDR", "USP_LISTA_PRODUCTOS_CDR_BOLIVIA", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;

        }

        public List<ProductoV2> ListaDatosProductosCDR(string IDPRODUCTO, string document)
        {
            List<ProductoV2> ListaProducto = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DATOS_PRODUCTO_SELECCIONADO_CDR", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPRODUCTO", IDPRODUCTO);
                cmd.Parameters.AddWithValue("@dni_yw", document);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objProductoV2 = new ProductoV2();
                    objProductoV2.IdProducto = dr["IdProducto"].ToString();
                    objProductoV2.ProductoPais = dr["IdProductoxPais"].ToString();
                    objProductoV2.NombreProducto = dr["Nombre"].ToString();
                    objProductoV2.Foto = dr["Foto"].ToString();
                    // Unlike ListarProducto, precioCDR is converted directly here, so a NULL value
                    // throws, and the exception is logged and rethrown.
                    objProductoV2.precioCDR = Convert.ToDecimal(dr["precioCDR"]);
                    objProductoV2.IdProductoPeruShop = dr["IdProductoPeruShop"].ToString();
                    objProductoV2.UnidadPresentacion = Convert.ToInt32(dr["UnidadesPorPresentacion"]);
                    ListaProducto.Add(objProductoV2);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListaDatosProductosCDR", "USP_DATOS_PRODUCTO_SELECCIONADO_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return ListaProducto;
        }

        /// <summary>
        /// Pairs each product id with its units per presentation; a NULL count throws on
        /// Convert.ToInt32 and is logged and rethrown.
        /// </summary>
        public List<ProductoV2> ListaUP_Producto()
        {
            List<ProductoV2> ListaProducto = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_UP_PRODUCTO", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objProductoV2 = new ProductoV2();
                    objProductoV2.IdProducto = dr["IdProducto"].ToString();
                    objProductoV2.UnidadPresentacion = Convert.ToInt32(dr["UnidadesPorPresentacion"]);
                    ListaProducto.Add(objProductoV2);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListaUP_Producto", "USP_LISTA_UP_PRODUCTO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return ListaProducto;
        }

        /// <summary>
        /// Passes an integer factor to USP_FACTOR_X_PUNTOS and returns nothing. Which rows change
        /// and how is decided by the procedure; failures are logged and rethrown.
        /// </summary>
        public void Factor_X_PuntosPromocion(int Factor)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_FACTOR_X_PUNTOS", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@FACTOR", Factor);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Factor_X_PuntosPromocion", "USP_FACTOR_X_PUNTOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        /// Passes an integer divisor to USP_DIVISOR_PUNTOS. The value is sent as received, with no
        /// check for zero or negatives in this method.
        /// </summary>
        public void Divisor_PuntosPromocion(int Divisor)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DIVISOR_PUNTOS", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@DIVISOR", Divisor);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Divisor_PuntosPromocion", "USP_DIVISOR_PUNTOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Name and id list from USP_LISTA_PRODUCTOS_CALLCENTER, with the same shape as
        /// ListaProductoCDR.
        /// </summary>
        public List<ProductoV2> ListaProductoCallCenter()
        {
            List<ProductoV2> Lista = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PRODUCTOS_CALLCENTER", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objProducto = new ProductoV2();
                    objProducto.NombreProducto = dr["NOMBRE"].ToString();
                    objProducto.IdProducto = dr["IDPRODUCTO"].ToString();
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListaProductoCallCenter", "USP_LISTA_PRODUCTOS_CALLCENTER", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        /// <summary>
        /// Call-center counterpart of ListaDatosProductosCDR. It takes only the product id and
        /// fills PrecioUnitario instead of precioCDR, without units per presentation.
        /// </summary>
        public List<ProductoV2> ListaDatosProductosCall(string IDPRODUCTO)
        {
            List<ProductoV2> ListaProducto = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DATOS_PRODUCTO_SELECCIONADO_CALLCENTER", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPRODUCTO", IDPRODUCTO);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objProductoV2 = new ProductoV2();
                    objProductoV2.IdProducto = dr["IdProducto"].ToString();
                    objProductoV2.ProductoPais = dr["IdProductoxPais"].ToString();
                    objProductoV2.NombreProducto = dr["Nombre"].ToString();
                    objProductoV2.Foto = dr["Foto"].ToString();
                    objProductoV2.PrecioUnitario = Convert.ToDecimal(dr["PrecioUnitario"]);
                    objProductoV2.IdProductoPeruShop = dr["IdProductoPeruShop"].ToString();
                    ListaProducto.Add(objProductoV2);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListaDatosProductosCall", "USP_DATOS_PRODUCTO_SELECCIONADO_CALLCENTER", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return ListaProducto;
        }

        /// <summary>
        /// Lists the products available for rules: name, per-country id and country code per row.
        /// </summary>
        public List<ProductoV2> ListaProductoReglasVD()
        {
            List<ProductoV2> Lista = new List<ProductoV2>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PRODUCTOS_BY_REGLAS", conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2 objProducto = new ProductoV2();
                    objProducto.NombreProducto = dr["Nombre"].ToString();
                    objProducto.ProductoPais = dr["IdProductoxPais"].ToString();
                    objProducto.Pais = dr["CodigoPais"].ToString();
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ListaProductoReglasVD", "USP_LISTA_PRODUCTOS_BY_REGLAS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        /// <summary>
        /// Lists the registered rules with their id, product name, date and country. The country
        /// filter is a fixed literal, not an argument, so every call applies the same filter.
        /// </summary>
        public List<ProductoV2.Regla_X_Producto> Lista_Reglas_X_Productos()
        {
            List<ProductoV2.Regla_X_Producto> Lista = new List<ProductoV2.Regla_X_Producto>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_REGLAS_X_PRODUCTOS", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@PAIS", "01");
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.Regla_X_Producto objProducto = new ProductoV2.Regla_X_Producto();
                    objProducto.IdRegla = Convert.ToInt32(dr["ID"]);
                    objProducto.NombreProducto = dr["Nombre"].ToString();
                    // FECHA is turned into text with ToString, so a date value arrives already
                    // formatted in the current culture rather than as a DateTime.
                    objProducto.Fecha = dr["FECHA"].ToString();
                    objProducto.Pais = dr["PAIS"].ToString();
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_Reglas_X_Productos", "USP_LISTA_REGLAS_X_PRODUCTOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        /// <summary>
        /// Loads the consultant and sponsor settings of one rule: state, maximum units, commission
        /// period and seniority for each side. Every int and bool column throws on NULL, which is
        /// logged and rethrown.
        /// </summary>
        public List<ProductoV2.ReglasProductoVD> Lista_Datos_Regla_VD(int IdRegla)
        {
            List<ProductoV2.ReglasProductoVD> Lista = new List<ProductoV2.ReglasProductoVD>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DATOS_REGLAS_VD", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID_REGLA", IdRegla);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.ReglasProductoVD objProducto = new ProductoV2.ReglasProductoVD();
                    objProducto.IdProductoXPais = dr["IDPRODUCTOXPAIS"].ToString();
                    objProducto.Pais = dr["PAIS"].ToString();
                    objProducto.Estado_Consultor = Convert.ToBoolean(dr["ESTADO_CONSULTOR"]);
                    objProducto.Maximo_uni_Consultor = Convert.ToInt32(dr["MAXIMO_UNI_CONSULTOR"]);
                    objProducto.Periodo_Comi_Consultor = Convert.ToInt32(dr["PERIODO_COMISION_CONSULTOR"]);
                    objProducto.Antiguedad_Consultor = Convert.ToInt32(dr["ANTIGUEDAD_CONSULTOR"]);
                    objProducto.Estado_Patrocinador = Convert.ToBoolean(dr["ESTADO_PATROCINADOR"]);
                    objProducto.Maximo_uni_Patrocinador = Convert.ToInt32(dr["MAXIMO_UNI_PATROCINADOR"]);
                    objProducto.Periodo_Comi_Patrocinador = Convert.ToInt32(dr["PERIODO_COMISION_PATROCINADOR"]);
                    objProducto.Antiguedad_Patrocinador = Convert.ToInt32(dr["ANTIGUEDAD_PATROCINADOR"]);
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_Datos_Regla_VD", "USP_DATOS_REGLAS_VD", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        /// <summary>
        /// Creates a rule from the eight values in objRegla. The per-country id and country come
        /// from the separate arguments, not from objRegla's own IdProductoXPais and Pais, so those
        /// two fields of the object are ignored here.
        /// </summary>
        public void RegistroReglasProductosVD(ProductoV2.ReglasProductoVD objRegla, string idProductoXPais, string pais)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_REGLAS_PRODUCTOS_VD", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ESTADO_CONSULTOR", objRegla.Estado_Consultor);
                cmd.Parameters.AddWithValue("@MAXIMO_UNI_CONSULTOR", objRegla.Maximo_uni_Consultor);
                cmd.Parameters.AddWithValue("@PERIODO_COMISION_CONSULTOR", objRegla.Periodo_Comi_Consultor);
                cmd.Parameters.AddWithValue("@ANTIGUEDAD_CONSULTOR", objRegla.Antiguedad_Consultor);
                cmd.Parameters.AddWithValue("@ESTADO_PATROCINADOR", objRegla.Estado_Patrocinador);
                cmd.Parameters.AddWithValue("@MAXIMO_UNI_PATROCINADOR", objRegla.Maximo_uni_Patrocinador);
                cmd.Parameters.AddWithValue("@PERIODO_COMISION_PATROCINADOR", objRegla.Periodo_Comi_Patrocinador);
                cmd.Parameters.AddWithValue("@ANTIGUEDAD_PATROCINADOR", objRegla.Antiguedad_Patrocinador);
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", idProductoXPais);
                cmd.Parameters.AddWithValue("@PAIS",pais);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "RegistroReglasProductosVD",
                    "USP_REGISTRO_REGLAS_PRODUCTOS_VD", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        public void ActualizarReglasProductosVD(ProductoV2.ReglasProductoVD objRegla, string idProductoXPais, int idRegla, string Pais)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_REGLAS_PRODUCTOS_VD", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ESTADO_CONSULTOR", objRegla.Estado_Consultor);
                cmd.Parameters.AddWithValue("@MAXIMO_UNI_CONSULTOR", objRegla.Maximo_uni_Consultor);
                cmd.Parameters.AddWithValue("@PERIODO_COMISION_CONSULTOR", objRegla.Periodo_Comi_Consultor);
                cmd.Parameters.AddWithValue("@ANTIGUEDAD_CONSULTOR", objRegla.Antiguedad_Consultor);
                cmd.Parameters.AddWithValue("@ESTADO_PATROCINADOR", objRegla.Estado_Patrocinador);
                cmd.Parameters.AddWithValue("@MAXIMO_UNI_PATROCINADOR", objRegla.Maximo_uni_Patrocinador);
                cmd.Parameters.AddWithValue("@PERIODO_COMISION_PATROCINADOR", objRegla.Periodo_Comi_Patrocinador);
                cmd.Parameters.AddWithValue("@ANTIGUEDAD_PATROCINADOR", objRegla.Antiguedad_Patrocinador);
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", idProductoXPais);
                cmd.Parameters.AddWithValue("@ID_REGLA", idRegla);
                cmd.Parameters.AddWithValue("@PAIS", Pais);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ActualizarReglasProductosVD",
                    "USP_ACTUALIZAR_REGLAS_PRODUCTOS_VD", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Deletes a rule by its id; no result is returned, and an exception is the only sign of
        /// failure.
        /// </summary>
        public void EliminarReglasProductosVD(int idRegla)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_REGLAS_PRODUCTOS", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID_REGLA", idRegla);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "EliminarReglasProductosVD",
                    "USP_ELIMINAR_REGLAS_PRODUCTOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Lists single promotions by purchase type with the same fixed country literal as
        /// Lista_Reglas_X_Productos. Each row gives id, per-country id, name, purchase type, date
        /// text, country, state and maximum units.
        /// </summary>
        public List<ProductoV2.PromoUnica_TC_X_Producto> Lista_Promo_Unica_TC_X_Productos()
        {
            List<ProductoV2.PromoUnica_TC_X_Producto> Lista = new List<ProductoV2.PromoUnica_TC_X_Producto>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PROMO_UTC_X_PRODUCTO", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@PAIS", "01");
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.PromoUnica_TC_X_Producto objProducto = new ProductoV2.PromoUnica_TC_X_Producto();
                    objProducto.IdPromo = Convert.ToInt32(dr["ID"]);
                    objProducto.IdProductoXPais = dr["IDPRODUCTOXPAIS"].ToString();
                    objProducto.NombreProducto = dr["Nombre"].ToString();
                    objProducto.TipoCompra = dr["TIPO_COMPRA"].ToString();
                    objProducto.Fecha = dr["FECHA"].ToString();
                    objProducto.Pais = dr["PAIS"].ToString();
                    objProducto.Estado = Convert.ToBoolean(dr["ESTADO"]);
                    objProducto.Maximo_uni = Convert.ToInt32(dr["MAXIMO_UNI"]);
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_Promo_Unica_TC_X_Productos", "USP_LISTA_PROMO_UTC_X_PRODUCTO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        /// <summary>
        /// Loads one promotion's settings: per-country id, country, state, maximum units and
        /// purchase type, one entry per row.
        /// </summary>
        public List<ProductoV2.PromoUnica_TC> Lista_Datos_Promo_Unica_TC(int IdPromo)
        {
            List<ProductoV2.PromoUnica_TC> Lista = new List<ProductoV2.PromoUnica_TC>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DATOS_PROMOCION_UNICA_TC", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID_PROMO", IdPromo);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.PromoUnica_TC objProducto = new ProductoV2.PromoUnica_TC();
                    objProducto.IdProductoXPais = dr["IDPRODUCTOXPAIS"].ToString();
                    objProducto.Pais = dr["PAIS"].ToString();
                    objProducto.Estado = Convert.ToBoolean(dr["ESTADO"]);
                    objProducto.Maximo_uni = Convert.ToInt32(dr["MAXIMO_UNI"]);
                    objProducto.Tipo_Compra = dr["TIPO_COMPRA"].ToString();
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_Datos_Promo_Unica_TC", "USP_DATOS_PROMOCION_UNICA_TC", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        /// <summary>
        /// Creates a single promotion from objPromo's state, maximum units and purchase type, with
        /// the per-country id and country from the separate arguments.
        /// </summary>
        public void RegistroPromo_Unica_TC(ProductoV2.PromoUnica_TC objPromo, string idProductoXPais, string pais)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_PROMOCION_UNICA_TC", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ESTADO", objPromo.Estado);
                cmd.Parameters.AddWithValue("@MAXIMO_UNI", objPromo.Maximo_uni);
                cmd.Parameters.AddWithValue("@TIPO_COMPRA", objPromo.Tipo_Compra);
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", idProductoXPais);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Recorded under the procedure label USP_REGISTRO_REGLAS_PRODUCTOS_VD, not under
                // the procedure this method calls, so log searches must use that label.
                Conexion.getInstance().RegistrarError("ProductoDatos", "RegistroPromo_Unica_TC",
                    "USP_REGISTRO_REGLAS_PRODUCTOS_VD", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        public void ActualizarPromo_Unica_TC(ProductoV2.PromoUnica_TC objPromo, string idProductoXPais, int idRegla, string Pais)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_PROMOCION_UNICA_TC", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ESTADO", objPromo.Estado);
                cmd.Parameters.AddWithValue("@MAXIMO_UNI", objPromo.Maximo_uni);
                cmd.Parameters.AddWithValue("@TIPO_COMPRA", objPromo.Tipo_Compra);
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", idProductoXPais);
                cmd.Parameters.AddWithValue("@ID_PROMO", idRegla);
                cmd.Parameters.AddWithValue("@PAIS", Pais);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ActualizarPromo_Unica_TC",
                    "USP_ACTUALIZAR_PROMOCION_UNICA_TC", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Deletes a single promotion by its id; failures are logged and rethrown.
        /// </summary>
        public void EliminarPromo_Unica_TC(int IdPromo)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_PROMOCION_UNICA_TC", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID_PROMO", IdPromo);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "EliminarPromo_Unica_TC",
                    "USP_ELIMINAR_PROMOCION_UNICA_TC", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        public int RegistroPromo_Unica_Paquete(ProductoV2.PromoUnica_Paquete objPromo)
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            int idpromo = 0;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_PROMOCION_UNICA_PAQUETES", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", objPromo.IdProductoXPais);
                // The client-type and purchase-type strings are passed whole; this method does not
                // split or check them.
                cmd.Parameters.AddWithValue("@CADENA_TCLIENTE", objPromo.CadenaTCliente);
                cmd.Parameters.AddWithValue("@CADENA_TCOMPRA", objPromo.CadenaTCompra);
                cmd.Parameters.AddWithValue("@PAIS", objPromo.Pais);
                cmd.Parameters.AddWithValue("@MAXIMO_UNI", objPromo.Maximo_uni);
                cmd.Parameters.AddWithValue("@ESTADO", objPromo.Estado);
                cmd.Parameters.AddWithValue("@OBLIGATORIO", objPromo.Obligatorio);
                conexion.Open();
               dr= cmd.ExecuteReader();
                while (dr.Read())
                {
                    idpromo = Convert.ToInt32(dr["IDPROMOU"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "RegistroPromo_Unica_Paquete",
                    "USP_REGISTRO_PROMOCION_UNICA_PAQUETES", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return idpromo;
        }

        /// <summary>
        /// Links one client type to a promo package per call, keyed by IdPromoU. That key has to
        /// exist first, for example as returned by RegistroPromo_Unica_Paquete.
        /// </summary>
        public void RegistroPromo_TipoCliente(ProductoV2.PromoUnica_by_TCliente objPromo)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_PROMOU_X_TIPOCLIENTE", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPROMOU", objPromo.IdPromoU);
                cmd.Parameters.AddWithValue("@TIPOCLIENTE", objPromo.TipoCliente);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "RegistroPromo_TipoCliente",
                    "USP_REGISTRO_PROMOU_X_TIPOCLIENTE", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Purchase-type counterpart of RegistroPromo_TipoCliente, with one link per call keyed by
        /// IdPromoU.
        /// </summary>
        public void RegistroPromo_TipoCompra(ProductoV2.PromoUnica_by_TCompra objPromo)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_PROMOU_X_TIPOCOMPRA", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPROMOU", objPromo.IdPromoU);
                cmd.Parameters.AddWithValue("@TIPOCOMPRA", objPromo.TipoCompra);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "RegistroPromo_TipoCompra",
                    "USP_REGISTRO_PROMOU_X_TIPOCOMPRA", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Lists promo packages with the fixed country literal, mapping key, per-country id, name,
        /// date text, country, state and maximum units.
        /// </summary>
        public List<ProductoV2.PromoUnica_Paquete> Lista_PromoUnica_Paquetes()
        {
            List<ProductoV2.PromoUnica_Paquete> Lista = new List<ProductoV2.PromoUnica_Paquete>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PROMOUNICA_PAQUETES", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@PAIS", "01");
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.PromoUnica_Paquete objProducto = new ProductoV2.PromoUnica_Paquete();
                    objProducto.IdPromoU = Convert.ToInt32(dr["IDPROMOU"]);
                    objProducto.IdProductoXPais = dr["IDPRODUCTOXPAIS"].ToString();
                    objProducto.NombreProducto = dr["Nombre"].ToString();
                    objProducto.Fecha = dr["FECHA"].ToString();
                    objProducto.Pais = dr["PAIS"].ToString();
                    objProducto.Estado = Convert.ToBoolean(dr["ESTADO"]);
                    objProducto.Maximo_uni = Convert.ToInt32(dr["MAXIMO_UNI"]);
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_PromoUnica_Paquetes", "USP_LISTA_PROMOUNICA_PAQUETES", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        public int ActualizarPromo_Unica_Paquete(ProductoV2.PromoUnica_Paquete objPromo)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_PROMOU_PAQUETES", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPROMOU", objPromo.IdPromoU);
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", objPromo.IdProductoXPais);
                cmd.Parameters.AddWithValue("@CADENA_TCLIENTE", objPromo.CadenaTCliente);
                cmd.Parameters.AddWithValue("@CADENA_TCOMPRA", objPromo.CadenaTCompra);
                cmd.Parameters.AddWithValue("@PAIS", objPromo.Pais);
                cmd.Parameters.AddWithValue("@MAXIMO_UNI", objPromo.Maximo_uni);
                cmd.Parameters.AddWithValue("@ESTADO", objPromo.Estado);
                cmd.Parameters.AddWithValue("@OBLIGATORIO", objPromo.Obligatorio);
                conexion.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "ActualizarPromo_Unica_Paquete",
                    "USP_ACTUALIZAR_PROMOU_PAQUETES", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return objPromo.IdPromoU;

        }

        /// <summary>
        /// Loads a package's detail rows: per-country id, country, state, the mandatory flag and
        /// maximum units. Name and key are not mapped.
        /// </summary>
        public List<ProductoV2.PromoUnica_Paquete> Lista_Detalle_PromoU_Paquetes(int IdPromo)
        {
            List<ProductoV2.PromoUnica_Paquete> Lista = new List<ProductoV2.PromoUnica_Paquete>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DETALLE_PROMOU_PAQUETES", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPROMOU", IdPromo);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.PromoUnica_Paquete objProducto = new ProductoV2.PromoUnica_Paquete();
                    objProducto.IdProductoXPais = dr["IDPRODUCTOXPAIS"].ToString();
                    objProducto.Pais = dr["PAIS"].ToString();
                    objProducto.Estado = Convert.ToBoolean(dr["ESTADO"]);
                    objProducto.Obligatorio = Convert.ToBoolean(dr["OBLIGATORIO"]);
                    objProducto.Maximo_uni = Convert.ToInt32(dr["MAXIMO_UNI"]);
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_Detalle_PromoU_Paquetes", "USP_LISTA_DETALLE_PROMOU_PAQUETES", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }
        /// <summary>
        /// Returns the client types linked to a package, one object per row with only TipoCliente
        /// set.
        /// </summary>
        public List<ProductoV2.PromoUnica_by_TCliente> Lista_Detalle_PromoU_by_TCliente(int IdPromo)
        {
            List<ProductoV2.PromoUnica_by_TCliente> Lista = new List<ProductoV2.PromoUnica_by_TCliente>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PROMOU_PAQUETES_BY_TCLIENTE", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPROMOU", IdPromo);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.PromoUnica_by_TCliente objProducto = new ProductoV2.PromoUnica_by_TCliente();
                    objProducto.TipoCliente = dr["TIPOCLIENTE"].ToString();
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_Detalle_PromoU_by_TCliente", "USP_LISTA_PROMOU_PAQUETES_BY_TCLIENTE", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        /// <summary>
        /// Returns the purchase types linked to a package, one object per row with only TipoCompra
        /// set.
        /// </summary>
        public List<ProductoV2.PromoUnica_by_TCompra> Lista_Detalle_PromoU_by_TCompra(int IdPromo)
        {
            List<ProductoV2.PromoUnica_by_TCompra> Lista = new List<ProductoV2.PromoUnica_by_TCompra>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PROMOU_PAQUETES_BY_TCOMPRA", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDPROMOU", IdPromo);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.PromoUnica_by_TCompra objProducto = new ProductoV2.PromoUnica_by_TCompra();
                    objProducto.TipoCompra = dr["TIPOCOMPRA"].ToString();
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_Detalle_PromoU_by_TCompra", "USP_LISTA_PROMOU_PAQUETES_BY_TCOMPRA", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

        public ProductoV2.ValidacionMaximoUni_PromoUnica_Paquete Cantidad_Maxima_PromoU_Paquete(string idproductoxpais,
            string idcliente, int cantidad)
        {
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            ProductoV2.ValidacionMaximoUni_PromoUnica_Paquete Retorno = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CANT_PROMOU_PAQUETE", conexion) { CommandType=CommandType.StoredProcedure};
                cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", idproductoxpais);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@CANTIDAD_SHOP", cantidad);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // A new object is built for every row, so only the last row's values reach the
                    // caller.
                    Retorno = new ProductoV2.ValidacionMaximoUni_PromoUnica_Paquete();
                    Retorno.CantMaxima = Convert.ToInt32(dr["MAXIMO_UNI"]);
                    Retorno.Mensaje = dr["MENSAJE"].ToString();
                }
            }
            catch (Exception ex)
            {
                Retorno = new ProductoV2.ValidacionMaximoUni_PromoUnica_Paquete();
                Conexion.getInstance().RegistrarError("ProductoDatos", "Cantidad_Maxima_PromoU_Paquete", "USP_CANT_PROMOU_PAQUETE", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Retorno;
        }

        /// <summary>
        /// Lists the mandatory products for one purchase type, filling only the per-country id and
        /// name of each PromoUnica_Paquete.
        /// </summary>
        public List<ProductoV2.PromoUnica_Paquete> Lista_Productos_Obligatorios(string tipo_compra)
        {
            List<ProductoV2.PromoUnica_Paquete> Lista = new List<ProductoV2.PromoUnica_Paquete>();
            SqlConnection conexion = null;
            SqlDataReader dr = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PRODUCTOS_OBLIGATORIOS", conexion) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@TIPO_COMPRA", tipo_compra);
                conexion.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ProductoV2.PromoUnica_Paquete objProducto = new ProductoV2.PromoUnica_Paquete();
                    objProducto.IdProductoXPais = dr["IDPRODUCTOXPAIS"].ToString();
                    objProducto.NombreProducto = dr["Nombre"].ToString();
                    Lista.Add(objProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProductoDatos", "Lista_Productos_Obligatorios", "USP_LISTA_PRODUCTOS_OBLIGATORIOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
            return Lista;
        }

    }//cierre de clase
}//cierre de namespace
