/*
 * Wraps a set of SQL Server stored procedures behind one shared object obtained through
 * getInstance. Each data method takes a connection from Conexion.getInstance().Conectar(), builds
 * a SqlCommand for one named procedure, binds its arguments with AddWithValue, opens the
 * connection, and then either executes the procedure, reads one scalar-like column, or maps every
 * returned row into a model type from Modelos. On failure the method logs through RegistrarError
 * with the class name, method name, procedure name and message, then rethrows, and its finally
 * block closes the connection. Nothing is cached between calls. Only
 * ActualizarComisionLineaCDRLista and DescontarStockCDR group several procedure calls inside one
 * SqlTransaction.
 */
using Dapper;
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using static Modelos.Cliente;
using static Modelos.Cliente.CDR;

namespace Datos
{
    /// <summary>
    /// Keeps no per-call state. Every method creates its own connection, command and reader, so the
    /// one instance handed out by getInstance is only a way to reach these methods and is shared by
    /// all callers.
    /// </summary>
    public class CdrDAO
    {
        /// <summary>
        /// Empty until the first getInstance call fills it; from then on every caller receives this
        /// same reference.
        /// </summary>
        private static CdrDAO daoCDR;
        /// <summary>
        /// Private so that getInstance is the only way to obtain an object of this class.
        /// </summary>
        private CdrDAO() { }

        /// <summary>
        /// Creates the instance on the first call and returns the stored reference on every later
        /// call, so repeated calls return the same object.
        /// </summary>
        public static CdrDAO getInstance()
        {
            if (daoCDR == null)
            {
                daoCDR = new CdrDAO();
            }
            return daoCDR;
        }

