/*
 * Wraps a set of SQL Server stored procedures and a few inline queries behind one shared
 * PuntosComisionesDAO object, turning each result into Modelos types such as PuntosComisiones,
 * DatosRango, Periodo and Cliente, or into single numbers, strings and flags. Most methods use one
 * ADO.NET pattern: get a connection from Conexion.getInstance().Conectar(), build a
 * StoredProcedure SqlCommand with AddWithValue parameters, open, execute, and close in finally.
 * Errors go to Conexion.getInstance().RegistrarError; methods whose finally checks the connection
 * state and disposes the command then swallow the error, keep its message in errores and return
 * what they had gathered, while the others rethrow it. Many calls come in pairs where one variant
 * adds a period id such as @IDP. The last group uses Dapper, over
 * Connection.getInstance().Conectar() or over the "NuevoPlan" connection string, and releases the
 * connection with using.
 */
using Dapper;
using Modelos;
using GarveLor.Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using static Modelos.PuntosComisiones;

namespace Datos
{
    /// <summary>
    /// Single shared data-access object reached through getInstance; apart from errores it keeps no
    /// state between calls, and every method gets its own connection from a factory or a connection
    /// string and closes it before returning.
    /// </summary>
    public class PuntosComisionesDAO
    {
        /// <summary>
        /// Instance handed out by getInstance; stays null until the first call creates it.
        /// </summary>
        private static PuntosComisionesDAO puntosDatos;
        /// <summary>
        /// Message of the last exception caught by the methods that swallow errors instead of
        /// rethrowing; it starts empty and each later failure overwrites it.
        /// </summary>
        private string errores = "";
        /// <summary>
        /// Private constructor, so getInstance is the only way for other code to obtain the object.
        /// </summary>
        private PuntosComisionesDAO() { }

        /// <summary>
        /// Builds the object on the first call and returns that same object on every later call.
        /// </summary>
        public static PuntosComisionesDAO getInstance()
        {
            if (puntosDatos == null)
            {
                puntosDatos = new PuntosComisionesDAO();
            }

            return puntosDatos;
        }

       
        /// <summary>
        /// Runs USP_LISTADIRECTOVG for one document number and returns one PuntosComisiones per
        /// row, filling only VolumenGeneral from VG and dni from DOCUMENTO. A failure is logged,
        /// its message stored in errores, and the rows read so far are returned, so an empty list
        /// can mean either no matching rows or a failed call.
        /// </summary>
        public List<PuntosComisiones> ListaDirectosVPR(string dni)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTADIRECTOVG", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.VolumenGeneral = Convert.ToDouble(dr["VG"]);
                    objP.dni = Convert.ToString(dr["DOCUMENTO"]);
                    pList.Add(objP);
                }

                // On the normal path the reader is closed here; when an exception skips this line,
                // closing the connection in finally releases the reader instead.
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaDirectosVPR", "USP_LISTADIRECTOVG", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                // Closes only a connection that reached the Open state, then disposes both the
                // connection and the command.
                if (cn.State == ConnectionState.Open)
                {
                    cn.Close();
                }

