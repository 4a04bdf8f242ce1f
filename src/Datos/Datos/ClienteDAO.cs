/*
 * Runs SQL Server stored procedures for client and partner records: single-row lookups, lists of
 * documents, network counts, retention updates and an audit entry. Every method takes a fresh
 * connection from Conexion.getInstance().Conectar(), opens it, builds a StoredProcedure command,
 * and either checks the rows affected or reads the result set into model objects, then closes the
 * connection in finally. Write and list methods log failures through RegistrarError and rethrow
 * them. Count and lookup methods log, store the message in errores and return their default.
 * ListarCantidadDirectos combines the two kinds: for each row it reads, it calls the six network
 * count methods nine times in all.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Dapper;

namespace Datos
{
    public partial class ClienteDAO
    {
        /// <summary>
        /// Runs USP_RESETEAR_CDRFAVORITO for one document. Returns true only when ExecuteNonQuery
        /// reports more than zero affected rows. Zero rows gives false, and so does -1, which
        /// ADO.NET returns when the procedure turns off row counts. A database failure never
        /// returns false; it is logged and then thrown to the caller.
        /// </summary>
        public bool ResetearEstablecimientoFavorito(string dni)
        {
            // Declared outside the try block so the finally block can reach it.
            SqlConnection oConexion = null;
            bool result = false;

            try
            {
                // The connection must come back unopened, because Open is called on it below and
                // SqlConnection.Open throws on a connection that is already open.
                oConexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("DBO.USP_RESETEAR_CDRFAVORITO", oConexion);
                comando.CommandType = System.Data.CommandType.StoredProcedure;

                // AddWithValue takes the SQL type from the .NET value, so the string is sent as
                // nvarchar.
                comando.Parameters.AddWithValue("@DOCUMENTO", dni);

                oConexion.Open();
                // For example, one updated row gives 1 > 0, so the result is true.
                if (comando.ExecuteNonQuery() > 0)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                // Records the class, method, procedure and message before the exception goes back
                // up to the caller.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ResetearEstablecimientoFavorito", "DBO.USP_RESETEAR_CDRFAVORITO", e.Message);
                result = false;
                throw e;
            }
            finally
            {
                // Runs on both the success path and the failure path, so the connection is
                // released either way.
                oConexion.Close();
            }
            return result;
        }
        /// <summary>
        /// Reads the upline record for a document and IDP into a PatrocinadorUnilivel. Returns null
        /// when the procedure returns no rows. If it returns several rows, each one overwrites the
        /// last, so the final row wins. Any mapping or database error is logged and rethrown.
        /// </summary>
        public PatrocinadorUnilivel ListaDatosUplineUnilevel(int IDP, string dni)
        {
            // Stays null unless at least one row is read; callers must handle null.
            PatrocinadorUnilivel beneficiario = null;
            SqlConnection con = null;
            SqlDataReader dr = null;


            try
            {
                // vamos a consumir el procedimiento
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DATOSUPLINE_UNILIVEL", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // The parameter names must match the procedure's declared parameters exactly.
                cmd.Parameters.AddWithValue("@DNI", dni);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                con.Open();
                dr = cmd.ExecuteReader();

                // The loop keeps no earlier rows; beneficiario always holds the most recent one.
                while (dr.Read())
                {
                    beneficiario = new PatrocinadorUnilivel
                    {
                        documento = dr["NumeroDoc"].ToString().Trim(),
                        tipoCliente = dr["TIPOCLIENTE"].ToString().Trim(),
                        PP = Convert.ToDouble(dr["PP"].ToString()),
                        rango = Convert.ToString(dr["RANGO"].ToString())
                    };
                }

            }
            catch (Exception e)
            {
                // Logs the failure, then rethrows it, so no partial PatrocinadorUnilivel reaches
                // the caller.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListaDatosUplineUnilevel", "USP_LISTA_DATOSUPLINE_UNILIVEL", e.Message);
                throw e;
            }
            finally
            {
                // Closing the connection here also ends the reader, which is never closed on its
                // own.
                con.Close();
            }

            return beneficiario;
        }

        /// <summary>
        /// Lists the partner documents returned by USP_LISTA_ACTUALIZAR_RETENCION for one IDP. Each
        /// Cliente carries only numeroDoc, taken from DNISOCIO without trimming. No rows gives an
        /// empty list, while an error is logged and rethrown.
        /// </summary>
        public List<Cliente> ListarClienteRetencion(int IDP)
        {
            List<Cliente> listaClienteDocumento = new List<Cliente>();
            SqlConnection con = null;
            SqlDataReader dr = null;

            try
            {
                // vamos a consumir el procedimiento
                con = Conexion.getInstance().Conectar();
                // CommandTimeout = 0 makes SqlCommand wait without any time limit, so a slow run
                // of this procedure blocks the caller instead of failing after the default 30
                // seconds.
                SqlCommand cmd = new SqlCommand("USP_LISTA_ACTUALIZAR_RETENCION", con) { CommandType = CommandType.StoredProcedure, CommandTimeout = 0 };
                cmd.Parameters.AddWithValue("@IDP", IDP);

                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente client = new Cliente
                    {
                        numeroDoc = dr["DNISOCIO"].ToString(),
                    };

                    // One Cliente is added per row, and any duplicates from the procedure are kept
                    // as they are.
                    listaClienteDocumento.Add(client);
                }

            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteRetencion", "USP_LISTA_ACTUALIZAR_RETENCION", e.Message);
                throw e;
            }
            finally
            {
                con.Close();
            }

            return listaClienteDocumento;
        }

        /// <summary>
        /// Builds one DatosSocios per row of USP_OBTENER_CANT_SOCIOS_DIRECTOS. The direct totals,
        /// active counts and new counts come from that row, and the network counts come from nine
        /// further calls. Each of those calls opens its own connection while this reader is still
        /// open. The nine calls depend only on the arguments, not on the row, so two rows mean 18
        /// identical extra queries. Errors are logged and swallowed, and the caller gets whatever
        /// rows were added before the failure.
        /// </summary>
        public List<DatosSocios> ListarCantidadDirectos(string numDocumento, int IDP)
        {
            List<DatosSocios> listaSocios = new List<DatosSocios>();
            SqlConnection cn = null;
            // cmd is declared outside the try block because the finally block disposes it.
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {

                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();
                // No CommandTimeout is set here, so this query uses the 30-second SqlCommand
                // default. The nested count calls set theirs to 0.
                cmd = new SqlCommand("USP_OBTENER_CANT_SOCIOS_DIRECTOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", numDocumento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                // ejecutans el proceso

                dr = null;
                // The connection is opened only after the command and its parameters are ready;
                // Conectar does not open it.
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    // Each direct count goes through ToString and then Convert.ToInt32(string), so
                    // a NULL column becomes "" and throws a FormatException. "01" is passed to the
                    // plain network methods, and "03" and "05" to the Patrocinador variants. A
                    // nested call that fails returns 0, so a failed sub-count looks the same as a
                    // real zero here.
                    DatosSocios socios = new DatosSocios
                    {
                        CantSocios = Convert.ToInt32(dr["SOCIOS_DIRECTOS"].ToString()),
                        CantCI = Convert.ToInt32(dr["CI_DIRECTOS"].ToString()),
                        CantCON = Convert.ToInt32(dr["CON_DIRECTOS"].ToString()),
                        CantSociosDirectos = Convert.ToInt32(dr["SOCIOS_ACTIVOS"].ToString()),
                        CantCIDirectos = Convert.ToInt32(dr["CI_ACTIVOS"].ToString()),
                        CantCONDirectos = Convert.ToInt32(dr["CON_ACTIVOS"].ToString()),
                        NuevoSocios = Convert.ToInt32(dr["NUEVOS_SOCIOS"].ToString()),
                        NuevoCI = Convert.ToInt32(dr["NUEVOS_CI"].ToString()),
                        NuevoCON = Convert.ToInt32(dr["NUEVOS_CON"].ToString()),

                        CantSociosRed = CantSociosRed(numDocumento, IDP, "01"),
                        CantCIRed = CantSociosRedPatrocinador(numDocumento, IDP, "03"),
                        CantCONRed = CantSociosRedPatrocinador(numDocumento, IDP, "05"),
                        CantSociosRedActivos = CantSociosRedActivos(numDocumento, IDP, "01"),
                        CantCIRedActivos = CantSociosRedActivosPatrocinador(numDocumento, IDP, "03"),
                        CantCONRedActivos = CantSociosRedActivosPatrocinador(numDocumento, IDP, "05"),
                        CantNuevosSociosRed = CantSociosRedNuevos(numDocumento, IDP, "01"),
                        CantNuevosCIRed = CantSociosRedNuevosPatrocinador(numDocumento, IDP, "03"),
                        CantNuevosCONRed = CantSociosRedNuevosPatrocinador(numDocumento, IDP, "05")
                    };
                    // With one row from the procedure, the list holds one element built from 1 + 9
                    // database round trips.
                    listaSocios.Add(socios);
                }

                // Reached only on success; on failure the reader is left to the connection close
                // in finally.
                dr.Close();

            }
            catch (Exception ex)
            {
                // Unlike the list methods, this logs and does not rethrow, so the method returns
                // normally after a failure.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarCantidadDirectos", "USP_OBTENER_CANT_SOCIOS_DIRECTOS", ex.Message);
                String error = ex.Message;
            }
            finally
            {
                // The state check closes the connection only if it is open. The connection stays
                // closed when Open itself failed.
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                // Both objects are disposed after the close, so they must not be reused after this
                // method returns.
                cn.Dispose();
                cmd.Dispose();
            }
            return listaSocios;
        }
        /// <summary>
        /// Returns the CANTIDAD value from USP_OBTENER_CANT_SOCIOS_RED for a document, IDP and TC
        /// code. No rows or any failure returns 0, so a failed lookup and a real count of zero look
        /// the same. For example, a single row with CANTIDAD 42 returns 42.
        /// </summary>
        public int CantSociosRed(String documento, int IDP, String TC)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                // The command is created before the documento.Trim() call below. So if documento
                // is null, cmd already exists, the NullReferenceException is caught, and the
                // finally block can still dispose cmd.
                cmd = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // 0 removes the command time limit for this count, as it does for every network
                // count method here.
                cmd.CommandTimeout = 0;

                // The document is trimmed before it is sent, so surrounding spaces do not change
                // the match.
                cmd.Parameters.AddWithValue("@DNI", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@TC", TC);

                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                // If several rows come back, the last row's CANTIDAD is returned.
                while (dr.Read())
                {
                    // Convert.ToInt32(object) throws an InvalidCastException on a NULL column.
                    // That exception is caught below, and the method returns the value held so
                    // far, which is 0 for the first row.
                    CantCanjes = Convert.ToInt32(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "CantSociosRed", "USP_OBTENER_CANT_SOCIOS_RED", ex.Message);
                // errores is shared by all the count and lookup methods and is overwritten by each
                // failure, so it holds only the latest message.
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }

        /// <summary>
        /// Same pattern as CantSociosRed, but it calls USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR.
        /// ListarCantidadDirectos calls it with TC "03" and "05". It returns the last CANTIDAD, or
        /// 0 when there are no rows or an error occurs.
        /// </summary>
        public int CantSociosRedPatrocinador(String documento, int IDP, String TC)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;

                // These are the same three parameters as the other network counts; only the
                // procedure name changes between them.
                cmd.Parameters.AddWithValue("@DNI", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@TC", TC);

                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantCanjes = Convert.ToInt32(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "CantSociosRedPatrocinador", "USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR", ex.Message);
                // The failure is kept in errores, and the method still returns 0 to
                // ListarCantidadDirectos.
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }
        /// <summary>
        /// Counts through USP_OBTENER_CANT_SOCIOS_RED_ACTIVOS. ListarCantidadDirectos calls it only
        /// with TC "01". The result and failure handling are the same as in CantSociosRed: the last
        /// CANTIDAD, or 0.
        /// </summary>
        public int CantSociosRedActivos(String documento, int IDP, String TC)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                // No time limit applies, because CommandTimeout is set to 0 below.
                cmd = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_ACTIVOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@DNI", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@TC", TC);

                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // The same NULL rule applies: a NULL CANTIDAD throws here and the method
                    // returns 0.
                    CantCanjes = Convert.ToInt32(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "CantSociosRedActivos", "USP_OBTENER_CANT_SOCIOS_RED_ACTIVOS", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }
        /// <summary>
        /// Counts through USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR_ACTIVOS, and
        /// ListarCantidadDirectos calls it with TC "03" and "05". It returns the last CANTIDAD, or
        /// 0 when there are no rows or an error occurs.
        /// </summary>
        public int CantSociosRedActivosPatrocinador(String documento, int IDP, String TC)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR_ACTIVOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@DNI", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@TC", TC);

                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantCanjes = Convert.ToInt32(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "CantSociosRedActivosPatrocinador", "USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR_ACTIVOS", ex.Message);
                // The exception is swallowed after logging, so the caller sees 0 rather than an
                // error.
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }
        /// <summary>
        /// Counts through USP_OBTENER_CANT_SOCIOS_RED_NUEVOS, and ListarCantidadDirectos calls it
        /// with TC "01". It returns the last CANTIDAD, or 0 on no rows or failure.
        /// </summary>
        public int CantSociosRedNuevos(String documento, int IDP, String TC)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_NUEVOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@DNI", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@TC", TC);

                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantCanjes = Convert.ToInt32(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "CantSociosRedNuevos", "USP_OBTENER_CANT_SOCIOS_RED_NUEVOS", ex.Message);
                // Overwrites any earlier message in errores.
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }
        /// <summary>
        /// Counts through USP_OBTENER_CANT_SOCIOS_RED_NUEVOS_PATROCINADOR, and
        /// ListarCantidadDirectos calls it with TC "03" and "05". It follows the same last-row,
        /// 0-on-failure rule as the other network counts.
        /// </summary>
        public int CantSociosRedNuevosPatrocinador(String documento, int IDP, String TC)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_NUEVOS_PATROCINADOR", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@DNI", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@TC", TC);

                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantCanjes = Convert.ToInt32(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "CantSociosRedNuevosPatrocinador", "USP_OBTENER_CANT_SOCIOS_RED_NUEVOS_PATROCINADOR", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                // Open can fail after the connection object is created, so the close depends on
                // the connection's state and is not assumed.
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }

        /// <summary>
        /// Writes 18 retention counts for one dni and IDP through USP_ACTUALIZAR_RETENCION_SOCIOS.
        /// All 18 counts are int parameters taken by position, so swapping two arguments at the
        /// call site still compiles and stores the numbers in the wrong columns. The order is
        /// socio, consultor, then CI, each as total, active and new, first the direct counts and
        /// then the network counts. Returns true when at least one row is affected; failures are
        /// logged and rethrown.
        /// </summary>
        public bool ActualizarRetencionSocio(int SocioDirectoTotal, int SocioDirectoActivo, int SocioDirectoNuevo, int ConsultorDirectoTotal, int ConsultorDirectoActivo, int ConsultorDirectoNuevo, int CIDirectoTotal, int CIDirectoActivo, int CIDirectoNuevo, int SocioRedTotal, int SocioRedActivo, int SocioRedNuevo, int ConsultorRedTotal, int ConsultorRedActivo, int ConsultorRedNuevo, int CIRedTotal, int CIRedActivo, int CIRedNuevo, string dni, int IDP)
        {
            SqlConnection myConnection = null;
            bool result = false;

            try
            {
                myConnection = Conexion.getInstance().Conectar();
                // No CommandTimeout is set, so this update uses the 30-second SqlCommand default.
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_RETENCION_SOCIOS", myConnection) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@DNI", dni);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                // Each parameter name pairs with the argument of matching meaning, not with the
                // order in which the arguments are declared.
                cmd.Parameters.AddWithValue("@SOCIO_DIRECTO_TOTAL", SocioDirectoTotal);
                cmd.Parameters.AddWithValue("@SOCIO_DIRECTO_ACTIVO", SocioDirectoActivo);
                cmd.Parameters.AddWithValue("@SOCIO_DIRECTO_NUEVO", SocioDirectoNuevo);
                cmd.Parameters.AddWithValue("@CONSULTOR_DIRECTO_TOTAL", ConsultorDirectoTotal);
                cmd.Parameters.AddWithValue("@CONSULTOR_DIRECTO_ACTIVO", ConsultorDirectoActivo);
                cmd.Parameters.AddWithValue("@CONSULTOR_DIRECTO_NUEVO", ConsultorDirectoNuevo);
                cmd.Parameters.AddWithValue("@CI_DIRECTO_TOTAL", CIDirectoTotal);
                cmd.Parameters.AddWithValue("@CI_DIRECTO_ACTIVO", CIDirectoActivo);
                cmd.Parameters.AddWithValue("@CI_DIRECTO_NUEVO", CIDirectoNuevo);
                cmd.Parameters.AddWithValue("@SOCIO_RED_TOTAL", SocioRedTotal);
                cmd.Parameters.AddWithValue("@SOCIO_RED_ACTIVO", SocioRedActivo);
                cmd.Parameters.AddWithValue("@SOCIO_RED_NUEVO", SocioRedNuevo);
                cmd.Parameters.AddWithValue("@CONSULTOR_RED_TOTAL", ConsultorRedTotal);
                cmd.Parameters.AddWithValue("@CONSULTOR_RED_ACTIVO", ConsultorRedActivo);
                cmd.Parameters.AddWithValue("@CONSULTOR_RED_NUEVO", ConsultorRedNuevo);
                cmd.Parameters.AddWithValue("@CI_RED_TOTAL", CIRedTotal);
                cmd.Parameters.AddWithValue("@CI_RED_ACTIVO", CIRedActivo);
                cmd.Parameters.AddWithValue("@CI_RED_NUEVO", CIRedNuevo);
                myConnection.Open();
                // A procedure that matches no row, or that suppresses row counts and returns -1,
                // leaves the result false.
                if (cmd.ExecuteNonQuery() > 0)
                {
                    result = true;
                }

            }
            catch (Exception e)
            {
                // Logged and rethrown, so callers that loop over many partners will stop at the
                // first failure unless they catch it.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarRetencionSocio", "USP_ACTUALIZAR_RETENCION_SOCIOS", e.Message);
                result = false;
                throw e;
            }
            finally
            {
                myConnection.Close();
            }
            return result;
        }
        /// <summary>
        /// Returns CANTIDAD from USP_OBTENER_DIRECTOS_GENERAL for a trimmed document, with no IDP
        /// filter. It uses the default 30-second timeout. No rows or any failure returns 0, with
        /// the message stored in errores.
        /// </summary>
        public int ConsultaDirectosGeneral(string documento)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {


                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_OBTENER_DIRECTOS_GENERAL", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // If documento is null, the Trim call throws inside the try block, so the method
                // logs the error and returns 0.
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());

                // ejecutans el proceso

                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantCanjes = Convert.ToInt32(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ConsultaDirectosGeneral", "USP_OBTENER_DIRECTOS_GENERAL", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }
        /// <summary>
        /// Lists the documents and client ids from USP_LISTA_SOCIOS_SINCOMPRAS. Both values are
        /// read as text, and a NULL column becomes "". An error is logged and rethrown, so the
        /// caller never gets a partial list.
        /// </summary>
        public List<Cliente> ListarClienteSinCompras()
        {
            List<Cliente> listaClienteDocumento = new List<Cliente>();
            SqlConnection con = null;
            SqlDataReader dr = null;

            try
            {
                // vamos a consumir el procedimiento
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_SOCIOS_SINCOMPRAS", con);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // IdCliente is turned into a string, so a numeric id reaches Cliente as its
                    // text form.
                    Cliente client = new Cliente
                    {
                        numeroDoc = dr["NumeroDoc"].ToString(),
                        idCliente = dr["IdCliente"].ToString()
                    };

                    listaClienteDocumento.Add(client);
                }

            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteSinCompras", "USP_LISTA_SOCIOS_SINCOMPRAS", e.Message);
                throw e;
            }
            finally
            {
                con.Close();
            }

            return listaClienteDocumento;
        }
        /// <summary>
        /// Same mapping as ListarClienteSinCompras, but rows come from
        /// USP_LISTAR_CLIENTES_SIN_COMPRAS_PREREGISTRO.
        /// </summary>
        public List<Cliente> ListarClienteSinCompras_FiltroPreregistro()
        {
            List<Cliente> listaClienteDocumento = new List<Cliente>();
            SqlConnection con = null;
            SqlDataReader dr = null;

            try
            {
                // vamos a consumir el procedimiento
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAR_CLIENTES_SIN_COMPRAS_PREREGISTRO", con);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // The id column is written as "idcliente" here. SqlDataReader's name lookup
                    // falls back to a case-insensitive match, so this reads the column either way.
                    Cliente client = new Cliente
                    {
                        numeroDoc = dr["NumeroDoc"].ToString(),
                        idCliente = dr["idcliente"].ToString()
                    };

                    listaClienteDocumento.Add(client);
                }

            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteSinCompras_FiltroPreregistro", "USP_LISTAR_CLIENTES_SIN_COMPRAS_PREREGISTRO", e.Message);
                throw e;
            }
            finally
            {
                con.Close();
            }

            return listaClienteDocumento;
        }
        /// <summary>
        /// Returns only the DOCUMENTO column of USP_OBTENER_LISTA_SOCIOS_RED, one Cliente per row;
        /// other Cliente fields keep their defaults.
        /// </summary>
        public List<Cliente> ListarClientesMapaRed()
        {
            List<Cliente> listaClienteDocumento = new List<Cliente>();
            SqlConnection con = null;
            SqlDataReader dr = null;

            try
            {
                // vamos a consumir el procedimiento
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_LISTA_SOCIOS_RED", con);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente client = new Cliente
                    {
                        numeroDoc = dr["DOCUMENTO"].ToString()
                    };

                    listaClienteDocumento.Add(client);
                }

            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClientesMapaRed", "USP_OBTENER_LISTA_SOCIOS_RED", e.Message);
                throw e;
            }
            finally
            {
                con.Close();
            }

            return listaClienteDocumento;
        }
        /// <summary>
        /// Lists gift rows from USP_LISTA_REGALOSXSOCIOS, with document, name, address, CDRPS,
        /// PRODUCTOPS and quantity per Cliente. A partner with several gift rows appears more than
        /// once.
        /// </summary>
        public List<Cliente> ListarRegaloSocios()
        {
            List<Cliente> listaClienteDocumento = new List<Cliente>();
            SqlConnection con = null;
            SqlDataReader dr = null;

            try
            {
                // vamos a consumir el procedimiento
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_REGALOSXSOCIOS", con);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // The text columns read a NULL as "", but a NULL CANTIDAD makes
                    // Convert.ToInt32 throw. That throw is logged and rethrown, so the whole list
                    // is lost.
                    Cliente client = new Cliente
                    {
                        numeroDoc = dr["DOCUMENTO"].ToString(),
                        nombre = dr["NOMBRES"].ToString(),
                        direccion = dr["DIRECCION"].ToString(),
                        CDRPremio = dr["CDRPS"].ToString(),
                        regalo = dr["PRODUCTOPS"].ToString(),
                        cantRegalo = Convert.ToInt32(dr["CANTIDAD"])
                    };

                    listaClienteDocumento.Add(client);
                }

            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarRegaloSocios", "USP_LISTA_REGALOSXSOCIOS", e.Message);
                throw e;
            }
            finally
            {
                con.Close();
            }

            return listaClienteDocumento;
        }
        /// <summary>
        /// Inserts one audit entry (author, date, action, data) through
        /// USP_REGISTRO_MODIFICACIONES. Returns true when ExecuteNonQuery reports affected rows;
        /// errors are logged and rethrown.
        /// </summary>
        public Boolean RegistroModificaciones(string autor, DateTime fecha, string accion, string dato)
        {
            SqlConnection oConexion = null;
            bool result = false;

            try
            {
                oConexion = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_REGISTRO_MODIFICACIONES", oConexion);
                comando.CommandType = System.Data.CommandType.StoredProcedure;

                comando.Parameters.AddWithValue("@AUTOR", autor);
                // AddWithValue maps a DateTime to SQL datetime, whose range starts in 1753. An
                // earlier value such as DateTime.MinValue fails at execution and is rethrown.
                comando.Parameters.AddWithValue("@FECHA", fecha);
                comando.Parameters.AddWithValue("@ACCION", accion);
                comando.Parameters.AddWithValue("@DATO", dato);

                oConexion.Open();
                if (comando.ExecuteNonQuery() > 0)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "RegistroModificaciones", "USP_REGISTRO_MODIFICACIONES", e.Message);
                result = false;
                throw e;
            }
            finally
            {
                oConexion.Close();
            }
            return result;
        }
        /// <summary>
        /// Returns the Packete column from USP_OBTENER_PAQUETE_BY_DNISOCIO for a trimmed document.
        /// It returns "" when there is no row, when the value is NULL (Convert.ToString of DBNull
        /// gives ""), or when an error occurs.
        /// </summary>
        public String ObtenerPaqueteSocio(String documento)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            String descripcion = "";

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_OBTENER_PAQUETE_BY_DNISOCIO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@NUMERODOC", documento.Trim());
                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // With several rows, the last package description is the one returned.
                    descripcion = Convert.ToString(dr["Packete"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ObtenerPaqueteSocio", "USP_OBTENER_PAQUETE_BY_DNISOCIO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return descripcion;
        }
        /// <summary>
        /// Returns the CANT value from USP_VALIDAR_CANTIDAD_USUARIOS for a user name. It returns 0
        /// both when the procedure reports zero and when the lookup fails, and the failure message
        /// is kept in errores.
        /// </summary>
        public int ValidarCantidadUsuario(String usuario)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_VALIDAR_CANTIDAD_USUARIOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The user name is sent as given, without trimming, unlike the document-based
                // counts above.
                cmd.Parameters.AddWithValue("@USUARIO", usuario);
                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantCanjes = Convert.ToInt32(dr["CANT"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarCantidadUsuario", "USP_VALIDAR_CANTIDAD_USUARIOS", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }
        /// <summary>
        /// Returns the CANT value from USP_VALIDAR_CANTIDAD_DOCUMENTO for a document sent without
        /// trimming, so " 123" and "123" can give different counts. No rows or any failure returns
        /// 0.
        /// </summary>
        public int ValidarCantidadDocumento(String documento)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_VALIDAR_CANTIDAD_DOCUMENTO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@NUMERODOC", documento);
                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantCanjes = Convert.ToInt32(dr["CANT"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarCantidadDocumento", "USP_VALIDAR_CANTIDAD_DOCUMENTO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }
        /// <summary>
        /// Returns the CANT value from USP_GET_COUNT_MAIL_PREREGISTER for an email address. It
        /// follows the same pattern as the other validation counts: the last row's value, or 0 when
        /// there are no rows or an error occurs.
        /// </summary>
        public int ValidarCantidadCorreo(String correo)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CantCanjes = 0;

            try
            {
                // vamos a consumir el procedimiento
                cn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_GET_COUNT_MAIL_PREREGISTER", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The address is passed as given; any case or whitespace normalization is left to
                // the procedure.
                cmd.Parameters.AddWithValue("@MAIL", correo);
                // ejecutans el proceso
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantCanjes = Convert.ToInt32(dr["CANT"]);
                }

                dr.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ValidarCantidadCorreo", "USP_GET_COUNT_MAIL_PREREGISTER", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }

            return CantCanjes;
        }
    }
}
