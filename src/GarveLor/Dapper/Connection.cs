/*
 * Hands out SQL Server connections built from the "GarveLor" connection string in the application
 * config, through one shared instance created on first use.
 */
using System.Configuration;
using System.Data.SqlClient;

namespace GarveLor.Dapper
{
    public class Connection
    {
        private static Connection conection;

        Connection(){ }

        public static Connection getInstance() {
            if (conection == null)
            {
                conection = new Connection();
            }
            return conection; }

        public SqlConnection Conectar()
        {
            // Each call builds a new connection without opening it, so the caller opens and
            // disposes it.
            SqlConnection conexion = new SqlConnection();
            conexion.ConnectionString = ConfigurationManager.ConnectionStrings["GarveLor"].ConnectionString;

            return conexion;
        }
    }
}
