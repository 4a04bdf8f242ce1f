/*
 * Static SqlClient helpers built on Conexion.Cadena: a login check, a character-shift transform
 * for passwords, ad hoc query runners returning a DataSet, a reader, a DataTable or a short, and
 * the server's clock as text. The public static properties hold the user, period, subject and
 * parallel codes as process-wide values that any caller can read or overwrite. consultar_dt and
 * consultar_int also store their adapter, table, command and number in static fields, so
 * concurrent calls share those fields.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace Datos
{
    public static class Autentificacion
    {
        /// <summary>
        /// Nothing in this class sets or reads these properties; callers store the session's
        /// selection here.
        /// </summary>
        public static string usserCodigo { get; set; }
        public static string usserNombre { get; set; }
        public static string codigoPeriodo { get; set; }
        public static string codigoMateria { get; set; }
        public static string codigoParalelo { get; set; }
        static SqlDataAdapter daResult;
        static DataTable dtResult;
        static SqlCommand cmd_comando;
        static short num = 0;
        public static bool Autenticar(string usuario, string password)
        {
            // The query is parameterized and returns true when at least one Usuario row matches
            // both values exactly as passed; no transform such as cifrar_clave is applied here.
            string sentencia = @"SELECT COUNT(*)
                          FROM Usuario
                          WHERE usu_login = @user AND usu_password = @pass";
            using (SqlConnection conexion = new SqlConnection(Datos.Conexion.Cadena))
            {
                conexion.Open();
                SqlCommand comando = new SqlCommand(sentencia, conexion);
                comando.Parameters.AddWithValue("@user", usuario);
                comando.Parameters.AddWithValue("@pass", password);
                int respuesta = Convert.ToInt32(comando.ExecuteScalar());
                conexion.Close();

                if (respuesta == 0) return false;


                return true;
            }
        }
        /// <summary>
        /// Uppercases and trims the input, then adds 2*(position+1) to each character code. For
        /// "AB": 'A' (65)+2 gives 'C', 'B' (66)+4 gives 'F', result "CF". Empty or all-space input
        /// returns "".
        /// </summary>
        public static string cifrar_clave(string origen)
        {
            string destino = "";
            string aux = origen.ToUpper().Trim();
            Char car;
            for (int i = 0; i < aux.Length; i++)
            {
                car = Convert.ToChar(aux.Substring(i, 1));
                Int16 cod = Convert.ToInt16(car);
                destino = destino + Convert.ToChar(cod + ((i + 1) * 2)).ToString();
            }
            return destino;
        }


       public static DataSet consultar_do(string sentencia, string clave, string password, string tabla)
        {

            SqlDataAdapter da;
            DataSet ds = new DataSet();
            SqlCommand cmd_comando = new SqlCommand();
            SqlConnection conn = new SqlConnection(Conexion.Cadena);

            try
            {
                conn.Open();
                cmd_comando.Connection = conn;
                cmd_comando.CommandText = sentencia;
                da = new SqlDataAdapter(sentencia, conn);

                SqlParameter cedula = da.SelectCommand.Parameters.Add("@cedula", SqlDbType.VarChar, 15); //Se crear parámetro y aumentan al objeto Comando.
                cedula.Value = clave;
                SqlParameter pass = da.SelectCommand.Parameters.Add("@password", SqlDbType.VarChar, 20);
                pass.Value = password;
                da.Fill(ds, tabla);
                conn.Close();
                return ds;
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }
        /// <summary>
        /// No parameters are added, so sentencia must be complete SQL text.
        /// </summary>
        public static DataSet consultar_ds(string sentencia, string tabla)
        {

            SqlDataAdapter da;
            DataSet ds = new DataSet();
            SqlCommand cmd_comando = new SqlCommand();
            SqlConnection conn = new SqlConnection(Conexion.Cadena);

            try
            {
                conn.Open();
                cmd_comando.Connection = conn;
                cmd_comando.CommandText = sentencia;
                da = new SqlDataAdapter(sentencia, conn);
                da.Fill(ds, tabla);
                conn.Close();
                return ds;
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }

        /// <summary>
        /// The reader is returned open; CommandBehavior.CloseConnection closes the connection only
        /// when the caller closes the reader. On failure the connection is disposed and the
        /// exception rethrown.
        /// </summary>
        public static SqlDataReader consultar_dr(string sentencia)
        {
            SqlDataReader dr;
            SqlCommand cmd_comando = new SqlCommand();
            SqlConnection conn = new SqlConnection(Conexion.Cadena);//Se crea un objeto Conexión
            try
            {
                conn.Open();
                cmd_comando.Connection = conn;
                cmd_comando.CommandText = sentencia;
                dr = cmd_comando.ExecuteReader(CommandBehavior.CloseConnection);
                return dr;
            }
            catch
            {
                if (conn != null) conn.Dispose();
                throw;
            }
        }
        public static string Hora()
        {

            // Style 108 formats the database server's current time as hh:mi:ss.
            string sentencia = @"select convert (varchar(20), getdate(),108) hora";
            using (SqlConnection conexion = new SqlConnection(Datos.Conexion.Cadena))
            {
                conexion.Open();
                SqlCommand comando = new SqlCommand(sentencia, conexion);
                string respuesta = Convert.ToString(comando.ExecuteScalar());
                conexion.Close();

                return respuesta;
            }
        }
        public static string Fecha()
        {

            // Style 103 formats the server's current date as dd/mm/yyyy; the column is also
            // aliased hora.
            string sentencia = @"select convert (varchar(20), getdate(),103) hora";
            using (SqlConnection conexion = new SqlConnection(Datos.Conexion.Cadena))
            {
                conexion.Open();
                SqlCommand comando = new SqlCommand(sentencia, conexion);
                string respuesta = Convert.ToString(comando.ExecuteScalar());
                conexion.Close();

                return respuesta;
            }
        }
        public static DataTable consultar_dt(string sentecia)
        {
            using (SqlConnection conexion = new SqlConnection(Conexion.Cadena))
            {
                dtResult = new DataTable();
                conexion.Open();
                // The adapter is built from the connection string, so Fill opens and closes a
                // connection of its own.
                daResult = new SqlDataAdapter(sentecia, Conexion.Cadena);
                daResult.Fill(dtResult);
                conexion.Close();
                return dtResult;
            }
        }
        public static short consultar_int(string sentencia)
        {
            using (SqlConnection conexion = new SqlConnection(Conexion.Cadena))
            {
                conexion.Open();
                cmd_comando = new SqlCommand(sentencia, conexion);
                // A scalar outside -32768..32767 makes Convert.ToInt16 throw OverflowException.
                num = Convert.ToInt16(cmd_comando.ExecuteScalar());
                conexion.Close();
                return num;
            }
        }
    }
}
