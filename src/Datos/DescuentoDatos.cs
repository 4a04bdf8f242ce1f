/*
 * Records that a client, identified by document number, obtained a package on a given date,
 * through one stored procedure call on a lazily created shared instance.
 */
using System;
using System.Data.SqlClient;
using Modelos;

namespace Datos
{
    public class DescuentoDatos
    {
        private static DescuentoDatos _descuentoDatos;

        private DescuentoDatos() { }
        public static DescuentoDatos getInstance()
        {
            if (_descuentoDatos == null)
                _descuentoDatos = new DescuentoDatos();

            return _descuentoDatos;
        }

        public bool RegistrarPacketeCliente(Descuento descuento)
        {
            bool estado = false;
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_RegistrarPacketeCliente", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@numDocumento", descuento.NumDocumentoCliente);
                cmd.Parameters.AddWithValue("@idPackete ", descuento.IdPackete);
                cmd.Parameters.AddWithValue("@fechaObtencionPackete", descuento.FechaObtencionPackete);
                cn.Open();
                // ExecuteNonQuery returns the rows the procedure reports as affected: 1 gives
                // true, while 0, or -1 when the procedure sets NOCOUNT ON, leaves false; errors
                // are logged and rethrown instead of returning false.
                int res = cmd.ExecuteNonQuery();
                if (res > 0)
                    estado = true;
            }
            catch (Exception e)
            {
                //Registrar el error
                Conexion.getInstance().RegistrarError("DescuentoDatos", "RegistrarPacketeCliente", "USP_RegistrarPacketeCliente", e.Message);
                throw e;
            }
            finally
            {
                // Closes cn only when Conectar got far enough to assign it.
                if (cn != null)
                    cn.Close();
            }

            return estado;
        }
    }
}
