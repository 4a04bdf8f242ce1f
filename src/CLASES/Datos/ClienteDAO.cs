/*
 * Reads and updates client data through SQL Server stored procedures, one procedure per method.
 * Each method gets a fresh connection from Conexion.getInstance().Conectar(), builds a
 * StoredProcedure SqlCommand, binds named parameters and opens the connection. It then either runs
 * ExecuteNonQuery or walks a SqlDataReader, copying columns into a scalar or into model objects
 * from Modelos. Every catch block passes the class label, method name, procedure name and
 * exception message to RegistrarError. Two error policies coexist: the first six methods store the
 * message in errores and return a default value, while the rest log and rethrow. Apart from local
 * variables, the only member any method writes is errores.
 */
using Modelos;
using static Modelos.Cliente;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public partial class ClienteDAO
    {
        /// <summary>
        /// Returns the CORREO column that USP_OBTENER_CORREO_BY_IDCLIENTE yields for the given
        /// client id, or "" when the procedure returns no row or the call fails.
        /// </summary>
        public string ObtenerCorreo_By_IdCliente(string idcliente)
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader lector = null;

            // Stays "" unless a row is read, so an unknown client and a database failure both
            // return "". Only errores tells the two apart.
            string correo = "";

            try
            {
                // The connection comes back unopened; it is opened only after the command and its
                // parameter are in place.
                conexion = Conexion.getInstance().Conectar();

                comando = new SqlCommand("USP_OBTENER_CORREO_BY_IDCLIENTE", conexion);
                comando.CommandType = System.Data.CommandType.StoredProcedure;

                // The id is sent exactly as given, untrimmed, unlike Obtener_FiltroPreregistro,
                // which trims its id first.
                comando.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                lector = null;

                conexion.Open();

                lector = comando.ExecuteReader();

                // Each row overwrites correo, so only the last row counts. If the procedure
                // returns two rows with addresses A and B, the method returns B.
                while (lector.Read())
                {
                    // Convert.ToString turns a database NULL (DBNull) into "", so a NULL address
                    // reads the same as a missing row.
                    correo = Convert.ToString(lector["CORREO"]);
                }
                lector.Close();

            }
            catch (Exception ex)
            {
                // The failure is logged and then swallowed. The message goes into errores and the
                // method still returns correo, which is "" or whatever a row set before the error.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ObtenerCorreo", "USP_OBTENER_CORREO_BY_IDCLIENTE", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                // The connection is closed only if it reached Open, then both connection and
                // command are disposed whether or not the query succeeded.
                if (conexion.State == ConnectionState.Open)
                {
                    conexion.Close();
                }
                conexion.Dispose();
                comando.Dispose();
            }

            return correo;
        }

        /// <summary>
        /// Reads the Filtro_PreRegistro integer for a client from USP_OBTENER_PREREGISTRO. It
        /// returns 0 when there is no row or on any error, so a caller cannot tell a real 0 from a
        /// failure without checking errores.
        /// </summary>
        public int Obtener_FiltroPreregistro(string idCliente)
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader lector = null;

            int filtro = 0;

            try
            {
                conexion = Conexion.getInstance().Conectar();

                comando = new SqlCommand("USP_OBTENER_PREREGISTRO", conexion);
                comando.CommandType = System.Data.CommandType.StoredProcedure;

                // Surrounding spaces are stripped from the id, so " C01 " is sent as "C01". A null
                // id throws here, after the connection and command already exist, so the exception
                // is caught and logged and 0 is returned.
                comando.Parameters.AddWithValue("@IDCLIENTE", idCliente.Trim());

                lector = null;

                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    // Convert.ToInt32 throws InvalidCastException on a NULL column. If the first
                    // row is NULL the method returns 0. If a later row is NULL, the value from the
                    // previous row is kept and returned.
                    filtro = Convert.ToInt32(lector["Filtro_PreRegistro"]);
                }
                lector.Close();

            }
            catch (Exception ex)
            {
                // This method logs under the label CompraDatos rather than ClienteDAO, so a search
                // of the error log by class must include both labels.
                Conexion.getInstance().RegistrarError("CompraDatos", "Obtener_FiltroPreregistro", "USP_OBTENER_PREREGISTRO", ex.Message);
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

            return filtro;
        }

        /// <summary>
        /// Sends tipo de cliente, paquete, upline and client id to
        /// USP_ACTUALIZAR_DATOS_PREREGISTRO. It returns nothing, so a failure is visible to the
        /// caller only through errores.
        /// </summary>
        public void ActualizarDatosPreregistro(string upline, string tipoCliente, string paquete, string idCliente)
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();

                comando = new SqlCommand("USP_ACTUALIZAR_DATOS_PREREGISTRO", conexion);
                comando.CommandType = System.Data.CommandType.StoredProcedure;

                // The parameters are bound by name, so the order in which they are added does not
                // have to match the method's argument order or the procedure's declaration.
                comando.Parameters.AddWithValue("@TIPOCLIENTE", tipoCliente);
                comando.Parameters.AddWithValue("@PAQUETE", paquete);
                comando.Parameters.AddWithValue("@IDCLIENTE", idCliente);
                comando.Parameters.AddWithValue("@UPLINE", upline);


                conexion.Open();

                // The affected-row count from ExecuteNonQuery is discarded. An update that matches
                // no client ends exactly like a successful one.
                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarDatosPreregistro", "USP_ACTUALIZAR_DATOS_PREREGISTRO", ex.Message);
                // The error is not rethrown. The caller continues as if the update ran, unless it
                // inspects errores.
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
        }

        /// <summary>
        /// Looks up the PAIS column for a document number through USP_OBTENER_PAIS_BY_DNI. It
        /// returns "" on no row, a NULL value or an error.
        /// </summary>
        public string ObtenerPais_By_Documento(string documento)
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader lector = null;

            string pais = "";

            try
            {
                conexion = Conexion.getInstance().Conectar();

                comando = new SqlCommand("USP_OBTENER_PAIS_BY_DNI", conexion);
                comando.CommandType = System.Data.CommandType.StoredProcedure;

                // The document value is bound to the @DNI parameter name expected by the
                // procedure, unmodified and untrimmed.
                comando.Parameters.AddWithValue("@DNI", documento);

                lector = null;

                conexion.Open();

                lector = comando.ExecuteReader();

                // With several matching rows, the PAIS of the last row read wins.
                while (lector.Read())
                {
                    pais = Convert.ToString(lector["PAIS"]);
                }
                lector.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ObtenerPais_By_Documento", "USP_OBTENER_PAIS_BY_DNI", ex.Message);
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
            return pais;
        }

        /// <summary>
        /// Returns the CANT value that USP_VALIDAR_USUARIO_UPDATE computes for a user name and
        /// client id pair. The result is 0 when there is no row or the call fails, and errores is
        /// set in the failure case.
        /// </summary>
        public int ValidarUsuarioUpdateDatos(string usuario, string idcliente)
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader lector = null;

            int cant = 0;

            try
            {
                conexion = Conexion.getInstance().Conectar();

                comando = new SqlCommand("USP_VALIDAR_USUARIO_UPDATE", conexion);
                comando.CommandType = System.Data.CommandType.StoredProcedure;

                comando.Parameters.AddWithValue("@USUARIO", usuario);
                // Both the user name and the client id go to the procedure, so how the client's
                // own id affects CANT is decided entirely on the database side.
                comando.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                lector = null;

                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    // A NULL CANT makes Convert.ToInt32 throw. The exception is caught below, so
                    // the method then returns 0 (or the previous row's value).
                    cant = Convert.ToInt32(lector["CANT"]);
                }
                lector.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarUsuarioUpdateDatos", "USP_VALIDAR_USUARIO_UPDATE", ex.Message);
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
            return cant;
        }

        /// <summary>
        /// Same pattern as ValidarUsuarioUpdateDatos, but for a document number checked with
        /// USP_VALIDAR_DOCUMENTO_UPDATE. It returns CANT from the last row, or 0 on no row or
        /// error.
        /// </summary>
        public int ValidarDocumentoUpdateDatos(string documento, string idcliente)
        {
            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader lector = null;

            int cant = 0;

            try
            {
                conexion = Conexion.getInstance().Conectar();

                comando = new SqlCommand("USP_VALIDAR_DOCUMENTO_UPDATE", conexion);
                comando.CommandType = System.Data.CommandType.StoredProcedure;

                comando.Parameters.AddWithValue("@DOCUMENTO", documento);
                comando.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                lector = null;

                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    // The last row read determines the returned count; an empty result leaves it
                    // at 0.
                    cant = Convert.ToInt32(lector["CANT"]);
                }
                lector.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarDocumentoUpdateDatos", "USP_VALIDAR_DOCUMENTO_UPDATE", ex.Message);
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
            return cant;
        }

        /// <summary>
        /// Inserts a log entry (user, process, message, timestamp) through
        /// USP_REGISTRO_RECALCULO_MULTINIVEL. Unlike the methods above, it rethrows after logging,
        /// so callers must handle exceptions.
        /// </summary>
        public void RegistroRecalculoMultinivel(string usuario, string proceso, string mensaje)
        {
            SqlConnection conexion = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_REGISTRO_RECALCULO_MULTINIVEL", conexion);
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.AddWithValue("@USUARIO", usuario);
                comando.Parameters.AddWithValue("@PROCESO", proceso);
                comando.Parameters.AddWithValue("@MENSAJE", mensaje);
                // The timestamp is the server machine's local clock minus two hours. For example,
                // 10:30 local time is stored as 08:30. The database's own clock is not used.
                comando.Parameters.AddWithValue("@FECHA", DateTime.Now.AddHours(-2));

                conexion.Open();

                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "RegistroRecalculoMultinivel", "USP_REGISTRO_RECALCULO_MULTINIVEL", ex.Message);
                // After RegistrarError records the failure, the exception propagates to the
                // caller; errores is not touched here.
                throw ex;
            }
            finally
            {
                // The finally block closes the connection both after success and after the
                // rethrow.
                conexion.Close();
            }
        }

        /// <summary>
        /// Returns every row of USP_LISTA_MASIVOS as a MensajeMasivo holding a NUMERO and a
        /// MENSAJE. It yields an empty list, never null, when the procedure returns no rows.
        /// </summary>
        public List<MensajeMasivo> ListadoMensajes()
        {
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            // The list is created before the try, so an empty result set still returns a usable,
            // empty list.
            List<Modelos.Cliente.MensajeMasivo> ListaPedidos = new List<Modelos.Cliente.MensajeMasivo>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_LISTA_MASIVOS", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    Modelos.Cliente.MensajeMasivo dtoFila = new Modelos.Cliente.MensajeMasivo();
                    // Both columns go through Convert.ToString, so NULL values become "" instead
                    // of throwing.
                    dtoFila.Numero = Convert.ToString(lector["NUMERO"]);
                    dtoFila.Mensaje = Convert.ToString(lector["MENSAJE"]);
                    ListaPedidos.Add(dtoFila);

                }

                lector.Close();
                // The return happens inside the try; the finally block still runs afterward and
                // closes the connection.
                return ListaPedidos;
            }
            catch (Exception ex)
            {
                // Logged with CompraDatos as the class label, then rethrown.
                Conexion.getInstance().RegistrarError("CompraDatos", "ListadoMensajes", "USP_LISTA_MASIVOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Runs USP_TAREA1 with no parameters and no result. It blocks until the procedure
        /// finishes, and any failure is logged and rethrown.
        /// </summary>
        public void EjecucionTarea1()
        {
            SqlConnection conexion = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_TAREA1", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                // A CommandTimeout of 0 removes the client-side time limit, so the call waits as
                // long as the procedure runs instead of failing after the default 30 seconds.
                comando.CommandTimeout = 0;

                conexion.Open();

                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "EjecucionTarea1", "USP_TAREA1", ex.Message);
                // After logging, the exception propagates, so a caller running several tasks in
                // sequence stops at the first one that fails unless it catches.
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        /// Identical to EjecucionTarea1 except that it runs USP_TAREA2. It has the same unlimited
        /// timeout and the same log-and-rethrow behavior.
        /// </summary>
        public void EjecucionTarea2()
        {
            SqlConnection conexion = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_TAREA2", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.CommandTimeout = 0;

                conexion.Open();

                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "EjecucionTarea2", "USP_TAREA2", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Runs USP_TAREA3 with an unlimited command timeout, logging and rethrowing on failure.
        /// </summary>
        public void EjecucionTarea3()
        {
            SqlConnection conexion = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_TAREA3", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.CommandTimeout = 0;

                conexion.Open();

                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "EjecucionTarea3", "USP_TAREA3", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Runs USP_TAREA4 with an unlimited command timeout, logging and rethrowing on failure.
        /// </summary>
        public void EjecucionTarea4()
        {
            SqlConnection conexion = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_TAREA4", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.CommandTimeout = 0;

                conexion.Open();

                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "EjecucionTarea4", "USP_TAREA4", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Runs USP_TAREA5 with an unlimited command timeout, logging and rethrowing on failure.
        /// </summary>
        public void EjecucionTarea5()
        {
            SqlConnection conexion = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_TAREA5", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.CommandTimeout = 0;

                conexion.Open();

                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "EjecucionTarea5", "USP_TAREA5", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Runs USP_TAREA6 with an unlimited command timeout, logging and rethrowing on failure.
        /// </summary>
        public void EjecucionTarea6()
        {
            SqlConnection conexion = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_TAREA6", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.CommandTimeout = 0;

                conexion.Open();

                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "EjecucionTarea6", "USP_TAREA6", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Runs USP_TAREA7 with an unlimited command timeout, logging and rethrowing on failure.
        /// </summary>
        public void EjecucionTarea7()
        {
            SqlConnection conexion = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_TAREA7", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.CommandTimeout = 0;


                conexion.Open();

                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "EjecucionTarea7", "USP_TAREA7", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Builds the sales ranking for a client and the IDP value from DBO.USP_LISTA_TOP_VENTAS.
        /// Each row becomes a TopVentas object, in the order the procedure returns them.
        /// </summary>
        public List<TopVentas> Lista_TopVentas(string idcliente, int IDP)
        {
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            List<TopVentas> ListaPedidos = new List<TopVentas>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                // The procedure name is schema-qualified with DBO, unlike most procedures in this
                // class.
                SqlCommand comando = new SqlCommand("DBO.USP_LISTA_TOP_VENTAS", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.AddWithValue("@idcliente", idcliente);
                // IDP is passed as an int under @idp. Its meaning is left to the procedure.
                comando.Parameters.AddWithValue("@idp", IDP);
                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    TopVentas dtoFila = new TopVentas();
                    // Ranking is the only numeric column, so it is the only one where a NULL makes
                    // Convert.ToInt32 throw. That aborts the whole list, and the exception is
                    // logged and rethrown.
                    dtoFila.Ranking = Convert.ToInt32(lector["Ranking"]);
                    dtoFila.NombresApelllidos = Convert.ToString(lector["Nombres_y_Apellidos"]);
                    dtoFila.Celular = Convert.ToString(lector["Celular"]);
                    dtoFila.RangoMaximo = Convert.ToString(lector["RangoMaximo"]);
                    // The reader columns and the property names differ in places, for example
                    // PuntosPersonales feeds Puntos_Personales. A renamed or missing column makes
                    // the reader's indexer throw IndexOutOfRangeException.
                    dtoFila.Puntos_Personales = Convert.ToString(lector["PuntosPersonales"]);
                    dtoFila.Departamento = Convert.ToString(lector["Departamento"]);
                    dtoFila.Provincia = Convert.ToString(lector["Provincia"]);
                    dtoFila.Distrito = Convert.ToString(lector["Distrito"]);
                    dtoFila.Patrocinador = Convert.ToString(lector["Patrocinador"]);
                    dtoFila.Celular_Patrocinador = Convert.ToString(lector["celular_patrocinador"]);
                    dtoFila.Diamante_Ascendente = Convert.ToString(lector["Diamante_Ascendente"]);
                    // celular_Diamante_Ascendente maps to Celular_Ascendente. Every contact field
                    // is read as text, and NULLs become "".
                    dtoFila.Celular_Ascendente = Convert.ToString(lector["celular_Diamante_Ascendente"]);
                    ListaPedidos.Add(dtoFila);

                }

                lector.Close();
                return ListaPedidos;
            }
            catch (Exception ex)
            {
                // Logged under CompraDatos and rethrown; no partial list is returned.
                Conexion.getInstance().RegistrarError("CompraDatos", "Lista_TopVentas", "USP_LISTA_TOP_VENTAS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Builds the sponsorship ranking from DBO.USP_LISTA_TOP_PATROCINIO. It takes the same
        /// client id and IDP parameters as Lista_TopVentas and returns one TopPatrocinio per row.
        /// </summary>
        public List<TopPatrocinio> Lista_TopPatrocinio(string idcliente, int IDP)
        {
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            List<TopPatrocinio> ListaPedidos = new List<TopPatrocinio>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("DBO.USP_LISTA_TOP_PATROCINIO", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.AddWithValue("@idcliente", idcliente);
                comando.Parameters.AddWithValue("@idp", IDP);
                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    TopPatrocinio dtoFila = new TopPatrocinio();
                    // As in the other rankings, only Ranking is converted to int, so only a NULL
                    // there throws.
                    dtoFila.Ranking = Convert.ToInt32(lector["Ranking"]);
                    dtoFila.NombresApelllidos = Convert.ToString(lector["Nombres_y_Apellidos"]);
                    dtoFila.Celular = Convert.ToString(lector["Celular"]);
                    dtoFila.RangoMaximo = Convert.ToString(lector["RangoMaximo"]);
                    // The Nro_Afiliados property is filled from the Nro_Empresarios_Vip150 column;
                    // the names do not match.
                    dtoFila.Nro_Afiliados = Convert.ToString(lector["Nro_Empresarios_Vip150"]);
                    dtoFila.Edad_Promedio = Convert.ToString(lector["Edad_Promedio"]);
                    // Here the personal-points column is named Puntos_Personales, with an
                    // underscore, whereas Lista_TopVentas reads PuntosPersonales.
                    dtoFila.Puntos_Personales = Convert.ToString(lector["Puntos_Personales"]);
                    dtoFila.Puntos_Patrocinados = Convert.ToString(lector["Puntos_Patrocinados"]);
                    dtoFila.Departamento = Convert.ToString(lector["Departamento"]);
                    dtoFila.Provincia = Convert.ToString(lector["Provincia"]);
                    dtoFila.Distrito = Convert.ToString(lector["Distrito"]);
                    dtoFila.Patrocinador = Convert.ToString(lector["Patrocinador"]);
                    dtoFila.Celular_Patrocinador = Convert.ToString(lector["celular_patrocinador"]);
                    dtoFila.Diamante_Ascendente = Convert.ToString(lector["Diamante_Ascendente"]);
                    dtoFila.Celular_Ascendente = Convert.ToString(lector["celular_Diamante_Ascendente"]);
                    ListaPedidos.Add(dtoFila);

                }

                lector.Close();
                return ListaPedidos;
            }
            catch (Exception ex)
            {
                // Logged under CompraDatos and rethrown.
                Conexion.getInstance().RegistrarError("CompraDatos", "Lista_TopPatrocinio", "USP_LISTA_TOP_PATROCINIO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Builds a ranking from DBO.USP_LISTA_TOP_EMPERADOR with the same parameters as the other
        /// rankings, producing one TopEmperador per row.
        /// </summary>
        public List<TopEmperador> Lista_TopEmperador(string idcliente, int IDP)
        {
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            List<TopEmperador> ListaPedidos = new List<TopEmperador>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("DBO.USP_LISTA_TOP_EMPERADOR", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.AddWithValue("@idcliente", idcliente);
                comando.Parameters.AddWithValue("@idp", IDP);
                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    TopEmperador dtoFila = new TopEmperador();
                    dtoFila.Ranking = Convert.ToInt32(lector["Ranking"]);
                    dtoFila.NombresApelllidos = Convert.ToString(lector["Nombres_y_Apellidos"]);
                    dtoFila.Celular = Convert.ToString(lector["Celular"]);
                    dtoFila.RangoMaximo = Convert.ToString(lector["RangoMaximo"]);
                    // Nro_Empresarios_Vip is read from the Nro_Empresarios_Vip150 column, the same
                    // column Lista_TopPatrocinio uses for Nro_Afiliados.
                    dtoFila.Nro_Empresarios_Vip = Convert.ToString(lector["Nro_Empresarios_Vip150"]);
                    dtoFila.Puntos_Vip = Convert.ToString(lector["Puntos_Vip"]);
                    // Puntos_Personales is filled from a column named Puntaje_Personal in this
                    // procedure's result.
                    dtoFila.Puntos_Personales = Convert.ToString(lector["Puntaje_Personal"]);
                    dtoFila.Departamento = Convert.ToString(lector["Departamento"]);
                    dtoFila.Provincia = Convert.ToString(lector["Provincia"]);
                    dtoFila.Distrito = Convert.ToString(lector["Distrito"]);
                    dtoFila.Patrocinador = Convert.ToString(lector["Patrocinador"]);
                    dtoFila.Celular_Patrocinador = Convert.ToString(lector["celular_patrocinador"]);
                    dtoFila.Diamante_Ascendente = Convert.ToString(lector["Diamante_Ascendente"]);
                    dtoFila.Celular_Ascendente = Convert.ToString(lector["celular_Diamante_Ascendente"]);
                    ListaPedidos.Add(dtoFila);

                }

                lector.Close();
                return ListaPedidos;
            }
            catch (Exception ex)
            {
                // Logged under CompraDatos and rethrown.
                Conexion.getInstance().RegistrarError("CompraDatos", "Lista_TopEmperador", "USP_LISTA_TOP_EMPERADOR", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Lists the inactive members returned by DBO.USP_TOP_INACTIVOS. Every field is read as
        /// text, so no column NULL can make this loop throw.
        /// </summary>
        public List<TopInactivos> Lista_TopInactivos(string idcliente, int IDP)
        {
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            List<TopInactivos> ListaPedidos = new List<TopInactivos>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("DBO.USP_TOP_INACTIVOS", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                // This procedure takes the client id under @idlider and IDP under @IDP, which
                // differ from the @idcliente/@idp names used by the ranking procedures.
                comando.Parameters.AddWithValue("@idlider", idcliente);
                comando.Parameters.AddWithValue("@IDP", IDP);
                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    TopInactivos dtoFila = new TopInactivos();
                    // Periodo_Inactivo is read as a string from Periodos_Inactivo, so any numeric
                    // ordering has to be done by the procedure.
                    dtoFila.Periodo_Inactivo = Convert.ToString(lector["Periodos_Inactivo"]);
                    dtoFila.Nombres_Apellidos = Convert.ToString(lector["Nombres_y_Apellidos"]);
                    dtoFila.Celular = Convert.ToString(lector["celular"]);
                    dtoFila.Rango_Maximo = Convert.ToString(lector["Rango_Maximo"]);
                    dtoFila.Patrocinador = Convert.ToString(lector["Patrocinador"]);
                    dtoFila.Celular_Patrocinador = Convert.ToString(lector["celular_patrocinador"]);
                    dtoFila.Diamante_Ascendente = Convert.ToString(lector["Diamante_Ascendente"]);
                    dtoFila.Celular_Ascendente = Convert.ToString(lector["celular_Diamante_Ascendente"]);
                    ListaPedidos.Add(dtoFila);

                }

                lector.Close();
                return ListaPedidos;
            }
            catch (Exception ex)
            {
                // Logged under CompraDatos and rethrown.
                Conexion.getInstance().RegistrarError("CompraDatos", "Lista_TopInactivos", "USP_TOP_INACTIVOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }
        /// <summary>
        /// Reads order-activity figures for a leader and IDP from
        /// DBO.USP_PORCENTAJE_RESUMEN_PEDIDOS. Every returned row is added to the list.
        /// </summary>
        public List<Modelos.DataExtraResumen.Data_Pedidos> Lista_Extras_Pedidos(string idcliente, int IDP)
        {
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            List<Modelos.DataExtraResumen.Data_Pedidos> ListaPedidos = new List<Modelos.DataExtraResumen.Data_Pedidos>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("DBO.USP_PORCENTAJE_RESUMEN_PEDIDOS", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                // The client id is bound as @id_lider, the name used by all three resumen
                // procedures in this class.
                comando.Parameters.AddWithValue("@id_lider", idcliente);
                comando.Parameters.AddWithValue("@idp", IDP);
                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    Modelos.DataExtraResumen.Data_Pedidos dtoFila = new Modelos.DataExtraResumen.Data_Pedidos();
                    // Both counts go through Convert.ToInt32, so a NULL count throws and the whole
                    // call fails via the rethrow below.
                    dtoFila.Clientes_pedidos = Convert.ToInt32(lector["Clientes_Con_Pedido"]);
                    dtoFila.Clientes_totales_pedidos = Convert.ToInt32(lector["Clientes_Totales_Periodo"]);
                    // The percentage is taken exactly as the procedure computes it, converted to
                    // double. It is not recalculated here from the two counts.
                    dtoFila.Porcentaje_pedidos = Convert.ToDouble(lector["Porcentaje_Actividad"]);
                    ListaPedidos.Add(dtoFila);

                }

                lector.Close();
                return ListaPedidos;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "Lista_Extras_Pedidos", "USP_PORCENTAJE_RESUMEN_PEDIDOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Same shape as Lista_Extras_Pedidos, reading active-client counts and their percentage
        /// from DBO.USP_PORCENTAJE_RESUMEN_ACTIVOS.
        /// </summary>
        public List<Modelos.DataExtraResumen.Data_Activos> Lista_Extras_Activos(string idcliente, int IDP)
        {
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            List<Modelos.DataExtraResumen.Data_Activos> ListaPedidos = new List<Modelos.DataExtraResumen.Data_Activos>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("DBO.USP_PORCENTAJE_RESUMEN_ACTIVOS", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.AddWithValue("@id_lider", idcliente);
                comando.Parameters.AddWithValue("@idp", IDP);
                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    Modelos.DataExtraResumen.Data_Activos dtoFila = new Modelos.DataExtraResumen.Data_Activos();
                    dtoFila.Clientes_activos = Convert.ToInt32(lector["Clientes_Activos"]);
                    // Clientes_Totales_Periodo is read here as well; it feeds
                    // Clientes_totales_activos instead of Clientes_totales_pedidos.
                    dtoFila.Clientes_totales_activos = Convert.ToInt32(lector["Clientes_Totales_Periodo"]);
                    dtoFila.Porcentaje_activos = Convert.ToDouble(lector["Porcentaje_Activos"]);
                    ListaPedidos.Add(dtoFila);

                }

                lector.Close();
                return ListaPedidos;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "Lista_Extras_Activos", "USP_PORCENTAJE_RESUMEN_ACTIVOS", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Reads the summary figures Ingresos, Comprimidos, Capitalizacion, PuntajeVip and CantVip
        /// from DBO.USP_DATA_EXTRA_RESUMEN for a leader and IDP.
        /// </summary>
        public List<Modelos.DataExtraResumen.Data_Extra> Lista_Extras_Resumen(string idcliente, int IDP)
        {
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            List<Modelos.DataExtraResumen.Data_Extra> ListaPedidos = new List<Modelos.DataExtraResumen.Data_Extra>();
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("DBO.USP_DATA_EXTRA_RESUMEN", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.AddWithValue("@id_lider", idcliente);
                comando.Parameters.AddWithValue("@idp", IDP);
                conexion.Open();

                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    Modelos.DataExtraResumen.Data_Extra dtoFila = new Modelos.DataExtraResumen.Data_Extra();
                    dtoFila.Ingresos = Convert.ToInt32(lector["Ingresos"]);
                    dtoFila.Comprimidos = Convert.ToInt32(lector["Comprimidos"]);
                    dtoFila.Capitalizacion = Convert.ToInt32(lector["Capitalizacion"]);
                    // PuntajeVip is the only fractional value in this row. The other four are
                    // converted to int, and a NULL in any of the five columns throws.
                    dtoFila.PuntajeVip = Convert.ToDouble(lector["PuntajeVip"]);
                    dtoFila.CantVip = Convert.ToInt32(lector["CantVip"]);
                    ListaPedidos.Add(dtoFila);

                }

                lector.Close();
                return ListaPedidos;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "Lista_Extras_Resumen", "USP_DATA_EXTRA_RESUMEN", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Sets the state identified by Id to the given flag through USP_INICIO_RECALCULO. Failures
        /// are logged and rethrown.
        /// </summary>
        public void ActualizarEstadoRecalculo(int Id, bool Estado)
        {
            SqlConnection conexion = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_INICIO_RECALCULO", conexion);
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.AddWithValue("@ID_ESTADO", Id);
                // AddWithValue maps the C# bool to a SQL bit, so true is sent as 1 and false as 0.
                comando.Parameters.AddWithValue("@ESTADO", Estado);

                conexion.Open();
                comando.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarEstadoRecalculo", "USP_INICIO_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }
        }

        /// <summary>
        /// Returns the client's department, province, district and address from
        /// USP_GET_DATA_FOR_DELIVERY_CALULATION as a Data_For_Delivery_Calculation. It returns null
        /// when the client has no row.
        /// </summary>
        public Data_For_Delivery_Calculation DataForDelivery(string idCliente)
        {
            // The result stays null unless at least one row is read, so callers must check for
            // null before using the fields.
            Data_For_Delivery_Calculation oDatos = null;
            SqlConnection conexion = null;
            SqlDataReader lector = null;
            try
            {
                conexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_GET_DATA_FOR_DELIVERY_CALULATION", conexion);
                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.AddWithValue("@IDCLIENTE", idCliente);
                conexion.Open();

                lector = comando.ExecuteReader();

                // A new object is created for every row, so with several rows only the last row's
                // address is returned.
                while (lector.Read())
                {
                    oDatos = new Data_For_Delivery_Calculation();
                    // For a NULL column, ToString on DBNull yields "", so Trim never sees null.
                    // Surrounding spaces are removed, for example " Lima " becomes "Lima".
                    oDatos.departamento = lector["Departamento"].ToString().Trim();
                    oDatos.provincia = lector["Provincia"].ToString().Trim();
                    oDatos.distrito = lector["Distrito"].ToString().Trim();
                    oDatos.direccion = lector["Direccion"].ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so callers get an exception, not a null, on database
                // errors.
                Conexion.getInstance().RegistrarError("ClienteDAO", "DataForDelivery", "USP_GET_DATA_FOR_DELIVERY_CALULATION", ex.Message);
                throw ex;
            }
            finally
            {
                conexion.Close();
            }

            // The return is outside the try, after the finally has already closed the connection.
            return oDatos;
        }

    
    }


}
