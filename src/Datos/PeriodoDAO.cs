/*
 * Reads and writes period records and runs period-level calculation procedures in SQL Server, with
 * each public method wrapping exactly one stored procedure. Every method follows the same path: it
 * takes a connection from Conexion.getInstance().Conectar(), builds a StoredProcedure command,
 * binds its arguments by name, opens the connection, and then either maps result rows into Periodo
 * objects or executes without results. On any exception it records the class, method, procedure
 * name and message through Conexion.getInstance().RegistrarError and rethrows. A finally block
 * closes the connection. Two id families run through the methods: points or range periods
 * (IDPERIODO, IDPERIODO_RANGO) and commission periods (IDPERIODO_COMISION), and some procedures
 * here translate one into the other. The only state kept between calls is the single instance
 * handed out by getInstance, so no call order is imposed here.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class PeriodoDAO
    {
        #region "LISTAR"

        /// <summary>
        /// The one shared instance, created on first request and kept for the life of the process.
        /// The class has no other fields, so each method's result depends only on its arguments and
        /// on the database.
        /// </summary>
        private static PeriodoDAO _periodoDatos;

        /// <summary>
        /// The constructor is private, so the only way to obtain the object is through getInstance.
        /// </summary>
        private PeriodoDAO()
        {

        }

        /// <summary>
        /// Lazy creation: the first call finds the field null and builds the object, and every
        /// later call returns that same object. Because no instance data exists beyond the field,
        /// callers can hold the reference or fetch it again each time.
        /// </summary>
        public static PeriodoDAO getInstance()
        {
            // Null only until the first call completes. After that this branch is skipped.
            if (_periodoDatos == null)
            {
                _periodoDatos = new PeriodoDAO();
            }
            return _periodoDatos;
        }
        /// <summary>
        /// Inserts a points period and returns the id that the procedure hands back in its
        /// IDPERIODO column. Only the dates, name and state are sent, so whatever idPeriodo the
        /// argument carries is ignored. With no result row the method returns 0. With several rows
        /// the last one wins: rows carrying 12 and then 13 return 13.
        /// </summary>
        public int RegistroPeriodo(Periodo objPeriodo)
        {
            // Declared outside the try so that the finally block can reach it.
            SqlConnection cn = null;
            SqlDataReader rd = null;
            // Starts at 0, which is also what the method returns when the procedure yields no row.
            int idPeriodo = 0;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTRARPERIODO", cn);
                // With StoredProcedure the command text is taken as a procedure name and
                // parameters are bound by name. Each "@..." name below must therefore match a
                // parameter the procedure declares.
                cmd.CommandType = CommandType.StoredProcedure;
                // fechaInicio is text (ListarPeriodo fills it from ToString()), so AddWithValue
                // binds it as a string. SQL Server then converts it to whatever type the procedure
                // declares, and the text must be in a form the server can parse as that type.
                cmd.Parameters.AddWithValue("@FECHAINICIO", objPeriodo.fechaInicio);
                cmd.Parameters.AddWithValue("@FECHAFIN", objPeriodo.fechaFin);
                cmd.Parameters.AddWithValue("@NOMBRE", objPeriodo.nombre);
                // estado is a bool, which AddWithValue sends as a bit.
                cmd.Parameters.AddWithValue("@ESTADO", objPeriodo.estado);
                // The connection is opened only after the command is fully built, so it stays open
                // only for the execution and the read.
                cn.Open();
                // ExecuteReader is used instead of ExecuteNonQuery because the procedure returns
                // the new id as a row rather than as an output parameter.
                rd = cmd.ExecuteReader();
                // Each row overwrites idPeriodo, so only the final row decides the result.
                while (rd.Read())
                {
                    // Convert.ToInt32 throws InvalidCastException on DBNull, so a null id in the
                    // row sends the call into the catch block.
                    idPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                }
                
            }
            catch (Exception ex)
            {
                // Logs the failure with this class name, the method name and the procedure name
                // before rethrowing, so each log entry can be traced back to one procedure.
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroPeriodo", "USP_REGISTRARPERIODO", ex.Message);
                idPeriodo = 0;
                // The exception reaches the caller, so a failed insert never returns normally.
                throw ex;
            }
            finally
            {
                // Runs on both success and failure. Closing the connection also ends the reader
                // opened on it.
                cn.Close();
            }
            return idPeriodo;
        }
        /// <summary>
        /// Updates the points period identified by objPeriodo.idPeriodo with the given dates, name
        /// and state. It returns true once the procedure completes without error. The number of
        /// rows affected is not checked, so an id that matches no row still returns true.
        /// </summary>
        public bool ActualizarPeriodo(Periodo objPeriodo)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_UPDATEPERIODO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The row key. The other four values are the new contents, bound as in
                // RegistroPeriodo.
                cmd.Parameters.AddWithValue("@IDPERIODO", objPeriodo.idPeriodo);
                cmd.Parameters.AddWithValue("@FECHAINICIO", objPeriodo.fechaInicio);
                cmd.Parameters.AddWithValue("@FECHAFIN", objPeriodo.fechaFin);
                cmd.Parameters.AddWithValue("@NOMBRE", objPeriodo.nombre);
                cmd.Parameters.AddWithValue("@ESTADO", objPeriodo.estado);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                // Reached only when ExecuteNonQuery did not throw.
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ActualizarPeriodo", "USP_UPDATEPERIODO", ex.Message);
                rpt = false;
                // Rethrowing means a failed update reaches the caller as an exception, not as a
                // false return value.
                throw ex;
            }
            finally
            {
                // Closes the connection whether the update succeeded or not.
                cn.Close();
            }
            return rpt;
        }

        /// <summary>
        /// Returns every row of the procedure as a Periodo with id, both dates, name and state
        /// filled in. An empty result gives an empty list, never null.
        /// </summary>
        public List<Periodo> ListarPeriodo()
        {
            // Created before the try, so the method returns an empty list rather than null when
            // the procedure yields no rows.
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTARPERIODO", cn);

                // The procedure takes no parameters, so filtering and ordering are decided
                // entirely on the server.
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                // Each row becomes a separate Periodo, appended in the order the reader returns
                // the rows.
                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // A DBNull id makes Convert.ToInt32 throw, which aborts the whole listing
                    // through the catch rather than skipping the row.
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                    // ToString() on DBNull yields an empty string. A date value is rendered with
                    // the current culture's format, so the text differs between cultures.
                    objPeriodo.fechaInicio = rd["FECHAINICIO"].ToString();
                    objPeriodo.fechaFin = rd["FECHAFIN"].ToString();
                    objPeriodo.nombre = rd["NOMBRE"].ToString();
                    // Convert.ToBoolean accepts a bit column directly and also numeric values,
                    // treating 0 as false and anything else as true. It throws on DBNull.
                    objPeriodo.estado = Convert.ToBoolean(rd["ESTADO"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarPeriodo", "USP_LISTARPERIODO", ex.Message);
                // Rethrown, so a partially read list is never returned.
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;

        }

        /// <summary>
        /// Returns the active points period id as text, for example "27" when the procedure returns
        /// IDPERIODO 27. With no rows the result is "", and with several rows it is the last id
        /// read.
        /// </summary>
        public string ListaCodigoPeriodoActivo()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;
            // An empty string signals that there is no active period.
            string codigo = "";
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("LISTAPERIODOACTIVO", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // The value goes through ToString() first, so DBNull becomes "" and
                    // Convert.ToInt32("") throws FormatException instead of returning 0.
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO"].ToString());
                    // Stores the integer back as text with culture-independent digits, for example
                    // 27 becomes "27".
                    codigo = Convert.ToString(objPeriodo.idPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListaCodigoPeriodoActivo", "LISTAPERIODOACTIVO", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return codigo;
        }

        /// <summary>
        /// Returns the count from the procedure's CANTIDAD column, or 0 when there is no row. With
        /// several rows the last one's value is kept.
        /// </summary>
        public int ListaCantPeriodo()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;
            int codigo = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("LISTACANTPERIODO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // Converting through ToString() means a DBNull count throws FormatException
                    // rather than becoming 0.
                    objPeriodo.cantidad = Convert.ToInt32(rd["CANTIDAD"].ToString());
                    // cantidad is already an int, so this conversion leaves the value unchanged.
                    codigo = Convert.ToInt32(objPeriodo.cantidad);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListaCantPeriodo", "LISTACANTPERIODO", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return codigo;
        }
        public bool RegistroCLientePeriodo(string documento, string upline, string idCliente, string idUpline, string TipoC, string patrocinador)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTROCALCULOPUNTOS", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue with a null string sets a null Value. SqlClient then treats the
                // parameter as not supplied, and the call fails unless the procedure gives it a
                // default.
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@UPLINE", upline);
                cmd.Parameters.AddWithValue("@IDSOCIO", idCliente);
                cmd.Parameters.AddWithValue("@IDSOCIOUPLINE", idUpline);
                cmd.Parameters.AddWithValue("@TIPOC", TipoC);
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroCLientePeriodo", "USP_REGISTROCALCULOPUNTOS", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Updates the partner's document for the points records through the procedure. Both values
        /// are trimmed first, so "  123 " is sent as "123". A null argument throws
        /// NullReferenceException on Trim() before the command executes, and that exception is
        /// logged and rethrown like any other.
        /// </summary>
        public bool ActualizarDocumentoPeriodo(string documento, string idCliente)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_UPDATESOCIOPUNTAJE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Trim() removes leading and trailing whitespace only, so inner spaces reach the
                // procedure unchanged.
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@IDSOCIO", idCliente.Trim());
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ActualizarDocumentoPeriodo", "USP_UPDATESOCIOPUNTAJE", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        public bool ActualizarUplinePeriodo(string documento, string idCliente,int IDP)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_UPDATEUPLINEPUNTAJE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UPLINE", documento.Trim());
                cmd.Parameters.AddWithValue("@IDSOCIO", idCliente.Trim());
                // The period id is an int and is bound as such, without trimming or conversion.
                cmd.Parameters.AddWithValue("@IDPERIODO", IDP);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ActualizarUplinePeriodo", "USP_UPDATEUPLINEPUNTAJE", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Registers a partner in the points calculation for whichever period the procedure treats
        /// as active. No period id is passed from here, and all three values are trimmed.
        /// </summary>
        public bool RegistroCLientePeriodoActivo(string documento, string upline, string tipoC)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTROCALCULOPUNTOSACTIVO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@UPLINE", upline.Trim());
                // Unlike RegistroCLientePeriodoMultiple, the type code is trimmed here as well.
                cmd.Parameters.AddWithValue("@TIPOC", tipoC.Trim());
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroCLientePeriodoActivo", "USP_REGISTROCALCULOPUNTOSACTIVO", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        public bool RegistroCLientePeriodoMultiple(string documento, string upline, int idperiodo, string TipoC, string patrocinador)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTROCALCULOPUNTOSMULTIPLE", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@UPLINE", upline.Trim());
                // Trim() on a null sponsor throws NullReferenceException before the procedure
                // runs.
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador.Trim());
                cmd.Parameters.AddWithValue("@IDP", idperiodo);
                cmd.Parameters.AddWithValue("@TIPOC", TipoC);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroCLientePeriodoMultiple", "USP_REGISTROCALCULOPUNTOSMULTIPLE", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Lists points periods with only id and both dates mapped. nombre and estado keep the
        /// Periodo defaults.
        /// </summary>
        public List<Periodo> ListarIdPeriodo()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USPLISTAPERIODOMULTIPLE", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // Reads the IDPERIODO column into idPeriodo. The commission-period listings
                    // further down use idPeriodoComision instead.
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                    // Convert.ToString(DBNull) returns an empty string, so a missing date becomes
                    // "" rather than throwing.
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarIdPeriodo", "USPLISTAPERIODOMULTIPLE", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        /// <summary>
        /// Same mapping as ListarIdPeriodo over a different procedure. How many rows come back is
        /// decided by the procedure, not by this method.
        /// </summary>
        public List<Periodo> ListarIdPeriodoTop2()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USPLISTAPERIODOMULTIPLE_TOP2", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarIdPeriodoTop2", "USPLISTAPERIODOMULTIPLE_TOP2", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        /// <summary>
        /// Lists commission periods but stores IDPERIODO_COMISION in idPeriodo, not in
        /// idPeriodoComision. Callers therefore read the commission id from idPeriodo here.
        /// </summary>
        public List<Periodo> ListarIdPeriodoTop2_Tiburon()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("LISTA_PERIODO_TIBURON", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // The column read is IDPERIODO_COMISION, which is why the id lands in
                    // idPeriodo for this listing.
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarIdPeriodoTop2", "LISTA_PERIODO_TIBURON", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }

        /// <summary>
        /// Returns id and name pairs for points periods. Dates and state are left at their
        /// defaults, which suits a selection list.
        /// </summary>
        public List<Periodo> ListaPeriodosTotales()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAPERIODO", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // A DBNull id throws here. The name uses Convert.ToString, which turns DBNull
                    // into "".
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                    objPeriodo.nombre = Convert.ToString(rd["NOMBRE"]);
                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListaPeriodosTotales", "USP_LISTAPERIODO", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        /// <summary>
        /// Same id and name mapping as ListaPeriodosTotales over a different procedure. No client
        /// value is passed from here, so the procedure alone decides which rows return.
        /// </summary>
        public List<Periodo> ListaPeriodosTotalesByCliente()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAPERIODOBYCLIENTE", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                    objPeriodo.nombre = Convert.ToString(rd["NOMBRE"]);
                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListaPeriodosTotalesByCliente", "USP_LISTAPERIODOBYCLIENTE", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        public int RegistroPeriodoComision(Periodo objPeriodo)
        {
            int idPeriodo = 0;
            SqlConnection cn = null;
            SqlDataReader rd = null;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTRARPERIODOCOMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHAINICIO", objPeriodo.fechaInicio);
                cmd.Parameters.AddWithValue("@FECHAFIN", objPeriodo.fechaFin);
                cmd.Parameters.AddWithValue("@NOMBRE", objPeriodo.nombre);
                cmd.Parameters.AddWithValue("@ESTADO", objPeriodo.estado);
                // idPeriodo plays the role of the linked range period here, matching how
                // ListarPeriodoComision fills it from IDPERIODO_RANGO.
                cmd.Parameters.AddWithValue("@IDPERIODO_RANGO", objPeriodo.idPeriodo);
                // visualizar is a bool and is sent as a bit.
                cmd.Parameters.AddWithValue("@VISUALIZAR", objPeriodo.visualizar);
                cn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    // With several rows the last commission id read is the one returned.
                    idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroPeriodoComision", "USP_REGISTRARPERIODOCOMISION", ex.Message);
                idPeriodo = 0;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return idPeriodo;
        }
        public bool ActualizarPeriodoComision(Periodo objPeriodo)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_UPDATEPERIODO_COMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The parameter name says IDPERIODO, but the value is the commission id, so mixing
                // up the two fields would update a different row.
                cmd.Parameters.AddWithValue("@IDPERIODO", objPeriodo.idPeriodoComision);
                cmd.Parameters.AddWithValue("@FECHAINICIO", objPeriodo.fechaInicio);
                cmd.Parameters.AddWithValue("@FECHAFIN", objPeriodo.fechaFin);
                cmd.Parameters.AddWithValue("@NOMBRE", objPeriodo.nombre);
                cmd.Parameters.AddWithValue("@ESTADO", objPeriodo.estado);
                cmd.Parameters.AddWithValue("@IDPERIODO_RANGO", objPeriodo.idPeriodo);
                cmd.Parameters.AddWithValue("@VISUALIZAR", objPeriodo.visualizar);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                // True means only that the procedure ran. The count of affected rows is not
                // checked.
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ActualizarPeriodoComision", "USP_UPDATEPERIODO_COMISION", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Lists commission periods with every field, putting the linked range id in idPeriodo and
        /// the commission id in idPeriodoComision. RegistroPeriodoComision and
        /// ActualizarPeriodoComision use this same split.
        /// </summary>
        public List<Periodo> ListarPeriodoComision()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTARPERIODO_COMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // Range id goes to idPeriodo. This is what ActualizarPeriodoComision sends
                    // back as @IDPERIODO_RANGO.
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO_RANGO"]);
                    objPeriodo.idPeriodoComision = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.fechaInicio = rd["FECHAINICIO"].ToString();
                    objPeriodo.fechaFin = rd["FECHAFIN"].ToString();
                    objPeriodo.nombre = rd["NOMBRE"].ToString();
                    // Both flags use Convert.ToBoolean, so DBNull in ESTADO or VISUALIZAR throws
                    // and aborts the listing.
                    objPeriodo.estado = Convert.ToBoolean(rd["ESTADO"]);
                    objPeriodo.visualizar = Convert.ToBoolean(rd["VISUALIZAR"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarPeriodoComision", "USP_LISTARPERIODO_COMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;

        }
        /// <summary>
        /// Returns the active commission period id as text, for example "40" for IDPERIODO_COMISION
        /// 40. It returns "" with no row, and the last id read when there are several rows.
        /// </summary>
        public string ListaCodigoPeriodoActivoComision()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;
            string codigo = "";
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("LISTAPERIODOACTIVO_COMISION", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // The commission id is parked in idPeriodo only on the way to the string
                    // result. The object is never added to a list or returned.
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"].ToString());
                    codigo = Convert.ToString(objPeriodo.idPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListaCodigoPeriodoActivoComision", "LISTAPERIODOACTIVO_COMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return codigo;
        }
        /// <summary>
        /// Returns the commission-period count from CANTIDAD, or 0 when the procedure returns no
        /// row.
        /// </summary>
        public int ListaCantPeriodoComision()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;
            int codigo = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("LISTACANTPERIODO_COMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // DBNull in CANTIDAD becomes "" through ToString() and then throws
                    // FormatException.
                    objPeriodo.cantidad = Convert.ToInt32(rd["CANTIDAD"].ToString());
                    codigo = Convert.ToInt32(objPeriodo.cantidad);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListaCantPeriodoComision", "LISTAPERIODLISTACANTPERIODO_COMISIONOACTIVO_COMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return codigo;
        }
        /// <summary>
        /// Runs the commission calculation registration for one partner, with values passed
        /// untrimmed. The parameter order differs from RegistroCLientePeriodo: here patrocinador is
        /// third and TipoC is last. Positional callers must follow this signature, not that one.
        /// </summary>
        public bool RegistroCLientePeriodoComision(string documento, string upline, string patrocinador, string idCliente, string idUpline, string TipoC)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTROCALCULO_COMISIONES", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@UPLINE", upline);
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador);
                // idCliente and idUpline map to @IDSOCIO and @IDSOCIOUPLINE, just as in the points
                // version.
                cmd.Parameters.AddWithValue("@IDSOCIO", idCliente);
                cmd.Parameters.AddWithValue("@IDSOCIOUPLINE", idUpline);
                cmd.Parameters.AddWithValue("@TIPOC", TipoC);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroCLientePeriodoComision", "USP_REGISTROCALCULO_COMISIONES", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Same arguments and bindings as RegistroCLientePeriodoComision, sent to the procedure
        /// with the _EEUU suffix. Only the procedure name differs.
        /// </summary>
        public bool RegistroCLientePeriodoComision_EEUU(string documento, string upline, string patrocinador, string idCliente, string idUpline, string TipoC)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTROCALCULO_COMISIONES_EEUU", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@UPLINE", upline);
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador);
                cmd.Parameters.AddWithValue("@IDSOCIO", idCliente);
                cmd.Parameters.AddWithValue("@IDSOCIOUPLINE", idUpline);
                cmd.Parameters.AddWithValue("@TIPOC", TipoC);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroCLientePeriodoComision", "USP_REGISTROCALCULO_COMISIONES_EEUU", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Generates retention records for a partner given the partner id and DNI. Both values are
        /// sent untrimmed, and a null value reaches the procedure as an unsupplied parameter.
        /// </summary>
        public bool RegistroSociosRetencion(string idSocio,string dni)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_GENERAR_SOCIOS_RETENCION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSOCIO", idSocio);
                cmd.Parameters.AddWithValue("@DNI", dni);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroSociosRetencion", "USP_GENERAR_SOCIOS_RETENCION", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Updates the partner's document in the commission records. Both values are trimmed, and
        /// the command runs with no timeout.
        /// </summary>
        public bool ActualizarDocumentoPeriodoComision(string documento, string idCliente)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_UPDATEDNI_COMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@IDSOCIO", idCliente.Trim());
                // CommandTimeout 0 removes the time limit, so the call waits as long as the
                // procedure takes instead of failing after the default 30 seconds.
                cmd.CommandTimeout = 0;
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ActualizarDocumentoPeriodoComision", "USP_UPDATEDNI_COMISION", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        public bool ActualizarDocumentoRetencion(string documento, string idCliente)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_DNI_RETENCION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento.Trim());
                cmd.Parameters.AddWithValue("@IDSOCIO", idCliente.Trim());
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ActualizarDocumentoRetencion", "USP_ACTUALIZAR_DNI_RETENCION", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        public bool ActualizarUplinePeriodoComision(string documento, string idCliente, int IDP)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_UPDATEUPLINEPUNTAJE_COMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UPLINE", documento.Trim());
                cmd.Parameters.AddWithValue("@IDSOCIO", idCliente.Trim());
                cmd.Parameters.AddWithValue("@IDPERIODO", IDP);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ActualizarUplinePeriodoComision", "USP_UPDATEUPLINEPUNTAJE_COMISION", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        public bool RegistroCLientePeriodoMultipleComision(string documento, string upline, string patrocinador, int idperiodo, string TipoC)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTROCALCULOPUNTOSMULTIPLE_COMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@UPLINE", upline.Trim());
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador.Trim());
                cmd.Parameters.AddWithValue("@IDP", idperiodo);
                cmd.Parameters.AddWithValue("@TIPOC", TipoC);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroCLientePeriodoMultipleComision", "USP_REGISTROCALCULOPUNTOSMULTIPLE_COMISION", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Same arguments, trimming and bindings as RegistroCLientePeriodoMultipleComision, sent to
        /// the _EEUU procedure.
        /// </summary>
        public bool RegistroCLientePeriodoMultipleComision_EEUU(string documento, string upline, string patrocinador, int idperiodo, string TipoC)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTROCALCULOPUNTOSMULTIPLE_COMISION_EEUU", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@UPLINE", upline.Trim());
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador.Trim());
                cmd.Parameters.AddWithValue("@IDP", idperiodo);
                cmd.Parameters.AddWithValue("@TIPOC", TipoC);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroCLientePeriodoMultipleComision", "USP_REGISTROCALCULOPUNTOSMULTIPLE_COMISION", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Same arguments, trimming and bindings as RegistroCLientePeriodoMultipleComision, sent to
        /// the _BOLIVIA procedure.
        /// </summary>
        public bool RegistroCLientePeriodoMultipleComision_Bolivia(string documento, string upline, string patrocinador, int idperiodo, string TipoC)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_REGISTROCALCULOPUNTOSMULTIPLE_COMISION_BOLIVIA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@UPLINE", upline.Trim());
                cmd.Parameters.AddWithValue("@PATROCINADOR", patrocinador.Trim());
                cmd.Parameters.AddWithValue("@IDP", idperiodo);
                cmd.Parameters.AddWithValue("@TIPOC", TipoC);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroCLientePeriodoMultipleComision_Bolivia", "USP_REGISTROCALCULOPUNTOSMULTIPLE_COMISION_BOLIVIA", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Generates retention records for one DNI within the period given by IDP. The DNI is
        /// trimmed, so a null DNI throws before the procedure runs.
        /// </summary>
        public bool RegistroSocioRetencionXPeriodo(string dni,int IDP)
        {
            SqlConnection cn = null;
            bool rpt = false;
            try
            {
                // Abrimos la Cadena de Conexion
                cn = Conexion.getInstance().Conectar();
                // Inicializar el objeto comando
                SqlCommand cmd = new SqlCommand("USP_GENERAR_SOCIOS_RETENCIONXPERIODO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", dni.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                // Ejecuta el Pocedure almacenado
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroSocioRetencionXPeriodo", "USP_GENERAR_SOCIOS_RETENCIONXPERIODO", ex.Message);
                rpt = false;
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return rpt;
        }
        /// <summary>
        /// Lists commission periods into idPeriodoComision with both dates. idPeriodo stays 0,
        /// unlike ListarIdPeriodoTop2_Tiburon and ListaPeriodoComisionCombo, which put the
        /// commission id in idPeriodo.
        /// </summary>
        public List<Periodo> ListarIdPeriodoComision()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USPLISTAPERIODOMULTIPLE_COMISION", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // DBNull here throws InvalidCastException. The dates on the next lines
                    // tolerate DBNull and become "".
                    objPeriodo.idPeriodoComision = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarIdPeriodoComision", "USPLISTAPERIODOMULTIPLE_COMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        /// <summary>
        /// Same mapping as ListarIdPeriodoComision. The procedure decides how many rows come back.
        /// </summary>
        public List<Periodo> ListarPeriodoComisionTop3()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USPLISTAPERIODOMULTIPLE_COMISION_TOP3", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodoComision = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarPeriodoComisionTop3", "USPLISTAPERIODOMULTIPLE_COMISION_TOP3", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }

        /// <summary>
        /// Same commission-period mapping as ListarIdPeriodoComision, over the procedure that
        /// supplies the periods used for commission calculation.
        /// </summary>
        public List<Periodo> ListarPeriodosCalculoComision()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USPLISTAPERIODOTOTAL_COMISION", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodoComision = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarPeriodosCalculoComision", "USPLISTAPERIODOTOTAL_COMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        /// <summary>
        /// Returns commission periods as id and name pairs for a selection list. The commission id
        /// is stored in idPeriodo, so list bindings read it from there.
        /// </summary>
        public List<Periodo> ListaPeriodoComisionCombo()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAPERIODO_COMISION_ADMIN", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // The commission id goes into idPeriodo here, not into idPeriodoComision.
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.nombre = Convert.ToString(rd["NOMBRE"]);
                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListaPeriodoComisionCombo", "USP_LISTAPERIODO_COMISION_ADMIN", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        /// <summary>
        /// Returns id and name pairs read from the IDPERIODO column. No client value is sent, so
        /// the procedure alone decides which periods are listed.
        /// </summary>
        public List<Periodo> ListaPeriodosTotalesByClienteComision()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAPERIODOBYCLIENTE_COMISION", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                    objPeriodo.nombre = Convert.ToString(rd["NOMBRE"]);
                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListaPeriodosTotalesByClienteComision", "USP_LISTAPERIODOBYCLIENTE_COMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        /// <summary>
        /// Maps a period id (IDP) to a commission period id, returning 0 when the procedure finds
        /// no row. ObtenerIdperiodoRango_Comi goes the other way, from commission id to range id.
        /// </summary>
        public int ObtenerPeriodoxComision(int IDP)
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;
            int codigo = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_PERIODOXCOMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // A DBNull id throws FormatException after ToString(), so a missing mapping
                    // must come back as no row to yield 0.
                    objPeriodo.idPeriodoComision = Convert.ToInt32(rd["IDPERIODO_COMISION"].ToString());
                    codigo = Convert.ToInt32(objPeriodo.idPeriodoComision);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ObtenerPeriodoxComision", "USP_OBTENER_PERIODOXCOMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return codigo;
        }
        /// <summary>
        /// Lists commission periods with id and dates. Like the other list methods it takes no
        /// arguments, and the row count is set by the procedure.
        /// </summary>
        public List<Periodo> ListarUltimos4Periodos()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_ULIMOS4_PERIODOSCOMISION", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodoComision = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarUltimos4Periodos", "USP_LISTA_ULIMOS4_PERIODOSCOMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }

        /// <summary>
        /// Same mapping as ListarUltimos4Periodos, but the procedure receives IDP, so the rows are
        /// chosen relative to that period.
        /// </summary>
        public List<Periodo> ListarUltimos4PeriodosRecalculo(int IDP)
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_ULIMOS4_PERIODOSCOMISION_RECALCULO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodoComision = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarUltimos4PeriodosRecalculo", "USP_LISTA_ULIMOS4_PERIODOSCOMISION_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }

        /// <summary>
        /// Returns the IDPERIODO_RANGO linked to the given commission period, for example 12 for a
        /// commission period created with idPeriodo 12 in RegistroPeriodoComision. It returns 0
        /// when there is no row.
        /// </summary>
        public int ObtenerIdperiodoRango_Comi(int idPeriodoComi)
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;
            int codigo = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_IDPERIODO_RANGO_COMI", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPERIODO_COMI", idPeriodoComi);
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    // Reads the value directly without ToString(), so DBNull throws
                    // InvalidCastException instead of FormatException.
                    codigo = Convert.ToInt32(rd["IDPERIODO_RANGO"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ObtenerIdperiodoRango_Comi", "USP_OBTENER_IDPERIODO_RANGO_COMI", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return codigo;
        }
        /// <summary>
        /// Runs a parameterless procedure and returns nothing, so success is signalled only by the
        /// absence of an exception.
        /// </summary>
        public void ActualizarMaximoRangoGeneral()
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OTBETENER_MAXIMO_RANGO_GLOBAL", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();

                cmd.ExecuteNonQuery();

                // Returning inside the try still runs the finally block, so the connection is
                // closed on this path too.
                return;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarMaximoRangoGeneral", "USP_OTBETENER_MAXIMO_RANGO_GLOBAL", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }
        /// <summary>
        /// Finds the points period (IDPERIODO_RANGO) that the procedure associates with the given
        /// date, returning 0 when there is none. The DateTime is bound as a datetime parameter, so
        /// no text formatting is involved.
        /// </summary>
        public int ObtenerIdperiodoRango_Fecha(DateTime fecha)
        {
            int codigo = 0;
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_IDP_PUNTOS_FECHA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA_ACTUAL", fecha);
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    // With several rows the last id read is returned.
                    codigo = Convert.ToInt32(rd["IDPERIODO_RANGO"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ObtenerIdperiodoRango_Fecha", "USP_OBTENER_IDP_PUNTOS_FECHA", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return codigo;
        }
        /// <summary>
        /// Commission counterpart of ObtenerIdperiodoRango_Fecha: returns the IDPERIODO_COMISION
        /// the procedure matches to the date, or 0 when it finds none.
        /// </summary>
        public int ObtenerIdperiodoComision_Fecha(DateTime fecha)
        {
            int codigo = 0;
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_IDP_COMI_FECHA", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA_ACTUAL", fecha);
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    codigo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ObtenerIdperiodoRango_Fecha", "USP_OBTENER_IDP_COMI_FECHA", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return codigo;
        }
        public List<Periodo> ListarIdPeriodoPuntosFecha(DateTime fecha)
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PERIODO_PUNTOS_FECHA", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA_ACTUAL", fecha);
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                    objPeriodo.fechaInicio = Convert.ToString(rd["FECHAINICIO"]);
                    objPeriodo.fechaFin = Convert.ToString(rd["FECHAFIN"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarIdPeriodoPuntosFecha", "USP_LISTA_PERIODO_PUNTOS_FECHA", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        /// <summary>
        /// Builds the structure for points period IDP through a procedure with no timeout. It
        /// returns nothing, so any failure arrives as an exception.
        /// </summary>
        public void RegistroEstructuraPeriodo(int IDP)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GENERAR_ESTRUCTURA_PERIODO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                // 0 lets the procedure run with no time limit instead of the default 30 seconds.
                cmd.CommandTimeout = 0;
                cn.Open();
                cmd.ExecuteNonQuery();
                return;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroEstructuraPeriodo", "USP_GENERAR_ESTRUCTURA_PERIODO", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }
        /// <summary>
        /// Commission counterpart of RegistroEstructuraPeriodo: runs the commission structure
        /// procedure for IDP, also with no timeout.
        /// </summary>
        public void RegistroEstructuraPeriodoComision(int IDP)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GENERAR_ESTRUCTURA_PERIODO_COMISION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                // Same unlimited timeout as the points structure generation.
                cmd.CommandTimeout = 0;
                cn.Open();
                cmd.ExecuteNonQuery();
                return;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "RegistroEstructuraPeriodoComision", "USP_GENERAR_ESTRUCTURA_PERIODO_COMISION", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
        }
        /// <summary>
        /// Lists commission periods as idPeriodoComision and name pairs, in the order the procedure
        /// returns them. Dates and state keep their defaults.
        /// </summary>
        public List<Periodo> ListarPeriodoComisionMayorIgualActual()
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PERIODO_COMISION_MAYOR_IGUAL_ACTUAL", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    objPeriodo.idPeriodoComision = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    objPeriodo.nombre = Convert.ToString(rd["NOMBRE"]);

                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarPeriodoComisionMayorIgualActual", "USP_LISTA_PERIODO_COMISION_MAYOR_IGUAL_ACTUAL", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }

        public List<Periodo> ListaPeriodosTop(string idcliente)
        {
            List<Periodo> lstPeriodo = new List<Periodo>();
            SqlConnection cn = null;
            SqlDataReader rd = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PERIODO_PUNTOS_FECHA", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cn.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    Periodo objPeriodo = new Periodo();
                    // ToString() on DBNull gives "", so a null name yields an entry with empty
                    // text rather than an error.
                    objPeriodo.nombre = rd["NOMBRE"].ToString();
                    lstPeriodo.Add(objPeriodo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoDAO", "ListarIdPeriodoPuntosFecha", "USP_LISTA_PERIODO_PUNTOS_FECHA", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return lstPeriodo;
        }
        #endregion

    }
}
