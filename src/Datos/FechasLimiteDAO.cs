/*
 * Reads and writes day-limit records stored as LimiteDias objects, calling one stored procedure
 * per operation: a register, two list queries and two updates. Each method gets a fresh connection
 * from the Conexion singleton and opens it just before executing. It maps the result onto
 * LimiteDias objects or a bool, and closes the connection in a finally block. On an exception the
 * method logs the class, method and procedure names with the message through
 * Conexion.RegistrarError and then rethrows, so callers see failures as exceptions rather than as
 * a false result.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace Datos
{
    /// <summary>
    /// Callers reach one shared object through getInstance; the private constructor keeps other
    /// code from creating more.
    /// </summary>
    public class FechasLimiteDAO
    {
        /// <summary>
        /// Holds the shared instance; it is assigned only inside getInstance.
        /// </summary>
        private static FechasLimiteDAO daoLimite;

        /* ************************************************
        * Creacion de una instancia de la clase FechasLimiteDAO
        * ************************************************ */
        private FechasLimiteDAO()
        {
        }

        /* ****************************************************************
        * Retorno de una instancia de la clase FechasLimiteDAO
        * **************************************************************** */
        public static FechasLimiteDAO getInstance()
        {
            // The first call creates the instance; every later call returns that same object.
            if (daoLimite == null) daoLimite = new FechasLimiteDAO();

            return daoLimite;
        }

        /* *****************************************************
        * Registro del limite correspondiente de dias
        * ***************************************************** */
        public bool RegistroLimites(LimiteDias objLimite)
        {
            // Declared outside the try so the finally block can reach it.
            SqlConnection con = null;
            bool x = false;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_REGISTROLIMITE", con);
                // With CommandType.StoredProcedure the command text is a procedure name, and the
                // parameters below are bound by name instead of being spliced into SQL text.
                cmd.CommandType = CommandType.StoredProcedure;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@LIMITE", objLimite.numeroDias);
                // AddWithValue infers each SQL type from the CLR type of the LimiteDias property
                // it is given.
                cmd.Parameters.AddWithValue("@DESCRIPCION", objLimite.descripcion);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                if (cmd.ExecuteNonQuery() > 0)
                {
                    // Only a positive affected-row count counts as success; a count of 0, or -1
                    // when the procedure reports no count, leaves the result false without any
                    // exception.
                    x = true;
                }
            }
            catch (Exception ex)
            {
                // Logging happens before the rethrow, so the failure is recorded even if the
                // caller later swallows the exception.
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "RegistroLimites", "USP_REGISTROLIMITE", ex.Message);
                x = false;
                throw ex;
            }
            finally { con.Close(); }

            return x;
        }

        /* *****************************************************
       * Lista de limites
       * ***************************************************** */
        public List<LimiteDias> ListaLimites(int idLimite)
        {
            // An empty result set yields an empty list, not null.
            List<LimiteDias> x = new List<LimiteDias>();
            SqlConnection con = null;
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_LISTADOLIMITES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@IDLIMITE", idLimite);
                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    LimiteDias objLimiteDias = new LimiteDias();
                    // Each value is turned into text and then parsed: a DiasLimite of 15 becomes
                    // "15" and then 15. A NULL column becomes an empty string, which
                    // Convert.ToInt32 rejects with a FormatException that is then logged and
                    // rethrown.
                    objLimiteDias.idLimite = Convert.ToInt32(rd["IdLimite"].ToString());
                    objLimiteDias.numeroDias = Convert.ToInt32(rd["DiasLimite"].ToString());
                    // Only idLimite and numeroDias are filled from the row; descripcion is not set
                    // here, unlike in ListaGeneralHorasLimites.
                    x.Add(objLimiteDias);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "ListaLimites", "USP_LISTADOLIMITES", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return x;
        }

        /* ****************************************************************
        * Lista de limites
        * **************************************************************** */
        public List<LimiteDias> ListaGeneralHorasLimites()
        {
            // This query takes no filter parameter, so every row the procedure returns is mapped.
            List<LimiteDias> x = new List<LimiteDias>();
            SqlConnection con = null;
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_LISTAGENERAL_HORAS_LIMITE", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    LimiteDias objLimiteDias = new LimiteDias();
                    // The column object is converted directly, so a NULL here raises
                    // InvalidCastException rather than the FormatException of the parse path in
                    // ListaLimites.
                    objLimiteDias.idLimite = Convert.ToInt32(rd["IdLimite"]);
                    objLimiteDias.numeroDias = Convert.ToInt32(rd["DiasLimite"]);
                    // A NULL Descripcion becomes an empty string, because DBNull's ToString
                    // returns an empty string.
                    objLimiteDias.descripcion = rd["Descripcion"].ToString();
                    x.Add(objLimiteDias);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "ListaGeneralHorasLimites", "USP_LISTAGENERAL_HORAS_LIMITE", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return x;
        }

        /* *****************************************************
        * Actualizar el campo del Limite
        * ***************************************************** */
        public bool ActualizarLimite(LimiteDias objLimite)
        {
            bool x = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATELIMITE_V2", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDLIMITE", objLimite.idLimite);
                cmd.Parameters.AddWithValue("@LIMITE", objLimite.numeroDias);
                cmd.Parameters.AddWithValue("@DESCRIPCION", objLimite.descripcion);
                con.Open();
                // The affected-row count returned here is not inspected.
                cmd.ExecuteNonQuery();

                // Reached whenever the procedure runs without throwing, so true does not show that
                // any row matched idLimite; RegistroLimites, by contrast, checks the count.
                x = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "ActualizarLimite", "USP_UPDATELIMITE", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return x;
        }

        /* ************************************************
         * Actualizar el campo del Limite
         * ************************************************ */
        public bool ActualizarLimiteAutomático(LimiteDias objLimite)
        {
            bool x = false;
            SqlConnection con = null;

            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATELIMITE_AUTOMATICO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDLIMITE", objLimite.idLimite);
                cmd.Parameters.AddWithValue("@LIMITE", objLimite.numeroDias);
                // Only the id and the day count are sent; unlike ActualizarLimite, no @DESCRIPCION
                // parameter is bound.
                con.Open();
                cmd.ExecuteNonQuery();

                // As in ActualizarLimite, true only means that no exception was thrown.
                x = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "ActualizarLimiteAutomático", "USP_UPDATELIMITE_AUTOMATICO", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return x;
        }
    }
}
