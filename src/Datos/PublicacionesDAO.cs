/*
 * Stores, lists, updates and deletes publications through one stored procedure per operation; each
 * record has a title, message, link, image, state and date. Every method opens a connection from
 * Conexion and runs its procedure. It logs any failure with the class, method and procedure names,
 * rethrows it, and closes the connection in finally. Each write reports success as a bool, but the
 * rule differs: registration checks the affected row count, while update and delete only require
 * that no exception occurred.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class PublicacionesDAO
    {
        /// <summary>
        /// Lazily created shared instance returned by getInstance.
        /// </summary>
        private static PublicacionesDAO daoPublicaciones;

        private PublicacionesDAO()
        {

        }

        public static PublicacionesDAO getInstance()
        {

            if (daoPublicaciones == null)
            {
                daoPublicaciones = new PublicacionesDAO();
            }
            return daoPublicaciones;
        }

        public bool RegistroPublicaciones(Publicacion objPublicacion)
        {
            SqlConnection Cnx = null;
            bool validacion = false;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_REGISTROPUBLICACION", Cnx) { CommandType = CommandType.StoredProcedure };
                Cmd.Parameters.AddWithValue("@TITULO", objPublicacion.titulo);
                Cmd.Parameters.AddWithValue("@MENSAJE", objPublicacion.mensaje);
                Cmd.Parameters.AddWithValue("@ENLACE", objPublicacion.enlace);
                Cmd.Parameters.AddWithValue("@IMAGEN", objPublicacion.imagen);
                Cmd.Parameters.AddWithValue("@ESTADO", objPublicacion.estado);
                Cmd.Parameters.AddWithValue("@FECHA", objPublicacion.fecha);
                Cnx.Open();
                // ExecuteNonQuery returns the number of rows affected, or -1 when the procedure
                // suppresses row counts. Only a positive count makes this method return true, so 0
                // or -1 yields false without an exception.
                int row = Cmd.ExecuteNonQuery();
                if (row > 0)
                {
                    validacion = true;
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PublicacionesDAO", "RegistroPublicaciones", "USP_REGISTROPUBLICACION", ex.Message);
                validacion = false;
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return validacion;
        }

        /// <summary>
        /// Maps every row of USP_LISTAPUBLICACION onto a Publicacion, keeping the identifier, date
        /// and text columns as strings. An empty result gives an empty list.
        /// </summary>
        public List<Publicacion> ListaPublicacion()
        {
            List<Publicacion> listar = new List<Publicacion>();
            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_LISTAPUBLICACION", Cnx);
                Cmd.CommandType = CommandType.StoredProcedure;
                Cnx.Open();
                Dr = Cmd.ExecuteReader();
                while (Dr.Read())
                {
                    Publicacion publicacion = new Publicacion();
                    publicacion.idPublicacion = Dr["ID_PUB"].ToString();
                    publicacion.titulo = Dr["TITULO"].ToString();
                    publicacion.mensaje = Dr["MENSAJE"].ToString();
                    publicacion.enlace = Dr["ENLACE"].ToString();
                    publicacion.imagen = Dr["IMAGEN"].ToString();
                    // ESTADO is read as text and parsed, so the reader value must render as True
                    // or False. A NULL becomes an empty string, and the parse throws.
                    publicacion.estado = Convert.ToBoolean(Dr["ESTADO"].ToString());
                    publicacion.fecha = Dr["FECHA"].ToString();
                    listar.Add(publicacion);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PublicacionesDAO", "ListaPublicacion", "USP_LISTAPUBLICACION", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return listar;
        }

        /// <summary>
        /// Identifies the row by idPublicacion and rewrites all other fields with the object's
        /// current values.
        /// </summary>
        public bool ActualizarPublicacion(Publicacion objPublicacion)
        {
            bool validacion = false;
            SqlConnection Cnx = null;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_UPDATEPUBLICACION", Cnx) { CommandType = CommandType.StoredProcedure };
                Cmd.Parameters.AddWithValue("@ID_PUB", objPublicacion.idPublicacion);
                Cmd.Parameters.AddWithValue("@TITULO", objPublicacion.titulo);
                Cmd.Parameters.AddWithValue("@MENSAJE", objPublicacion.mensaje);
                Cmd.Parameters.AddWithValue("@ENLACE", objPublicacion.enlace);
                Cmd.Parameters.AddWithValue("@IMAGEN", objPublicacion.imagen);
                Cmd.Parameters.AddWithValue("@ESTADO", objPublicacion.estado);
                Cmd.Parameters.AddWithValue("@FECHA", objPublicacion.fecha);
                Cnx.Open();
                Cmd.ExecuteNonQuery();
                // Reached whenever ExecuteNonQuery returns, even if no row matched the id, because
                // the affected count is not checked.
                validacion = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PublicacionesDAO", "ActualizarPublicacion", "USP_UPDATEPUBLICACION", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return validacion;
        }

        public bool EliminarPublicacion(string id)
        {
            SqlConnection Cnx = null;
            bool validacion = false;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_DELETEPUBLICACION", Cnx) { CommandType = CommandType.StoredProcedure };
                Cmd.Parameters.AddWithValue("@ID_PUB", id);
                Cnx.Open();
                Cmd.ExecuteNonQuery();
                // As in ActualizarPublicacion, true only means the procedure ran without an
                // exception. An id that matches nothing is not reported as false here.
                validacion = true;
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PublicacionesDAO", "EliminarPublicacion", "USP_DELETEPUBLICACION", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return validacion;
        }
    }
}
