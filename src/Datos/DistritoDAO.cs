/*
 * Loads district lists for a province, for all districts, or for a department, each through its
 * own stored procedure on a connection from Conexion. Callers obtain the single lazily created
 * instance with getInstance, and the three methods share no state. Each copies the needed columns
 * of every row into a Distrito and returns the list. On failure it logs through RegistrarError and
 * rethrows, so callers never receive a partial list.
 */
using Modelos;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Datos
{
    
    public class DistritoDAO
    {
        /// <summary>
        /// Holds the single instance, created on the first getInstance call.
        /// </summary>
        private static DistritoDAO daoDistrito;

        
        private DistritoDAO() { }
        public static DistritoDAO getInstance()
        {
            if (daoDistrito == null)
            {
                daoDistrito = new DistritoDAO();
            }
            return daoDistrito;
        }
        public List<Distrito> ListarDistrito(string provincia)
        {

            SqlConnection sqlcon = null;
            SqlDataReader dr = null;
            List<Distrito> lista = new List<Distrito>();

            try
            {
                sqlcon = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTADODISTRITO", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PROVINCIA", provincia);

                sqlcon.Open();

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Distrito dist = new Distrito();
                    dist.Codigo = dr["Codigo"].ToString();
                    dist.Nombre = dr["Nombre"].ToString();

                    lista.Add(dist);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DistritoDAO", "ListarDistrito", "USP_LISTADODISTRITO", ex.Message);
                // The exception is rethrown after logging, and the finally block still closes the
                // connection.
                throw ex;
            }
            finally
            {
                sqlcon.Close();
            }

            return lista;

        }

        /// <summary>
        /// Returns every district from USP_GETDISTRITO with no filter. Unlike the other two lists,
        /// each entry also carries CodigoProvincia, so the caller can group or filter by province
        /// itself.
        /// </summary>
        public List<Distrito> GetDistrito()
        {

            SqlConnection sqlcon = null;
            SqlDataReader dr = null;
            List<Distrito> lista = new List<Distrito>();

            try
            {
                sqlcon = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GETDISTRITO", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;               

                sqlcon.Open();

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Distrito dist = new Distrito();
                    dist.Codigo = dr["Codigo"].ToString();
                    dist.CodigoProvincia = dr["CodigoProvincia"].ToString();
                    dist.Nombre = dr["Nombre"].ToString();

                    lista.Add(dist);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DistritoDAO", "GetDistrito", "USP_GETDISTRITO", ex.Message);
                throw ex;
            }
            finally
            {
                sqlcon.Close();
            }

            return lista;

        }

        public List<Distrito> ListarDistrito_by_Departamento_YW(string departamento)
        {

            SqlConnection sqlcon = null;
            SqlDataReader dr = null;
            List<Distrito> lista = new List<Distrito>();

            try
            {
                sqlcon = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DISTRITO_BY_DEPARTAMENTO_YW", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DEPARTAMENTO", departamento);

                sqlcon.Open();

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Distrito dist = new Distrito();
                    dist.Codigo = dr["Codigo"].ToString();                    
                    dist.Nombre = dr["Nombre"].ToString();

                    lista.Add(dist);
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("DistritoDAO", "ListarDistrito_by_Departamento_YW", "USP_LISTA_DISTRITO_BY_DEPARTAMENTO_YW", ex.Message);
                throw ex;
            }
            finally
            {
                sqlcon.Close();
            }

            return lista;

        }
    }
}
