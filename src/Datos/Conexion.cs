/*
 * Provides SQL Server and ODBC connections and helpers that run SQL or stored procedures.
 * getInstance hands out one lazily created object whose Conectar() returns new, unopened
 * SqlConnection objects for the DAO classes, and RegistrarError uses that same path to write
 * failures to a log procedure. The static helpers open and dispose a connection on each call. The
 * instance methods instead keep one connection and one command in fields, and are called in the
 * order Conectar(string), CrearComando, EjecutarConsulta, Desconectar.
 */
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

        /// <summary>
        /// Creates the object on the first call and returns that same object afterwards, so its
        /// fields, including conexionBD and comando, are shared by every caller that goes through
        /// it.
        /// </summary>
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
            // Each call gives a new, closed connection built from the "Conexion" entry, and the
            // caller must open and close it.
            SqlConnection conectar = new SqlConnection();
            conectar = new SqlConnection(ConfigurationManager.ConnectionStrings["Conexion"].ConnectionString);
            return conectar;
        }

        /// <summary>
        /// Returns the "result" column of the last row read, or "" when there are no rows or when
        /// anything inside the try fails, because that catch discards the exception.
        /// </summary>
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

        // Ayudas de las clases de la universidad: cadenas de conexion desde los appSettings cifrados
        // (Crypt, Data, Base, Puerto, User, Pwd, tambien con el nombre como sufijo: "Can", "Config", "Login").
        private SqlConnection conexionBD;
        private SqlCommand comando;

        public static string Cadena
        {
            get { return ObtenerCadena(); }
        }

        public static string ObtenerCadena(string nombre = "")
        {
            return ingresoAsistenciaEstudiantes.ObtenerCadena(nombre);
        }

        // primera columna de la primera fila, "" si no hay
        public static string EjecutarConsult(string sql, string bd)
        {
            // The using blocks dispose the connection even when the query throws.
            using (SqlConnection con = new SqlConnection(ObtenerCadena(bd)))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                con.Open();
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        // las columnas de la primera fila como texto (todas las que trae la consulta)
        public static string[] EjecutarArrString21(string sql, string bd)
        {
            using (SqlConnection con = new SqlConnection(ObtenerCadena(bd)))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                con.Open();
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // The array is sized from the column count before any row is read, so a query
                    // with three columns and no rows returns three null entries, while a DBNull
                    // value in a row becomes "".
                    string[] arr = new string[reader.FieldCount];
                    if (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                            arr[i] = Convert.ToString(reader[i]);
                    }
                    return arr;
                }
            }
        }

        /// <summary>
        /// Any exception, whether from the connection string or from the SQL itself, becomes false
        /// here.
        /// </summary>
        public static bool EjecutarSqltBool(string sql, string bd)
        {
            try
            {
                return EjecutarSqltBoolRetornaError(sql, bd);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool EjecutarSqltBoolRetornaError(string sql, string bd)
        {
            using (SqlConnection con = new SqlConnection(ObtenerCadena(bd)))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                con.Open();
                cmd.ExecuteNonQuery();
                // True only means no exception was thrown; the affected-row count from
                // ExecuteNonQuery is ignored, so an UPDATE that matches 0 rows still returns true.
                return true;
            }
        }

        public static DataSet DScargarDatos(string sql, string bd)
        {
            DataSet ds = new DataSet();
            // The adapter opens and closes its own connection, and each result set becomes a table
            // named Table, Table1 and so on.
            new SqlDataAdapter(sql, ObtenerCadena(bd)).Fill(ds);
            return ds;
        }

        /// <summary>
        /// Opens a connection and keeps it in conexionBD for CrearComando, EjecutarConsulta and
        /// TraerDataSetConsulta until Desconectar.
        /// </summary>
        public void Conectar(string bd)
        {
            conexionBD = new SqlConnection(ObtenerCadena(bd));
            conexionBD.Open();
        }

        public void CrearComando(string sql)
        {
            comando = new SqlCommand(sql, conexionBD);
        }

        public System.Data.Common.DbDataReader EjecutarConsulta()
        {
            // The reader depends on conexionBD staying open, so read it fully before calling
            // Desconectar.
            return comando.ExecuteReader();
        }

        public void Desconectar()
        {
            conexionBD?.Close();
        }

        public DataSet TraerDataSetConsulta(string sql, string tabla)
        {
            DataSet ds = new DataSet();
            // Fill leaves an already open conexionBD open and puts the rows in a table named by
            // tabla.
            new SqlDataAdapter(sql, conexionBD).Fill(ds, tabla);
            return ds;
        }
    }
}
