/*
 * Runs SQL Server stored procedures for client records. These cover member compression (listing
 * members, their direct members and their upline data, then rewriting documents, network map and
 * sponsor fields), pre-registration listing and status, password and security-question checks and
 * changes, tokens, and email lookup. Every method gets its own connection from
 * Conexion.getInstance().Conectar(), runs one procedure and closes the connection in finally, so
 * no connection or reader is shared between calls. Scalar and update methods swallow failures:
 * they log through RegistrarError, copy the message into the shared errores field and return the
 * value they hold. List methods log and then rethrow instead.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using Modelos;
using static Modelos.Cliente;

namespace Datos
{
    public partial class ClienteDAO
    {
        /// <summary>
        /// Returns the CANT value that USP_GET_COUNT_CELLPHONE_PREREGISTER reports for the given
        /// cellphone. A return of 0 means either that the procedure said 0, that it returned no
        /// row, or that the call failed. Only errores tells the failure case apart.
        /// </summary>
        public int ValidarCantidadCelular(string celular)
        {
            // Declared before the try so that the finally block can reach them to close and
            // dispose them on both the success and the error path.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;
            int Cant = 0;

            try
            {
                // Open is called explicitly further down, so the connection handed back by
                // Conectar must not already be open; SqlConnection.Open throws on an open
                // connection.
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_GET_COUNT_CELLPHONE_PREREGISTER", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CELLPHONE", celular);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                // Each row overwrites Cant, so the last row wins. For example, rows carrying 2 and
                // then 5 return 5, and an empty result keeps the initial 0.
                while (drd.Read())
                {
                    // A NULL CANT makes Convert.ToInt32 throw InvalidCastException. The catch
                    // below handles it, and the method then returns 0, or the value from an
                    // earlier row if one was read.
                    Cant = Convert.ToInt32(drd["CANT"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                // The exception is logged and kept in errores instead of being rethrown. Callers
                // that need to tell a real zero from a failure must inspect errores after the
                // call.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarCantidadCelular", "USP_GET_COUNT_CELLPHONE_PREREGISTER", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                // Close is guarded by the connection state because the failure may have happened
                // before Open. Dispose then releases the connection and the command in either
                // case.
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return Cant;

        }

        /// <summary>
        /// Builds one Compresion entry per row of the parameterless USP_LISTA_SOCIOS_INACTIVOS,
        /// with id, document and client type. An empty result gives an empty list. Unlike the
        /// scalar methods, any failure reaches the caller.
        /// </summary>
        public List<Cliente.Compresion> ListarSociosComprimir()
        {
            List<Cliente.Compresion> listaSocios = new List<Cliente.Compresion>();

            SqlConnection cn = null;
            SqlDataReader drd = null;
            try
            {

                cn = Conexion.getInstance().Conectar();
                var cmd = new SqlCommand("USP_LISTA_SOCIOS_INACTIVOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    var socios = new Cliente.Compresion();
                    // Indexer ToString turns a NULL column into an empty string, so callers
                    // receive "" rather than null. A column name absent from the result set throws
                    // IndexOutOfRangeException, which the catch logs and rethrows.
                    socios.IdCliente = drd["IDCLIENTE"].ToString();
                    socios.Documento = drd["NumeroDoc"].ToString();
                    socios.TipoCliente = drd["TipoCliente"].ToString();

                    listaSocios.Add(socios);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarSociosComprimir", "USP_LISTA_SOCIOS_INACTIVOS", ex.Message);
                // Logged and then rethrown, so a caller never receives a partially filled list as
                // if it were complete.
                throw ex;
            }
            finally
            {
                // Closes the connection whether reading succeeded or failed. There is no State
                // check here, unlike in the scalar methods.
                cn.Close();
            }

            return listaSocios;
        }

        //STORE PROCEDURE QUE ME DEVUELVE UNA LISTA DE SOCIOS DIRECTOS

        public List<Cliente.Compresion.Directos> ListarDirectoSocios(string documento)
        {
            // Collects the members that USP_LISTA_SOCIOS_DIRECTOS returns for one document. These
            // use the same three fields as ListarSociosComprimir, and the list is empty when the
            // document has no rows.
            List<Cliente.Compresion.Directos> ListaDirectos = new List<Cliente.Compresion.Directos>();

            SqlConnection cn = null;
            SqlDataReader drd = null;

            try
            {

                cn = Conexion.getInstance().Conectar();
                var cmd = new SqlCommand("USP_LISTA_SOCIOS_DIRECTOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the parameter type from the .NET string, so the document is
                // sent as nvarchar exactly as given, with no trimming.
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    var Directos = new Cliente.Compresion.Directos();
                    // The column is named IdCliente here but IDCLIENTE in ListarSociosComprimir.
                    // The SqlDataReader name lookup tries an exact match and then a
                    // case-insensitive one, so both resolve against their own procedure.
                    Directos.IdCliente = drd["IdCliente"].ToString();
                    Directos.Documento = drd["NumeroDoc"].ToString();
                    Directos.TipoCliente = drd["TipoCliente"].ToString();

                    ListaDirectos.Add(Directos);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarDirectoSocios", "USP_LISTA_SOCIOS_DIRECTOS", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }

            return ListaDirectos;
        }

        //STORE PROCEDURE QUE ME DEVUELVE LOS DATOS DEL PATROCINADOR , UPLINE Y FACTOR COMISION DE UN SOCIO

        public List<Cliente.Compresion.DocumentoUP> ListarDocumentoUP(string documento)
        {
            // Returns the upline, sponsor and commission-factor data that USP_OBTENER_PU_SOCIO
            // gives for one document. Each of the three comes as a display value plus its id.
            // Several rows produce several entries, and no rows give an empty list.
            List<Cliente.Compresion.DocumentoUP> lista = new List<Cliente.Compresion.DocumentoUP>();

            SqlConnection cn = null;
            SqlDataReader drd = null;
            try
            {

                cn = Conexion.getInstance().Conectar();
                var cmd = new SqlCommand("USP_OBTENER_PU_SOCIO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    var docup = new Cliente.Compresion.DocumentoUP();
                    // Every value, including the ids and the commission factor, is kept as a
                    // string. Callers must parse numeric values themselves, and NULL columns
                    // arrive as "".
                    docup.Upline = drd["Upline"].ToString();
                    docup.Patrocinador = drd["Patrocinador"].ToString();
                    docup.FactorComision = drd["factorComision"].ToString();
                    docup.IdUpline = drd["IDUPLINE"].ToString();
                    docup.IdPatrocinador = drd["IDPATROCINADOR"].ToString();
                    docup.IdFactorComision = drd["IDFACTORCOMI"].ToString();
                    lista.Add(docup);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarDocumentoUP", "USP_OBTENER_PU_SOCIO", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }

            return lista;
        }

        //STORE PROCEDURE QUE ACTUALIZA EL VALOR DEL CAMPO DOCUMENTO DE UN SOCIO

        public void ActualizarDocumentoSocioComprimido(string idcliente)
        {
            // Runs USP_ACTUALIZAR_DOCUMENTO_SOCIO_COMPRIMIDO for one client id. It returns
            // nothing, and a failure shows only through errores and the error log.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_ACTUALIZAR_DOCUMENTO_SOCIO_COMPRIMIDO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                // A CommandTimeout of 0 lets this call wait without limit. The other commands here
                // keep the ADO.NET default of 30 seconds and fail with a timeout if the procedure
                // runs longer.
                cmd.CommandTimeout = 0;

                cn.Open();

                // The affected-row count is discarded, so an id that matches nothing is
                // indistinguishable from a successful update.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarDocumentoSocioComprimido", "USP_ACTUALIZAR_DOCUMENTO_SOCIO_COMPRIMIDO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
        }

        //STORE PROCEDURE QUE ACTUALIZA EL CAMPO UPLINE EN LAS TABLAS TBLMAPARED Y TBLCOMISION

        public void ActualizarMapaRedComisionCompresion(string upline, string idupline, string documento, string socioComprimido)
        {
            // Sends the new upline name and id, the member's document and the compressed member's
            // value to USP_ACTUALIZAR_MAPARED_COMISION_COMPRESION. Errors are logged and kept in
            // errores rather than thrown.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_ACTUALIZAR_MAPARED_COMISION_COMPRESION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // With CommandType.StoredProcedure the parameters are bound by name, so the order
                // of these AddWithValue calls does not have to follow the procedure's parameter
                // order. Each name must match exactly one procedure parameter.
                cmd.Parameters.AddWithValue("@UPLINE", upline);
                cmd.Parameters.AddWithValue("@IDUPLINE", idupline);
                cmd.Parameters.AddWithValue("@DOCUMENTOSOCIO", documento);
                cmd.Parameters.AddWithValue("@SOCIOCOMPRIMIDO", socioComprimido);

                cn.Open();

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarMapaRedComisionCompresion", "USP_ACTUALIZAR_MAPARED_COMISION_COMPRESION", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
        }

        //STORE PROCEDURE QUE ACTUALIZA LOS DATOS DE PATROCINADOR , UPLINE Y FACTORCOMISION EN TBLCLIENTE

        public void ActualizarDatos_Directos_Compresion(string upline, string patrocinador, string factorComi, string documento, string docCompresion)
        {
            // Writes the new sponsor, commission factor and upline for the member identified by
            // documento, together with the compressed member's document, through
            // USP_ACTUALIZAR_DATOS_SOCIOSDIRECTOS_COMPRESION_TBLCLIENTE_PATROCINIO.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_ACTUALIZAR_DATOS_SOCIOSDIRECTOS_COMPRESION_TBLCLIENTE_PATROCINIO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador);
                cmd.Parameters.AddWithValue("@FACTORCOMI", factorComi);
                cmd.Parameters.AddWithValue("@DOCUMENTOSOCIO", documento);
                cmd.Parameters.AddWithValue("@DOC_COMPRIMIDO", docCompresion);

                // Only the empty string is turned into a database NULL. Upline "" sends NULL, and
                // any other text, such as "A1", is sent as given. A null reference is not equal to
                // "", so it takes the else branch unchanged.
                if (upline == "")
                {
                    cmd.Parameters.AddWithValue("@UPLINE", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@UPLINE", upline);
                }

                cn.Open();

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarDatos_Directos_Compresion", "USP_ACTUALIZAR_DATOS_SOCIOSDIRECTOS_COMPRESION_TBLCLIENTE_PATROCINIO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Same call shape as ActualizarDocumentoSocioComprimido, but it runs
        /// USP_ACTUALIZAR_DOCUMENTO_CONSULTOR_CI_COMPRIMIDO and keeps the default command timeout.
        /// </summary>
        public void ActualizarDocumento_Consultor_CI_Comprimido(string idcliente)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_ACTUALIZAR_DOCUMENTO_CONSULTOR_CI_COMPRIMIDO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                cn.Open();

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarDocumento_Consultor_CI_Comprimido", "USP_ACTUALIZAR_DOCUMENTO_CONSULTOR_CI_COMPRIMIDO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
        }
        

        /// <summary>
        /// Lists the pre-registrations that USP_LISTA_PREREGISTRO_BY_PATROCINADOR returns for one
        /// sponsor value. Each row becomes a ClientePreRegistro with ten string fields, and no rows
        /// give an empty list.
        /// </summary>
        public List<ClientePreRegistro> ListarClientesPreRegistro(string patrocinador)
        {
            List<ClientePreRegistro> lista = new List<ClientePreRegistro>();

            SqlConnection cn = null;
            SqlDataReader drd = null;
            try
            {

                cn = Conexion.getInstance().Conectar();
                var cmd = new SqlCommand("USP_LISTA_PREREGISTRO_BY_PATROCINADOR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador);

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    var preregistro = new ClientePreRegistro();
                    // If FechaRegistro is a date column, ToString formats it with the current
                    // thread culture. The resulting text can then differ between servers with
                    // different regional settings.
                    preregistro.FechaRegistro = drd["FechaRegistro"].ToString();
                    preregistro.Documento = drd["NumeroDoc"].ToString();
                    preregistro.Nombres = drd["Nombres"].ToString();
                    preregistro.Apellidos = drd["Apellidos"].ToString();
                    preregistro.Nombres_Upline = drd["Upline"].ToString();
                    preregistro.Paquete = drd["Paquete"].ToString();
                    // Reads the column IdPackete, spelled exactly as the procedure returns it.
                    // Changing the spelling on either side makes every row throw
                    // IndexOutOfRangeException.
                    preregistro.IdPaquete = drd["IdPackete"].ToString();
                    preregistro.IdCliente = drd["idcliente"].ToString();
                    preregistro.CboPreregistro = drd["CBO_PREREGISTRO"].ToString();
                    preregistro.TipoCliente = drd["TipoCliente"].ToString();

                    lista.Add(preregistro);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClientesPreRegistro", "USP_LISTA_PREREGISTRO_BY_PATROCINADOR", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }

            return lista;
        }


        // VALIDAR CLAVE

        public string ValidarClaveUsuario(string usuario, string clave, string tipo)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;

            // Holds the procedure's mensaje text. It stays "" when no row comes back or when the
            // call fails.
            string Estado = "";

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_VAlIDAR_LOGIN", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Usuario", usuario);
                cmd.Parameters.AddWithValue("@Clave", clave);
                cmd.Parameters.AddWithValue("@Tipo", tipo);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                // Only the last row's mensaje is kept. For example, rows "A" and then "B" return
                // "B".
                while (drd.Read())
                {
                    Estado = Convert.ToString(drd["mensaje"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarClaveUsuario", "USP_VAlIDAR_LOGIN", ex.Message);
                // On failure the method returns "", so an empty answer can mean either no message
                // or an error recorded in errores.
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return Estado;

        }

        // VALIDAR CLAVE 2

        public string ValidarClaveUsuario2(string usuario, string clave, string tipo)
        {
            // Same flow as ValidarClaveUsuario, including the last-row-wins message and "" on
            // failure, but it calls USP_VAlIDAR_LOGIN2.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;

            string Estado = "";

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_VAlIDAR_LOGIN2", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Usuario", usuario);
                cmd.Parameters.AddWithValue("@Clave", clave);
                cmd.Parameters.AddWithValue("@Tipo", tipo);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    Estado = Convert.ToString(drd["mensaje"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarClaveUsuario2", "USP_VAlIDAR_LOGIN2", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return Estado;

        }

        // ACTUALIZAR LA NUEVA CLAVE

        public string ActualizarClaveUsuario(string usuario, string clave)
        {
            // Passes the user and the new password to USP_ACTUALIZAR_CLAVE. It uses a reader
            // rather than ExecuteNonQuery because the result is read from the mensaje column of
            // the row the procedure returns.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;

            string Estado = "";

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_ACTUALIZAR_CLAVE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Usuario", usuario);
                cmd.Parameters.AddWithValue("@Clave", clave);

                drd = null;

                cn.Open();

                // The update and its message come from one call, so a failure after the procedure
                // has run still leaves Estado as "".
                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    Estado = Convert.ToString(drd["mensaje"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarClaveUsuario", "USP_ACTUALIZAR_CLAVE", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return Estado;

        }

        //ACTUALIZAR LAS PREGUNTAS DE SEGURIDAD
        public string ActualizarPreguntasSeguridad(string usuario, string pregunta, string respuesta)
        {
            // Stores a question and answer pair for the user through
            // USP_RegistrarPreguntasUsuario. It returns the procedure's last mensaje value, or ""
            // when there is no row or the call fails.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;

            string Estado = "";

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_RegistrarPreguntasUsuario", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@usuario", usuario);
                cmd.Parameters.AddWithValue("@pregunta", pregunta);
                cmd.Parameters.AddWithValue("@respuesta", respuesta);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    Estado = Convert.ToString(drd["mensaje"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarPreguntasSeguridad", "USP_RegistrarPreguntasUsuario", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return Estado;

        }

        // ACTUALIZAR LA NUEVA CLAVE

        public string ActualizarClaveUsuario2(string usuario, string clave)
        {
            // Same flow as ActualizarClaveUsuario, with the same user and password parameters, but
            // it runs USP_ACTUALIZAR_CLAVE2.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;

            string Estado = "";

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_ACTUALIZAR_CLAVE2", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Usuario", usuario);
                cmd.Parameters.AddWithValue("@Clave", clave);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    Estado = Convert.ToString(drd["mensaje"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarClaveUsuario2", "USP_ACTUALIZAR_CLAVE2", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return Estado;

        }


        /// <summary>
        /// Loads the full client record or records that USP_GetClienteByUsuario returns for a user
        /// name, mapping each row's columns into a new Cliente. Zero rows give an empty list, and a
        /// failure is logged and rethrown.
        /// </summary>
        public List<Cliente> ListarClienteUsuario(string usuario)
        {
            List<Cliente> lista = new List<Cliente>();

            SqlConnection cnn = null;
            SqlDataReader drd = null;
            try
            {

                cnn = Conexion.getInstance().Conectar();
                var cmd = new SqlCommand("USP_GetClienteByUsuario", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@usuario", usuario);

                cnn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    var cliente = new Cliente();
                    cliente.idCliente = drd["ID"].ToString();
                    cliente.usuario = drd["USUARIO"].ToString();
                    // The stored CLAVE value is copied into the model as returned by the
                    // procedure, with no transformation here.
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
                    // Both tipoEstablecimiento and apodo are filled from the APODO column, while
                    // the id comes from IDAPODO.
                    cliente.tipoEstablecimiento = drd["APODO"].ToString();
                    cliente.idtipoEstablecimiento = drd["IDAPODO"].ToString();
                    cliente.imagen = drd["IMAGEN"].ToString();
                    // Only this field and the two encrypted fields below are trimmed. For example,
                    // "abc  " becomes "abc", while the other fields keep any padding the database
                    // returns.
                    cliente.idtipoEstablecimientoPremio = drd["CDRPREMIO"].ToString().Trim();
                    cliente.correo_encrip = drd["CORREO_ENCRIP"].ToString().Trim();
                    cliente.celular_encrip = drd["CELULAR_ENCRIP"].ToString().Trim();
                    lista.Add(cliente);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteUsuario", "USP_GetClienteByUsuario", ex.Message);
                throw ex;
            }
            finally
            {
                cnn.Close();
            }

            return lista;
        }

        //Devolver Token
        public string DevolverToken(string usuario)
        {
            // Returns the TOKEN value that USP_DevolverToken gives for the user. The last row
            // wins, and the result is "" when there is no row or on failure.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;
            string token = "";

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_DevolverToken", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Usuario", usuario);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    token = Convert.ToString(drd["TOKEN"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "DevolverToken", "USP_DevolverToken", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return token;
        }

        //Validar Token
        public string ValidarToken(string usuario, string codigo_correo)
        {
            // Sends the user and the code from the email to USP_ValidarToken and returns the TOKEN
            // column of the last row. An empty string results both when nothing matches and when
            // the call fails.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;
            string token = "";

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_ValidarToken", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Usuario", usuario);
                cmd.Parameters.AddWithValue("@CodigoSeguridad", codigo_correo);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    token = Convert.ToString(drd["TOKEN"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarToken", "USP_ValidarToken", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return token;
        }

        /// <summary>
        /// Reads question and answer pairs for the user from USP_PreguntasUsuario. Only Pregunta
        /// and Respuesta are set on each Cliente, and every other field keeps its default.
        /// </summary>
        public List<Cliente> ListadoPreguntasUsuario(string usuario)
        {
            SqlConnection cnn = null;
            SqlDataReader drd = null;

            List<Cliente> Lista = new List<Cliente>();

            try
            {
                cnn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_PreguntasUsuario", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@usuario", usuario);
                cnn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    Cliente cliente = new Cliente();


                    // Convert.ToString turns a NULL column into "", so a question without an
                    // answer gives Respuesta "".
                    cliente.Pregunta = Convert.ToString(drd["Pregunta"]);
                    cliente.Respuesta = Convert.ToString(drd["Respuesta"]);

                    Lista.Add(cliente);
                }

                // The reader is closed only on the success path; on an exception, control goes
                // straight to the catch and then the finally.
                drd.Close();
            }
            catch (Exception ex)
            {
                // Errors from this method and from ListadoPreguntas are recorded under the class
                // label CompraDatos, so they appear under that label in the error log.
                Conexion.getInstance().RegistrarError("CompraDatos", "ListadoPreguntasUsuario", "USP_PreguntasUsuario", ex.Message);
                throw ex;
            }
            finally
            {
                cnn.Close();
            }

            return Lista;
        }

        /// <summary>
        /// Same mapping as ListadoPreguntasUsuario, one Cliente per row with only Pregunta and
        /// Respuesta filled, but it calls USP_Preguntas.
        /// </summary>
        public List<Cliente> ListadoPreguntas(string usuario)
        {
            SqlConnection cnn = null;
            SqlDataReader drd = null;

            List<Cliente> Lista = new List<Cliente>();

            try
            {
                cnn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_Preguntas", cnn);
                // The parameter is added before CommandType is set. That order has no effect,
                // because both are in place before ExecuteReader runs.
                cmd.Parameters.AddWithValue("@usuario", usuario);
                cmd.CommandType = CommandType.StoredProcedure;
                cnn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    Cliente cliente = new Cliente();


                    cliente.Pregunta = Convert.ToString(drd["Pregunta"]);
                    cliente.Respuesta = Convert.ToString(drd["Respuesta"]);

                    Lista.Add(cliente);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListadoPreguntas", "USP_Preguntas", ex.Message);
                throw ex;
            }
            finally
            {
                cnn.Close();
            }

            return Lista;
        }

        //Obtener Correo By Usuario
        public string ObtenerCorreo_By_Usuario(string usuario)
        {
            // Returns the CORREO of the last row that USP_OBTENER_CORREO_BY_USUARIO gives for the
            // user, or "" when there is no row or the call fails.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;
            string correo = "";

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_OBTENER_CORREO_BY_USUARIO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@USUARIO", usuario);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    correo = Convert.ToString(drd["CORREO"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                // Logged under the method name ObtenerCorreo, which is the text to search for in
                // the error log.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ObtenerCorreo", "USP_OBTENER_CORREO_BY_USUARIO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return correo;
        }

        //USP_IDENTIFICAR_PREREGISTRO

        public int ObtenerFiltroPreregistro(string idcliente)
        {
            // Returns the integer Filtro_PreRegistro that USP_IDENTIFICAR_PREREGISTRO reports for
            // a client id. When no row comes back or the call fails, the initial 0 is returned.
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader drd = null;
            int Filtro_PreRegistro = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_IDENTIFICAR_PREREGISTRO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                drd = null;

                cn.Open();

                drd = cmd.ExecuteReader();

                while (drd.Read())
                {
                    // Convert.ToInt32 accepts any convertible column type; a bit value of true
                    // becomes 1. A NULL throws and ends in the catch, leaving 0 or an earlier
                    // row's value.
                    Filtro_PreRegistro = Convert.ToInt32(drd["Filtro_PreRegistro"]);
                }

                drd.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ObtenerFiltroPreregistro", "USP_IDENTIFICAR_PREREGISTRO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return Filtro_PreRegistro;
        }

        /// <summary>
        /// Runs USP_ACTUALIZAR_PREREGISTRO for one client id with no result read back. Success and
        /// an id that matches nothing look the same to the caller, and only errores shows a
        /// failure.
        /// </summary>
        public void ActualizarEstadoPreregistro(string idcliente)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            try
            {
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_ACTUALIZAR_PREREGISTRO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                cn.Open();

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarEstadoPreregistro", "USP_ACTUALIZAR_PREREGISTRO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
        }
    }
}