        /// <summary>
        /// Inserts the percentage of one line for one CDRPS through USP_REGISTRO_PORCENTAJE_LINEA,
        /// taking IdLinea, CDRPS and Porcentaje from the model. It returns true once
        /// ExecuteNonQuery finishes. Any failure is logged and rethrown rather than returned, so in
        /// practice the caller receives true or an exception, never false. The same holds for every
        /// bool-returning write method in this class.
        /// </summary>
        public bool RegistroPorcentajeLineaCDR(CDR objCDR)
        {
            bool rpt = false;
            // Declared outside the try block so that the finally block can reach the same variable
            // and close the connection.
            SqlConnection conn = null;

            try
            {
                // Conectar supplies the connection object, but the connection is opened only
                // further down, after the parameters are bound. This keeps the connection open
                // just for the execution itself.
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_PORCENTAJE_LINEA", conn);
                // Without the StoredProcedure command type, the name would be sent as a plain text
                // batch and the bound parameters would not reach the procedure's arguments.
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDLINEA", objCDR.IdLinea);
                cmd.Parameters.AddWithValue("@CDRPS", objCDR.CDRPS);
                // AddWithValue infers the SQL type from the runtime .NET value. Changing the type
                // of Porcentaje in the model therefore changes the parameter type the procedure
                // receives.
                cmd.Parameters.AddWithValue("@PORCENTAJE_LINEA", objCDR.Porcentaje);

                conn.Open();
                cmd.ExecuteNonQuery();
                // Reached only when the procedure ran without raising an error; the flag keeps its
                // initial false on every other path, but those paths end in a rethrow.
                rpt = true;
            }
            catch (Exception ex)
            {
                // The log entry carries this class, this method and the procedure name, so it can
                // be traced back to one call. Every method in the class uses this same four-part
                // logging pattern in its catch block.
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistroPorcentajeLineaCDR), "USP_REGISTRO_PORCENTAJE_LINEA", ex.Message);
                // Rethrowing after logging means the failure is both recorded and passed up, so
                // callers still have to handle the exception themselves.
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, so the connection is returned whether or not
                // the procedure succeeded.
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Lists the CDR entries returned by USP_LISTA_CDR_PORCENTAJE and fills only CDRPS and
        /// Apodo on each CDR; every other property keeps its default. A result with no rows gives
        /// an empty list, never null.
        /// </summary>
        public List<CDR> ListaCDRPorcentaje()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<CDR> rpt = new List<CDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_CDR_PORCENTAJE", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                // The reader is never closed explicitly. It is released when the finally block
                // closes the connection.
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    CDR obj = new CDR();
                    // Trim strips padding, which matters when the column is fixed-width. A NULL
                    // column becomes an empty string, because DBNull.ToString returns
                    // String.Empty.
                    obj.CDRPS = rd["CDRPS"].ToString().Trim();
                    obj.Apodo = rd["Apodo"].ToString().Trim();
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaCDRPorcentaje), "USP_LISTA_CDR_PORCENTAJE", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public List<CDR> ListaPorcentajeLineaXCDR(string DNICDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<CDR> rpt = new List<CDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PORCENTAJELINEA_CRPS", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CDRPS", DNICDR);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    CDR obj = new CDR();
                    obj.IdLineaCDR = Convert.ToInt32(rd["ID_PORCENTAJE"]);
                    obj.NombreLinea = rd["Nombre"].ToString().Trim();
                    obj.Porcentaje = Convert.ToDouble(rd["PORCENTAJE_LINEA"]);

                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaPorcentajeLineaXCDR), "USP_LISTA_PORCENTAJELINEA_CRPS", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Changes one stored percentage, identified by IdLineaCDR as read back from
        /// ListaPorcentajeLineaXCDR. Only the id and the new Porcentaje are sent; IdLinea and CDRPS
        /// on the model are ignored by this call.
        /// </summary>
        public bool ActualizarPorcentajeLineaCDR(CDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_PORCENTAJELINEA", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_PORCENTAJE", objCDR.IdLineaCDR);
                cmd.Parameters.AddWithValue("@PORCENTAJE_LINEA", objCDR.Porcentaje);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarPorcentajeLineaCDR), "USP_UPDATE_PORCENTAJELINEA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Reads every period row and turns both of its dates into text. Descripcion is copied
        /// without Trim, unlike the CDR listings above, so any padding stored in the database
        /// reaches the caller.
        /// </summary>
        public List<PERIODOCDR> ListaPeriodoCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<PERIODOCDR> rpt = new List<PERIODOCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PERIODOCDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    PERIODOCDR obj = new PERIODOCDR();
                    obj.IdPeriodo = Convert.ToInt32(rd["IDPERIODO"]);
                    // Convert.ToString renders a date column using the current culture, and
                    // Substring(0, 10) keeps only the first ten characters. With a dd/MM/yyyy
                    // culture, that is exactly the date part with the time dropped. A NULL date
                    // becomes an empty string, and Substring then throws
                    // ArgumentOutOfRangeException; any rendering shorter than ten characters fails
                    // the same way.
                    obj.FechaInicio = Convert.ToString(rd["FECHA_INICIO"]).Substring(0, 10);
                    obj.FechaFin = Convert.ToString(rd["FECHA_FIN"]).Substring(0, 10);
                    obj.Descripcion = rd["DESCRIPCION"].ToString();

                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaPeriodoCDR), "USP_LISTA_PERIODOCDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Inserts a period and returns the IDPERIODO that the procedure selects back, which is why
        /// it uses ExecuteReader rather than ExecuteNonQuery. If the procedure returns no row, the
        /// result stays 0. If it returns several rows, the loop overwrites the value each time and
        /// the last row wins.
        /// </summary>
        public int RegistroPeriodoCDR(PERIODOCDR objCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            int rpt = 0;
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRAR_PERIODOCDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // FechaInicio and FechaFin are strings in the model, so they reach the server as
                // text. How that text is read as a date is left to the procedure and the server
                // settings.
                cmd.Parameters.AddWithValue("@FECHA_INICIO", objCDR.FechaInicio);
                cmd.Parameters.AddWithValue("@FECHA_FIN", objCDR.FechaFin);
                cmd.Parameters.AddWithValue("@DESCRIPCION", objCDR.Descripcion);

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToInt32(rd["IDPERIODO"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistroPeriodoCDR), "USP_REGISTRAR_PERIODOCDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Overwrites all three editable fields of the period identified by IdPeriodo. A caller
        /// that wants to change only the description must still pass the current dates, or they are
        /// replaced with whatever the model holds.
        /// </summary>
        public bool ActualizarPeriodoCDR(PERIODOCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_PERIODOCDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDPERIODO", objCDR.IdPeriodo);
                cmd.Parameters.AddWithValue("@FECHA_INICIO", objCDR.FechaInicio);
                cmd.Parameters.AddWithValue("@FECHA_FIN", objCDR.FechaFin);
                cmd.Parameters.AddWithValue("@DESCRIPCION", objCDR.Descripcion);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarPeriodoCDR), "USP_UPDATE_PERIODOCDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Reads only IdPeriodo from the model; the dates and description can be left unset.
        /// </summary>
        public bool EliminarPeriodoCDR(PERIODOCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_PERIODOCDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDPERIODO", objCDR.IdPeriodo);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(EliminarPeriodoCDR), "USP_ELIMINAR_PERIODOCDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Runs USP_REGISTRO_INICIAL_CLC_CDR for a period id and a CDR document. Whatever rows it
        /// creates are decided inside the procedure; this method reports only that no error was
        /// raised.
        /// </summary>
        public bool RegistroInicial_CLC_CDR(int IDPC, string dniCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_INICIAL_CLC_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDPERIODO_CDR", IDPC);
                cmd.Parameters.AddWithValue("@CDR", dniCDR);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistroInicial_CLC_CDR), "USP_REGISTRO_INICIAL_CLC_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Stores a serie for a CDR document. ActualizarSeriePuntoVenta later edits the same data
        /// by IDSERIE, the key that ListaSerieCDR returns.
        /// </summary>
        public bool RegistroSeriePuntoVenta(string dniCDR, string serie)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_SERIE_PUNTOVENTA", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@CDR", dniCDR);
                cmd.Parameters.AddWithValue("@SERIE", serie);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistroSeriePuntoVenta), "USP_REGISTRO_SERIE_PUNTOVENTA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Registers a limit for a CDR document. The limit is a double and estado is a bool, which
        /// AddWithValue sends as float and bit parameters respectively.
        /// </summary>
        public bool RegistroLimiteSD(string dniCDR, double limite, bool estado)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_LIMITE_SD_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // The document parameter is named @DNI_CDR here, whereas other procedures in this
                // class take it as @CDR or @DNICDR. Each name must match its own procedure
                // exactly.
                cmd.Parameters.AddWithValue("@DNI_CDR", dniCDR);
                cmd.Parameters.AddWithValue("@LIMITE", limite);

                cmd.Parameters.AddWithValue("@ESTADO", estado);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistroLimiteSD), "USP_REGISTRO_LIMITE_SD_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Replaces the serie text of the row identified by idSerie. The CDR the serie belongs to
        /// is not sent, so this call cannot change which CDR owns it.
        /// </summary>
        public bool ActualizarSeriePuntoVenta(int idSerie, string serie)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_SERIE_PUNTOVENTA", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDSERIE", idSerie);
                cmd.Parameters.AddWithValue("@SERIE", serie);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarSeriePuntoVenta), "USP_UPDATE_SERIE_PUNTOVENTA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Maps IDSERIE, SERIE, CDR and Apodo into SerieCDR without trimming, so any padding from
        /// the database reaches the caller unchanged. IdSerie is the key ActualizarSeriePuntoVenta
        /// expects.
        /// </summary>
        public List<SerieCDR> ListaSerieCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<SerieCDR> rpt = new List<SerieCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_SERIE_PUNTOVENTA", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    SerieCDR obj = new SerieCDR();
                    obj.IdSerie = Convert.ToInt32(rd["IDSERIE"]);
                    obj.Serie = Convert.ToString(rd["SERIE"]);
                    obj.dniCDR = Convert.ToString(rd["CDR"]);
                    obj.apodoCDR = Convert.ToString(rd["Apodo"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaSerieCDR), "USP_LISTA_SERIE_PUNTOVENTA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public string ObtenerSerieCDR(string PSCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            string rpt = "";
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_SERIECDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPS", PSCDR);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToString(rd["SERIE"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ObtenerSerieCDR), "USP_OBTENER_SERIECDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Inserts one investment movement built from Fecha, Monto, DNICDR, IdInicial and
        /// TipoCompra. Nothing comes back from the procedure apart from the absence of an error.
        /// </summary>
        public bool RegistroInversionCDR(InversionCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_INVERSION_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // Fecha is passed with whatever .NET type the model declares, and AddWithValue
                // derives the SQL parameter type from that value.
                cmd.Parameters.AddWithValue("@FECHA", objCDR.Fecha);
                cmd.Parameters.AddWithValue("@MONTO", objCDR.Monto);
                cmd.Parameters.AddWithValue("@CDR", objCDR.DNICDR);
                cmd.Parameters.AddWithValue("@ID_INICIAL", objCDR.IdInicial);
                cmd.Parameters.AddWithValue("@TIPOCOMPRA", objCDR.TipoCompra);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistroInversionCDR), "USP_REGISTRO_INVERSION_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Lists the initial investments. Monto and MontoActual are read as decimal rather than
        /// double, unlike most amounts in this class, so these two keep exact decimal values. PSCDR
        /// is filled from the IdGartaTia column, and the three text fields are trimmed.
        /// </summary>
        public List<InversionCDR> ListaInversionInicialCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<InversionCDR> rpt = new List<InversionCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_INICIAL_INVERSION_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    InversionCDR obj = new InversionCDR();
                    obj.IdInversion = Convert.ToInt32(rd["ID_INVERSION"]);
                    obj.Monto = Convert.ToDecimal(rd["MONTO"]);
                    obj.MontoActual = Convert.ToDecimal(rd["ACTUAL"]);
                    obj.DNICDR = rd["CDR"].ToString().Trim();
                    obj.ApodoCDR = rd["Apodo"].ToString().Trim();
                    obj.PSCDR = rd["IdGartaTia"].ToString().Trim();

                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaInversionInicialCDR), "USP_LISTA_INICIAL_INVERSION_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Sends only Monto and IdInversion. IdInversion must be one returned by
        /// ListaInversionInicialCDR; the other properties on the model are ignored.
        /// </summary>
        public bool ActualizarInversionInicialCDR(InversionCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_INICIAL_INVERSION_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@MONTO", objCDR.Monto);
                cmd.Parameters.AddWithValue("@ID_INVERSION", objCDR.IdInversion);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarInversionInicialCDR), "USP_UPDATE_INICIAL_INVERSION_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public string ObtenerDniCDR_By_IDPSCDR(string IDPSCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            string rpt = "";
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_DNICDR_BY_IDPSCDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPS", IDPSCDR);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToString(rd["NumeroDoc"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ObtenerDniCDR_By_IDPSCDR), "USP_GET_DNICDR_BY_IDPSCDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Updates Comision and LineaCredito for one CDR in one period, keyed by the pair
        /// IDPeriodoCDR and DniCDR. ActualizarComisionLineaCDRLista runs this same procedure for
        /// many pairs inside one transaction.
        /// </summary>
        public bool ActualizarComisionLineaCDR(ComisionLineaCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_COMISION_LINEA_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@COMISION", objCDR.Comision);
                cmd.Parameters.AddWithValue("@LINEA_CREDITO", objCDR.LineaCredito);
                cmd.Parameters.AddWithValue("@IDPERIODO", objCDR.IDPeriodoCDR);
                cmd.Parameters.AddWithValue("@CDR", objCDR.DniCDR);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarComisionLineaCDR), "USP_UPDATE_COMISION_LINEA_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Applies USP_UPDATE_COMISION_LINEA_CDR to every element within one transaction, so either
        /// all updates persist or none do. With three elements, a failure on the second rolls back
        /// the first, and the third never runs. An empty list commits an empty transaction and
        /// returns true.
        /// </summary>
        public bool ActualizarComisionLineaCDRLista(List<ComisionLineaCDR> objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;
            SqlTransaction transaccion = null;
            try
            {
                conn = Conexion.getInstance().Conectar();
                // The connection is opened before BeginTransaction, because a transaction can only
                // start on an open connection.
                conn.Open();
                transaccion = conn.BeginTransaction();

                foreach (ComisionLineaCDR obj in objCDR)
                {
                    // A fresh command for each element keeps every element's parameters separate.
                    // Reusing one command would mean clearing its Parameters collection on every
                    // pass.
                    SqlCommand cmd = new SqlCommand("USP_UPDATE_COMISION_LINEA_CDR", conn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@COMISION", obj.Comision);
                    cmd.Parameters.AddWithValue("@LINEA_CREDITO", obj.LineaCredito);
                    cmd.Parameters.AddWithValue("@IDPERIODO", obj.IDPeriodoCDR);
                    cmd.Parameters.AddWithValue("@CDR", obj.DniCDR);

                    // While a local transaction is pending, every command on the connection must
                    // be enlisted through its Transaction property; otherwise SqlCommand throws
                    // InvalidOperationException when it executes.
                    cmd.Transaction = transaccion;
                    // A timeout of zero removes the limit, so a slow update waits instead of
                    // failing after the default 30 seconds.
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                }

                // Reached only if every element's update finished without an exception, which is
                // what makes the batch all-or-nothing.
                transaccion.Commit();
                rpt = true;
            }
            catch (Exception ex)
            {
                // Undoes every update already executed in this call before the error is logged and
                // rethrown.
                transaccion.Rollback();
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarComisionLineaCDRLista), "USP_UPDATE_COMISION_LINEA_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Lists the day rows with their ESTADO flag. ListaDiasActivosLineaCreditoCDR,
        /// ListaDiasActivosEmergencia and ListaDiasCondicionEmergencia map the same three columns
        /// into the same type, each from its own procedure. IDDias is the key
        /// ActualizarEstadoDiasPedidoLC expects.
        /// </summary>
        public List<DiasPedidosLineaCreditoCDR> ListaDiasPedidoLineaCreditoCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DiasPedidosLineaCreditoCDR> rpt = new List<DiasPedidosLineaCreditoCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DIAS_PEDIDOS_LINEACREDITO", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DiasPedidosLineaCreditoCDR obj = new DiasPedidosLineaCreditoCDR();
                    obj.IDDias = Convert.ToInt32(rd["ID_DIAS"]);
                    obj.Nombre = Convert.ToString(rd["NOMBRE_DIA"]);
                    // Convert.ToBoolean accepts a bit column directly, but it throws on DBNull, so
                    // a NULL ESTADO aborts the listing.
                    obj.Estado = Convert.ToBoolean(rd["ESTADO"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaDiasPedidoLineaCreditoCDR), "USP_LISTA_DIAS_PEDIDOS_LINEACREDITO", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Returns all limit rows with id, document, Apodo, estado and amount. ID_LIMITE is the key
        /// ActualizarLimiteSD expects, whereas RegistroLimiteSD creates rows by document.
        /// </summary>
        public List<LimiteSD> ListaLimiteSD()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<LimiteSD> rpt = new List<LimiteSD>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_LIMITE_SD_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    LimiteSD obj = new LimiteSD();
                    obj.ID_limite = Convert.ToInt32(rd["ID_LIMITE"]);
                    obj.DNI_CDR = Convert.ToString(rd["DNI_CDR"]);
                    obj.Apodo = Convert.ToString(rd["APODO"]);
                    obj.Estado = Convert.ToBoolean(rd["ESTADO"]);
                    obj.Limite = Convert.ToDouble(rd["LIMITE"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaLimiteSD), "USP_LISTA_LIMITE_SD_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Lists the recorded sustracciones. FECHA is turned into text with Convert.ToString, so it
        /// carries the current culture's date and time. ListaPeriodoCDR, by contrast, cuts the time
        /// off.
        /// </summary>
        public List<SustraccionInversion> ListaSustraccionInversion()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<SustraccionInversion> rpt = new List<SustraccionInversion>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_SUSTRACCION_INVERSION", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    SustraccionInversion obj = new SustraccionInversion();
                    obj.ID_sustraccion = Convert.ToInt32(rd["ID_SUSTRACCION"]);
                    obj.Apodo = Convert.ToString(rd["Apodo"]);
                    obj.Sustraccion = Convert.ToDouble(rd["SUSTRACCION"]);
                    obj.Fecha = Convert.ToString(rd["FECHA"]);
                    obj.Observacion = Convert.ToString(rd["OBSERVACION"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaSustraccionInversion), "USP_LISTA_SUSTRACCION_INVERSION", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }



        /// <summary>
        /// Returns the limits stored for one document, filling only Estado and Limite. ID_limite
        /// stays at its default, so these objects do not identify a row for ActualizarLimiteSD.
        /// </summary>
        public List<LimiteSD> ListaLimite_DNICDR(string dni)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<LimiteSD> rpt = new List<LimiteSD>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_LIMITE_DNICDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", dni);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    LimiteSD obj = new LimiteSD();
                    obj.Estado = Convert.ToBoolean(rd["ESTADO"]);
                    obj.Limite = Convert.ToDouble(rd["LIMITE"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaLimite_DNICDR), "USP_GET_LIMITE_DNICDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Updates amount and estado of the limit row identified by ID_limite. Unlike the
        /// bool-returning updates, this one returns nothing, so success is signalled only by the
        /// absence of an exception.
        /// </summary>
        public void ActualizarLimiteSD(LimiteSD objCDR)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_LIMITE_SD_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_LIMITE", objCDR.ID_limite);
                cmd.Parameters.AddWithValue("@LIMITE", objCDR.Limite);
                cmd.Parameters.AddWithValue("@ESTADO", objCDR.Estado);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarLimiteSD), "USP_UPDATE_LIMITE_SD_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        public void RegistroSustraccionInversion(SustraccionInversion objCDR)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_SUSTRACCION_INVERSION", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI_CDR", objCDR.DNI_CDR);
                cmd.Parameters.AddWithValue("@MONTO", objCDR.Sustraccion);
                cmd.Parameters.AddWithValue("@OBSERVACION", objCDR.Observacion);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistroSustraccionInversion), "USP_REGISTRO_SUSTRACCION_INVERSION", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Edits amount and observation of one row, keyed by ID_sustraccion as returned by
        /// ListaSustraccionInversion. The CDR document is not sent.
        /// </summary>
        public void ActualizarSustraccionInversion(SustraccionInversion objCDR)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_SUSTRACCION_INVERSION", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_SUSTRACCION", objCDR.ID_sustraccion);
                cmd.Parameters.AddWithValue("@MONTO", objCDR.Sustraccion);
                cmd.Parameters.AddWithValue("@OBSERVACION", objCDR.Observacion);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarSustraccionInversion), "USP_ACTUALIZAR_SUSTRACCION_INVERSION", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }


        /// <summary>
        /// Sets ESTADO for one day row by IDDias. ActualizarCondicionEmergencia performs the same
        /// change through a different procedure, so the two sets of days are kept apart.
        /// </summary>
        public bool ActualizarEstadoDiasPedidoLC(DiasPedidosLineaCreditoCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_DIAS_PEDIDOS_LINEA_CREDITO", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_DIA", objCDR.IDDias);
                cmd.Parameters.AddWithValue("@ESTADO", objCDR.Estado);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarEstadoDiasPedidoLC), "USP_UPDATE_DIAS_PEDIDOS_LINEA_CREDITO", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Returns the options the procedure produces for a country and document pair, each as an
        /// IDTipoCompra and a Descripcion.
        /// </summary>
        public List<ComboTipoCompraCDR> ListaTipoCompraCDR(string pais, string documento)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<ComboTipoCompraCDR> rpt = new List<ComboTipoCompraCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("LISTA_TIPO_PAGO_PEDIDO_CDR_V2", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@PAIS", pais);
                cmd.Parameters.AddWithValue("@DNICDR", documento);

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    ComboTipoCompraCDR obj = new ComboTipoCompraCDR();
                    obj.IDTipoCompra = Convert.ToInt32(rd["ID_TIPO"]);
                    obj.Descripcion = rd["DESCRIPCION"].ToString();
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaTipoCompraCDR), "LISTA_TIPO_PAGO_PEDIDO_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }



        /// <summary>
        /// Same mapping as ListaDiasPedidoLineaCreditoCDR. Which days count as active is decided by
        /// USP_LISTA_DIAS_ACTIVOS_LINEACREDITO, not here.
        /// </summary>
        public List<DiasPedidosLineaCreditoCDR> ListaDiasActivosLineaCreditoCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DiasPedidosLineaCreditoCDR> rpt = new List<DiasPedidosLineaCreditoCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DIAS_ACTIVOS_LINEACREDITO", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DiasPedidosLineaCreditoCDR obj = new DiasPedidosLineaCreditoCDR();
                    obj.IDDias = Convert.ToInt32(rd["ID_DIAS"]);
                    obj.Nombre = Convert.ToString(rd["NOMBRE_DIA"]);
                    obj.Estado = Convert.ToBoolean(rd["ESTADO"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaDiasActivosLineaCreditoCDR), "USP_LISTA_DIAS_ACTIVOS_LINEACREDITO", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Same three-column mapping, fed by USP_LISTA_DIAS_ACTIVOS_EMERGENCIA.
        /// </summary>
        public List<DiasPedidosLineaCreditoCDR> ListaDiasActivosEmergencia()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DiasPedidosLineaCreditoCDR> rpt = new List<DiasPedidosLineaCreditoCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DIAS_ACTIVOS_EMERGENCIA", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DiasPedidosLineaCreditoCDR obj = new DiasPedidosLineaCreditoCDR();
                    obj.IDDias = Convert.ToInt32(rd["ID_DIAS"]);
                    obj.Nombre = Convert.ToString(rd["NOMBRE_DIA"]);
                    obj.Estado = Convert.ToBoolean(rd["ESTADO"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaDiasActivosEmergencia), "USP_LISTA_DIAS_ACTIVOS_EMERGENCIA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public List<FechaPedidoComisionCDR> ListaFechasPedidoComisionCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<FechaPedidoComisionCDR> rpt = new List<FechaPedidoComisionCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_FECHAS_PEDIDO_COMISION_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    FechaPedidoComisionCDR obj = new FechaPedidoComisionCDR();
                    obj.ID_Pedido = Convert.ToInt32(rd["ID_FECHAS"]);
                    obj.FechaInicio = rd["FECHA_INICIO"].ToString();
                    obj.FechaFin = rd["FECHA_FIN"].ToString();
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaFechasPedidoComisionCDR), "USP_LISTA_FECHAS_PEDIDO_COMISION_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Overwrites both dates of the range identified by ID_Pedido, passing them as text in
        /// whatever format the model holds.
        /// </summary>
        public bool ActualizarFechasPedidoComision(FechaPedidoComisionCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_FECHAS_PEDIDO_COMISION_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDFECHAS", objCDR.ID_Pedido);
                cmd.Parameters.AddWithValue("@FECHA_INICIO", objCDR.FechaInicio);
                cmd.Parameters.AddWithValue("@FECHA_FIN", objCDR.FechaFin);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarFechasPedidoComision), "USP_UPDATE_FECHAS_PEDIDO_COMISION_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public List<ComisionLineaCDR> ListaComisionLineaByCDR(string dniCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<ComisionLineaCDR> rpt = new List<ComisionLineaCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_SALDO_COMISIONES_LC_BY_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", dniCDR);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    ComisionLineaCDR obj = new ComisionLineaCDR();
                    obj.Comision = Convert.ToDouble(rd["COMISION"]);
                    obj.LineaCredito = Convert.ToDouble(rd["LINEA_CREDITO"]);
                    obj.AbstencionComision = Convert.ToDouble(rd["ABSTENCION_COMISION"]);
                    obj.AbstencionLineaCredito = Convert.ToDouble(rd["ABSTENCION_LINEA_CREDITO"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaComisionLineaByCDR), "USP_OBTENER_SALDO_COMISIONES_LC_BY_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Reads the comision and line amounts linked to one CDR document into
        /// SustraccionComisionesLC objects. Only Monto_Comision and Monto_LC are filled.
        /// </summary>
        public List<SustraccionComisionesLC> ListaSustraccionComisionLineaByCDR(string dniCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<SustraccionComisionesLC> rpt = new List<SustraccionComisionesLC>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_SUSTRACCION_COMICIONES_LC_BY_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", dniCDR);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    SustraccionComisionesLC obj = new SustraccionComisionesLC();
                    // A NULL MONTO_COMISION or MONTO_LC becomes 0 rather than throwing, so, for
                    // example, a row holding NULL and 12.5 yields 0 and 12.5.
                    obj.Monto_Comision = rd["MONTO_COMISION"] == DBNull.Value ? 0 : Convert.ToDouble(rd["MONTO_COMISION"]);
                    obj.Monto_LC = rd["MONTO_LC"] == DBNull.Value ? 0 : Convert.ToDouble(rd["MONTO_LC"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaSustraccionComisionLineaByCDR), "USP_OBTENER_SUSTRACCION_COMICIONES_LC_BY_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Inserts one SustraccionComisionesLC entry for a period, order and CDR. The amount sent
        /// is Monto_General, not the Monto_Comision or Monto_LC that the listing above fills, and
        /// Concepto and Descripcion go along with it.
        /// </summary>
        public bool RegistrarSustraccionComisionesLC(SustraccionComisionesLC objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_SUSTRACCION_SALDO", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDPERIODO_CDR", objCDR.IdPeriodo);
                cmd.Parameters.AddWithValue("@IDPEDIDO", objCDR.IdPedido);
                cmd.Parameters.AddWithValue("@CDR", objCDR.DniCDR);
                cmd.Parameters.AddWithValue("@FECHA", objCDR.Fecha);
                cmd.Parameters.AddWithValue("@MONTO", objCDR.Monto_General);

                cmd.Parameters.AddWithValue("@CONCEPTO", objCDR.Concepto);
                cmd.Parameters.AddWithValue("@DESCRIPCION", objCDR.Descripcion);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistrarSustraccionComisionesLC), "USP_REGISTRO_SUSTRACCION_SALDO", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Inserts the personal data of a CDR. Every string is trimmed before sending, so each of
        /// the five must be non-null. A null one throws NullReferenceException inside the try, and
        /// it is then logged and rethrown like a database error.
        /// </summary>
        public bool RegistrarDatosPersonalesCDR(DatosPersonalesCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("REGISTRO_DATOS_PERSONALES_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI_CDR", objCDR.DniCDR.Trim());
                cmd.Parameters.AddWithValue("@NOMBRES", objCDR.Nombres.Trim());
                cmd.Parameters.AddWithValue("@APELLIDO_PAT", objCDR.ApellidoPat.Trim());
                cmd.Parameters.AddWithValue("@APELLIDO_MAT", objCDR.ApellidoMat.Trim());
                cmd.Parameters.AddWithValue("@DOCUMENTO", objCDR.Documento.Trim());

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistrarDatosPersonalesCDR), "REGISTRO_DATOS_PERSONALES_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Maps twelve columns for one document, trimming every string. Convert.ToString turns NULL
        /// into an empty string, so callers get non-null strings. That also lets an object read
        /// here be passed straight to ActualizarDatosPersonalesCDR, whose Trim calls need non-null
        /// values.
        /// </summary>
        public List<DatosPersonalesCDR> ListaDatosPersonalesCDR(string dniCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DatosPersonalesCDR> rpt = new List<DatosPersonalesCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DATOS_PERSONALES_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI_CDR", dniCDR);

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DatosPersonalesCDR obj = new DatosPersonalesCDR();
                    obj.IdDatos = Convert.ToInt32(rd["ID_DATOS"]);
                    obj.DniCDR = Convert.ToString(rd["DNI_CDR"]).Trim();
                    obj.Nombres = Convert.ToString(rd["NOMBRES"]).Trim();
                    obj.ApellidoPat = Convert.ToString(rd["APELLIDO_PAT"]).Trim();
                    obj.ApellidoMat = Convert.ToString(rd["APELLIDO_MAT"]).Trim();
                    obj.Documento = Convert.ToString(rd["DOCUMENTO"]).Trim();

                    obj.Apodo = Convert.ToString(rd["Apodo"]).Trim();
                    obj.Direccion = Convert.ToString(rd["Direccion"]).Trim();
                    // IdPS is read from the IdGartaTia column.
                    obj.IdPS = Convert.ToString(rd["IdGartaTia"]).Trim();

                    obj.DocExtorno = Convert.ToString(rd["DOCUMENTO_EXTORNO"]).Trim();
                    obj.RazonExtorno = Convert.ToString(rd["RAZON_EXTORNO"]).Trim();
                    obj.DirExtorno = Convert.ToString(rd["DIRECCION_EXTORNO"]).Trim();

                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new DatosPersonalesCDR());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaDatosPersonalesCDR), "USP_LISTA_DATOS_PERSONALES_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Updates the personal data keyed by DniCDR and also sends the three extorno fields that
        /// RegistrarDatosPersonalesCDR leaves out. All eight strings are trimmed, so each must be
        /// non-null.
        /// </summary>
        public bool ActualizarDatosPersonalesCDR(DatosPersonalesCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("UPDATE_DATOS_PERSONALES_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI_CDR", objCDR.DniCDR.Trim());
                cmd.Parameters.AddWithValue("@NOMBRES", objCDR.Nombres.Trim());
                cmd.Parameters.AddWithValue("@APELLIDO_PAT", objCDR.ApellidoPat.Trim());
                cmd.Parameters.AddWithValue("@APELLIDO_MAT", objCDR.ApellidoMat.Trim());
                cmd.Parameters.AddWithValue("@DOCUMENTO", objCDR.Documento.Trim());

                cmd.Parameters.AddWithValue("@DOC_EXTORNO", objCDR.DocExtorno.Trim());
                cmd.Parameters.AddWithValue("@RAZON_EXTORNO", objCDR.RazonExtorno.Trim());
                cmd.Parameters.AddWithValue("@DIR_EXTORNO", objCDR.DirExtorno.Trim());

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarDatosPersonalesCDR), "UPDATE_DATOS_PERSONALES_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        public void RegistroDatosPagoEfectivoCDR(DatosPagoEfectivoCDR objCDR)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("REGISTRO_DATOS_PAGO_EFECTIVO_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDPEDIDO", objCDR.IdDatos);
                cmd.Parameters.AddWithValue("@DNICDR", objCDR.DniCDR);
                cmd.Parameters.AddWithValue("@FECHACREACION", objCDR.FechaCreacion);
                cmd.Parameters.AddWithValue("@FECHAEXPIRACION", objCDR.FechaExpiracion);
                cmd.Parameters.AddWithValue("@CIP", objCDR.CIP);
                cmd.Parameters.AddWithValue("@MONTO", objCDR.Monto);
                cmd.Parameters.AddWithValue("@CODE_STATUS", "");
                conn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistroDatosPagoEfectivoCDR), "REGISTRO_DATOS_PAGO_EFECTIVO_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Lists one document's payment records. Dates arrive as text in FechaCreacionStr and
        /// FechaExpiracionStr, while FechaCreacion and FechaExpiracion, which
        /// RegistroDatosPagoEfectivoCDR sends, keep their defaults. ID_DATOS is the key
        /// ActualizarDatosCompraPE_CDR expects.
        /// </summary>
        public List<DatosPagoEfectivoCDR> ListaPedidosPE(string dniCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DatosPagoEfectivoCDR> rpt = new List<DatosPagoEfectivoCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PEDIDOS_PE_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", dniCDR);

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DatosPagoEfectivoCDR obj = new DatosPagoEfectivoCDR();
                    obj.IdDatos = Convert.ToInt32(rd["ID_DATOS"]);
                    obj.FechaCreacionStr = Convert.ToString(rd["FECHACREACION"]);
                    obj.FechaExpiracionStr = Convert.ToString(rd["FECHAEXPIRACION"]);
                    obj.CIP = Convert.ToString(rd["CIP"]);
                    obj.Monto = Convert.ToDouble(rd["MONTO"]);
                    obj.EstadoPedido = Convert.ToString(rd["ESTADO"]);

                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new DatosPagoEfectivoCDR());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaPedidosPE), "USP_LISTA_PEDIDOS_PE_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Same shape as ListaPedidosPE, but keyed by id_solicitud and carrying REFERENCE and URL
        /// where the other list carries ID_DATOS and CIP.
        /// </summary>
        public List<DatosTupayCDR> ListaPedidosTupay_YW(string dniCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DatosTupayCDR> rpt = new List<DatosTupayCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PEDIDOS_TUPAY_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", dniCDR);

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DatosTupayCDR obj = new DatosTupayCDR();
                    obj.IdSolicitud = Convert.ToInt32(rd["id_solicitud"]);
                    obj.FechaCreacionStr = Convert.ToString(rd["FECHACREACION"]);
                    obj.FechaExpiracionStr = Convert.ToString(rd["FECHAEXPIRACION"]);
                    obj.Reference = Convert.ToString(rd["REFERENCE"]);
                    obj.Monto = Convert.ToDouble(rd["MONTO"]);
                    obj.EstadoPedido = Convert.ToString(rd["ESTADO"]);
                    obj.URL = Convert.ToString(rd["URL"]);

                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new DatosTupayCDR());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaPedidosPE), "USP_LISTA_PEDIDOS_TUPAY_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Marks the row identified by idDatos with a payment date and an operation number, both
        /// passed as text.
        /// </summary>
        public bool ActualizarDatosCompraPE_CDR(int idDatos, string fechapago, string numoperacion)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_APROBACION_PAGO_EFECTIVO_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_DATOS", idDatos);
                cmd.Parameters.AddWithValue("@NUM_OPERACION", numoperacion);
                cmd.Parameters.AddWithValue("@FECHAPAGADA", fechapago);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarDatosCompraPE_CDR), "USP_APROBACION_PAGO_EFECTIVO_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Lists the purchases returned by USP_LISTA_COMPRAS_NOTIFICADAS_CDR_PAGOEFECTIVO.
        /// FECHASOLICITUD goes through Convert.ToDateTime, so Fecha is a real DateTime here, unlike
        /// the text dates elsewhere. CIP is filled and Reference is not.
        /// </summary>
        public List<DatosProcesamientoComprasCDR> ListaDatosProcesamientoComprasCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DatosProcesamientoComprasCDR> rpt = new List<DatosProcesamientoComprasCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRAS_NOTIFICADAS_CDR_PAGOEFECTIVO", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DatosProcesamientoComprasCDR obj = new DatosProcesamientoComprasCDR();
                    obj.IdPedido = Convert.ToInt32(rd["IDSOLICITUD"]);
                    obj.DniCDR = Convert.ToString(rd["DNICDR"]);
                    obj.TipoCompra = Convert.ToString(rd["TipoCompra"]);
                    obj.Monto = Convert.ToDouble(rd["MONTO"]);
                    obj.Fecha = Convert.ToDateTime(rd["FECHASOLICITUD"]);
                    obj.CIP = Convert.ToString(rd["CIP"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new DatosProcesamientoComprasCDR());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaDatosProcesamientoComprasCDR), "USP_LISTA_COMPRAS_NOTIFICADAS_CDR_PAGOEFECTIVO", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Mirror of ListaDatosProcesamientoComprasCDR for USP_LISTA_COMPRAS_NOTIFICADAS_CDR_TUPAY.
        /// It fills Reference instead of CIP, so code handling both lists has to check the matching
        /// property.
        /// </summary>
        public List<DatosProcesamientoComprasCDR> ListaDatosProcesamientoComprasCDR_Tupay()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DatosProcesamientoComprasCDR> rpt = new List<DatosProcesamientoComprasCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRAS_NOTIFICADAS_CDR_TUPAY", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DatosProcesamientoComprasCDR obj = new DatosProcesamientoComprasCDR();
                    obj.IdPedido = Convert.ToInt32(rd["IDSOLICITUD"]);
                    obj.DniCDR = Convert.ToString(rd["DNICDR"]);
                    obj.TipoCompra = Convert.ToString(rd["TipoCompra"]);
                    obj.Monto = Convert.ToDouble(rd["MONTO"]);
                    obj.Fecha = Convert.ToDateTime(rd["FECHASOLICITUD"]);
                    obj.Reference = Convert.ToString(rd["REFERENCE"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new DatosProcesamientoComprasCDR());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaDatosProcesamientoComprasCDR_Tupay), "USP_LISTA_COMPRAS_NOTIFICADAS_CDR_TUPAY", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Fills only IdDatos and DniCDR. IdDatos is the value EliminarDatosComprasExpiradasCDR
        /// takes, which suggests listing first and then deleting each row.
        /// </summary>
        public List<DatosPagoEfectivoCDR> ListaComprasExpiradasCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DatosPagoEfectivoCDR> rpt = new List<DatosPagoEfectivoCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_COMPRAS_EXPIRADAS_CDR_PE", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DatosPagoEfectivoCDR obj = new DatosPagoEfectivoCDR();
                    obj.IdDatos = Convert.ToInt32(rd["ID_DATOS"]);
                    obj.DniCDR = Convert.ToString(rd["DNICDR"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new DatosPagoEfectivoCDR());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaComprasExpiradasCDR), "USP_LISTA_COMPRAS_EXPIRADAS_CDR_PE", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public void EliminarDatosComprasExpiradasCDR(int IdPedido)
        {
            SqlConnection conn = null;
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_DATOS_COMPRAS_EXPERIDAS_CDR_PE", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_DATOS", IdPedido);
                conn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(EliminarDatosComprasExpiradasCDR), "USP_ELIMINAR_DATOS_COMPRAS_EXPERIDAS_CDR_PE", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Maps one order's data into DatosCompraPE_IDOP, trimming every field. FECHASOLICITUD is
        /// kept as culture-formatted text rather than a DateTime.
        /// </summary>
        public List<DatosCompraPE_IDOP> ListaDatosCompra_YW(int IdPedido)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DatosCompraPE_IDOP> rpt = new List<DatosCompraPE_IDOP>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("OBTENER_DATOS_COMPRA_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDPEDIDO", IdPedido);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DatosCompraPE_IDOP obj = new DatosCompraPE_IDOP();
                    obj.FechaPedido = Convert.ToString(rd["FECHASOLICITUD"]).Trim();
                    obj.IdGartaTia = Convert.ToString(rd["IdGartaTia"]).Trim();
                    obj.Direccion = Convert.ToString(rd["Direccion"]).Trim();
                    obj.DocExtorno = Convert.ToString(rd["DOCUMENTO_EXTORNO"]).Trim();
                    obj.RazonExtorno = Convert.ToString(rd["RAZON_EXTORNO"]).Trim();
                    obj.DirExtorno = Convert.ToString(rd["DIRECCION_EXTORNO"]).Trim();
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new DatosCompraPE_IDOP());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), "ListaDatosCompraPE_IDOP", "OBTENER_DATOS_COMPRA_CDR_PE", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Reduces stock for every product in listaStock within one transaction and returns the
        /// last RESULT the procedure reported. Processing stops at the first item whose result is
        /// not "1", and the whole batch is then rolled back, so stock changes either all persist or
        /// none do.
        /// </summary>
        public string DescontarStockCDR(List<StockProductosRegistro> listaStock, string dniCDR)
        {
            // Starting at "1" lets the loop run for the first item; the inline note names "0" as
            // the failure value.
            string rpt = "1"; //0:NOK//1:OK
            int Contador = 0;

            SqlConnection conn = null;
            SqlDataReader rd = null;
            SqlTransaction transaccion = null;
            try
            {

                conn = Conexion.getInstance().Conectar();
                conn.Open();
                transaccion = conn.BeginTransaction();

                // For a list of three where the second item returns "0", the first item runs and
                // keeps "1", the second sets "0", and the condition fails before the third item is
                // tried.
                while (rpt == "1" && Contador < listaStock.Count())
                {
                    // Clearing the result before each call means that a procedure returning no row
                    // leaves an empty value. That stops the loop and leads to a rollback.
                    rpt = "";
                    // The reduction is quantity times UP, both converted to int; for example,
                    // cantidad 3 and UP 12 send 36. A value that cannot be converted throws, which
                    // rolls back everything done so far.
                    int CantidadReduccion = (Convert.ToInt32(listaStock[Contador].cantidad) * Convert.ToInt32(listaStock[Contador].UP));
                    SqlCommand cmd = new SqlCommand("USP_REDUCIR_STOCK_PLANTA", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@IDPRODUCTO", listaStock[Contador].codigo);
                    cmd.Parameters.AddWithValue("@CANTIDAD", CantidadReduccion);
                    cmd.Parameters.AddWithValue("@DNICDR", dniCDR);
                    // Enlisting in the transaction is required on this connection and is what lets
                    // a later Rollback undo earlier items.
                    cmd.Transaction = transaccion;
                    // Zero removes the timeout, so a long stock update waits instead of failing
                    // after 30 seconds.
                    cmd.CommandTimeout = 0;
                    rd = cmd.ExecuteReader();
                    while (rd.Read())
                    {
                        rpt = Convert.ToString(rd["RESULT"]);
                    }
                    // Unless multiple active result sets are enabled, a connection allows only one
                    // open reader. The next ExecuteReader or the Commit would fail while this
                    // reader stayed open.
                    rd.Close();
                    Contador++;
                }
                // An empty list skips the loop, so the result is still "1", an empty transaction
                // commits, and "1" is returned.
                if (rpt == "1")
                {
                    transaccion.Commit();
                }
                else
                {
                    // Any result other than "1" undoes the reductions already applied in this
                    // call; the failing value is still returned to the caller.
                    transaccion.Rollback();
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions such as conversion or database errors, undoing all applied
                // reductions before logging and rethrowing.
                transaccion.Rollback();
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(DescontarStockCDR), "USP_REDUCIR_STOCK_PLANTA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;

        }

        /// <summary>
        /// Returns true when the procedure reports a nonzero CANTIDAD for the document and payment
        /// type, and false when it reports 0. With no row at all, the initial true is returned.
        /// </summary>
        public bool CantidadPendientesCDR_TipoPago(string dniCDR, int TipoPago)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            bool rpt = true;
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CANTIDAD_PENDIENTES_PEDIDO_CDR_BY_TIPOPAGO", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TIPO_PAGO", TipoPago);
                cmd.Parameters.AddWithValue("@DNICDR", dniCDR);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    int cantNP = Convert.ToInt32(rd["CANTIDAD"]);
                    // For example, CANTIDAD 2 gives true and CANTIDAD 0 gives false. With several
                    // rows, the last one decides.
                    rpt = (cantNP == 0) ? false : true;
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(CantidadPendientesCDR_TipoPago), "USP_CANTIDAD_PENDIENTES_PEDIDO_CDR_BY_TIPOPAGO", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Same three-column day mapping, read from USP_LISTA_DIAS_CONDICION_EMERGENCIA. These rows
        /// are the ones ActualizarCondicionEmergencia edits.
        /// </summary>
        public List<DiasPedidosLineaCreditoCDR> ListaDiasCondicionEmergencia()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DiasPedidosLineaCreditoCDR> rpt = new List<DiasPedidosLineaCreditoCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DIAS_CONDICION_EMERGENCIA", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DiasPedidosLineaCreditoCDR obj = new DiasPedidosLineaCreditoCDR();
                    obj.IDDias = Convert.ToInt32(rd["ID_DIAS"]);
                    obj.Nombre = Convert.ToString(rd["NOMBRE_DIA"]);
                    obj.Estado = Convert.ToBoolean(rd["ESTADO"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaDiasCondicionEmergencia), "USP_LISTA_DIAS_CONDICION_EMERGENCIA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Sets ESTADO for one day by IDDias, through the emergency-condition procedure rather than
        /// the one ActualizarEstadoDiasPedidoLC uses.
        /// </summary>
        public bool ActualizarCondicionEmergencia(DiasPedidosLineaCreditoCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_DIAS_CONDICION_EMERGENCIA", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID_DIA", objCDR.IDDias);
                cmd.Parameters.AddWithValue("@ESTADO", objCDR.Estado);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarCondicionEmergencia), "USP_UPDATE_DIAS_CONDICION_EMERGENCIA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Returns FECHA for the document as culture-formatted text. The last row wins, and the
        /// result is empty when no row comes back or the value is NULL.
        /// </summary>
        public string GetUltimaFechaCompraCDR(string documento)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            string rpt = "";
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_MAX_FECHAPEDIDO_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToString(rd["FECHA"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(GetUltimaFechaCompraCDR), "USP_GET_MAX_FECHAPEDIDO_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Maps the same twelve trimmed columns as ListaDatosPersonalesCDR, but takes no filter, so
        /// it lists every row the procedure returns.
        /// </summary>
        public List<DatosPersonalesCDR> ListaDatosPersonalesCDR_Admin()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<DatosPersonalesCDR> rpt = new List<DatosPersonalesCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DATOS_PERSONALES_CDR_ADMIN", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    DatosPersonalesCDR obj = new DatosPersonalesCDR();
                    obj.IdDatos = Convert.ToInt32(rd["ID_DATOS"]);
                    obj.DniCDR = Convert.ToString(rd["DNI_CDR"]).Trim();
                    obj.Nombres = Convert.ToString(rd["NOMBRES"]).Trim();
                    obj.ApellidoPat = Convert.ToString(rd["APELLIDO_PAT"]).Trim();
                    obj.ApellidoMat = Convert.ToString(rd["APELLIDO_MAT"]).Trim();
                    obj.Documento = Convert.ToString(rd["DOCUMENTO"]).Trim();

                    obj.Apodo = Convert.ToString(rd["Apodo"]).Trim();
                    obj.Direccion = Convert.ToString(rd["Direccion"]).Trim();
                    obj.IdPS = Convert.ToString(rd["IdGartaTia"]).Trim();

                    obj.DocExtorno = Convert.ToString(rd["DOCUMENTO_EXTORNO"]).Trim();
                    obj.RazonExtorno = Convert.ToString(rd["RAZON_EXTORNO"]).Trim();
                    obj.DirExtorno = Convert.ToString(rd["DIRECCION_EXTORNO"]).Trim();

                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new DatosPersonalesCDR());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaDatosPersonalesCDR_Admin), "USP_LISTA_DATOS_PERSONALES_CDR_ADMIN", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public void ActualizarDatosPersonalesCDR_ADMIN(DatosPersonalesCDR objCDR)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_DATOS_PERSONALES_CDR_ADMIN", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID_DATOS", objCDR.IdDatos);
                cmd.Parameters.AddWithValue("@DOCUMENTO", objCDR.Documento.Trim());
                cmd.Parameters.AddWithValue("@NOMBRES", objCDR.Nombres.Trim());
                cmd.Parameters.AddWithValue("@APELLIDO_PAT", objCDR.ApellidoPat.Trim());
                cmd.Parameters.AddWithValue("@APELLIDO_MAT", objCDR.ApellidoMat.Trim());
                cmd.Parameters.AddWithValue("@DOCUMENTO_EXTORNO", objCDR.DocExtorno.Trim());
                cmd.Parameters.AddWithValue("@RAZON_EXTORNO", objCDR.RazonExtorno.Trim());
                cmd.Parameters.AddWithValue("@DIR_EXTORNO", objCDR.DirExtorno.Trim());

                conn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarDatosPersonalesCDR_ADMIN), "USP_UPDATE_DATOS_PERSONALES_CDR_ADMIN", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }


        /// <summary>
        /// Same mapping as ListaFechasPedidoComisionCDR, but over the evaluation ranges. ID_Pedido
        /// again holds ID_FECHAS.
        /// </summary>
        public List<FechaPedidoComisionCDR> ListaFechasEvaluacionPedidoCDR()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<FechaPedidoComisionCDR> rpt = new List<FechaPedidoComisionCDR>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_FECHAS_EVALUACION_PEDIDO_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    FechaPedidoComisionCDR obj = new FechaPedidoComisionCDR();
                    obj.ID_Pedido = Convert.ToInt32(rd["ID_FECHAS"]);
                    obj.FechaInicio = rd["FECHA_INICIO"].ToString();
                    obj.FechaFin = rd["FECHA_FIN"].ToString();
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaFechasEvaluacionPedidoCDR), "USP_LISTA_FECHAS_EVALUACION_PEDIDO_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Overwrites both dates of the evaluation range identified by ID_Pedido.
        /// </summary>
        public bool ActualizarFechasEvaluacionPedidoCDR(FechaPedidoComisionCDR objCDR)
        {
            bool rpt = false;
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_FECHAS_EVALUACION_PEDIDO_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDFECHAS", objCDR.ID_Pedido);
                cmd.Parameters.AddWithValue("@FECHA_INICIO", objCDR.FechaInicio);
                cmd.Parameters.AddWithValue("@FECHA_FIN", objCDR.FechaFin);

                conn.Open();
                cmd.ExecuteNonQuery();
                rpt = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarFechasEvaluacionPedidoCDR), "USP_UPDATE_FECHAS_EVALUACION_PEDIDO_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Returns the integer VALIDAR for the document, keeping the last row, or 0 when no row
        /// comes back. What each value means is defined by the procedure.
        /// </summary>
        public int CondicionPedidosCDR(string documento)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            int rpt = 0;
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CONDICION_PEDIDOS_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", documento);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToInt32(rd["VALIDAR"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(CondicionPedidosCDR), "USP_CONDICION_PEDIDOS_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Asks the procedure to check montoValidar for the document and returns its VALIDAR
        /// integer. It returns 0 when no row comes back, and a NULL VALIDAR throws.
        /// </summary>
        public int ValidacionMontoPedidoYW(string documento, double montoValidar)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            int rpt = 0;
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_VALIDAR_MONTO_SD_PEDIDO_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", documento);
                cmd.Parameters.AddWithValue("@MONTO_VAL", montoValidar);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToInt32(rd["VALIDAR"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ValidacionMontoPedidoYW), "USP_VALIDAR_MONTO_SD_PEDIDO_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public double CalculoInversionCDR(string documento)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            double rpt = 0;
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_INVERSION_CDR", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI_CDR", documento);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToDouble(rd["RESULTADO"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(CalculoInversionCDR), "USP_GET_INVERSION_CDR", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Sums, inside the procedure, the MONTO for a document between two dates passed as text. A
        /// NULL MONTO and a missing row both give 0, so for example an empty range yields 0 rather
        /// than an exception.
        /// </summary>
        public double CalculoAdicionalCDR_Fecha(string documento, string fecha_inicio, string fecha_fin)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            double rpt = 0;
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_PEDIDOS_ADICIONAL_FECHAS", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CDR", documento);
                cmd.Parameters.AddWithValue("@FECHA_INICIO", fecha_inicio);
                cmd.Parameters.AddWithValue("@FECHA_FIN", fecha_fin);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = rd["MONTO"] == DBNull.Value ? 0 : Convert.ToDouble(rd["MONTO"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(CalculoAdicionalCDR_Fecha), "USP_PEDIDOS_ADICIONAL_FECHAS", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Builds the product report for a document and IDP. All eight columns, quantities and
        /// amounts included, are stored as strings produced by Convert.ToString, so numbers arrive
        /// formatted with the current culture and must be parsed before any arithmetic.
        /// </summary>
        public List<ProdMasVendidos_YW> ListaProdMasVendidos_YW(string dniCDR, int IDP)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<ProdMasVendidos_YW> rpt = new List<ProdMasVendidos_YW>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REPORTE_PROD_MAS_VENDIDOS_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", dniCDR);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    ProdMasVendidos_YW obj = new ProdMasVendidos_YW();
                    obj.Nombre = Convert.ToString(rd["NOMBRE"]);
                    obj.Linea = Convert.ToString(rd["LINEA"]);
                    obj.Uni_Real = Convert.ToString(rd["CANT_REAL"]);
                    obj.Monto_Real = Convert.ToString(rd["SUBT_REAL"]);
                    obj.Uni_Promo = Convert.ToString(rd["CANT_PROMO"]);
                    obj.Monto_Promo = Convert.ToString(rd["SUBT_PROMO"]);
                    obj.Total_Uni = Convert.ToString(rd["TOTAL_UNI"]);
                    obj.Total_Monto = Convert.ToString(rd["TOTAL_MON"]);

                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new ProdMasVendidos_YW());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaProdMasVendidos_YW), "USP_REPORTE_PROD_MAS_VENDIDOS_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Adds every row the procedure returns. No count limit is applied in this code, so the
        /// size of the list depends entirely on the procedure. The package name comes from the
        /// Packete column, and all values are kept as text.
        /// </summary>
        public List<Top50Clientes> ListaTOP50_YW(string dniCDR, int IDP)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<Top50Clientes> rpt = new List<Top50Clientes>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REPORTE_TOP50_CLIENTES_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNICDR", dniCDR);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    Top50Clientes obj = new Top50Clientes();
                    obj.Nombres = Convert.ToString(rd["NOMBRES"]);
                    obj.Paquete = Convert.ToString(rd["Packete"]);
                    obj.NumPedidos = Convert.ToString(rd["CANT"]);
                    obj.MontoFacturado = Convert.ToString(rd["MONTO"]);
                    obj.PuntajeAcumulado = Convert.ToString(rd["SUM_PUNTOS"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new Top50Clientes());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaTOP50_YW), "USP_REPORTE_TOP50_CLIENTES_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Lists the configured amounts with id and description. Id is the key
        /// Actualizar_Monto_Validacion_YW takes.
        /// </summary>
        public List<MontosValidacion> ListaMontoValidacion_YW()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<MontosValidacion> rpt = new List<MontosValidacion>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_VALIDACION_MONTOS_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    MontosValidacion obj = new MontosValidacion();
                    obj.Id = Convert.ToInt32(rd["ID"]);
                    obj.Monto = Convert.ToDouble(rd["MONTO"]);
                    obj.Descripcion = Convert.ToString(rd["DESCRIPCION"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                rpt.Add(new MontosValidacion());
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaMontoValidacion_YW), "USP_LISTA_VALIDACION_MONTOS_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Adds a validation amount. The description is sent as given, whereas the update method
        /// below trims it.
        /// </summary>
        public void Registro_Monto_Validacion_YW(double monto, string descripcion)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_VALIDACION_MONTOS_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@MONTO", monto);
                cmd.Parameters.AddWithValue("@DESCRIPCION", descripcion);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(Registro_Monto_Validacion_YW), "USP_REGISTRO_VALIDACION_MONTOS_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Edits the amount and description of the row identified by id. descripcion is trimmed, so
        /// it must be non-null.
        /// </summary>
        public void Actualizar_Monto_Validacion_YW(int id, double monto, string descripcion)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_VALIDACION_MONTOS_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cmd.Parameters.AddWithValue("@DESCRIPCION", descripcion.Trim());

                conn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(Actualizar_Monto_Validacion_YW), "USP_ACTUALIZAR_VALIDACION_MONTOS_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }


        /// <summary>
        /// Fills only IdGartaTia, apodo and numeroDoc on each Cliente; every other property keeps
        /// its default.
        /// </summary>
        public List<Cliente> ListaYW_by_Distrito(string distrito)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<Cliente> rpt = new List<Cliente>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_YW_BY_DISTRITO", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DISTRITO", distrito);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    Cliente obj = new Cliente();
                    obj.IdGartaTia = Convert.ToString(rd["IdGartaTia"]);
                    obj.apodo = Convert.ToString(rd["Apodo"]);
                    obj.numeroDoc = Convert.ToString(rd["NumeroDoc"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListaYW_by_Distrito), "USP_LISTA_YW_BY_DISTRITO", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Fetches data for the IdGartaTia passed in, filling only IdGartaTia, direccion and
        /// celular. It still returns a list, which is empty when no row matches.
        /// </summary>
        public List<Cliente> Lista_Datos_YW_by_id(string id)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<Cliente> rpt = new List<Cliente>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_INFO_YW_BY_DALTARA", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IdGartaTia", id);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    Cliente obj = new Cliente();
                    obj.IdGartaTia = Convert.ToString(rd["IdGartaTia"]);
                    obj.direccion = Convert.ToString(rd["Direccion"]);
                    obj.celular = Convert.ToString(rd["Celular"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(Lista_Datos_YW_by_id), "USP_INFO_YW_BY_DALTARA", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }


        /// <summary>
        /// Lists every hour limit with its id and name. HORAS goes through Convert.ToInt32 here, so
        /// a NULL throws, while GetHorasLimiteYW tolerates it.
        /// </summary>
        public List<Horas_Limite_YW> Lista_Horas_Limite_YW()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<Horas_Limite_YW> rpt = new List<Horas_Limite_YW>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_HORAS_LIMITE_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    Horas_Limite_YW obj = new Horas_Limite_YW();
                    obj.Id = Convert.ToInt32(rd["ID"]);
                    obj.NombreYW = Convert.ToString(rd["NOMBRE_YW"]);
                    obj.Horas = Convert.ToInt32(rd["HORAS"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(Lista_Horas_Limite_YW), "USP_LISTA_HORAS_LIMITE_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public Horas_Limite_YW GetHorasLimiteYW(string idps)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            Horas_Limite_YW rpt = new Horas_Limite_YW();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_HORAS_LIMITE_BY_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IDPS", idps);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    // DBNull.ToString gives an empty string, so a NULL HORAS yields Horas 0 and
                    // Msg "BAD", while a stored 48 yields 48 and "OK". With no row at all, neither
                    // property is assigned and the object keeps its constructor defaults.
                    rpt.Horas = rd["HORAS"].ToString() == "" ? 0 : Convert.ToInt32(rd["HORAS"]);
                    rpt.Msg = rd["HORAS"].ToString() == "" ? "BAD" : "OK";
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(GetHorasLimiteYW), "USP_GET_HORAS_LIMITE_BY_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Registers an hour limit keyed by DocumentoYW, not Id, and returns the MSG text the
        /// procedure selects. The last row wins, and the result is empty when none comes back.
        /// </summary>
        public string RegistrarLimiteHoras_YW(Horas_Limite_YW objCDR)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            string rpt = "";

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRAR_HORAS_LIMITE_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DOCUMENTO", objCDR.DocumentoYW);
                cmd.Parameters.AddWithValue("@HORAS", objCDR.Horas);

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToString(rd["MSG"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(RegistrarLimiteHoras_YW), "USP_REGISTRAR_HORAS_LIMITE_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        /// <summary>
        /// Changes the hours of the row identified by Id. The document is not sent, so the row's
        /// owner stays as it is.
        /// </summary>
        public void ActualizarLimiteHoras_YW(Horas_Limite_YW objCDR)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_HORAS_LIMITE_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID", objCDR.Id);
                cmd.Parameters.AddWithValue("@HORAS", objCDR.Horas);

                conn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ActualizarLimiteHoras_YW), "USP_ACTUALIZAR_HORAS_LIMITE_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Deletes the hour limit with the given id. Nothing signals whether a row existed.
        /// </summary>
        public void EliminarLimiteHoras_YW(int id)
        {
            SqlConnection conn = null;

            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_HORAS_LIMITE_YW", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID", id);

                conn.Open();
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(EliminarLimiteHoras_YW), "USP_ELIMINAR_HORAS_LIMITE_YW", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }


        /// <summary>
        /// Returns one object per row, holding only its IdGartaTia.
        /// </summary>
        public List<YW_Automatic_Download> ListExceptionYW_Automatic_Download()
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            List<YW_Automatic_Download> rpt = new List<YW_Automatic_Download>();
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LIST_EXCEPTION_YW_AUTOMATIC_DOWNLOAD", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    YW_Automatic_Download obj = new YW_Automatic_Download();
                    obj.idGartaTia = Convert.ToString(rd["IdGartaTia"]);
                    rpt.Add(obj);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(ListExceptionYW_Automatic_Download), "USP_LIST_EXCEPTION_YW_AUTOMATIC_DOWNLOAD", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }

        public double Get_Monto_SD_YW(string doc_yw)
        {
            SqlConnection conn = null;
            SqlDataReader rd = null;

            double rpt = 0;
            try
            {
                conn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("SP_Calculo_Saldo_Disponible_V2", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@YW", doc_yw);
                conn.Open();
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    rpt = Convert.ToDouble(rd["SD_Real"]);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError(nameof(CdrDAO), nameof(Get_Monto_SD_YW), "SP_Calculo_Saldo_Disponible_V2", ex.Message);
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return rpt;
        }



    }
}
