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
            SqlConnection conexion = new SqlConnection();
            conexion.ConnectionString = "Data Source=203.0.113.10, 14331;Initial Catalog=ejemplo_proyectofinal;Integrated Security=False;User ID=ejemplo_final;password=<password>;Connect Timeout=15;Encrypt=False;Packet Size=4096";

            return conexion;
        }
    }
}