                cn.Dispose();
                cmd.Dispose();
            }
            return pList;
        }

        public List<PuntosComisiones> ListaDirectosVPRPeriodo(string dni, int IDP)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTADIRECTOVGPERIODO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.VolumenGeneral = Convert.ToDouble(dr["VG"]);
                    objP.dni = Convert.ToString(dr["DOCUMENTO"]);
                    pList.Add(objP);
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                // The log entry names this method and procedure, so failures of the period and
                // plain variants can be told apart in the error log.
                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaDirectosVPRPeriodo", "USP_LISTADIRECTOVGPERIODO", ex.Message);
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
            return pList;
        }

        /// <summary>
        /// Returns the CANT column of USP_LISTADIRECTOSPATROCINIO as an int. The loop overwrites
        /// cant on each row, so rows with CANT 2 then 7 give 7, and no rows or a caught error give
        /// the starting 0.
        /// </summary>
        public int ListaGenerarPPDirectos(string dni)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int cant = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTADIRECTOSPATROCINIO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // Convert.ToInt32 on a NULL CANT throws InvalidCastException; the catch logs
                    // it and the method returns whatever cant held before that row.
                    cant = Convert.ToInt32(dr["CANT"]);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaGenerarPPDirectos", "USP_LISTADIRECTOSPATROCINIO", ex.Message);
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
            return cant;
        }

        public int ListaGenerarPPDirectosPeriodo(string dni, int IDP)
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int cant = 0;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTADIRECTOSPATROCINIOPERIODO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    cant = Convert.ToInt32(dr["CANT"]);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaGenerarPPDirectosPeriodo", "USP_LISTADIRECTOSPATROCINIOPERIODO", ex.Message);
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
            return cant;
        }

        /// <summary>
        /// Reads the twelve count columns canSuperiorB through canSuperiorIM of
        /// USP_LISTAUPLINERANGO into one CantidadRangoMapaRED per row. ListaCalificacion calls this
        /// and uses only the first element, so a procedure change that returns no row affects that
        /// method too.
        /// </summary>
        public List<CantidadRangoMapaRED> ListaUplinesRango(string dni)
        {

            List<CantidadRangoMapaRED> pList = new List<CantidadRangoMapaRED>();            
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTAUPLINERANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                // A CommandTimeout of 0 removes the ADO.NET limit, which is 30 seconds by default,
                // so a slow procedure makes the caller wait instead of failing with a timeout.
                cmd.CommandTimeout = 0;
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantidadRangoMapaRED objP = new CantidadRangoMapaRED();
                    // Each column goes through Convert.ToInt32, so a NULL in any of the twelve
                    // throws InvalidCastException and ends the read with only the earlier rows
                    // kept.
                    objP.canSuperiorB = Convert.ToInt32(dr["canSuperiorB"]);
                    objP.canSuperiorP = Convert.ToInt32(dr["canSuperiorP"]);
                    objP.canSuperiorO = Convert.ToInt32(dr["canSuperiorO"]);
                    objP.canSuperiorZ = Convert.ToInt32(dr["canSuperiorZ"]);
                    objP.canSuperiorR = Convert.ToInt32(dr["canSuperiorR"]);
                    objP.canSuperiorD = Convert.ToInt32(dr["canSuperiorD"]);
                    objP.canSuperiorDD = Convert.ToInt32(dr["canSuperiorDD"]);
                    objP.canSuperiorTD = Convert.ToInt32(dr["canSuperiorTD"]);
                    objP.canSuperiorDM = Convert.ToInt32(dr["canSuperiorDM"]);
                    objP.canSuperiorDDM = Convert.ToInt32(dr["canSuperiorDDM"]);
                    objP.canSuperiorTDM = Convert.ToInt32(dr["canSuperiorTDM"]);
                    objP.canSuperiorIM = Convert.ToInt32(dr["canSuperiorIM"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaUplinesRango", "USP_LISTAUPLINERANGO", ex.Message);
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
            return pList;
        }

        public List<CantidadRangoMapaRED> ListaUplinesRangoPeriodo(string dni, int IDP)
        {

            List<CantidadRangoMapaRED> pList = new List<CantidadRangoMapaRED>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTAUPLINERANGOPERIODO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.CommandTimeout = 0;
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CantidadRangoMapaRED objP = new CantidadRangoMapaRED();
                    objP.canSuperiorB = Convert.ToInt32(dr["canSuperiorB"]);
                    objP.canSuperiorP = Convert.ToInt32(dr["canSuperiorP"]);
                    objP.canSuperiorO = Convert.ToInt32(dr["canSuperiorO"]);
                    objP.canSuperiorZ = Convert.ToInt32(dr["canSuperiorZ"]);
                    objP.canSuperiorR = Convert.ToInt32(dr["canSuperiorR"]);
                    objP.canSuperiorD = Convert.ToInt32(dr["canSuperiorD"]);
                    objP.canSuperiorDD = Convert.ToInt32(dr["canSuperiorDD"]);
                    objP.canSuperiorTD = Convert.ToInt32(dr["canSuperiorTD"]);
                    objP.canSuperiorDM = Convert.ToInt32(dr["canSuperiorDM"]);
                    objP.canSuperiorDDM = Convert.ToInt32(dr["canSuperiorDDM"]);
                    objP.canSuperiorTDM = Convert.ToInt32(dr["canSuperiorTDM"]);
                    objP.canSuperiorIM = Convert.ToInt32(dr["canSuperiorIM"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaUplinesRangoPeriodo", "USP_LISTAUPLINERANGOPERIODO", ex.Message);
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
            return pList;
        }

        /// <summary>
        /// Returns the COMISION value of USP_COMISIONCI as a double. The value is read as a string
        /// first, so that a missing value can be turned into zero before parsing.
        /// </summary>
        public double ComisionCI(string dni)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            // Stays empty when no row comes back or the call fails, which the check after the
            // finally block turns into 0.
            string comision = "";
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_COMISIONCI", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Trim removes surrounding spaces before the document is sent; a null dni throws
                // here, the catch logs it, and the method returns 0.
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni.Trim());
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();
                
                while (dr.Read())
                {                    
                   // Convert.ToString turns a NULL COMISION into an empty string rather than
                   // failing; with several rows the last one wins.
                   comision = Convert.ToString(dr["COMISION"]);                   
                }
                
                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ComisionCI", "USP_COMISIONCI", ex.Message);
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
            // Empty and null both become "0", so no rows, a NULL column or a caught error all give
            // 0.0. A value such as "12.5" is parsed with the current culture's number format.
            if (comision == "" | comision == null)
            {
                comision = "0";
            }
            return Convert.ToDouble(comision);
        }


        /// <summary>
        /// Loads every row of USP_LISTADORANGO into DatosRango objects: the id and name, the PP,
        /// PUNTAJERANGO and PML values, NUM_CALIFICADA, three EVAL columns and the three rango ids
        /// tied to them. Unlike the list readers above, a failure is logged and rethrown, so a
        /// caller never receives a partial table.
        /// </summary>
        public List<DatosRango> ListaCalculaRango()
        {
            List<DatosRango> pList = new List<DatosRango>();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                // The command is local to the try block, so the finally block only closes the
                // connection and does not dispose the command.
                SqlCommand cmd = new SqlCommand("USP_LISTADORANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    DatosRango objP = new DatosRango();
                    objP.IdRango = Convert.ToInt32(dr["IDRANGO"]);
                    objP.Nombre = dr["NOMBRE"].ToString();
                    objP.PP = Convert.ToInt32(dr["PP"]);
                    objP.PuntajeRango = Convert.ToInt32(dr["PUNTAJERANGO"]);
                    objP.PML = Convert.ToInt32(dr["PML"]);

                    objP.Num_Calificada = Convert.ToInt32(dr["NUM_CALIFICADA"]);

                    objP.Eval_1 = Convert.ToInt32(dr["EVAL_1"]);
                    objP.Eval_2 = Convert.ToInt32(dr["EVAL_2"]);
                    objP.Eval_3 = Convert.ToInt32(dr["EVAL_3"]);

                    objP.IDRANGO_EVAL1 = Convert.ToInt32(dr["IDRANGO_EVAL1"]);
                    objP.IDRANGO_EVAL2 = Convert.ToInt32(dr["IDRANGO_EVAL2"]);
                    objP.IDRANGO_EVAL3 = Convert.ToInt32(dr["IDRANGO_EVAL3"]);

                    pList.Add(objP);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaCalculaRango", "USP_LISTADORANGO", ex.Message);
                throw ex;
            }
            finally
            {

                // The reader is not closed on its own; closing the connection here releases it on
                // both the normal and the failing path.
                cn.Close();
            }
            return pList;
        }

        public List<DatosRango> ListaP(int idRango, int IDP, string idcliente)
        {
            List<DatosRango> pList = new List<DatosRango>();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("PRUEBA_RECALCULO_RANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@NUM_RANGO", idRango);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    DatosRango objP = new DatosRango();
                    // Callers reading IdRango, Nombre or PuntajeRango from this list get EVAL,
                    // RESULT and PR, not the values those fields hold after ListaCalculaRango.
                    objP.IdRango = Convert.ToInt32(dr["EVAL"]);
                    objP.Nombre = dr["RESULT"].ToString();
                    objP.VQ = Convert.ToDouble(dr["VQCAL"]);
                    objP.PuntajeRango = Convert.ToInt32(dr["PR"]);
                    objP.PML = Convert.ToInt32(dr["PML"]);

                    pList.Add(objP);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaCalculaRango", "USP_LISTADORANGO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return pList;
        }
        /// <summary>
        /// Runs USP_UPDATERANGO with the document, the rango text and its id. The method returns
        /// true whenever it returns at all, because every failure is logged and rethrown; the
        /// number of affected rows is not checked, so true does not prove that a row changed.
        /// </summary>
        public bool ActualizarRango(string dni, string rango, int idRango)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATERANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@RANGO", rango);
                cmd.Parameters.AddWithValue("@IDRANGO", idRango);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarRango", "USP_UPDATERANGO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        public bool ActualizarRangoByPeriodo(string dni, string rango, int IDP, int idRango)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATERANGOBYPERIODO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@RANGO", rango);
                cmd.Parameters.AddWithValue("@IDRANGO", idRango);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarRangoByPeriodo", "USP_UPDATERANGOBYPERIODO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Runs RECALCULO_PROCESADO_RANGOS for one client id and period. Nothing is returned, so
        /// the only sign of failure is the exception rethrown after logging.
        /// </summary>
        public void CompletarProcesoRecalculo(string idcliente, int IDP)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("RECALCULO_PROCESADO_RANGOS", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "CompletarProcesoRecalculo", "RECALCULO_PROCESADO_RANGOS", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
        }
        /// <summary>
        /// Sends one commission amount for a document to USP_UPDATECOMISION; as with the other
        /// boolean updaters, a completed call returns true and a failed one throws.
        /// </summary>
        public bool ActualizarComision(string dni, double comision)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATECOMISION", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                // AddWithValue infers the SQL type from the double, so the amount travels as a
                // float and the procedure converts it to its own parameter type.
                cmd.Parameters.AddWithValue("@MONTO", comision);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarComision", "USP_UPDATECOMISION", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Stores a VP value for one document through USP_UPDATEVP; no period id is sent, so the
        /// procedure decides which record is affected.
        /// </summary>
        public bool ActualizarVP(string dni, double VP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATEVP", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@VP", VP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarVP", "USP_UPDATEVP", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Stores a PP value for one document and period through USP_UPDATEPP, returning true after
        /// a completed call and rethrowing any logged error.
        /// </summary>
        public bool ActualizarPP(string dni, double PP, int idp)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATEPP", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@PP", PP);
                cmd.Parameters.AddWithValue("@IDP", idp);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarPP", "USP_UPDATEPP", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Sends all five recalculated figures PP, VP, VR, VG and VIP for one document and period
        /// in a single USP_RECALCULOPUNTOS call, so the procedure receives them together rather
        /// than through separate update calls.
        /// </summary>
        public bool ActualizaRecalculoPuntos(string dni, int idp, double PP, double VP, double VR, double VG, double VIP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RECALCULOPUNTOS", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@IDP", idp);
                cmd.Parameters.AddWithValue("@PP", PP);
                cmd.Parameters.AddWithValue("@VP", VP);
                cmd.Parameters.AddWithValue("@VR", VR);
                cmd.Parameters.AddWithValue("@VG", VG);
                cmd.Parameters.AddWithValue("@VIP", VIP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizaRecalculoPuntos", "USP_RECALCULOPUNTOS", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Stores a VQ value for one document through USP_UPDATEVQ without a period id.
        /// </summary>
        public bool ActualizarVQ(string documento, double VQ)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATEVQ", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@VQ", VQ);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarVQ", "USP_UPDATEVQ", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Period version of ActualizarVQ through USP_UPDATEVQPERIODO, the same procedure that
        /// ActualizarVQ_Periodo and ActualizarVQ_Periodo_ADO call.
        /// </summary>
        public bool ActualizarVQPeriodo(string documento, double VQ, int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATEVQPERIODO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@VQ", VQ);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarVQPeriodo", "USP_UPDATEVQPERIODO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Returns PP, VQ and VP from USP_LISTAVPRXSOCIO in one PuntosComisiones, or null when no
        /// row comes back or the call fails, so callers must check for null. With several rows a
        /// new object is built for each and only the last is returned.
        /// </summary>
        public PuntosComisiones ObtenerVPR(string documento)
        {
            PuntosComisiones pr = null;
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTAVPRXSOCIO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())                
                {
                    pr = new PuntosComisiones();
                    // PP, VQ and VP are stored in PuntosPersonales, VQ and VolumenPersonal; the
                    // other PuntosComisiones fields keep their defaults.
                    pr.PuntosPersonales = Convert.ToDouble(dr["PP"]);
                    pr.VQ = Convert.ToDouble(dr["VQ"]);
                    pr.VolumenPersonal = Convert.ToDouble(dr["VP"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerVPR", "USP_LISTAVPRXSOCIO", ex.Message);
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
            return pr;
        }

        /// <summary>
        /// Combines two queries: first the uplines counts from ListaUplinesRango, then the
        /// USP_CALIFICACION rows with PP, CANDACTIVOS, VQ and CANTDIRECT. Every returned row
        /// receives the same twelve counts copied from the first uplines element.
        /// </summary>
        public List<PuntosComisiones> ListaCalificacion(string documento)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            // Runs before this method opens its own connection and uses a separate one; when that
            // call fails it logs the error and returns an empty list rather than throwing here.
            List<CantidadRangoMapaRED> cRed = getInstance().ListaUplinesRango(documento);
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_CALIFICACION", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.PuntosPersonales = Convert.ToDouble(dr["PP"]);
                    objP.CanActivos = Convert.ToInt32(dr["CANDACTIVOS"]);
                    objP.VQ = Convert.ToDouble(dr["VQ"]);
                    objP.CanDirectos = Convert.ToInt32(dr["CANTDIRECT"]);
                    // If the uplines list is empty, cRed[0] throws ArgumentOutOfRangeException on
                    // the first row; the catch logs it and the method returns an empty list.
                    objP.canSuperiorIM = cRed[0].canSuperiorIM;
                    objP.canSuperiorTDM = cRed[0].canSuperiorTDM;
                    objP.canSuperiorDDM = cRed[0].canSuperiorDDM;
                    objP.canSuperiorDM = cRed[0].canSuperiorDM;
                    objP.canSuperiorTD = cRed[0].canSuperiorTD;
                    objP.canSuperiorDD = cRed[0].canSuperiorDD;
                    objP.canSuperiorD = cRed[0].canSuperiorD;
                    objP.canSuperiorR = cRed[0].canSuperiorR;
                    objP.canSuperiorZ = cRed[0].canSuperiorZ;
                    objP.canSuperiorO = cRed[0].canSuperiorO;
                    objP.canSuperiorP = cRed[0].canSuperiorP;
                    objP.canSuperiorB = cRed[0].canSuperiorB;
                    pList.Add(objP);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaCalificacion", "USP_CALIFICACION", ex.Message);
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
            return pList;
        }
        /// <summary>
        /// Runs USP_RESET_COMAFI for the given period; returns true after a completed call and
        /// rethrows any logged error.
        /// </summary>
        public bool ResetearComAfi(int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESET_COMAFI", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComAfi", "USP_RESET_COMAFI", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Variant of ResetearComAfi that sends no period id and leaves the choice of records to
        /// USP_RESET_COMAFI_AUTOMATICO.
        /// </summary>
        public bool ResetearComAfiAutomatico()
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESET_COMAFI_AUTOMATICO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComAfiAutomatico", "USP_RESET_COMAFI_AUTOMATICO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Returns the SUMA column of USP_OBTENER_EVALUACION_MERCADEO_AUTOMATICO for one document
        /// as an int, or 0 when no row comes back; with several rows the last one wins.
        /// </summary>
        public int ObtenerEvaluacionMercadeo(string documento)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_EVALUACION_MERCADEO_AUTOMATICO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    // Going through ToString turns a NULL SUMA into an empty string, which
                    // Convert.ToInt32 rejects with a FormatException that is logged and rethrown.
                    // The Periodo object only carries the value over to resultado.
                    per.evaluacionMercadeo = Convert.ToInt32(dr["SUMA"].ToString());
                    resultado = per.evaluacionMercadeo;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerEvaluacionMercadeo", "USP_OBTENER_EVALUACION_MERCADEO_AUTOMATICO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Returns the EVAL column of USP_OBTENER_EVALBRONCE as an int, 0 when there are no rows;
        /// parsing goes through ToString as in ObtenerEvaluacionMercadeo, so a NULL ends in a
        /// rethrown FormatException.
        /// </summary>
        public int ObtenerEvaluacionBronce(string documento)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_EVALBRONCE", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.evaluacionBronce = Convert.ToInt32(dr["EVAL"].ToString());
                    resultado = per.evaluacionBronce;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerEvaluacionBronce", "USP_OBTENER_EVALBRONCE", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Returns the CANT column of USP_REQUIRIMIENTO_BBRONCE as an int, keeping the last row and
        /// defaulting to 0 when nothing comes back.
        /// </summary>
        public int ObtenerRequerimientoBronce(string documento)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REQUIRIMIENTO_BBRONCE", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.requerimientoBronce = Convert.ToInt32(dr["CANT"].ToString());
                    resultado = per.requerimientoBronce;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerRequerimientoBronce", "USP_REQUIRIMIENTO_BBRONCE", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        public int ObtenerEvaluacionMercadeoRecalculo(string documento, int IDP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_EVALUACION_MERCADEO_AUTOMATICO_RECALCULO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.evaluacionMercadeo = Convert.ToInt32(dr["SUMA"].ToString());
                    resultado = per.evaluacionMercadeo;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerEvaluacionMercadeoRecalculo", "USP_OBTENER_EVALUACION_MERCADEO_AUTOMATICO_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        public int ObtenerRequerimientoBronceRecalculo(string documento, int IDP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REQUIRIMIENTO_BBRONCE_RECALCULO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.requerimientoBronce = Convert.ToInt32(dr["CANT"].ToString());
                    resultado = per.requerimientoBronce;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerRequerimientoBronceRecalculo", "USP_REQUIRIMIENTO_BBRONCE_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Returns the PP total of USP_OTBENER_PUNTOSXFECHA for one document between inicio and
        /// fin. The two bounds are sent as strings exactly as given, so their format must be one
        /// that the procedure or SQL Server can convert.
        /// </summary>
        public double ObtenerPuntosXFechas(string documento, string inicio, string fin)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            double resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OTBENER_PUNTOSXFECHA", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@INICIO", inicio);
                cmd.Parameters.AddWithValue("@FIN", fin);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    // A NULL PP becomes an empty string through ToString and is turned into 0
                    // instead of failing the parse; any other text is parsed with the current
                    // culture's number format.
                    if (dr["PP"].ToString() == "" | dr["PP"].ToString() == null)
                    {
                        per.puntos = 0;
                    }
                    else
                    {
                        per.puntos = Convert.ToDouble(dr["PP"].ToString());
                    }
                    resultado = per.puntos;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerPuntosXFechas", "USP_OTBENER_PUNTOSXFECHA", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Stores a mercadeo commission amount for one document through USP_ACTUALIZAR_COMERCA;
        /// returns true after a completed call and rethrows any logged error.
        /// </summary>
        public bool ActualizarComisionMercadeo(string documento, double monto)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_COMERCA", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarComisionMercadeo", "USP_ACTUALIZAR_COMERCA", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Period version of ActualizarComisionMercadeo that returns nothing; a failure reaches the
        /// caller only as the rethrown exception.
        /// </summary>
        public void ActualizarComisionMercadeoRecalculo(string documento, double monto, int IDP)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_COMERCA_RECALCULO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                
                cn.Open();
                cmd.ExecuteNonQuery();
                
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarComisionMercadeoRecalculo", "USP_ACTUALIZAR_COMERCA_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            
        }
        /// <summary>
        /// Stores a bronce amount for one document through USP_UPDATE_EVALBRON, with the usual
        /// true-or-throw result.
        /// </summary>
        public bool ActualizarComisionBronce(string documento, double monto)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_EVALBRON", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarComisionBronce", "USP_UPDATE_EVALBRON", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Period version of ActualizarComisionBronce; the parameters are added in a different
        /// order from the method arguments, which does not matter because they are bound by name.
        /// </summary>
        public bool ActualizarComisionBronceRecalculo(string documento, double monto, int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_EVALBRON_RECALCULO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarComisionBronceRecalculo", "USP_UPDATE_EVALBRON_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Returns the EVALTIBU column of USP_OBTENER_EVALTIBURON for one document and period as an
        /// int, 0 when there are no rows; a NULL ends in a rethrown FormatException through the
        /// ToString parse.
        /// </summary>
        public int ObtenerEvaluacionTiburon(string documento, int IDP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_EVALTIBURON", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.evaluacionTiburon = Convert.ToInt32(dr["EVALTIBU"].ToString());
                    resultado = per.evaluacionTiburon;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerEvaluacionTiburon", "USP_OBTENER_EVALTIBURON", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Runs USP_RESETEAR_CALCULO_TIBURON for one period; returns true after a completed call
        /// and rethrows any logged error.
        /// </summary>
        public bool ResetearComTiburon(int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESETEAR_CALCULO_TIBURON", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComTiburon", "USP_RESETEAR_CALCULO_TIBURON", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Runs USP_RESETEAR_BBRONCE for one period with the same true-or-throw result.
        /// </summary>
        public bool ResetearComBronce(int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESETEAR_BBRONCE", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComBronce", "USP_RESETEAR_BBRONCE", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Runs USP_RESETEAR_CALCULO_ESCOLARIDAD for one period with the same true-or-throw result.
        /// </summary>
        public bool ResetearComEscolaridad(int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESETEAR_CALCULO_ESCOLARIDAD", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComEscolaridad", "USP_RESETEAR_CALCULO_ESCOLARIDAD", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Variant without a period id; the procedure name is written with the DBO schema prefix,
        /// and the log entry uses that same prefixed name.
        /// </summary>
        public bool ResetearComEscolaridadAutomatico()
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("DBO.USP_RESETEAR_CALCULO_ESCOLARIDAD_AUTOMATICO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComEscolaridadAutomatico", "DBO.USP_RESETEAR_CALCULO_ESCOLARIDAD_AUTOMATICO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Returns one Cliente per row of USP_LISTAR_DNIXRANGO for the period, with only numeroDoc
        /// and rango filled. The timeout is unlimited and, unlike most list readers, any failure is
        /// logged and rethrown.
        /// </summary>
        public List<Cliente> ListarDniXRangoComisiones(int IDP)
        {
          
            List<Cliente> pList = new List<Cliente>();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTAR_DNIXRANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente cli = new Cliente();
                    cli.numeroDoc = dr["DOCUMENTO"].ToString();
                    // A NULL RANGO reaches cli.rango as an empty string, because both
                    // Convert.ToString and ToString give an empty string for a database NULL.
                    if (Convert.ToString(dr["RANGO"]) == null)
                    {
                        cli.rango = "";
                    }
                    else
                    {
                        cli.rango = dr["RANGO"].ToString();
                    }
                    pList.Add(cli);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListarDniXRangoComisiones", "USP_LISTAR_DNIXRANGO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return pList;
        }

        public bool ActualizarRangoComision(string documento, string rango, int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_RANGO_PERIODO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@RANGO", rango);
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarRangoComision", "USP_UPDATE_RANGO_PERIODO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Returns the CANT column of USP_OBTENER_EVAL_ESCOLARIDAD for one document and period as
        /// an int, keeping the last row and giving 0 when there is none.
        /// </summary>
        public int ObtenerEvaluacionEscolaridadRecalculo(string documento, int IDP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_EVAL_ESCOLARIDAD", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.evaluacionEscolaridad = Convert.ToInt32(dr["CANT"].ToString());
                    resultado = per.evaluacionEscolaridad;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerEvaluacionEscolaridadRecalculo", "USP_OBTENER_EVAL_ESCOLARIDAD", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Variant of ObtenerEvaluacionEscolaridadRecalculo without a period id, reading the same
        /// CANT column from the _AUTOMATICO procedure.
        /// </summary>
        public int ObtenerEvaluacionEscolaridadAutomatico(string documento)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_EVAL_ESCOLARIDAD_AUTOMATICO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.evaluacionEscolaridad = Convert.ToInt32(dr["CANT"].ToString());
                    resultado = per.evaluacionEscolaridad;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerEvaluacionEscolaridadAutomatico", "USP_OBTENER_EVAL_ESCOLARIDAD_AUTOMATICO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Returns the CANT column of USP_REQUERIMIENTO_COMESCOLA for one document and period, 0
        /// when there are no rows.
        /// </summary>
        public int ObtenerRequerimientoEscolaridadRecalculo(string documento, int IDP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REQUERIMIENTO_COMESCOLA", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.requerimientoEscolaridad = Convert.ToInt32(dr["CANT"].ToString());
                    resultado = per.requerimientoEscolaridad;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerRequerimientoEscolaridadRecalculo", "USP_REQUERIMIENTO_COMESCOLA", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Variant of ObtenerRequerimientoEscolaridadRecalculo without a period id.
        /// </summary>
        public int ObtenerRequerimientoEscolaridadAutomatico(string documento)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REQUERIMIENTO_COMESCOLA_AUTOMATICO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.requerimientoEscolaridad = Convert.ToInt32(dr["CANT"].ToString());
                    resultado = per.requerimientoEscolaridad;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerRequerimientoEscolaridadAutomatico", "USP_REQUERIMIENTO_COMESCOLA_AUTOMATICO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Stores an escolaridad amount for one document and period through
        /// USP_UPDATE_EVALXMONTO_ESCOLARIDAD_RECALCULO, returning true after a completed call.
        /// </summary>
        public bool ActualizarEscolaridadRecalculo(string documento, double monto, int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_EVALXMONTO_ESCOLARIDAD_RECALCULO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarEscolaridadRecalculo", "USP_UPDATE_EVALXMONTO_ESCOLARIDAD_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Variant of ActualizarEscolaridadRecalculo without a period id.
        /// </summary>
        public bool ActualizarEscolaridadAutomatico(string documento, double monto)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_EVALXMONTO_ESCOLARIDAD_AUTOMATICO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarEscolaridadAutomatico", "USP_UPDATE_EVALXMONTO_ESCOLARIDAD_AUTOMATICO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Runs USP_RESETEAR_CALCULO_MATRICIAL for one period with the usual true-or-throw result.
        /// </summary>
        public bool ResetearComMatricial(int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESETEAR_CALCULO_MATRICIAL", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComMatricial", "USP_RESETEAR_CALCULO_MATRICIAL", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Returns the SUMA column of USP_SUMA_PP_COMISION for one document and period as a double,
        /// keeping the last row and giving 0 when there is none.
        /// </summary>
        public double ObtenerSumaPPRecalculo(string documento, int IDP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            double resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_SUMA_PP_COMISION", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.sumaPP = dr["SUMA"] == DBNull.Value ? 0 : Convert.ToDouble(dr["SUMA"]);
                    resultado = per.sumaPP;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerSumaPPRecalculo", "USP_SUMA_PP_COMISION", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Same SUMA read as ObtenerSumaPPRecalculo, including the NULL-to-0 rule, through
        /// USP_SUMA_PP_COMISION_MATRICIAL.
        /// </summary>
        public double ObtenerSumaPPRecalculoMatricial(string documento, int IDP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            double resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_SUMA_PP_COMISION_MATRICIAL", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.sumaPP = dr["SUMA"] == DBNull.Value ? 0 : Convert.ToDouble(dr["SUMA"]);
                    resultado = per.sumaPP;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerSumaPPRecalculoMatricial", "USP_SUMA_PP_COMISION_MATRICIAL", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Returns one Periodo per row of USP_OBTENER_EVAL_MATRICIAL, filling only the three counts
        /// CANT4X4, CANT5X5 and CANT6X6; errors are swallowed, logged and kept in errores.
        /// </summary>
        public List<Periodo> ListaEvaluacionMatricial(string documento, int IDP)
        {
            List<Periodo> pList = new List<Periodo>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_OBTENER_EVAL_MATRICIAL", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo objP = new Periodo();
                    objP.evaluacionMatrocial4x4 = Convert.ToInt32(dr["CANT4X4"]);
                    objP.evaluacionMatrocial5x5 = Convert.ToInt32(dr["CANT5X5"]);
                    objP.evaluacionMatrocial6x6 = Convert.ToInt32(dr["CANT6X6"]);
                    pList.Add(objP);
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaEvaluacionMatricial", "USP_OBTENER_EVAL_MATRICIAL", ex.Message);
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
            return pList;
        }
        /// <summary>
        /// Returns the directs listed by USP_SUMA_PP_COMISION_DIRECTOS, each with numeroDoc and its
        /// PP total, keeping only those whose total reaches 60. Errors are logged and rethrown.
        /// </summary>
        public List<Cliente> ListarEvaluacionDirectosMatricial(string documento, int IDP)
        {

            List<Cliente> pList = new List<Cliente>();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_SUMA_PP_COMISION_DIRECTOS", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente cli = new Cliente();
                    cli.numeroDoc = dr["NumeroDoc"].ToString();
                    // SUMA goes through ToString and the current culture's number format; a NULL
                    // becomes an empty string and throws a FormatException that is rethrown after
                    // logging.
                    cli.PP = Convert.ToDouble(dr["SUMA"].ToString());
                    // The bound is inclusive: totals of 60 and 75.5 are kept, 59.9 is dropped, so
                    // the list can be shorter than the procedure's result.
                    if (cli.PP >= 60)
                    {
                        pList.Add(cli);
                    }
                    
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListarEvaluacionDirectosMatricial", "USP_SUMA_PP_COMISION_DIRECTOS", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return pList;
        }

        /// <summary>
        /// Stores the matricial amount together with the three counts M4X4, M5X5 and M6X6 for one
        /// document and period in a single procedure call, returning true after it completes.
        /// </summary>
        public bool ActualizarMatricialRecalculo(string documento, double monto, int IDP,int M4X4, int M5X5, int M6X6)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_EVALXMONTO_MATRICIAL_RECALCULO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cmd.Parameters.AddWithValue("@EVAL_MATR4X4", M4X4);
                cmd.Parameters.AddWithValue("@EVAL_MATR5X5", M5X5);
                cmd.Parameters.AddWithValue("@EVAL_MATR6X6", M6X6);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarMatricialRecalculo", "USP_UPDATE_EVALXMONTO_MATRICIAL_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        public bool ActualizarComisionUnilevel(string documento, double COMUNI, int IDP, double nivel1, double nivel2, double nivel3, double nivel4, double nivel5, double nivel6, double nivel7, double nivel8, double nivel9, double nivel10, double nivel11, double nivel12, double nivel13, double nivel14, double nivel15, double nivel16, double nivel17, double nivel18, double nivel19)
        {
            bool estado = false;
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZARMONTOAUNILEVEL_INTER", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DNI", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@COMUNI", COMUNI);
                cmd.Parameters.AddWithValue("@UNIX1", nivel1);
                cmd.Parameters.AddWithValue("@UNIX2", nivel2);
                cmd.Parameters.AddWithValue("@UNIX3", nivel3);
                cmd.Parameters.AddWithValue("@UNIX4", nivel4);
                cmd.Parameters.AddWithValue("@UNIX5", nivel5);
                cmd.Parameters.AddWithValue("@UNIX6", nivel6);
                cmd.Parameters.AddWithValue("@UNIX7", nivel7);
                cmd.Parameters.AddWithValue("@UNIX8", nivel8);
                cmd.Parameters.AddWithValue("@UNIX9", nivel9);
                cmd.Parameters.AddWithValue("@UNIX10", nivel10);
                cmd.Parameters.AddWithValue("@UNIX11", nivel11);
                cmd.Parameters.AddWithValue("@UNIX12", nivel12);
                cmd.Parameters.AddWithValue("@UNIX13", nivel13);
                cmd.Parameters.AddWithValue("@UNIX14", nivel14);
                cmd.Parameters.AddWithValue("@UNIX15", nivel15);
                cmd.Parameters.AddWithValue("@UNIX16", nivel16);
                cmd.Parameters.AddWithValue("@UNIX17", nivel17);
                cmd.Parameters.AddWithValue("@UNIX18", nivel18);
                cmd.Parameters.AddWithValue("@UNIX19", nivel19);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarComisionUnilevel", "USP_ACTUALIZARMONTOAUNILEVEL", ex.Message);
                throw ex;
            }
            finally
            {
                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Runs USP_RESET_COMUNILEVEL for one period with the usual true-or-throw result.
        /// </summary>
        public bool ResetearComUnilevel(int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESET_COMUNILEVEL", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComUnilevel", "USP_RESET_COMUNILEVEL", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Runs USP_RESET_COMCI for one period with the usual true-or-throw result.
        /// </summary>
        public bool ResetearComCI(int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESET_COMCI", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComCI", "USP_RESET_COMCI", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Runs USP_RESET_COMCONSULTOR for one period with the usual true-or-throw result.
        /// </summary>
        public bool ResetearComCon(int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RESET_COMCONSULTOR", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ResetearComCon", "USP_RESET_COMCONSULTOR", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Returns the IDPERIODO_COMISION value of USP_MOSTRAR_IDPERIODO_COMISION_ACTIVO, keeping
        /// the last row. With no row the result is 0, which callers receive as an ordinary int, not
        /// as an error.
        /// </summary>
        public int MostrarIdPeriodoComisionActivo()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_MOSTRAR_IDPERIODO_COMISION_ACTIVO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;               

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.idPeriodoComision = Convert.ToInt32(dr["IDPERIODO_COMISION"]);
                    resultado = per.idPeriodoComision;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "MostrarIdPeriodoComisionActivo", "USP_MOSTRAR_IDPERIODO_COMISION_ACTIVO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Returns the IDPERIODO value of USP_MOSTRAR_IDPERIODO_PUNTOS_ACTIVO, or 0 when no row
        /// comes back.
        /// </summary>
        public int MostrarIdPeriodoPuntosActivo()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_MOSTRAR_IDPERIODO_PUNTOS_ACTIVO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    resultado = Convert.ToInt32(dr["IDPERIODO"]);
                    
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "MostrarIdPeriodoPuntosActivo", "USP_MOSTRAR_IDPERIODO_PUNTOS_ACTIVO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Stores a CI commission amount for one document and period through
        /// USP_UPDATE_COMISICONCI, returning true after a completed call.
        /// </summary>
        public bool ActualizarComCIRecalculo(string documento, double monto, int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_COMISICONCI", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarComCIRecalculo", "USP_UPDATE_COMISICONCI", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }
        /// <summary>
        /// Stores a consultor commission amount for one document and period, with the same
        /// true-or-throw result.
        /// </summary>
        public bool ActualizarComConsultorRecalculo(string documento, double monto, int IDP)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_COMISICON_CONSULTOR_RECALCULO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarComConsultorRecalculo", "USP_UPDATE_COMISICON_CONSULTOR_RECALCULO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Returns the IDRANGO of one document in one period from USP_OBTENER_RANGO_IDP_COMISION,
        /// or 0 when there is no row.
        /// </summary>
        public int ObtenerRangoIDPComision(string documento, int IDP)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_RANGO_IDP_COMISION", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Periodo per = new Periodo();
                    per.idRango = Convert.ToInt32(dr["IDRANGO"]);
                    resultado = per.idRango;
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerRangoIDPComision", "USP_OBTENER_RANGO_IDP_COMISION", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Writes the maximum rango text and its id for one document through
        /// USP_ACTUALIZAR_RANGOMAXIMO, returning true after a completed call.
        /// </summary>
        public bool ActualizarMaximoRango(string documento, string Mrango, int IDRangoMax)
        {
            SqlConnection cn = null;
            bool estado = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_RANGOMAXIMO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MAXIMORANGO", Mrango);
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDRANGO_MAXIMO", IDRangoMax);

                cn.Open();
                cmd.ExecuteNonQuery();
                estado = true;
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarMaximoRango", "USP_ACTUALIZAR_RANGOMAXIMO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            return estado;
        }

        /// <summary>
        /// Runs USP_CALCULO_PUNTAJEPROMO with no parameters and the default 30-second command
        /// timeout; nothing is returned, and failures are logged and rethrown.
        /// </summary>
        public void CalcularPuntajePromocion()
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CALCULO_PUNTAJEPROMO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cn.Open();
                cmd.ExecuteNonQuery();

            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "CalcularPuntajePromocion", "USP_CALCULO_PUNTAJEPROMO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

        }

        /// <summary>
        /// Returns RANGO and IDRANGO from USP_OBTENER_DATOS_RANGOMAXIMO in a Periodo.MaximoRango.
        /// Unlike ObtenerVPR, the object is created up front, so with no row the caller gets an
        /// object with default fields rather than null.
        /// </summary>
        public Periodo.MaximoRango ObtenerRangoMaximoXSocio(string documento)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            Periodo.MaximoRango Mrango = new Periodo.MaximoRango();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_DATOS_RANGOMAXIMO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Mrango.rango = Convert.ToString(dr["RANGO"].ToString());
                    Mrango.idRango = Convert.ToInt32(dr["IDRANGO"]);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerRangoMaximoXSocio", "USP_OBTENER_DATOS_RANGOMAXIMO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return Mrango;
        }

        /// <summary>
        /// Returns the rows of USP_TOP10_VQ for the trimmed document and the period, filling
        /// NombreSocio, dni, VQ, RangoDefinido and Celular; a null dni throws at Trim and is
        /// swallowed and logged like any other failure.
        /// </summary>
        public List<PuntosComisiones> ListaTop10VQ(string dni, int idp)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();            
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_TOP10_VQ", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni.Trim());
                cmd.Parameters.AddWithValue("@IDP", idp);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.NombreSocio = Convert.ToString(dr["Apellidos"]);
                    objP.dni = Convert.ToString(dr["NumeroDoc"]);
                    objP.VQ = Convert.ToDouble(dr["VQ"]);
                    objP.RangoDefinido = Convert.ToString(dr["RANGO"]);
                    objP.Celular = Convert.ToString(dr["TELEFONO"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaTop10VQ", "USP_TOP10_VQ", ex.Message);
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
            return pList;
        }

        /// <summary>
        /// Returns the rows of USP_TOP10_COMISIONES for the period, filling NombreSocio from
        /// NOMBRES, ComisionTotal from COMITOTAL, RangoDefinido and Celular; errors are swallowed
        /// and logged.
        /// </summary>
        public List<PuntosComisiones> ListaTop10Comisiones(string dni, int idp)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_TOP10_COMISIONES", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", idp);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.NombreSocio = Convert.ToString(dr["NOMBRES"]);
                    objP.ComisionTotal = Convert.ToDouble(dr["COMITOTAL"]);
                    objP.RangoDefinido = Convert.ToString(dr["RANGO"]);
                    objP.Celular = Convert.ToString(dr["Celular"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaTop10Comisiones", "USP_TOP10_COMISIONES", ex.Message);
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
            return pList;
        }
        /// <summary>
        /// Returns the rows of USP_GANADORES_PREMIO for one document and period with NumeroDoc,
        /// Apellidos, CELULAR, PREMIO and CDR, all read as strings; the command timeout is
        /// unlimited.
        /// </summary>
        public List<PuntosComisiones> ListaGanadoresPremio(string dni, int idp)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_GANADORES_PREMIO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@IDP", idp);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.dni = Convert.ToString(dr["NumeroDoc"]);
                    objP.NombreSocio = Convert.ToString(dr["Apellidos"]);
                    objP.Celular = Convert.ToString(dr["CELULAR"]);
                    objP.Premio = Convert.ToString(dr["PREMIO"]);
                    objP.CDR = Convert.ToString(dr["CDR"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaGanadoresPremio", "USP_GANADORES_PREMIO", ex.Message);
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
            return pList;
        }
        /// <summary>
        /// Returns NumeroDoc, Apellidos and CELULAR for each row of USP_SOCIOS_COMPRIMIR, with an
        /// unlimited timeout and errors swallowed.
        /// </summary>
        public List<PuntosComisiones> ListaSociosComprimir(string dni, int idp)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_SOCIOS_COMPRIMIR", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@DOCUMENTO", dni);
                cmd.Parameters.AddWithValue("@IDP", idp);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.dni = Convert.ToString(dr["NumeroDoc"]);
                    objP.NombreSocio = Convert.ToString(dr["Apellidos"]);
                    objP.Celular = Convert.ToString(dr["CELULAR"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaSociosComprimir", "USP_SOCIOS_COMPRIMIR", ex.Message);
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
            return pList;
        }

        public List<CalculoPuntos> ListaSociosCalculoPuntos(int idp)
        {
            List<CalculoPuntos> pList = new List<CalculoPuntos>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_SOCIOS_PERIODO_PUNTOS", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@IDPERIODO", idp);
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    CalculoPuntos objP = new CalculoPuntos();
                    objP.UPLINE = Convert.ToString(dr["UPLINE"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaSociosCalculoPuntos", "USP_LISTA_SOCIOS_PERIODO_PUNTOS", ex.Message);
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
            return pList;
        }

        /// <summary>
        /// Returns the IDCLIENTE value for one document, keeping the last row, or the initial empty
        /// string when no row matches; failures are logged and rethrown.
        /// </summary>
        public string ObtenerIdSocioByDocumento(string documento)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            string socioId = "";

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("OBTENER_IDSOCIO_BY_DOCUMENTO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    socioId = Convert.ToString(dr["IDCLIENTE"]);
                    
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerIdSocioByDocumento", "OBTENER_IDSOCIO_BY_DOCUMENTO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return socioId;
        }
        /// <summary>
        /// Runs ACTUALIZAR_IDUPLINE_BY_DOCUMENTO with a socio id and a patrocinador id; nothing is
        /// returned and failures are rethrown.
        /// </summary>
        public void ActualizarIdSocioUplinePuntos(string idsocio, string patrocinador)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("ACTUALIZAR_IDUPLINE_BY_DOCUMENTO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSOCIO", idsocio);
                cmd.Parameters.AddWithValue("@IDPATROCINADOR", patrocinador);

                cn.Open();
                cmd.ExecuteNonQuery();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarIdSocioUplinePuntos", "ACTUALIZAR_IDUPLINE_BY_DOCUMENTO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

        }
        /// <summary>
        /// Returns the IDPERIODO_COMISION value of USP_OBTENER_IDP_COMISION_ANTERIOR_ACTIVO, or 0
        /// when no row comes back.
        /// </summary>
        public int ObtenerIdPeriodoComisionAnteriorActivo()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_OBTENER_IDP_COMISION_ANTERIOR_ACTIVO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;               

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    resultado = Convert.ToInt32(dr["IDPERIODO_COMISION"]);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerIdPeriodoComisionAnteriorActivo", "USP_OBTENER_IDP_COMISION_ANTERIOR_ACTIVO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Returns one PuntosComisiones per row of USP_LISTA_UPLINES_CONTROL_CANJES with only
        /// NombreUpline filled from Nombres, for one client id and period; the timeout is unlimited
        /// and errors are swallowed.
        /// </summary>
        public List<PuntosComisiones> ListaLineaMultinivelUpline(int idp, string idcliente)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();            
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_UPLINES_CONTROL_CANJES", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@IDPERIODO", idp);
                
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.NombreUpline = Convert.ToString(dr["Nombres"]);                   

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaLineaMultinivelUpline", "USP_LISTA_UPLINES_CONTROL_CANJES", ex.Message);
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
            return pList;
        }
        /// <summary>
        /// Same shape as ListaLineaMultinivelUpline, but from
        /// USP_LISTA_PATROCINADORES_CONTROL_CANJES and storing Nombres in NombrePatrocinador
        /// instead.
        /// </summary>
        public List<PuntosComisiones> ListaLineaMultinivelPatrocinio(int idp, string idcliente)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_PATROCINADORES_CONTROL_CANJES", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@IDPERIODO", idp);

                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.NombrePatrocinador = Convert.ToString(dr["Nombres"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaLineaMultinivelPatrocinio", "USP_LISTA_PATROCINADORES_CONTROL_CANJES", ex.Message);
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
            return pList;
        }

        /// <summary>
        /// Returns PP, VP and VPR for one document and period from
        /// USP_LISTA_DATOS_CALCULO_RANGO_INDIVIDUAL, with VPR stored in VolumenRed; errors are
        /// swallowed and logged.
        /// </summary>
        public List<PuntosComisiones> ListaDatosRangoIndividual(string documento, int idp)
        {
            List<PuntosComisiones> pList = new List<PuntosComisiones>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_DATOS_CALCULO_RANGO_INDIVIDUAL", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDP", idp);

                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PuntosComisiones objP = new PuntosComisiones();
                    objP.PuntosPersonales = Convert.ToDouble(dr["PP"]);
                    objP.VolumenPersonal = Convert.ToDouble(dr["VP"]);
                    objP.VolumenRed = Convert.ToDouble(dr["VPR"]);                    
                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaDatosRangoIndividual", "USP_LISTA_DATOS_CALCULO_RANGO_INDIVIDUAL", ex.Message);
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
            return pList;
        }

        /// <summary>
        /// Runs USP_REGISTRAR_DATOS_CALCULO_INDIVIDUAL_RANGO for one document and period; nothing
        /// is returned and failures are rethrown.
        /// </summary>
        public void RegistrarDatosRangoIndividual(string Documento, int IDP)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRAR_DATOS_CALCULO_INDIVIDUAL_RANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", Documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                cmd.ExecuteNonQuery();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "RegistrarDatosRangoIndividual", "USP_REGISTRAR_DATOS_CALCULO_INDIVIDUAL_RANGO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
        }

        /// <summary>
        /// Returns a DatosIndividualRango with DOCUMENTO and IDPERIODO for each row of
        /// USP_LISTA_RECALCULO_INDIVIDUAL, which takes no parameters; errors are swallowed and
        /// logged.
        /// </summary>
        public List<DatosIndividualRango> ListaSociosRangoIndividual()
        {
            List<DatosIndividualRango> pList = new List<DatosIndividualRango>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_RECALCULO_INDIVIDUAL", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;                

                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    DatosIndividualRango objP = new DatosIndividualRango();
                    objP.Documento = Convert.ToString(dr["DOCUMENTO"]);
                    objP.IdPeriodo = Convert.ToInt32(dr["IDPERIODO"]);
                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaSociosRangoIndividual", "USP_LISTA_DATOS_CALCULO_INDIVIDUAL_RANGO", ex.Message);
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
            return pList;
        }

        /// <summary>
        /// Runs USP_DELETE_DATOS_CALCULO_RANGO for one calculation id; nothing is returned and
        /// failures are rethrown.
        /// </summary>
        public void EliminarDatosRangoIndividual(int IdCalculo)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DELETE_DATOS_CALCULO_RANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID_CALCULO", IdCalculo);                
                cn.Open();
                cmd.ExecuteNonQuery();                
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "EliminarDatosRangoIndividual", "USP_DELETE_DATOS_CALCULO_RANGO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
        }

        /// <summary>
        /// Returns the VALIDAR column of USP_CONSULTA_EXISTENCIA_CALCULO_RANGO for one calculation
        /// id, keeping the last row and giving 0 when there is none.
        /// </summary>
        public int ObtenerEvaluacionCalculoRango(int IdCalculo)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CONSULTA_EXISTENCIA_CALCULO_RANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID_CALCULO", IdCalculo);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {                    
                    resultado = Convert.ToInt32(dr["VALIDAR"]);
                    
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerEvaluacionCalculoRango", "USP_CONSULTA_EXISTENCIA_CALCULO_RANGO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        public void ActualizarEstadoTareaRango(bool Estado)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_ESTADO_TAREA_RANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ESTADO", Estado);
                cn.Open();
                cmd.ExecuteNonQuery();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ActualizarEstadoTareaRango", "USP_ACTUALIZAR_ESTADO_TAREA_RANGO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
        }

        /// <summary>
        /// Returns the ESTADO flag of USP_CONSULTA_ESTADO_TAREA_RANGO. The default is true, not
        /// false, so with no row the method reports true; a failure is logged and rethrown rather
        /// than giving that default.
        /// </summary>
        public bool ObtenerEstadoTareaRangos()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            bool resultado = true;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CONSULTA_ESTADO_TAREA_RANGO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;               

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {                    
                    resultado = Convert.ToBoolean(dr["ESTADO"]);                    
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerEstadoTareaRangos", "USP_CONSULTA_ESTADO_TAREA_RANGO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Returns the ULT_PER column of USP_DETECTAR_IDP_MENOR as an int, or 0 when there is no
        /// row.
        /// </summary>
        public int ObtenerIDP_Menor_Puntos()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DETECTAR_IDP_MENOR", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    resultado = Convert.ToInt32(dr["ULT_PER"]);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerIDP_Menor_Puntos", "USP_DETECTAR_IDP_MENOR", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Same ULT_PER read as ObtenerIDP_Menor_Puntos, through USP_DETECTAR_IDP_MENOR_COMISION.
        /// </summary>
        public int ObtenerIDP_Menor_Comisiones()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DETECTAR_IDP_MENOR_COMISION", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    resultado = Convert.ToInt32(dr["ULT_PER"]);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerIDP_Menor_Comisiones", "USP_DETECTAR_IDP_MENOR_COMISION", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Same ULT_PER read through USP_DETECTAR_IDP_MENOR_COMISION_EEUU.
        /// </summary>
        public int ObtenerIDP_Menor_Comisiones_EEUU()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DETECTAR_IDP_MENOR_COMISION_EEUU", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    resultado = Convert.ToInt32(dr["ULT_PER"]);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerIDP_Menor_Comisiones_EEUU", "USP_DETECTAR_IDP_MENOR_COMISION_EEUU", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }
        /// <summary>
        /// Same ULT_PER read through USP_DETECTAR_IDP_MENOR_COMISION_BOLIVIA.
        /// </summary>
        public int ObtenerIDP_Menor_Comisiones_BOLIVIA()
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_DETECTAR_IDP_MENOR_COMISION_BOLIVIA", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    resultado = Convert.ToInt32(dr["ULT_PER"]);
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ObtenerIDP_Menor_Comisiones_BOLIVIA", "USP_DETECTAR_IDP_MENOR_COMISION_BOLIVIA", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        public List<ReporteTop1> ListaDatosTop1(string idcliente)
        {
            List<ReporteTop1> pList = new List<ReporteTop1>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_RECALCULO_INDIVIDUAL", cn);
                cmd.Parameters.AddWithValue("ejemplo", idcliente);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    ReporteTop1 objP = new ReporteTop1();                    
                    objP.nombre = Convert.ToString(dr["DOCUMENTO"]);
                    objP.inactivacion = Convert.ToString(dr["IDPERIODO"]);
                    objP.monto1 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto2 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto3 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto4 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto5 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto6 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto7 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto8 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto9 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto10 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto11 = Convert.ToDouble(dr["IDPERIODO"]);
                    objP.monto12 = Convert.ToDouble(dr["IDPERIODO"]);

                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaSociosRangoIndividual", "USP_LISTA_DATOS_CALCULO_INDIVIDUAL_RANGO", ex.Message);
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
            return pList;
        }

        /// <summary>
        /// Returns one PorcentajeUnilevel per row of USP_LISTA_PORCENTAJE_UNILEVEL in the order the
        /// procedure returns them; callers that treat the position as the level depend on that
        /// order. Errors are swallowed and logged.
        /// </summary>
        public List<PorcentajeUnilevel> ListaPorcentajeUnilevel()
        {
            List<PorcentajeUnilevel> pList = new List<PorcentajeUnilevel>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_PORCENTAJE_UNILEVEL", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                
                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PorcentajeUnilevel objP = new PorcentajeUnilevel();
                    objP.porcentaje = Convert.ToDouble(dr["PORCENTAJE"]);
                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaPorcentajeUnilevel", "USP_LISTA_PORCENTAJE_UNILEVEL", ex.Message);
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
            return pList;
        }
        /// <summary>
        /// Runs USP_REGISTRO_UNILEVEL with a level name sent as text, an amount and a client id;
        /// nothing is returned and failures are rethrown.
        /// </summary>
        public void RegistroDetalleUnilevel(string nivel, double monto, 
            string idcliente)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_UNILEVEL", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@NIVEL", nivel);
                cmd.Parameters.AddWithValue("@MONTO", monto);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cn.Open();
                cmd.ExecuteNonQuery();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroDetalleUnilevel", "USP_REGISTRO_UNILEVEL", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
        }
        /// <summary>
        /// Runs USP_CALCULO_TIBURON1 for one period with an unlimited command timeout; nothing is
        /// returned and failures are rethrown.
        /// </summary>
        public void CalculoTiburon1(int IDP)
        {
            SqlConnection cn = null;
            
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CALCULO_TIBURON1", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.CommandTimeout = 0;
                cn.Open();
                cmd.ExecuteNonQuery();
                
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "CalculoTiburon1", "USP_CALCULO_TIBURON1", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }
            
        }
        /// <summary>
        /// Runs USP_CALCULO_TIBURON2 for one period with the same unlimited timeout and rethrow
        /// behaviour as CalculoTiburon1.
        /// </summary>
        public void CalculoTiburon2(int IDP)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CALCULO_TIBURON2", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cmd.CommandTimeout = 0;
                cn.Open();
                cmd.ExecuteNonQuery();

            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "CalculoTiburon2", "USP_CALCULO_TIBURON2", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

        }

        /// <summary>
        /// Returns USUARIO, PROCESO, MENSAJE and FECHA of each row of USP_LISTA_PROCESOS_RECALCULO,
        /// all as strings, so FECHA arrives in whatever text form the conversion gives; errors are
        /// swallowed and logged.
        /// </summary>
        public List<EstadosRecalculo> ListaEstadosRecalculo()
        {
            List<EstadosRecalculo> pList = new List<EstadosRecalculo>();
            SqlConnection cn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_LISTA_PROCESOS_RECALCULO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                dr = null;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    EstadosRecalculo objP = new EstadosRecalculo();
                    objP.Usuario = Convert.ToString(dr["USUARIO"]);
                    objP.Proceso = Convert.ToString(dr["PROCESO"]);
                    objP.Mensaje = Convert.ToString(dr["MENSAJE"]);
                    objP.Fecha = Convert.ToString(dr["FECHA"]);
                    pList.Add(objP);
                }

                dr.Close();
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "ListaEstadosRecalculo", "USP_LISTA_PROCESOS_RECALCULO", ex.Message);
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
            return pList;
        }

        public void ActualizarLineaCalificada(string Idcliente, int Idrango, int Idp)
        {
            using SqlConnection cn = Connection.getInstance().Conectar();
            // Dapper opens a closed connection itself for the call and closes it afterwards; the
            // timeout is 420 seconds.
            cn.Query("USP_UPDATE_LINEA_CALIFICADA", new
            {
                Idcliente,
                Idrango,
                Idp
            }, commandTimeout: 420, commandType: CommandType.StoredProcedure);
        }
        /// <summary>
        /// Dapper version of ActualizarVQ_Periodo_ADO calling the same USP_UPDATEVQPERIODO; here Vq
        /// is a decimal, so it is sent as a SQL decimal rather than the float that the double-based
        /// variants send.
        /// </summary>
        public void ActualizarVQ_Periodo(string Documento, decimal Vq, int Idp)
        {
            using SqlConnection cn = Connection.getInstance().Conectar();
            cn.Query("USP_UPDATEVQPERIODO", new
            {
                Documento,
                Vq,
                Idp
            }, commandTimeout: 420, commandType: CommandType.StoredProcedure);
        }
        /// <summary>
        /// Dapper version of ActualizarRango_Periodo_ADO and ActualizarRangoByPeriodo over
        /// USP_UPDATERANGOBYPERIODO, with a 420-second timeout and exceptions passed straight to
        /// the caller.
        /// </summary>
        public void ActualizarRango_Periodo(string Documento, string Rango, int Idrango, int Idp)
        {
            using SqlConnection cn = Connection.getInstance().Conectar();
            cn.Query("USP_UPDATERANGOBYPERIODO", new
            {
                Documento,
                Rango,
                Idrango,
                Idp
            }, commandTimeout: 420, commandType: CommandType.StoredProcedure);
        }
        /// <summary>
        /// Updates IDRANGO and RANGO in data_arbol_upline_y_patrocinio directly with inline SQL,
        /// limited to one socio and one period. Rango and Idrango go in under their own names,
        /// while Idcliente and Idp are renamed to IDSOCIO and IDPERIODO to match the query's
        /// placeholders.
        /// </summary>
        public void ActualizarDataArbol(string Rango, int Idrango, string Idcliente, int Idp)
        {
            using SqlConnection cn = Connection.getInstance().Conectar();
            string query = "UPDATE data_arbol_upline_y_patrocinio SET IDRANGO = @IDRANGO, RANGO = @RANGO WHERE IDSOCIO =@IDSOCIO AND IDPERIODO = @IDPERIODO";
            cn.Execute(query, new
            {
                Rango,
                Idrango,
                IDSOCIO = Idcliente,
                IDPERIODO = Idp
            },commandType: CommandType.Text);
        }
        /// <summary>
        /// Dapper counterpart of CantidadLineasCalificadas_ADO. Each row is mapped to
        /// LineasCalificadasRecalculoStructure, only Cantidad is carried into a new object, and
        /// FirstOrDefault takes the first value, giving 0 when the procedure returns no rows.
        /// </summary>
        public int CantidadLineasCalificadas(string Idcliente, int Idrango, int Idp)
        {
            int Cantidad = 0;
            using (SqlConnection cn = Connection.getInstance().Conectar())
            {
                Cantidad = cn.Query<LineasCalificadasRecalculoStructure>("USP_GET_LINEA_CALIFICADA_BY_IDCLIENTE", new
                {
                    Idcliente,
                    Idrango,
                    Idp
                }, commandTimeout: 420, commandType: CommandType.StoredProcedure).Select(x => new LineasCalificadasRecalculoStructure()
                {
                    Idcliente = "",
                    Cantidad = x.Cantidad
                }).ToList().Select(x => x.Cantidad).FirstOrDefault();
            }
            return Cantidad;
        }
        /// <summary>
        /// Returns every CALCULOPUNTOS row for the period whose IDSOCIOUPLINE is the given client
        /// and whose TIPOCLIENTE is '01'. SELECT * is mapped by column name, so columns with no
        /// matching CalculoPuntosStructure member are ignored.
        /// </summary>
        public List<CalculoPuntosStructure> ListaDirectosRango(string Idcliente, int Idp)
        {
            List<CalculoPuntosStructure> Data = new List<CalculoPuntosStructure>();
            using (SqlConnection cn = Connection.getInstance().Conectar())
            {
                Data = cn.Query<CalculoPuntosStructure>("SELECT * FROM CALCULOPUNTOS WHERE IDPERIODO = @IDPERIODO AND TIPOCLIENTE = '01' and IDSOCIOUPLINE = @IDSOCIOUPLINE", new
                {
                    IDPERIODO = Idp,
                    IDSOCIOUPLINE = Idcliente
                }, commandType: CommandType.Text).ToList();
            }
            return Data;
        }

        public void ActualizarLineaCalificada_ADO(string Idcliente, int Idrango, int Idp)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_LINEA_CALIFICADA", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", Idcliente);
                cmd.Parameters.AddWithValue("@IDRANGO", Idrango);
                cmd.Parameters.AddWithValue("@IDP", Idp);
                cmd.CommandTimeout = 0;
                cn.Open();
                cmd.ExecuteNonQuery();

            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarLineaCalificada_ADO", "USP_UPDATE_LINEA_CALIFICADA", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

        }
        /// <summary>
        /// ADO.NET version of ActualizarVQ_Periodo; Vq is a double here, and the default 30-second
        /// timeout applies.
        /// </summary>
        public void ActualizarVQ_Periodo_ADO(string Documento, double Vq, int Idp)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATEVQPERIODO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", Documento);
                cmd.Parameters.AddWithValue("@VQ", Vq);
                cmd.Parameters.AddWithValue("@IDP", Idp);
                
                cn.Open();
                cmd.ExecuteNonQuery();

            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarVQ_Periodo_ADO", "USP_UPDATEVQPERIODO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

        }
        /// <summary>
        /// ADO.NET version of ActualizarRango_Periodo, sending the same four values by name with
        /// the default timeout and logging before rethrowing.
        /// </summary>
        public void ActualizarRango_Periodo_ADO(string Documento, string Rango, int Idrango, int Idp)
        {
            SqlConnection cn = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATERANGOBYPERIODO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DOCUMENTO", Documento);
                cmd.Parameters.AddWithValue("@RANGO", Rango);
                cmd.Parameters.AddWithValue("@IDRANGO", Idrango);
                cmd.Parameters.AddWithValue("@IDP", Idp);                
                cn.Open();
                cmd.ExecuteNonQuery();

            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizarRango_Periodo_ADO", "USP_UPDATERANGOBYPERIODO", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

        }
        /// <summary>
        /// ADO.NET version of CantidadLineasCalificadas: reads CANTIDAD as an int, keeping the last
        /// row rather than the first, and gives 0 when no row comes back.
        /// </summary>
        public int CantidadLineasCalificadas_ADO(string Idcliente, int Idrango, int Idp)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            int resultado = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_LINEA_CALIFICADA_BY_IDCLIENTE", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", Idcliente);
                cmd.Parameters.AddWithValue("@IDRANGO", Idrango);
                cmd.Parameters.AddWithValue("@IDP", Idp);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {                    
                    resultado = Convert.ToInt32(dr["CANTIDAD"]);                   
                }
            }

            catch (Exception ex)
            {

                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "CantidadLineasCalificadas_ADO", "USP_GET_LINEA_CALIFICADA_BY_IDCLIENTE", ex.Message);
                throw ex;
            }
            finally
            {

                cn.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Returns the header names produced by the activity-listing header procedure as a list of
        /// strings, with no timeout limit. Failures are logged and rethrown, so the removal below
        /// only runs after a successful query.
        /// </summary>
        public List<string> getHeadersActivity()
        {
            var cabeceras = new List<string>();
            try
            {
                using SqlConnection cn = Connection.getInstance().Conectar();
                cabeceras = cn.Query<string>("[dbo].[USP_Cabecera_Listado_Actividad_24_campañas]", commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "getHeadersActivity", "USP_Cabecera_Listado_Actividad_24_campañas", ex.Message);
                throw ex;
            }
            // List.Remove drops only the first "IDRANGO" entry and does nothing if it is absent,
            // so ["NOMBRE", "IDRANGO", "C1"] becomes ["NOMBRE", "C1"].
            cabeceras.Remove("IDRANGO");
            return cabeceras;
        }
        /// <summary>
        /// Returns the rows of the activity-listing procedure for one socio id. Query&lt;object&gt;
        /// gives Dapper's dynamic row objects, so the columns are known only at run time and
        /// callers read them by name.
        /// </summary>
        public List<object> getDataActivityByIdSocio(string idSocio)
        {
            var cabeceras = new List<object>();
            try
            {
                using SqlConnection cn = Connection.getInstance().Conectar();
                DynamicParameters parameter = new DynamicParameters();
                parameter.Add("@IdSocio", idSocio);
                cabeceras = cn.Query<object>("[dbo].[USP_Listado_Actividad_24_campañas]", parameter,commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "getDataActivityByIdSocio", "USP_Listado_Actividad_24_campañas", ex.Message);
                throw ex;
            }
            return cabeceras;
        }
        /// <summary>
        /// Same dynamic-row read as getDataActivityByIdSocio, through the _Red procedure for the
        /// same socio id.
        /// </summary>
        public List<object> getDataActivityByIdSocioRed(string idSocio)
        {
            var cabeceras = new List<object>();
            try
            {
                using SqlConnection cn = Connection.getInstance().Conectar();
                DynamicParameters parameter = new DynamicParameters();
                parameter.Add("@IdSocio", idSocio);
                cabeceras = cn.Query<object>("[dbo].[USP_Listado_Actividad_24_campañas_Red]", parameter, commandTimeout: 0, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "getDataActivityByIdSocioRed", "USP_Listado_Actividad_24_campañas_Red", ex.Message);
                throw ex;
            }
            return cabeceras;
        }

        public void NewProcessToRecalculationRange(int IDP)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("[NUEVO_PLAN_RECALCULO_PUNTOS_RANGOS_GENERACIONES_Y_MONTOCOMISIONABLE]", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@idperiodo_actualizar",IDP);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "NewProcessToRecalculationRange", "[NUEVO_PLAN_RECALCULO_PUNTOS_RANGOS_GENERACIONES_Y_MONTOCOMISIONABLE]", ex.Message);
                throw ex;
            }
            finally { cn.Close(); }
        }

        /// <summary>
        /// Reads one ComisionNuevoPlan for a client and commission period through Dapper on a
        /// connection built from the "NuevoPlan" connection string, taking the first row or null.
        /// Every exception is swallowed without logging, so null can mean no row, a missing
        /// connection string or a failed query.
        /// </summary>
        public PuntosComisiones.ComisionNuevoPlan GetComisionNuevoPlan(string idCliente, int idpc)
        {
            PuntosComisiones.ComisionNuevoPlan result = null;
            try
            {
                // If no connection string named NuevoPlan is configured, the indexer gives null
                // and the ConnectionString access throws, which the empty catch turns into a null
                // result.
                string CADENA = System.Configuration.ConfigurationManager.ConnectionStrings["NuevoPlan"].ConnectionString;
                using (SqlConnection cn = new SqlConnection(CADENA))
                {
                    DynamicParameters parameter = new DynamicParameters();
                    parameter.Add("@IDCLIENTE", idCliente);
                    parameter.Add("@IDPERIODO_COMISION", idpc);
                    result = cn.Query<PuntosComisiones.ComisionNuevoPlan>("[dbo].[SP_NUEVO_PLAN_CONSULTA_COMISION]", parameter, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {
                
            }
            return result;
        }
        /// <summary>
        /// Same lookup as GetComisionNuevoPlan, mapped to ComisionBonoAfilia; returns null on no
        /// row or on any swallowed exception.
        /// </summary>
        public PuntosComisiones.ComisionBonoAfilia GetComisionBonoAfilia(string idCliente, int idpc)
        {
            PuntosComisiones.ComisionBonoAfilia result = null;
            try
            {
                string CADENA = System.Configuration.ConfigurationManager.ConnectionStrings["NuevoPlan"].ConnectionString;
                using (SqlConnection cn = new SqlConnection(CADENA))
                {
                    DynamicParameters parameter = new DynamicParameters();
                    parameter.Add("@IDCLIENTE", idCliente);
                    parameter.Add("@IDPERIODO_COMISION", idpc);
                    result = cn.Query<PuntosComisiones.ComisionBonoAfilia>("[dbo].[SP_NUEVO_PLAN_CONSULTA_COMISION_BONO_AFILIA]", parameter, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Same lookup as GetComisionNuevoPlan, mapped to ComisionBonoLiderazgo; returns null on no
        /// row or on any swallowed exception.
        /// </summary>
        public PuntosComisiones.ComisionBonoLiderazgo GetComisionBonoLiderazgo(string idCliente, int idpc)
        {
            PuntosComisiones.ComisionBonoLiderazgo result = null;
            try
            {
                string CADENA = System.Configuration.ConfigurationManager.ConnectionStrings["NuevoPlan"].ConnectionString;
                using (SqlConnection cn = new SqlConnection(CADENA))
                {
                    DynamicParameters parameter = new DynamicParameters();
                    parameter.Add("@IDCLIENTE", idCliente);
                    parameter.Add("@IDPERIODO_COMISION", idpc);
                    result = cn.Query<PuntosComisiones.ComisionBonoLiderazgo>("[dbo].[SP_NUEVO_PLAN_CONSULTA_COMISION_BONO_LIDERAZGO]", parameter, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Same lookup as GetComisionNuevoPlan, mapped to ComisionBonoGeneracion; returns null on
        /// no row or on any swallowed exception.
        /// </summary>
        public PuntosComisiones.ComisionBonoGeneracion GetComisionBonoGeneracion(string idCliente, int idpc)
        {
            PuntosComisiones.ComisionBonoGeneracion result = null;
            try
            {
                string CADENA = System.Configuration.ConfigurationManager.ConnectionStrings["NuevoPlan"].ConnectionString;
                using (SqlConnection cn = new SqlConnection(CADENA))
                {
                    DynamicParameters parameter = new DynamicParameters();
                    parameter.Add("@IDCLIENTE", idCliente);
                    parameter.Add("@IDPERIODO_COMISION", idpc);
                    result = cn.Query<PuntosComisiones.ComisionBonoGeneracion>("[dbo].[SP_NUEVO_PLAN_CONSULTA_COMISION_BONO_GENERACION_360]", parameter, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Same lookup as GetComisionNuevoPlan, mapped to ComisionBonoSuperGeneracion; returns null
        /// on no row or on any swallowed exception.
        /// </summary>
        public PuntosComisiones.ComisionBonoSuperGeneracion GetComisionBonoSuperGeneracion(string idCliente, int idpc)
        {
            PuntosComisiones.ComisionBonoSuperGeneracion result = null;
            try
            {
                string CADENA = System.Configuration.ConfigurationManager.ConnectionStrings["NuevoPlan"].ConnectionString;
                using (SqlConnection cn = new SqlConnection(CADENA))
                {
                    DynamicParameters parameter = new DynamicParameters();
                    parameter.Add("@IDCLIENTE", idCliente);
                    parameter.Add("@IDPERIODO_COMISION", idpc);
                    result = cn.Query<PuntosComisiones.ComisionBonoSuperGeneracion>("[dbo].[SP_NUEVO_PLAN_CONSULTA_COMISION_BONO_SUPER_GENERACION_360]", parameter, commandTimeout: 0, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }

    }
}
