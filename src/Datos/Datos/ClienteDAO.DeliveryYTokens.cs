/*
 * Runs stored procedures for delivery data and customer tokens, each method opening its own SQL
 * Server connection and closing it in a finally block. Most methods get the connection from
 * Conexion.getInstance().Conectar(); GetYWDelivery instead builds one from the "ventas_db"
 * connection string and queries it through Dapper. Token methods that fail log the error through
 * Conexion.RegistrarError and then rethrow. ValidateToken differs: it logs, keeps the message in
 * the shared errores field and returns a count.
 */
using Dapper;
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Datos
{
    public partial class ClienteDAO
    {
        /// <summary>
        /// Holds the message of the last exception caught in ValidateToken and is overwritten on
        /// each later failure.
        /// </summary>
        private string errores;
        
        /// <summary>
        /// Returns null when the procedure yields no row for the ticket.
        /// </summary>
        public DataDelivery ObtenerDataDeliveryPorTicket(string ticket)
        {
            DataDelivery dataDelivery = null;
            SqlConnection con = null;
            SqlDataReader reader = null;
            
            try
            {
                con = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("usp_GetDataDeliveryByTicket", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Ticket", ticket);
                
                con.Open();
                reader = cmd.ExecuteReader();
                // Only the first row is read, and each column is turned into a string with
                // ToString().
                if (reader.Read())
                {
                    dataDelivery = new DataDelivery
                    {
                        Ticket = reader["Ticket"].ToString(),
                        PaisId = reader["PaisId"].ToString(),
                        DepartamentoId = reader["DepartamentoId"].ToString(),
                        ProvinciaId = reader["ProvinciaId"].ToString(),
                        DistritoId = reader["DistritoId"].ToString(),
                        Direccion = reader["Direccion"].ToString(),
                        Refererencia = reader["Refererencia"].ToString(),
                        Nombres_ApellidosDestinatario = reader["Nombres_ApellidosDestinatario"].ToString(),
                        DocumentoDestinatario = reader["DocumentoDestinatario"].ToString(),
                        CelularDestinatario = reader["CelularDestinatario"].ToString()
                    };
                }
            }
            catch (Exception ex)
            {
                // Throws a new Exception whose message is this prefix followed by the original
                // message.
                throw new Exception("Error al obtener datos del delivery: " + ex.Message);
            }
            finally
            {
                // The reader is closed before the connection, and each is skipped if it was never
                // created.
                if (reader != null) { reader.Close(); }
                if (con != null && con.State == ConnectionState.Open) { con.Close(); }
            }
            
            return dataDelivery;
        }

        /// <summary>
        /// Stores a token for a customer through USP_InsertToken, passing both values unchanged as
        /// parameters.
        /// </summary>
        public void InsertToken(string IdCliente, String token)
        {
            SqlConnection cnx = null;

            try
            {
                cnx = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_InsertToken", cnx);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IdCliente", IdCliente);
                cmd.Parameters.AddWithValue("@Token", token);

                cnx.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Logs the class, method and procedure name with the message, then rethrows the
                // same exception to the caller.
                Conexion.getInstance().RegistrarError("ClienteDAO", "InsertToken", "USP_InsertToken", ex.Message); throw ex;
            }
            finally
            {
                cnx.Close();
            }
        }

        /// <summary>
        /// Returns the count that USP_ValidateToken reports for this token and customer, or 0 when
        /// there are no rows or the call fails.
        /// </summary>
        public int ValidateToken(string IdCliente, String token)
        {
            SqlConnection cnx = null;
            SqlCommand cmd = null; ;
            SqlDataReader rd = null;
            int result = 0;

            try
            {
                cnx = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_ValidateToken", cnx);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TOKEN", token);
                cmd.Parameters.AddWithValue("@IDCLIENTE", IdCliente);
                rd = null;
                cnx.Open();
                rd = cmd.ExecuteReader();
                // If several rows come back, the CANT of the last one wins; for example, rows with
                // 1 and then 0 give 0.
                while (rd.Read()) { result = Convert.ToInt32(rd["CANT"]); }
                rd.Close();
            }
            catch (Exception ex)
            {
                // The log entry is tagged "CompraDatos" rather than this class's name, and the
                // exception is not rethrown, so callers see the 0 that result started with.
                Conexion.getInstance().RegistrarError("CompraDatos", "ValidateToken", "USP_ValidateToken", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                // Closes the connection only if it is open, then disposes both the connection and
                // the command.
                if (cnx.State == ConnectionState.Open) { cnx.Close(); }
                cnx.Dispose();
                cmd.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Runs USP_GenerateExpirationToken with no parameters and returns no result.
        /// </summary>
        public void ExpirationToken()
        {
            SqlConnection cnx = null;

            try
            {
                cnx = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GenerateExpirationToken", cnx);
                cmd.CommandType = CommandType.StoredProcedure;

                cnx.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ExpirationToken", "USP_GenerateExpirationToken", ex.Message); throw ex;
            }
            finally
            {
                cnx.Close();
            }
        }

        /// <summary>
        /// Runs USP_CleanTokens with no parameters and rethrows after logging if it fails.
        /// </summary>
        public void CleanTokens()
        {
            SqlConnection cnx = null;

            try
            {
                cnx = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CleanTokens", cnx);
                cmd.CommandType = CommandType.StoredProcedure;

                cnx.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "CleanTokens", "USP_CleanTokens", ex.Message); throw ex;
            }
            finally
            {
                cnx.Close();
            }
        }

        /// <summary>
        /// Returns one string per row of usp_GetYWDelivery, or an empty list if the query throws.
        /// </summary>
        public List<String> GetYWDelivery()
        {
            List<String> delivery = new List<String>();
            // Reads the connection string from application configuration instead of going through
            // Conexion.
            string con = System.Configuration.ConfigurationManager.ConnectionStrings["ventas_db"].ConnectionString;
            SqlConnection cnx = null;

            try
            {
                using (SqlConnection db = cnx = new SqlConnection(con))
                {
                    // Dapper maps the first column of each row to a string, buffers all rows, and
                    // opens and closes the connection itself; a timeout of 0 lets the command wait
                    // without limit.
                    delivery = db.Query<String>("[dbo].[usp_GetYWDelivery]", null, null, true, 0, CommandType.StoredProcedure).ToList();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cnx != null) { cnx.Close(); }
            }

            // When the query fails, this is still the empty list created at the start.
            return delivery;
        }
    }
}
