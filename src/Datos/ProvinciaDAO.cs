/*
 * Loads provinces through two stored procedures: one filtered by department, and one returning
 * every province with its department code. Both methods open a connection from Conexion, map each
 * row onto a Provincia, log and rethrow failures, and close the connection in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Modelos;

namespace Datos
{
    public class ProvinciaDAO
    {
        /// <summary>
        /// Single instance created lazily by getInstance and reused on later calls.
        /// </summary>
        private static ProvinciaDAO daoProvincia;
		private ProvinciaDAO()
		{

		}

		public static ProvinciaDAO getInstance()
		{
            if(daoProvincia == null)
            {
                daoProvincia = new ProvinciaDAO();
            }
            return daoProvincia;
        }

        /// <summary>
        /// Returns the provinces of the given department with code and name only.
        /// CodigoDepartamento is left unset on these objects.
        /// </summary>
        public List<Provincia> ListarProvincia(string departamento)
        {
            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            List<Provincia> lista = new List<Provincia>();
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_LISTADOPROVINCIA", Cnx) { CommandType = CommandType.StoredProcedure };
                // The department value is passed as @DEPARTAMENTO, and a result with no rows gives
                // an empty list.
                Cmd.Parameters.AddWithValue("@DEPARTAMENTO", departamento);
                Cnx.Open();

                Dr = Cmd.ExecuteReader();
                while (Dr.Read())
                {
                    Provincia Prov = new Provincia();
                    Prov.Codigo = Dr["Codigo"].ToString();
                    Prov.Nombre = Dr["Nombre"].ToString();
                    lista.Add(Prov);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProvinciaDAO", "ListarProvincia", "USP_LISTADOPROVINCIA", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return lista;
        }
        
        /// <summary>
        /// Takes no filter and also fills CodigoDepartamento, so each returned province carries its
        /// department code.
        /// </summary>
        public List<Provincia> GetProvincia()
        {
            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            List<Provincia> lista = new List<Provincia>();
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_GETPROVINCIA", Cnx) { CommandType = CommandType.StoredProcedure };

                Cnx.Open();
                Dr = Cmd.ExecuteReader();
                while (Dr.Read())
                {
                    Provincia Prov = new Provincia();
                    Prov.Codigo = Dr["Codigo"].ToString();
                    Prov.CodigoDepartamento = Dr["CodigoDepartamento"].ToString();
                    Prov.Nombre = Dr["Nombre"].ToString();
                    lista.Add(Prov);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ProvinciaDAO", "GetProvincia", "USP_GETPROVINCIA", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return lista;
        }

    }
}
