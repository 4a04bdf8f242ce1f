using System.Data;
using System.Data.SqlClient;

namespace conexion
{
    /// <summary>
    /// Conexión a la base de la universidad (la cadena de Datos.Conexion.ObtenerCadena()).
    /// Con usuario y clave, entra con ese usuario; el módulo va como nombre de la aplicación.
    /// </summary>
    public class conexion
    {
        private SqlConnection cn;

        public void conectar(string usuario, string clave, string modulo)
        {
            SqlConnectionStringBuilder cadena = new SqlConnectionStringBuilder(Datos.Conexion.ObtenerCadena());
            if (usuario != "" && clave != "")
            {
                cadena.UserID = usuario;
                cadena.Password = clave;
            }
            if (modulo != "")
                cadena.ApplicationName = modulo;
            cn = new SqlConnection(cadena.ConnectionString);
            cn.Open();
        }

        /// <summary>Llena un DataSet cuya tabla lleva el nombre <c>tabla</c>.</summary>
        public DataSet consultar_ds(string sql, string tabla)
        {
            DataSet ds = new DataSet();
            new SqlDataAdapter(sql, cn).Fill(ds, tabla);
            return ds;
        }

        /// <summary>Ejecuta una sentencia; los errores llegan al llamador como excepciones.</summary>
        public void EjecutaSQL(string sql)
        {
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public void cerrar()
        {
            cn?.Close();
        }
    }

    /// <summary>Cadena de conexión de la base de la universidad.</summary>
    public class Conexion
    {
        public static string ObtenerCadena()
        {
            return Datos.Conexion.ObtenerCadena();
        }
    }
}
