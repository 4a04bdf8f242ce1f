/*
 * Reads the list of countries from a stored procedure into Pais objects holding a code and a name,
 * through the single instance that getInstance returns. The connection comes from the shared
 * Conexion object and is closed in finally, and errors are logged and rethrown.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class PaisDAO
    {
        static PaisDAO daoPais;
        private PaisDAO()
        {

        }

        public static PaisDAO getInstance()
        {

            if (daoPais == null)
            {
                daoPais = new PaisDAO();
            }
            return daoPais;
        }


        /// <summary>
        /// Adds one Pais per returned row, in procedure order. An empty result gives an empty list,
        /// and a NULL code or name becomes an empty string through ToString.
        /// </summary>
        public List<Pais> ListadoPais()
        {
            SqlConnection con = null;
            SqlDataReader dr = null;
            List<Pais> listaPlusModel = new List<Pais>();
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTADOPAIS", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    Pais nuevoClsCampania = new Pais();
                    nuevoClsCampania.Codigo = dr["Codigo"].ToString();
                    nuevoClsCampania.Nombre = dr["Nombre"].ToString();
                    listaPlusModel.Add(nuevoClsCampania);

                }
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("PaisDAO", "ListadoPais", "USP_LISTADOPAIS", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }
            return listaPlusModel;


        }
    }
}
