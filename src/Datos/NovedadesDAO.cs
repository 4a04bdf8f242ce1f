/*
 * Reads and writes news entries (Novedad) through stored procedures, and the class is reached only
 * through getInstance. Each method takes a connection from the shared Conexion object, binds the
 * model fields as procedure parameters, opens the connection, runs the command and closes the
 * connection in finally. Failures are logged through Conexion.RegistrarError and then rethrown, so
 * callers get the exception rather than a false result.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class NovedadesDAO
    {
        /// <summary>
        /// Created lazily by getInstance; the private constructor keeps other code from making more
        /// instances.
        /// </summary>
        private static NovedadesDAO daoNovedades;
        private NovedadesDAO()
        {

        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static NovedadesDAO getInstance()
        {
            if (daoNovedades == null)
            {
                daoNovedades = new NovedadesDAO();
            }

            return daoNovedades;
        }

        /// <summary>
        /// Returns true only when the insert reports at least one affected row; zero rows gives
        /// false without an exception. A null model property reaches AddWithValue as a null value,
        /// which ADO.NET leaves unsent rather than sending as SQL NULL.
        /// </summary>
        public bool RegistroNovedades(Novedad objNovedad)
        {
            SqlConnection con = null;
            bool result = false;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_REGISTRONOVEDADES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TITULO", objNovedad.titulo);
                cmd.Parameters.AddWithValue("@MENSAJE", objNovedad.mensaje);
                cmd.Parameters.AddWithValue("@ENLACE", objNovedad.enlace);
                cmd.Parameters.AddWithValue("@IMAGEN", objNovedad.imagen);
                cmd.Parameters.AddWithValue("@ESTADO", objNovedad.estado);
                cmd.Parameters.AddWithValue("@FECHA", objNovedad.fecha);
                con.Open();
                int filasAfectadas = cmd.ExecuteNonQuery();

                // If the procedure suppresses row counts, ExecuteNonQuery returns -1, and that
                // also ends up as false.
                if (filasAfectadas > 0) {
                    result= true;
                }

             
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "RegistroNovedades", "USP_REGISTRONOVEDADES", e.Message);
                result = false;
                // On this path the false assigned just above is never returned.
                throw e;
            }
            finally {
                con.Close();
}
            return result;
        }

        /// <summary>
        /// Builds one Novedad per returned row, in the order the procedure returns them. An empty
        /// result gives an empty list, not null.
        /// </summary>
        public List<Novedad> ListaNovedad() {
            List<Novedad> listaNovedad = new List<Novedad>();
            SqlConnection con = null;
            SqlDataReader dr = null;

            try {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTANOVEDADES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Novedad nuevoNovedad= new Novedad();
                    // Columns are read by name through ToString, so a NULL column becomes an empty
                    // string.
                    nuevoNovedad.idNovedades = dr["ID_NOVE"].ToString();
                    nuevoNovedad.titulo = dr["TITULO"].ToString();
                    nuevoNovedad.mensaje = dr["MENSAJE"].ToString();
                    nuevoNovedad.enlace = dr["ENLACE"].ToString();
                    nuevoNovedad.imagen = dr["IMAGEN"].ToString();
                    // ESTADO is converted to text and then parsed, so it must read "True" or
                    // "False" in any case. A NULL becomes "", which makes Convert.ToBoolean throw
                    // FormatException; that exception is logged and rethrown below.
                    nuevoNovedad.estado = Convert.ToBoolean(dr["ESTADO"].ToString());
                    nuevoNovedad.fecha= dr["FECHA"].ToString();
                    listaNovedad.Add(nuevoNovedad);
                }
              



            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "ListaNovedad", "USP_LISTANOVEDADES", e.Message);

                throw e;
            }

            finally {
                con.Close();
}
            return listaNovedad;
        }

        /// <summary>
        /// Sends the whole model, keyed by idNovedades, to the update procedure. Returns true
        /// whenever execution finishes without an exception, even if no row matched the id, unlike
        /// RegistroNovedades, which checks the row count.
        /// </summary>
        public bool ActualizarNovedad(Novedad objNovedad) {
            bool result = false;
            SqlConnection con = null;
            try {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_UPDATENOVEDADES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID_NOV", objNovedad.idNovedades);
                cmd.Parameters.AddWithValue("@TITULO", objNovedad.titulo);
                cmd.Parameters.AddWithValue("@MENSAJE", objNovedad.mensaje);
                cmd.Parameters.AddWithValue("@ENLACE", objNovedad.enlace);
                cmd.Parameters.AddWithValue("@IMAGEN", objNovedad.imagen);
                cmd.Parameters.AddWithValue("@ESTADO", objNovedad.estado);
                cmd.Parameters.AddWithValue("@FECHA", objNovedad.fecha);
                con.Open();
                cmd.ExecuteNonQuery();
                result = true;
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "ActualizarNovedad", "USP_UPDATENOVEDADES", e.Message);
                throw e;
            }
            finally {
                con.Close();
            }

            return result;
        }
        /// <summary>
        /// Like the update, true means only that the command ran, not that a row with this id
        /// existed.
        /// </summary>
        public bool EliminarNovedad(string id)
        {
            SqlConnection con = null;
            bool result = false;

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_DELETENOVEDADES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID_NOV", id);
                con.Open();
                cmd.ExecuteNonQuery();
                result = true;

            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("FechasLimiteDAO", "EliminarNovedad", "USP_DELETENOVEDADES", e.Message);
                throw e;
            }
            finally {
                con.Close();
            }

            return result;

        }

    }
}
