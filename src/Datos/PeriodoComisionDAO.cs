/*
 * Runs SQL Server stored procedures about commission periods and maps each result row into a
 * PeriodoComision, with one method that runs a procedure and returns nothing. getInstance hands
 * out one shared instance, but that instance keeps no data between calls: every method gets its
 * own connection from Conexion, sets up a stored-procedure command, opens the connection, reads,
 * and closes the connection in finally. Rows are read one at a time with SqlDataReader and
 * converted column by column with Convert, so list order follows the procedure's result order. On
 * any exception the method logs it through Conexion's RegistrarError and rethrows, so callers get
 * the exception instead of a partial list.
 */
using Dapper;
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class PeriodoComisionDAO
    {
        /// <summary>
        /// Holds the instance returned by getInstance. It is the only field, so the DAO carries no
        /// data from one call to the next.
        /// </summary>
        private static PeriodoComisionDAO _periodoDatos;
        /// <summary>
        /// The constructor is private, so instances come only through getInstance.
        /// </summary>
        private PeriodoComisionDAO() { }
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static PeriodoComisionDAO getInstance()
        {
            if (_periodoDatos == null)
            {
                _periodoDatos = new PeriodoComisionDAO();
            }
            return _periodoDatos;
        }
        /// <summary>
        /// Returns one PeriodoComision per row of USP_LISTAPERIODO_COMISION with only idPeriodo and
        /// nombrePeriodo filled. An empty result gives an empty list, not null.
        /// </summary>
        public List<PeriodoComision> ListaPeriodoComisionCombo()
        {
            List<PeriodoComision> listelement = new List<PeriodoComision>();
            // con is declared outside the try and starts as null so the finally block can refer to
            // it.
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAPERIODO_COMISION", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // The connection is opened only after the command is fully set up, and the finally
                // block below closes it whether reading succeeds or throws.
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    // A new object is built for each row, so no two list items share state.
                    PeriodoComision periododata = new PeriodoComision();
                    // A NULL in IDPERIODO_COMISION makes Convert.ToInt32 throw on DBNull, which
                    // lands in the catch. A NULL NOMBRE becomes an empty string instead.
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    periododata.nombrePeriodo = Convert.ToString(rd["NOMBRE"]);
                    
                    listelement.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                // Logs the class name, method name, procedure name and message before rethrowing,
                // so the caller still receives the exception and no list is returned.
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaPeriodoComisionCombo", "USP_LISTAPERIODO_COMISION", ex.Message);
                throw ex;
            }
            finally
            {
                // Runs on success and on failure alike, so a call leaves no open connection
                // behind.
                con.Close();
            }
            return listelement;
        }
        /// <summary>
        /// Returns the rows of USP_OBTENER_12PERIODOS_COMISION_SOCIO for one documento, each with
        /// totals, bonus amounts, per-type amounts, NIVEL and UNIX amounts and the Estado flag.
        /// </summary>
        public List<PeriodoComision> ListaComisionesLinea(String documento)
        {
            List<PeriodoComision> listelement = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_12PERIODOS_COMISION_SOCIO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // documento is sent as given, with no trimming, unlike in the two per-period
                // methods below. AddWithValue infers the SQL type from the .NET string.
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMI"]);
                    periododata.nombrePeriodo = Convert.ToString(rd["NOMBRE"]);
                    // COMITOTAL is stored in ComisionLinea. Every double column here throws on a
                    // NULL value, so the procedure has to return numbers, such as zero, for empty
                    // amounts.
                    periododata.ComisionLinea = Convert.ToDouble(rd["COMITOTAL"]);
                    // Column and property names differ here: BONO_AUTO feeds COMAUTO and
                    // BONO_FAMILIAR feeds COMFAMILIAR.
                    periododata.COMAUTO = Convert.ToDouble(rd["BONO_AUTO"]);
                    periododata.COMFAMILIAR = Convert.ToDouble(rd["BONO_FAMILIAR"]);
                    periododata.COMAFI = Convert.ToDouble(rd["COMAFI"]);
                    periododata.COMUNI = Convert.ToDouble(rd["COMUNI"]);
                    periododata.COMTIBU = Convert.ToDouble(rd["COMTIBU"]);
                    periododata.COMBRON = Convert.ToDouble(rd["COMBRON"]);
                    periododata.COMCI = Convert.ToDouble(rd["COMCI"]);
                    periododata.COMCON = Convert.ToDouble(rd["COMCON"]);
                    periododata.COMESCO = Convert.ToDouble(rd["COMESCO"]);
                    periododata.COMMERCA = Convert.ToDouble(rd["COMMERCA"]);
                    periododata.COMMATRI = Convert.ToDouble(rd["COMMATRI"]);
                    // The five NIVEL columns and fifteen UNIX columns are copied in matching
                    // order. A result set that lacks any of them makes the reader's indexer throw
                    // IndexOutOfRangeException.
                    periododata.NIVEL1 = Convert.ToDouble(rd["NIVEL1"]);
                    periododata.NIVEL2 = Convert.ToDouble(rd["NIVEL2"]);
                    periododata.NIVEL3 = Convert.ToDouble(rd["NIVEL3"]);
                    periododata.NIVEL4 = Convert.ToDouble(rd["NIVEL4"]);
                    periododata.NIVEL5 = Convert.ToDouble(rd["NIVEL5"]);
                    periododata.UNIX1 = Convert.ToDouble(rd["UNIX1"]);
                    periododata.UNIX2 = Convert.ToDouble(rd["UNIX2"]);
                    periododata.UNIX3 = Convert.ToDouble(rd["UNIX3"]);
                    periododata.UNIX4 = Convert.ToDouble(rd["UNIX4"]);
                    periododata.UNIX5 = Convert.ToDouble(rd["UNIX5"]);
                    periododata.UNIX6 = Convert.ToDouble(rd["UNIX6"]);
                    periododata.UNIX7 = Convert.ToDouble(rd["UNIX7"]);
                    periododata.UNIX8 = Convert.ToDouble(rd["UNIX8"]);
                    periododata.UNIX9 = Convert.ToDouble(rd["UNIX9"]);
                    periododata.UNIX10 = Convert.ToDouble(rd["UNIX10"]);
                    periododata.UNIX11 = Convert.ToDouble(rd["UNIX11"]);
                    periododata.UNIX12 = Convert.ToDouble(rd["UNIX12"]);
                    periododata.UNIX13 = Convert.ToDouble(rd["UNIX13"]);
                    periododata.UNIX14 = Convert.ToDouble(rd["UNIX14"]);
                    periododata.UNIX15 = Convert.ToDouble(rd["UNIX15"]);
                    // Convert.ToBoolean accepts a bit value or a number and treats any nonzero
                    // value as true, so 1 gives true and 0 gives false. It throws on NULL.
                    periododata.Estado = Convert.ToBoolean(rd["ESTADO"]);

                    // Bono_Rally is not read in this method, so it keeps its default on every item
                    // returned here.
                    listelement.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaComisionesLinea", "USP_OBTENER_12PERIODOS_COMISION_SOCIO", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listelement;
        }

        /// <summary>
        /// Uses the same column mapping as ListaComisionesLinea plus Bono_Rally, but
        /// USP_OBTENER_COMISION_SOCIO_IDPERIODO also receives a period id IDP and a country pais.
        /// </summary>
        public List<PeriodoComision> ListaComisionesXPeriodo(String documento,int IDP,String pais)
        {
            List<PeriodoComision> listelement = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_COMISION_SOCIO_IDPERIODO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // documento is trimmed before sending, so " 123 " is sent as "123". A null
                // documento throws here, inside the try, and goes through the logging path.
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                // pais is sent without trimming or any check.
                cmd.Parameters.AddWithValue("@PAIS", pais);
                // A CommandTimeout of zero removes the time limit, so the call waits for the
                // procedure however long it runs.
                cmd.CommandTimeout = 0;
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMI"]);
                    periododata.nombrePeriodo = Convert.ToString(rd["NOMBRE"]);
                    periododata.ComisionLinea = Convert.ToDouble(rd["COMITOTAL"]);
                    periododata.COMAUTO = Convert.ToDouble(rd["BONO_AUTO"]);
                    periododata.COMFAMILIAR = Convert.ToDouble(rd["BONO_FAMILIAR"]);
                    periododata.COMAFI = Convert.ToDouble(rd["COMAFI"]);
                    periododata.COMUNI = Convert.ToDouble(rd["COMUNI"]);
                    periododata.COMTIBU = Convert.ToDouble(rd["COMTIBU"]);
                    periododata.COMBRON = Convert.ToDouble(rd["COMBRON"]);
                    periododata.COMCI = Convert.ToDouble(rd["COMCI"]);
                    periododata.COMCON = Convert.ToDouble(rd["COMCON"]);
                    periododata.COMESCO = Convert.ToDouble(rd["COMESCO"]);
                    periododata.COMMERCA = Convert.ToDouble(rd["COMMERCA"]);
                    periododata.COMMATRI = Convert.ToDouble(rd["COMMATRI"]);
                    periododata.NIVEL1 = Convert.ToDouble(rd["NIVEL1"]);
                    periododata.NIVEL2 = Convert.ToDouble(rd["NIVEL2"]);
                    periododata.NIVEL3 = Convert.ToDouble(rd["NIVEL3"]);
                    periododata.NIVEL4 = Convert.ToDouble(rd["NIVEL4"]);
                    periododata.NIVEL5 = Convert.ToDouble(rd["NIVEL5"]);
                    periododata.UNIX1 = Convert.ToDouble(rd["UNIX1"]);
                    periododata.UNIX2 = Convert.ToDouble(rd["UNIX2"]);
                    periododata.UNIX3 = Convert.ToDouble(rd["UNIX3"]);
                    periododata.UNIX4 = Convert.ToDouble(rd["UNIX4"]);
                    periododata.UNIX5 = Convert.ToDouble(rd["UNIX5"]);
                    periododata.UNIX6 = Convert.ToDouble(rd["UNIX6"]);
                    periododata.UNIX7 = Convert.ToDouble(rd["UNIX7"]);
                    periododata.UNIX8 = Convert.ToDouble(rd["UNIX8"]);
                    periododata.UNIX9 = Convert.ToDouble(rd["UNIX9"]);
                    periododata.UNIX10 = Convert.ToDouble(rd["UNIX10"]);
                    periododata.UNIX11 = Convert.ToDouble(rd["UNIX11"]);
                    periododata.UNIX12 = Convert.ToDouble(rd["UNIX12"]);
                    periododata.UNIX13 = Convert.ToDouble(rd["UNIX13"]);
                    periododata.UNIX14 = Convert.ToDouble(rd["UNIX14"]);
                    periododata.UNIX15 = Convert.ToDouble(rd["UNIX15"]);
                    // Bono_Rally is read only by this method and by
                    // ListaComisionesXPeriodo_Historico.
                    periododata.Bono_Rally = Convert.ToDouble(rd["Bono_Rally"]);
                    periododata.Estado = Convert.ToBoolean(rd["ESTADO"]);
                    listelement.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaComisionesXPeriodo", "USP_OBTENER_COMISION_SOCIO_IDPERIODO", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listelement;
        }

        /// <summary>
        /// Matches ListaComisionesXPeriodo line for line, with the same parameters, trimming,
        /// unlimited timeout and column mapping, but runs
        /// USP_OBTENER_COMISION_SOCIO_IDPERIODO_HISTORICO.
        /// </summary>
        public List<PeriodoComision> ListaComisionesXPeriodo_Historico(String documento, int IDP, String pais)
        {
            List<PeriodoComision> listelement = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_COMISION_SOCIO_IDPERIODO_HISTORICO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cmd.CommandTimeout = 0;
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMI"]);
                    periododata.nombrePeriodo = Convert.ToString(rd["NOMBRE"]);
                    periododata.ComisionLinea = Convert.ToDouble(rd["COMITOTAL"]);
                    periododata.COMAUTO = Convert.ToDouble(rd["BONO_AUTO"]);
                    periododata.COMFAMILIAR = Convert.ToDouble(rd["BONO_FAMILIAR"]);
                    periododata.COMAFI = Convert.ToDouble(rd["COMAFI"]);
                    periododata.COMUNI = Convert.ToDouble(rd["COMUNI"]);
                    periododata.COMTIBU = Convert.ToDouble(rd["COMTIBU"]);
                    periododata.COMBRON = Convert.ToDouble(rd["COMBRON"]);
                    periododata.COMCI = Convert.ToDouble(rd["COMCI"]);
                    periododata.COMCON = Convert.ToDouble(rd["COMCON"]);
                    periododata.COMESCO = Convert.ToDouble(rd["COMESCO"]);
                    periododata.COMMERCA = Convert.ToDouble(rd["COMMERCA"]);
                    periododata.COMMATRI = Convert.ToDouble(rd["COMMATRI"]);
                    periododata.NIVEL1 = Convert.ToDouble(rd["NIVEL1"]);
                    periododata.NIVEL2 = Convert.ToDouble(rd["NIVEL2"]);
                    periododata.NIVEL3 = Convert.ToDouble(rd["NIVEL3"]);
                    periododata.NIVEL4 = Convert.ToDouble(rd["NIVEL4"]);
                    periododata.NIVEL5 = Convert.ToDouble(rd["NIVEL5"]);
                    periododata.UNIX1 = Convert.ToDouble(rd["UNIX1"]);
                    periododata.UNIX2 = Convert.ToDouble(rd["UNIX2"]);
                    periododata.UNIX3 = Convert.ToDouble(rd["UNIX3"]);
                    periododata.UNIX4 = Convert.ToDouble(rd["UNIX4"]);
                    periododata.UNIX5 = Convert.ToDouble(rd["UNIX5"]);
                    periododata.UNIX6 = Convert.ToDouble(rd["UNIX6"]);
                    periododata.UNIX7 = Convert.ToDouble(rd["UNIX7"]);
                    periododata.UNIX8 = Convert.ToDouble(rd["UNIX8"]);
                    periododata.UNIX9 = Convert.ToDouble(rd["UNIX9"]);
                    periododata.UNIX10 = Convert.ToDouble(rd["UNIX10"]);
                    periododata.UNIX11 = Convert.ToDouble(rd["UNIX11"]);
                    periododata.UNIX12 = Convert.ToDouble(rd["UNIX12"]);
                    periododata.UNIX13 = Convert.ToDouble(rd["UNIX13"]);
                    periododata.UNIX14 = Convert.ToDouble(rd["UNIX14"]);
                    periododata.UNIX15 = Convert.ToDouble(rd["UNIX15"]);
                    periododata.Bono_Rally = Convert.ToDouble(rd["Bono_Rally"]);
                    periododata.Estado = Convert.ToBoolean(rd["ESTADO"]);
                    listelement.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaComisionesXPeriodo", "USP_OBTENER_COMISION_SOCIO_IDPERIODO", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listelement;
        }
        /// <summary>
        /// Takes no parameters and returns the rows of
        /// USP_SUMA_LINEA_PROGRESIVA_TOTAL_BONIFICACIONES. idPeriodo is not read, so it stays at
        /// its default on each item.
        /// </summary>
        public List<PeriodoComision> ListaProgresionTotalBonificaciones()
        {
            List<PeriodoComision> listaBono = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_SUMA_LINEA_PROGRESIVA_TOTAL_BONIFICACIONES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();

                    periododata.nombrePeriodo = Convert.ToString(rd["NOMBRE"]);
                    // SUMATOTAL is filled only in this method. The BONO, NIVEL and UNIX columns
                    // are not read here, so those properties stay at their defaults.
                    periododata.SUMATOTAL = Convert.ToDouble(rd["SUMATOTAL"]);
                    periododata.COMAFI = Convert.ToDouble(rd["COMAFI"]);
                    periododata.COMUNI = Convert.ToDouble(rd["COMUNI"]);
                    periododata.COMCI = Convert.ToDouble(rd["COMCI"]);
                    periododata.COMCON = Convert.ToDouble(rd["COMCON"]);
                    periododata.COMTIBU = Convert.ToDouble(rd["COMTIBU"]);
                    periododata.COMBRON = Convert.ToDouble(rd["COMBRON"]);
                    periododata.COMESCO = Convert.ToDouble(rd["COMESCO"]);
                    periododata.COMMERCA = Convert.ToDouble(rd["COMMERCA"]);
                    periododata.COMMATRI = Convert.ToDouble(rd["COMMATRI"]);

                    listaBono.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaProgresionTotalBonificaciones", "USP_SUMA_LINEA_PROGRESIVA_TOTAL_BONIFICACIONES", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listaBono;
        }
        /// <summary>
        /// Returns a single id rather than a list. The loop overwrites the local on each row, so
        /// the last row wins: rows 5 then 7 give 7.
        /// </summary>
        public int MostrarIdPeriodoComisionActivo()
        {

            SqlConnection con = null;
            SqlDataReader rd;
            // Zero is the value returned when the procedure yields no rows.
            int idPeriodo = 0;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_MOSTRAR_IDPERIODO_COMISION_ACTIVO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    // A PeriodoComision is built only to hold the converted value before it is
                    // copied into the local.
                    PeriodoComision periododata = new PeriodoComision();
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    idPeriodo = periododata.idPeriodo;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "MostrarIdPeriodoComisionActivo", "USP_MOSTRAR_IDPERIODO_COMISION_ACTIVO", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return idPeriodo;
        }

        /// <summary>
        /// Lists the periods of USP_LISTA_PERIODO_FACTURACION for one client id, with only id and
        /// name filled.
        /// </summary>
        public List<PeriodoComision> ListaPeriodoComisionFacturacion(string idcliente)
        {
            List<PeriodoComision> listPeriodo = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PERIODO_FACTURACION", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // idcliente is sent as a string, untrimmed, under @ID_CLIENTE.
                cmd.Parameters.AddWithValue("@ID_CLIENTE", idcliente);
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    periododata.nombrePeriodo = Convert.ToString(rd["NOMBRE"]);
                    listPeriodo.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaPeriodoComisionFacturacion", "USP_LISTA_PERIODO_FACTURACION", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listPeriodo;
        }
        public List<PeriodoComision> ListaPeriodoModalCanjesAbono(int idPeriodo)
        {
            List<PeriodoComision> listPeriodo = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PERIODO_MODAL_FACTURACION", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPERIODO", idPeriodo);
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    periododata.nombrePeriodo = Convert.ToString(rd["NOMBRE"]);
                    listPeriodo.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaPeriodoModalCanjesAbono", "USP_LISTA_PERIODO_MODAL_FACTURACION", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listPeriodo;
        }

        public List<PeriodoComision> ListaPeriodoComisionFacturacionModal(string idcliente,int idPeriodo)
        {
            List<PeriodoComision> listPeriodo = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PERIODO_FACTURACION_MODAL", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID_CLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@ID_PERIODO", idPeriodo);
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    periododata.nombrePeriodo = Convert.ToString(rd["NOMBRE"]);
                    listPeriodo.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaPeriodoComisionFacturacionModal", "USP_LISTA_PERIODO_FACTURACION_MODAL", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listPeriodo;
        }

        public List<PeriodoComision> ListaComisionUnilevelxNivel(int IDP, String proc)
        {
            List<PeriodoComision> listelement = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                // proc is the command text under CommandType.StoredProcedure, so it has to be a
                // procedure name, not a SQL statement.
                SqlCommand cmd = new SqlCommand(proc, con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();
                    // PeriodoComision only carries the two values here: PatrNv goes into idCliente
                    // and BFNv into COMUNI, while idPeriodo and nombrePeriodo stay unset.
                    periododata.idCliente = Convert.ToString(rd["PatrNv"]);
                    periododata.COMUNI = Convert.ToDouble(rd["BFNv"]);
                    listelement.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaPeriodoComisionFacturacionModal", "ListaPeriodoComisionFacturacionModal", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listelement;
        }

        /// <summary>
        /// Returns only period ids from USP_LISTA_IDPERIODO_RECALCULO_ESPEJO, leaving nombrePeriodo
        /// unset.
        /// </summary>
        public List<PeriodoComision> ListaPeriodosComisionEspejo()
        {
            List<PeriodoComision> listelement = new List<PeriodoComision>();
            SqlConnection con = null;
            SqlDataReader rd;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_IDPERIODO_RECALCULO_ESPEJO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PeriodoComision periododata = new PeriodoComision();
                    // A NULL id makes Convert.ToInt32 throw, which stops the read and goes through
                    // the catch, so callers never get a partial list of ids.
                    periododata.idPeriodo = Convert.ToInt32(rd["IDPERIODO_COMISION"]);
                    listelement.Add(periododata);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "ListaPeriodosComisionEspejo", "USP_LISTA_IDPERIODO_RECALCULO_ESPEJO", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return listelement;
        }
        /// <summary>
        /// Runs USP_SINCRONIZAR_COMI_FS_ESPEJO for one period id and returns nothing. The
        /// affected-row count is discarded, so callers learn of a failure only through an
        /// exception.
        /// </summary>
        public void Sincronizar_Espejo_Comision_FS(int IDPC)
        {
        
            SqlConnection con = null;
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_SINCRONIZAR_COMI_FS_ESPEJO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPC", IDPC);
                con.Open();
                // The command keeps the default timeout, unlike the per-period reads, which set it
                // to zero.
                cmd.ExecuteNonQuery();
                // Returning from inside the try still runs the finally block, so the connection is
                // closed on this path too.
                return;
             
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PeriodoComisionDAO", "Sincronizar_Espejo_Comision_FS", "USP_SINCRONIZAR_COMI_FS_ESPEJO", ex.Message);
                throw ex;
            }
            finally
            {
                con.Close();
            }
        }
    }
}
