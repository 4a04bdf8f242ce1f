/*
 * Reads the client types through a stored procedure into a list of TipoCliente, using one shared
 * instance that is created on first use; if the read fails, it logs the error through Conexion and
 * rethrows it.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class TipoClienteDAO
    {
        /// <summary>
        /// Holds the single instance; it stays null until getInstance is first called.
        /// </summary>
        private static TipoClienteDAO daoTipoCliente;

        private TipoClienteDAO()
        { }

        /// <summary>
        /// Builds the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static TipoClienteDAO getInstance()
        {
            if (daoTipoCliente == null)
            {
                daoTipoCliente = new TipoClienteDAO();
            }

            return daoTipoCliente;
        }

        public List<TipoCliente> ListarTipo()
        {
            SqlConnection con = null;
            SqlDataReader leer = null;
            List<TipoCliente> listatipo = new List<TipoCliente>();

            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTADOTIPOCLIENTE", con);
                cmd.CommandType = CommandType.StoredProcedure;

                con.Open();
                leer = cmd.ExecuteReader();

                // Each row becomes one TipoCliente, so an empty result set gives an empty list.
                while (leer.Read())
                {
                    TipoCliente tipos = new TipoCliente();
                    tipos.IdTipo = leer["IdCliente"].ToString();
                    tipos.tipo = leer["Tipo"].ToString();

                    listatipo.Add(tipos);  
                }


            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("TipoClienteDAO", "ListarTipo", "USP_LISTADOTIPOCLIENTE", e.Message);

                throw e;
            }
            finally
            {
                // Runs after success and after failure, so the connection is closed before the
                // list is returned or the error is rethrown.
                con.Close();
            }
            return listatipo;
        }


        
    }
}
