using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Configuration;

namespace Datos
{
    public class Conexion
    {
        private static Conexion conexion;
        public Conexion() { }

        // Conexion ODBC de las clases del restaurante (Dalmacen, Dempleados, ...)
        public OdbcConnection cn = new OdbcConnection(ConfigurationManager.ConnectionStrings["Restaurante"]?.ConnectionString);

        public static Conexion getInstance()
        {
            if (conexion == null)
            {
                conexion = new Conexion();
            }
            return conexion;
        }

        //metodo Conectar
        public SqlConnection Conectar()
        {
            SqlConnection conectar = new SqlConnection();
            conectar = new SqlConnection(ConfigurationManager.ConnectionStrings["Conexion"].ConnectionString);
            return conectar;
        }

        public string RegistrarError(string capa, string metodo, string store_procedure, string error)
        {
            //declaramos la conexion
            SqlConnection conexion = null;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            string result = "";

            try
            {
                conexion = getInstance().Conectar();
                cmd = new SqlCommand("USP_RegistrarLogErrores", conexion);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Capa", capa);
                cmd.Parameters.AddWithValue("@Metodo", metodo);
                cmd.Parameters.AddWithValue("@StoreProcedure", store_procedure);
                cmd.Parameters.AddWithValue("@DescripcionError", error);

                reader = null;

                conexion.Open();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    result = Convert.ToString(reader["result"]);
                }
                reader.Close();
            }
            catch (Exception)
            {

            }
            finally
            {
                //cerramos la conexion
                if (conexion.State == System.Data.ConnectionState.Open)
                    conexion.Close();

                conexion.Dispose();
                cmd.Dispose();
            }

            return result;
        }
    }
}
