/*
 * Reads and updates client records in SQL Server through ADO.NET, with one stored-procedure call
 * per method. Each method gets an unopened connection from the Conexion singleton and builds a
 * SqlCommand of type StoredProcedure. It binds any parameters, opens the connection, then either
 * runs a non-query or walks a SqlDataReader that copies named columns into Cliente objects, mostly
 * as strings. On an exception the method passes the class name, method name, procedure name and
 * message to RegistrarError and rethrows, except ListarUpline, which logs and returns what it has.
 * Every method closes its connection in finally, so no state is kept between calls and the methods
 * can be called in any order.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public partial class ClienteDAO
    {
        /// <summary>
        /// Runs the discount and pre-registration update for one client with the given package id.
        /// The result is true whenever ExecuteNonQuery returns without throwing. The affected row
        /// count is not checked, so an id that matches no row still yields true. Both arguments are
        /// bound as strings, so any conversion to the procedure's declared parameter types happens
        /// on the server.
        /// </summary>
        public bool ActualizarDescuentoYPreregistro(string idCliente, string packete)
        {
            // The return statement is reached only after the try block has run to its end, so a
            // caller that gets a value back always gets true. Every failure reaches the caller as
            // an exception instead.
            bool regs = false;
            SqlConnection con = null;
            try
            {
                con = Conexion.getInstance().Conectar();
                // The object initializer sets CommandType before any parameter is added. Without
                // StoredProcedure the text would be run as a plain batch and the named parameters
                // would not bind.
                SqlCommand cmd = new SqlCommand("USP_UPDATE_DESCUENTO_AND_PREREGISTRO", con)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // SqlClient binds stored-procedure parameters by name, so these names must match
                // the procedure's declarations, but the order of the two AddWithValue calls does
                // not matter.
                cmd.Parameters.AddWithValue("@IDPAQUETE", (object)packete);
                cmd.Parameters.AddWithValue("@IDCLIENTE", (object)idCliente);
                // The connection is opened only after the command is configured, so it is held
                // open just for the execution.
                con.Open();
                cmd.ExecuteNonQuery();
                regs = true;
            }
            catch (Exception ex)
            {
                // Records the failure before rethrowing, so it is logged even if a caller catches
                // and ignores the exception.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarDescuentoYPreregistro", "USP_UPDATE_DESCUENTO_AND_PREREGISTRO", ex.Message);
                throw ex;
            }
            finally
            {
                // Closes the connection whether the update succeeded or threw.
                con.Close();
            }
            return regs;
        }
        /// <summary>
        /// Lists establishment rows from the prize variant of the establishment procedure, filling
        /// three fields per row on otherwise default Cliente objects. An empty result set gives an
        /// empty list, never null.
        /// </summary>
        public List<Cliente> ListaEstablecimientoPremio()
        {
            SqlConnection cone = null;
            SqlDataReader drd = null;
            // Created before the try, so a procedure that returns no rows still produces an empty
            // list for the caller.
            List<Cliente> lista = new List<Cliente>();
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOTIPOESTABLECIMIENTO_PRREMIO", cone);
                cmd.CommandType = CommandType.StoredProcedure;
                cone.Open();
                // The reader is not closed on its own; it ends when the connection is closed in
                // finally.
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    // A column name missing from the result set throws IndexOutOfRangeException,
                    // which goes to the catch below and aborts the whole list. Trim removes
                    // surrounding whitespace from IdPeruShop only, so Apodo and NumeroDoc keep any
                    // padding they arrive with.
                    cliente.IdPeruShop = drd["IdPeruShop"].ToString().Trim();
                    // A NULL column arrives as DBNull, whose ToString gives an empty string. The
                    // string fields of a row that was read are therefore never null.
                    cliente.apodo = drd["Apodo"].ToString();
                    cliente.numeroDoc = drd["NumeroDoc"].ToString();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListaEstablecimiento", "USP_LISTADOTIPOESTABLECIMIENTO_PRREMIO", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }
        /// <summary>
        /// Same three-column mapping as ListaEstablecimientoPremio, against the plain establishment
        /// procedure. The two bodies differ only in the procedure they call and the name they log.
        /// </summary>
        public List<Cliente> ListaEstablecimiento()
        {
            SqlConnection cone = null;
            SqlDataReader drd = null;
            List<Cliente> lista = new List<Cliente>();
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOTIPOESTABLECIMIENTO", cone);
                cmd.CommandType = CommandType.StoredProcedure;
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    cliente.IdPeruShop = drd["IdPeruShop"].ToString().Trim();
                    cliente.apodo = drd["Apodo"].ToString();
                    cliente.numeroDoc = drd["NumeroDoc"].ToString();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListaEstablecimiento", "USP_LISTADOTIPOESTABLECIMIENTO", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Reads establishments from a schema-qualified procedure and, unlike the lists above,
        /// fills only IdPeruShop and Apodo. numeroDoc stays at whatever Cliente initializes it to.
        /// </summary>
        public List<Cliente> ListaEstablecimientoColombia()
        {
            SqlConnection cone = null;
            SqlDataReader drd = null;
            List<Cliente> lista = new List<Cliente>();
            try
            {
                cone = Conexion.getInstance().Conectar();
                // The bracketed schema and procedure name is passed as the command text unchanged.
                // SqlClient accepts bracket-quoted names for stored procedures.
                SqlCommand cmd = new SqlCommand("[welrivia_final].[USP_LISTADOTIPOESTABLECIMIENTO_MULTIPLE]", cone);
                cmd.CommandType = CommandType.StoredProcedure;
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    cliente.IdPeruShop = drd["IdPeruShop"].ToString().Trim();
                    cliente.apodo = drd["Apodo"].ToString();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListaEstablecimientoColombia", "[welrivia_final].[USP_LISTADOTIPOESTABLECIMIENTO_MULTIPLE]", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// A further variant of the establishment list with the same three-column mapping, against
        /// its own procedure.
        /// </summary>
        public List<Cliente> ListaEstable()
        {
            SqlConnection cone = null;
            SqlDataReader drd = null;
            List<Cliente> lista = new List<Cliente>();
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOTIPOESTABLE", cone);
                cmd.CommandType = CommandType.StoredProcedure;
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    cliente.IdPeruShop = drd["IdPeruShop"].ToString().Trim();
                    cliente.apodo = drd["Apodo"].ToString();
                    cliente.numeroDoc = drd["NumeroDoc"].ToString();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListaEstable", "USP_LISTADOTIPOESTABLE", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Full client listing, one Cliente per row, with profile, sponsor, upline, address, bank,
        /// establishment and package columns copied across. Every result-set column named below
        /// must exist, or the read throws and the list is discarded.
        /// </summary>
        public List<Cliente> ListarCliente()
        {
            List<Cliente> lista = new List<Cliente>();
            SqlConnection cone = null;
            SqlDataReader drd = null;
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOCLIENTE", cone);
                cmd.CommandType = CommandType.StoredProcedure;
                // A timeout of 0 removes the client-side limit, so a slow procedure blocks the
                // caller until the server finishes rather than failing after the default 30
                // seconds.
                cmd.CommandTimeout = 0;
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    // Ids, dates and flags are all stored as text through ToString. If a column is
                    // a date type, its text follows the current culture's date format.
                    cliente.idCliente = drd["ID"].ToString();
                    cliente.usuario = drd["USUARIO"].ToString();
                    cliente.clave = drd["CLAVE"].ToString();
                    cliente.nombre = drd["NOMBRES"].ToString();
                    cliente.apellidoPat = drd["APELLIDOPAT"].ToString();
                    cliente.apellidoMat = drd["APELLIDOMAT"].ToString();
                    cliente.apodo = drd["APODO"].ToString();
                    cliente.fechaNac = drd["FECHANAC"].ToString();
                    cliente.sexo = drd["SEXO"].ToString();
                    cliente.tipoDoc = drd["TIPODOC"].ToString();
                    cliente.numeroDoc = drd["NUMERODOC"].ToString();
                    cliente.tipoCliente = drd["TIPOC"].ToString();
                    cliente.idtipoCliente = drd["IDTIPOC"].ToString();
                    cliente.patrocinador = drd["PATRO"].ToString();
                    cliente.idpatrocinador = drd["IDPATRO"].ToString();
                    cliente.upline = drd["UPLINE"].ToString();
                    cliente.idupline = drd["IDUPLINE"].ToString();
                    cliente.correo = drd["CORREO"].ToString();
                    cliente.telefono = drd["TELEFONO"].ToString();
                    cliente.celular = drd["CELULAR"].ToString();
                    cliente.pais = drd["PAIS"].ToString();
                    cliente.idpais = drd["IDPAIS"].ToString();
                    cliente.departamento = drd["DEPARTAMENTO"].ToString();
                    cliente.iddepartamento = drd["IDDEPARTAMENTO"].ToString();
                    cliente.provincia = drd["PROVINCIA"].ToString();
                    cliente.idprovincia = drd["IDPROVINCIA"].ToString();
                    cliente.ditrito = drd["DISTRITO"].ToString();
                    cliente.idditrito = drd["IDDISTRITO"].ToString();
                    cliente.direccion = drd["DIRECCION"].ToString();
                    cliente.referencia = drd["REFERENCIA"].ToString();
                    cliente.nroCtaDeposito = drd["DEPOSITO"].ToString();
                    cliente.nroCtaDetraccion = drd["DETRACCION"].ToString();
                    cliente.nroCtaInterbancaria = drd["INTERBANCARIA"].ToString();
                    cliente.ruc = drd["RUC"].ToString();
                    cliente.nombreBanco = drd["BANCO"].ToString();
                    // tipoEstablecimiento reads the same APODO column as apodo above, so the two
                    // fields always hold the same text. Its id comes from IDAPODO.
                    cliente.tipoEstablecimiento = drd["APODO"].ToString();
                    cliente.idtipoEstablecimiento = drd["IDAPODO"].ToString();
                    // The image value is trimmed here, so surrounding whitespace from the column
                    // does not reach the field.
                    cliente.imagen = drd["IMAGEN"].ToString().Trim();
                    cliente.IdPeruShop = drd["IDPERUSHOP"].ToString();
                    cliente.Packete = drd["PAQUETE"].ToString();
                    // IdPackete is the only numeric field. The value is turned into text and
                    // parsed with Convert.ToInt32, so a value of 3 becomes "3" and then 3. A NULL
                    // IDDESCUENTO becomes an empty string, and that or any non-integer text throws
                    // FormatException, which goes to the catch and aborts the whole listing.
                    cliente.IdPackete = Convert.ToInt32(drd["IDDESCUENTO"].ToString());
                    cliente.Establecimiento = drd["ESTABLERECOJO"].ToString();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarCliente", "USP_LISTADOCLIENTE", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Looks up clients by id and returns only the three name parts per row. Zero rows give an
        /// empty list, and if the procedure returns several rows all of them are kept in order.
        /// </summary>
        public List<Cliente> ListarClientePorIdCliente(string idCliente)
        {
            List<Cliente> lista = new List<Cliente>();
            SqlConnection cone = null;
            SqlDataReader drd = null;
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOCLIENTEPORIDCLIENTE", cone)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // Setting the timeout after adding parameters is fine, because all command
                // settings only need to be in place before ExecuteReader.
                cmd.Parameters.AddWithValue("@IDCLIENTE", (object)idCliente);
                cmd.CommandTimeout = 0;
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    cliente.nombre = drd["NOMBRES"].ToString();
                    cliente.apellidoPat = drd["APELLIDOPAT"].ToString();
                    cliente.apellidoMat = drd["APELLIDOMAT"].ToString();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClientePorIdCliente", "USP_LISTADOCLIENTEPORIDCLIENTE", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Same mapping as ListarCliente plus four more columns: store country, Ubigeo and the two
        /// file columns. How many rows come back is decided by the procedure, and the loop reads
        /// every one. This method keeps the default command timeout instead of 0.
        /// </summary>
        public List<Cliente> ListarCliente100()
        {
            List<Cliente> lista = new List<Cliente>();
            SqlConnection cone = null;
            SqlDataReader drd = null;
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOCLIENTETOP100", cone);
                cmd.CommandType = CommandType.StoredProcedure;
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    cliente.idCliente = drd["ID"].ToString();
                    // The same column-to-field assignments as ListarCliente follow, so the same
                    // IDDESCUENTO parse rule applies below.
                    cliente.usuario = drd["USUARIO"].ToString();
                    cliente.clave = drd["CLAVE"].ToString();
                    cliente.nombre = drd["NOMBRES"].ToString();
                    cliente.apellidoPat = drd["APELLIDOPAT"].ToString();
                    cliente.apellidoMat = drd["APELLIDOMAT"].ToString();
                    cliente.apodo = drd["APODO"].ToString();
                    cliente.fechaNac = drd["FECHANAC"].ToString();
                    cliente.sexo = drd["SEXO"].ToString();
                    cliente.tipoDoc = drd["TIPODOC"].ToString();
                    cliente.numeroDoc = drd["NUMERODOC"].ToString();
                    cliente.tipoCliente = drd["TIPOC"].ToString();
                    cliente.idtipoCliente = drd["IDTIPOC"].ToString();
                    cliente.patrocinador = drd["PATRO"].ToString();
                    cliente.idpatrocinador = drd["IDPATRO"].ToString();
                    cliente.upline = drd["UPLINE"].ToString();
                    cliente.idupline = drd["IDUPLINE"].ToString();
                    cliente.correo = drd["CORREO"].ToString();
                    cliente.telefono = drd["TELEFONO"].ToString();
                    cliente.celular = drd["CELULAR"].ToString();
                    cliente.pais = drd["PAIS"].ToString();
                    cliente.idpais = drd["IDPAIS"].ToString();
                    cliente.departamento = drd["DEPARTAMENTO"].ToString();
                    cliente.iddepartamento = drd["IDDEPARTAMENTO"].ToString();
                    cliente.provincia = drd["PROVINCIA"].ToString();
                    cliente.idprovincia = drd["IDPROVINCIA"].ToString();
                    cliente.ditrito = drd["DISTRITO"].ToString();
                    cliente.idditrito = drd["IDDISTRITO"].ToString();
                    cliente.direccion = drd["DIRECCION"].ToString();
                    cliente.referencia = drd["REFERENCIA"].ToString();
                    cliente.nroCtaDeposito = drd["DEPOSITO"].ToString();
                    cliente.nroCtaDetraccion = drd["DETRACCION"].ToString();
                    cliente.nroCtaInterbancaria = drd["INTERBANCARIA"].ToString();
                    cliente.ruc = drd["RUC"].ToString();
                    cliente.nombreBanco = drd["BANCO"].ToString();
                    cliente.tipoEstablecimiento = drd["APODO"].ToString();
                    cliente.idtipoEstablecimiento = drd["IDAPODO"].ToString();
                    cliente.imagen = drd["IMAGEN"].ToString().Trim();
                    cliente.IdPeruShop = drd["IDPERUSHOP"].ToString();
                    cliente.Packete = drd["PAQUETE"].ToString();
                    cliente.IdPackete = Convert.ToInt32(drd["IDDESCUENTO"].ToString());
                    cliente.Establecimiento = drd["ESTABLERECOJO"].ToString();
                    // These four extra columns must be present in this procedure's result. A
                    // missing one throws, and the partly built list is dropped.
                    cliente.paisTienda = drd["PAISTIENDA"].ToString();
                    cliente.Ubigeo = drd["Ubigeo"].ToString();
                    cliente.archivo_DNI = drd["Archivo_DNI"].ToString();
                    cliente.archivo_Direccion = drd["Archivo_Direccion"].ToString();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarCliente100", "USP_LISTADOCLIENTETOP100", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Filtered listing by document number and names, with the row mapping matching
        /// ListarCliente100 column for column. Any matching on the filters, including how empty
        /// strings are treated, happens inside the procedure.
        /// </summary>
        public List<Cliente> ListarClienteFiltro(string dni, string nombres)
        {
            List<Cliente> lista = new List<Cliente>();
            SqlConnection cone = null;
            SqlDataReader drd = null;
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADOCLIENTEFILTRADO", cone)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // A null argument gives a parameter whose Value is null, which SqlClient leaves
                // out of the call. The procedure then uses its parameter default or fails if it
                // has none, whereas an empty string is sent as a value.
                cmd.Parameters.AddWithValue("@DOCUMENTO", (object)dni);
                cmd.Parameters.AddWithValue("@NOMBRES", (object)nombres);
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    cliente.idCliente = drd["ID"].ToString();
                    cliente.usuario = drd["USUARIO"].ToString();
                    cliente.clave = drd["CLAVE"].ToString();
                    cliente.nombre = drd["NOMBRES"].ToString();
                    cliente.apellidoPat = drd["APELLIDOPAT"].ToString();
                    cliente.apellidoMat = drd["APELLIDOMAT"].ToString();
                    cliente.apodo = drd["APODO"].ToString();
                    cliente.fechaNac = drd["FECHANAC"].ToString();
                    cliente.sexo = drd["SEXO"].ToString();
                    cliente.tipoDoc = drd["TIPODOC"].ToString();
                    cliente.numeroDoc = drd["NUMERODOC"].ToString();
                    cliente.tipoCliente = drd["TIPOC"].ToString();
                    cliente.idtipoCliente = drd["IDTIPOC"].ToString();
                    cliente.patrocinador = drd["PATRO"].ToString();
                    cliente.idpatrocinador = drd["IDPATRO"].ToString();
                    cliente.upline = drd["UPLINE"].ToString();
                    cliente.idupline = drd["IDUPLINE"].ToString();
                    cliente.correo = drd["CORREO"].ToString();
                    cliente.telefono = drd["TELEFONO"].ToString();
                    cliente.celular = drd["CELULAR"].ToString();
                    cliente.pais = drd["PAIS"].ToString();
                    cliente.idpais = drd["IDPAIS"].ToString();
                    cliente.departamento = drd["DEPARTAMENTO"].ToString();
                    cliente.iddepartamento = drd["IDDEPARTAMENTO"].ToString();
                    cliente.provincia = drd["PROVINCIA"].ToString();
                    cliente.idprovincia = drd["IDPROVINCIA"].ToString();
                    cliente.ditrito = drd["DISTRITO"].ToString();
                    cliente.idditrito = drd["IDDISTRITO"].ToString();
                    cliente.direccion = drd["DIRECCION"].ToString();
                    cliente.referencia = drd["REFERENCIA"].ToString();
                    cliente.nroCtaDeposito = drd["DEPOSITO"].ToString();
                    cliente.nroCtaDetraccion = drd["DETRACCION"].ToString();
                    cliente.nroCtaInterbancaria = drd["INTERBANCARIA"].ToString();
                    cliente.ruc = drd["RUC"].ToString();
                    cliente.nombreBanco = drd["BANCO"].ToString();
                    cliente.tipoEstablecimiento = drd["APODO"].ToString();
                    cliente.idtipoEstablecimiento = drd["IDAPODO"].ToString();
                    cliente.imagen = drd["IMAGEN"].ToString().Trim();
                    cliente.IdPeruShop = drd["IDPERUSHOP"].ToString();
                    cliente.Packete = drd["PAQUETE"].ToString();
                    cliente.IdPackete = Convert.ToInt32(drd["IDDESCUENTO"].ToString());
                    cliente.Establecimiento = drd["ESTABLERECOJO"].ToString();
                    // Looked up as PaisTienda here and as PAISTIENDA in ListarCliente100. Both
                    // resolve, because the reader falls back to a case-insensitive name match when
                    // no exact match exists.
                    cliente.paisTienda = drd["PaisTienda"].ToString();
                    cliente.Ubigeo = drd["Ubigeo"].ToString();
                    cliente.archivo_DNI = drd["Archivo_DNI"].ToString();
                    cliente.archivo_Direccion = drd["Archivo_Direccion"].ToString();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteFiltro", "USP_LISTADOCLIENTEFILTRADO", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Returns every row the by-document procedure gives for one document number. Each row has
        /// the base profile columns plus CDRPREMIO, Ubigeo and the two file columns.
        /// GetClienteByNumDocumento calls the same procedure but keeps only the first row and maps
        /// fewer columns.
        /// </summary>
        public List<Cliente> ListarClienteByDocumento(string documento)
        {
            List<Cliente> lista = new List<Cliente>();
            SqlConnection cone = null;
            SqlDataReader drd = null;
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GetClienteByNumDocumento", cone)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // The value is passed as given, with no trimming or format check. Matching rules
                // belong to the procedure.
                cmd.Parameters.AddWithValue("@numDocumento", (object)documento);
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    Cliente cliente = new Cliente();
                    cliente.idCliente = drd["ID"].ToString();
                    cliente.usuario = drd["USUARIO"].ToString();
                    cliente.clave = drd["CLAVE"].ToString();
                    cliente.nombre = drd["NOMBRES"].ToString();
                    cliente.apellidoPat = drd["APELLIDOPAT"].ToString();
                    cliente.apellidoMat = drd["APELLIDOMAT"].ToString();
                    cliente.apodo = drd["APODO"].ToString();
                    cliente.fechaNac = drd["FECHANAC"].ToString();
                    cliente.sexo = drd["SEXO"].ToString();
                    cliente.tipoDoc = drd["TIPODOC"].ToString();
                    cliente.numeroDoc = drd["NUMERODOC"].ToString();
                    cliente.tipoCliente = drd["TIPOC"].ToString();
                    cliente.idtipoCliente = drd["IDTIPOC"].ToString();
                    cliente.patrocinador = drd["PATRO"].ToString();
                    cliente.idpatrocinador = drd["IDPATRO"].ToString();
                    cliente.upline = drd["UPLINE"].ToString();
                    cliente.idupline = drd["IDUPLINE"].ToString();
                    cliente.correo = drd["CORREO"].ToString();
                    cliente.telefono = drd["TELEFONO"].ToString();
                    cliente.celular = drd["CELULAR"].ToString();
                    cliente.pais = drd["PAIS"].ToString();
                    cliente.idpais = drd["IDPAIS"].ToString();
                    cliente.departamento = drd["DEPARTAMENTO"].ToString();
                    cliente.iddepartamento = drd["IDDEPARTAMENTO"].ToString();
                    cliente.provincia = drd["PROVINCIA"].ToString();
                    cliente.idprovincia = drd["IDPROVINCIA"].ToString();
                    cliente.ditrito = drd["DISTRITO"].ToString();
                    cliente.idditrito = drd["IDDISTRITO"].ToString();
                    cliente.direccion = drd["DIRECCION"].ToString();
                    cliente.referencia = drd["REFERENCIA"].ToString();
                    cliente.nroCtaDeposito = drd["DEPOSITO"].ToString();
                    cliente.nroCtaDetraccion = drd["DETRACCION"].ToString();
                    cliente.nroCtaInterbancaria = drd["INTERBANCARIA"].ToString();
                    cliente.ruc = drd["RUC"].ToString();
                    cliente.nombreBanco = drd["BANCO"].ToString();
                    cliente.tipoEstablecimiento = drd["APODO"].ToString();
                    cliente.idtipoEstablecimiento = drd["IDAPODO"].ToString();
                    // IMAGEN is not trimmed in this method, while the four columns read after it
                    // are.
                    cliente.imagen = drd["IMAGEN"].ToString();
                    // idtipoEstablecimientoPremio is filled by this method alone in this file.
                    // This method does not read IDDESCUENTO, so the integer parse used by the
                    // other full listings cannot fail here.
                    cliente.idtipoEstablecimientoPremio = drd["CDRPREMIO"].ToString().Trim();
                    cliente.Ubigeo = drd["UBIGEO"].ToString().Trim();
                    cliente.archivo_DNI = drd["Archivo_DNI"].ToString().Trim();
                    cliente.archivo_Direccion = drd["Archivo_Direccion"].ToString().Trim();
                    lista.Add(cliente);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteByDocumento", "USP_GetClienteByNumDocumento", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Returns the document number and user name of each row the procedure matches for the
        /// given document. Existence is read from the count: an empty list means no match, and
        /// several matches are all returned as they come.
        /// </summary>
        public List<Cliente> DNIEXISTE(string documento)
        {
            SqlConnection cone = null;
            SqlDataReader drd = null;
            List<Cliente> lista = new List<Cliente>();
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DNIEXISTE_V2", cone)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@DOCUMENTO", (object)documento);
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    // Each row yields a Cliente with only these two fields set; every other field
                    // keeps its default.
                    lista.Add(new Cliente()
                    {
                        numeroDoc = drd["NumeroDoc"].ToString(),
                        usuario = drd["Usuario"].ToString()
                    });
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "DNIEXISTE", "USP_DNIEXISTE", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Same shape as DNIEXISTE, checking by user name instead of document number and reading
        /// the same two columns.
        /// </summary>
        public List<Cliente> UsuarioExiste(string usuario)
        {
            SqlConnection cone = null;
            SqlDataReader drd = null;
            List<Cliente> lista = new List<Cliente>();
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_USUARIO_EXISTE", cone)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // The user name goes to the procedure unchanged. Case and whitespace handling in
                // the comparison are up to the procedure and the database collation.
                cmd.Parameters.AddWithValue("@USUARIO", (object)usuario);
                cone.Open();
                drd = cmd.ExecuteReader();
                while (drd.Read())
                {
                    lista.Add(new Cliente()
                    {
                        numeroDoc = drd["NumeroDoc"].ToString(),
                        usuario = drd["Usuario"].ToString()
                    });
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "UsuarioExiste", "USP_USUARIO_EXISTE", ex.Message);
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return lista;
        }

        /// <summary>
        /// Sets the state flag of a client identified by document number, and returns whether the
        /// server reported any affected row.
        /// </summary>
        public bool ActualizarEstadoCliente(string numDocCliente, bool estado)
        {
            SqlConnection cone = null;
            bool respuesta = false;
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("SP_ActualizarEstadoCliente", cone)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@numDocuCliente", (object)numDocCliente);
                // AddWithValue maps a bool to a bit parameter, so true is sent as 1 and false as
                // 0.
                cmd.Parameters.AddWithValue("@estado", (object)estado);
                cone.Open();
                // ExecuteNonQuery returns the affected row count: 1 gives true and 0 leaves false.
                // It returns -1 when the procedure suppresses row counts, which also leaves false
                // even if rows changed.
                if (cmd.ExecuteNonQuery() > 0)
                    respuesta = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarEstadoCliente", "SP_ActualizarEstadoCliente", ex.Message);
                respuesta = false;
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return respuesta;
        }

        /// <summary>
        /// Returns the first matching client for a document number, or null when the procedure
        /// returns no rows. The mapping stops at IMAGEN, so package, establishment, Ubigeo and file
        /// fields stay at their Cliente defaults. Callers must check for null before using the
        /// result.
        /// </summary>
        public Cliente GetClienteByNumDocumento(string numDocumento)
        {
            SqlConnection cone = null;
            // Starts as null, so the no-row case needs no extra branch: if Read returns false,
            // this null is what is returned.
            Cliente cli = null;
            SqlDataReader drd = null;
            try
            {
                cone = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GetClienteByNumDocumento", cone)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // Same procedure and parameter name as ListarClienteByDocumento, so both methods
                // see the same rows for the same input.
                cmd.Parameters.AddWithValue("@numDocumento", (object)numDocumento);
                cone.Open();
                drd = cmd.ExecuteReader();
                // An if rather than a while: only the first row is read, and any further rows are
                // ignored.
                if (drd.Read())
                {
                    cli = new Cliente();
                    cli.idCliente = drd["ID"].ToString();
                    cli.usuario = drd["USUARIO"].ToString();
                    cli.clave = drd["CLAVE"].ToString();
                    cli.nombre = drd["NOMBRES"].ToString();
                    cli.apellidoPat = drd["APELLIDOPAT"].ToString();
                    cli.apellidoMat = drd["APELLIDOMAT"].ToString();
                    cli.apodo = drd["APODO"].ToString();
                    cli.fechaNac = drd["FECHANAC"].ToString();
                    cli.sexo = drd["SEXO"].ToString();
                    cli.tipoDoc = drd["TIPODOC"].ToString();
                    cli.numeroDoc = drd["NUMERODOC"].ToString();
                    cli.tipoCliente = drd["TIPOC"].ToString();
                    cli.idtipoCliente = drd["IDTIPOC"].ToString();
                    cli.patrocinador = drd["PATRO"].ToString();
                    cli.idpatrocinador = drd["IDPATRO"].ToString();
                    cli.upline = drd["UPLINE"].ToString();
                    cli.idupline = drd["IDUPLINE"].ToString();
                    cli.correo = drd["CORREO"].ToString();
                    cli.telefono = drd["TELEFONO"].ToString();
                    cli.celular = drd["CELULAR"].ToString();
                    cli.pais = drd["PAIS"].ToString();
                    cli.idpais = drd["IDPAIS"].ToString();
                    cli.departamento = drd["DEPARTAMENTO"].ToString();
                    cli.iddepartamento = drd["IDDEPARTAMENTO"].ToString();
                    cli.provincia = drd["PROVINCIA"].ToString();
                    cli.idprovincia = drd["IDPROVINCIA"].ToString();
                    cli.ditrito = drd["DISTRITO"].ToString();
                    cli.idditrito = drd["IDDISTRITO"].ToString();
                    cli.direccion = drd["DIRECCION"].ToString();
                    cli.referencia = drd["REFERENCIA"].ToString();
                    cli.nroCtaDeposito = drd["DEPOSITO"].ToString();
                    cli.nroCtaDetraccion = drd["DETRACCION"].ToString();
                    cli.nroCtaInterbancaria = drd["INTERBANCARIA"].ToString();
                    cli.ruc = drd["RUC"].ToString();
                    cli.nombreBanco = drd["BANCO"].ToString();
                    cli.tipoEstablecimiento = drd["APODO"].ToString();
                    cli.idtipoEstablecimiento = drd["IDAPODO"].ToString();
                    cli.imagen = drd["IMAGEN"].ToString();
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "GetClienteByNumDocumento", "USP_GetClienteByNumDocumento", ex.Message);
                cli = null;
                throw ex;
            }
            finally
            {
                cone.Close();
            }
            return cli;
        }

        /// <summary>
        /// Lists the upline of a client given by document number, as pairs of document number and
        /// name. Unlike the other methods, an exception is logged but not rethrown. The caller then
        /// gets the rows read before the failure, or an empty list, and cannot tell a failure from
        /// a client with no upline.
        /// </summary>
        public List<Cliente> ListarUpline(string numDocumento)
        {
            List<Cliente> lista = new List<Cliente>();
            SqlConnection con = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                con = Conexion.getInstance().Conectar();
                // The command is declared outside the try so the finally block can dispose it
                // along with the connection.
                cmd = new SqlCommand("USP_ListarUpLine", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@numeroDoc", (object)numDocumento);
                dr = null;
                con.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // The column here is Nombre, not the NOMBRES used by the client listings, so
                    // this procedure's result has its own column names.
                    Cliente cli = new Cliente();
                    cli.numeroDoc = dr["NumeroDoc"].ToString();
                    cli.nombre = dr["Nombre"].ToString();
                    lista.Add(cli);
                }
                // On success the reader is closed explicitly before the connection. On failure it
                // ends with the connection in finally.
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarUpline", "USP_ListarUpLine", ex.Message);
                string msg = ex.Message;
            }
            finally
            {
                // Close is called only when the connection reached the Open state. Dispose then
                // runs on both the connection and the command regardless of that state.
                if (con.State == ConnectionState.Open)
                    con.Close();
                con.Dispose();
                cmd.Dispose();
            }
            return lista;
        }
    }
}
