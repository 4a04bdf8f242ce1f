/*
 * Reads and writes single-product promotion records through stored procedures, one procedure per
 * public method. Every method follows the same sequence: take a connection from Conexion, open it,
 * run the procedure, map columns onto PromocionUnicaModel or a scalar, and close the connection in
 * finally. Before an error is rethrown, Conexion.RegistrarError records it with the class, method
 * and procedure names, so callers see the exception rather than a default value. The scalar
 * readers loop over every returned row and keep only the last one, so they return 0 or an empty
 * string when the procedure yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Modelos;

namespace Datos
{

    public class PromocionUnicaDAO
    {
        /// <summary>
        /// Shared instance handed out by getInstance. It is created on the first call and reused
        /// afterwards.
        /// </summary>
        private static PromocionUnicaDAO _promoDatos;

        /// <summary>
        /// Private so that callers can obtain the object only through getInstance.
        /// </summary>
        private PromocionUnicaDAO()
        {

        }

        public static PromocionUnicaDAO getInstance()
        {

            if (_promoDatos == null)
            {
                _promoDatos = new PromocionUnicaDAO();
            }
            return _promoDatos;
        }



        /// <summary>
        /// Builds one PromocionUnicaModel per row of USP_LISTA_PROMOCION_UNICA, in the order the
        /// procedure returns them. An empty result gives an empty list, not null.
        /// </summary>
        public List<PromocionUnicaModel> ListarPromocion()
        {
            List<PromocionUnicaModel> listar = new List<PromocionUnicaModel>();
            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_LISTA_PROMOCION_UNICA", Cnx);
                Cmd.CommandType = CommandType.StoredProcedure;
                // Conectar hands back a connection that this method opens itself, and the finally
                // block closes it again.
                Cnx.Open();
                Dr = Cmd.ExecuteReader();
                while (Dr.Read())
                {
                    PromocionUnicaModel promocion = new PromocionUnicaModel();
                    promocion.IdPromo = Convert.ToInt32(Dr["IDPROMO"]);
                    promocion.Estado = Convert.ToBoolean(Dr["ESTADO"]);
                    // IDPRODUCTOXPAIS and both dates are kept as text, so whatever those columns
                    // hold reaches the model through ToString.
                    promocion.ProductoPais = Dr["IDPRODUCTOXPAIS"].ToString();
                    promocion.Cantidad = Convert.ToInt32(Dr["CANTIDAD"]);
                    promocion.FechaInicio = Dr["FECHAINICIO"].ToString();
                    promocion.FechaFin = Dr["FECHAFIN"].ToString();
                    listar.Add(promocion);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the class, method and procedure names before being
                // rethrown to the caller.
                Conexion.getInstance().RegistrarError("PromocionUnicaDAO", "ListarPromocion", "USP_LISTA_PROMOCION_UNICA", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return listar;
        }

        /// <summary>
        /// Returns the CANTIDAD value of the last row of USP_LISTA_CANT_PROMO_UNICA, or 0 when no
        /// rows come back. With rows holding 3 and then 5, the result is 5.
        /// </summary>
        public int ListaCantPromoUnica()
        {
            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            int cant = 0;
            try
            {
                Cnx = Conexion.getInstance().Conectar(); 
                SqlCommand Cmd = new SqlCommand("USP_LISTA_CANT_PROMO_UNICA", Cnx);
                Cmd.CommandType = CommandType.StoredProcedure; 
                Cnx.Open();
                Dr = Cmd.ExecuteReader();
                while (Dr.Read()) 
                {
                    PromocionUnicaModel promocion_c = new PromocionUnicaModel();
                    // CANTIDAD goes through ToString before conversion, so a NULL becomes an empty
                    // string and Convert.ToInt32 throws, which ends in the catch block.
                    promocion_c.CantidadActiva = Convert.ToInt32(Dr["CANTIDAD"].ToString());
                    cant = promocion_c.CantidadActiva;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionUnicaDAO", "ListaCantPromoUnica", "USP_LISTA_CANT_PROMO_UNICA", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return cant;
        }

        public int ListaEvaluarCantProductosPromocionUnica(string idcliente)
        {
            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            int cant = 0;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_EVALUACION_PROMO_UNICA", Cnx) { CommandType = CommandType.StoredProcedure };
                Cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                Cnx.Open();
                Dr = Cmd.ExecuteReader();
                while (Dr.Read())
                {
                    PromocionUnicaModel promocion_c = new PromocionUnicaModel();
                    // Unlike ListaCantPromoUnica, this method maps a NULL CANTIDAD to 0 instead of
                    // passing it to Convert.ToInt32.
                    promocion_c.Cantidad = Dr["CANTIDAD"] == DBNull.Value ? 0 : Convert.ToInt32(Dr["CANTIDAD"]);
                    cant = promocion_c.Cantidad;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionUnicaDAO", "ListaEvaluarCantProductosPromocionUnica", "USP_EVALUACION_PROMO_UNICA", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return cant;
        }

        /// <summary>
        /// Returns the IDPROMO of the last row as a string, or an empty string when no row comes
        /// back.
        /// </summary>
        public string ListaCodigoPromoActiva()
        {
            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            string cant = "";
            try
            {
                Cnx = Conexion.getInstance().Conectar(); 
                SqlCommand Cmd = new SqlCommand("USP_LISTA_IDPROMO_UNICA_ACTIVA", Cnx);
                Cmd.CommandType = CommandType.StoredProcedure; 
                Cnx.Open();
                Dr = Cmd.ExecuteReader();
                while (Dr.Read()) 
                {
                    PromocionUnicaModel promocion_c = new PromocionUnicaModel();
                    // The value is parsed as an integer and then turned back into text, so a
                    // non-numeric IDPROMO throws instead of being returned.
                    promocion_c.IdPromo = Convert.ToInt32(Dr["IDPROMO"].ToString());
                    cant = Convert.ToString(promocion_c.IdPromo);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionUnicaDAO", "ListaCodigoPromoActiva", "USP_LISTA_IDPROMO_UNICA_ACTIVA", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return cant;
        }

        /// <summary>
        /// Returns the IdProducto of the last row of USP_OBTENER_IDPRODUCTO_PROMOUNICA as text, or
        /// an empty string when there are no rows. A NULL column also yields an empty string.
        /// </summary>
        public string ListaIdProductoPromoUnica()
        {
            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            string cant = "";
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_OBTENER_IDPRODUCTO_PROMOUNICA", Cnx);
                Cmd.CommandType = CommandType.StoredProcedure;
                Cnx.Open();
                Dr = Cmd.ExecuteReader();
                while (Dr.Read())
                {
                    PromocionUnicaModel promocion_c = new PromocionUnicaModel();
                    promocion_c.IdProducto = Convert.ToString(Dr["IdProducto"].ToString());
                    cant = Convert.ToString(promocion_c.IdProducto);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionUnicaDAO", "ListaIdProductoPromoUnica", "USP_OBTENER_IDPRODUCTO_PROMOUNICA", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return cant;
        }


        /// <summary>
        /// Sends the model's dates, product, quantity and state to USP_REGISTRO_PROMOCION_ACTIVA.
        /// IdPromo is not passed.
        /// </summary>
        public bool RegistroPromoUnica(PromocionUnicaModel objPromo)
        {
            SqlConnection Cnx = null;
            bool validacion = false;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_REGISTRO_PROMOCION_ACTIVA", Cnx) { CommandType = CommandType.StoredProcedure };
                Cmd.Parameters.AddWithValue("@FECHAINICIO", objPromo.FechaInicio);
                Cmd.Parameters.AddWithValue("@FECHAFIN", objPromo.FechaFin);
                Cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", objPromo.ProductoPais);
                Cmd.Parameters.AddWithValue("@CANTIDAD", objPromo.Cantidad);
                Cmd.Parameters.AddWithValue("@ESTADO", objPromo.Estado);
                Cnx.Open();
                Cmd.ExecuteNonQuery();
                // Success only means that ExecuteNonQuery did not throw; the affected row count is
                // ignored. Because the catch rethrows, the method either returns true or throws.
                validacion = true;


            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionUnicaDAO", "RegistroPromoUnica", "USP_REGISTRO_PROMOCION_ACTIVA", ex.Message);
                validacion = false;
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return validacion;
        }

        public bool ActualizarPromoUnica(PromocionUnicaModel objPromo)
        {
            SqlConnection Cnx = null;
            bool validacion = false;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_UPDATE_PROMOCION_ACTIVA", Cnx) { CommandType = CommandType.StoredProcedure };
                Cmd.Parameters.AddWithValue("@IDPROMO", objPromo.IdPromo);
                Cmd.Parameters.AddWithValue("@FECHAINICIO", objPromo.FechaInicio);
                Cmd.Parameters.AddWithValue("@FECHAFIN", objPromo.FechaFin);
                Cmd.Parameters.AddWithValue("@IDPRODUCTOXPAIS", objPromo.ProductoPais);
                Cmd.Parameters.AddWithValue("@ESTADO", objPromo.Estado);
                Cmd.Parameters.AddWithValue("@CANTIDAD", objPromo.Cantidad);
                Cnx.Open();
                Cmd.ExecuteNonQuery();
                validacion = true;


            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionUnicaDAO", "ActualizarPromoUnica", "USP_UPDATE_PROMOCION_ACTIVA", ex.Message);
                validacion = false;
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            return validacion;
        }

        public PromocionUnicaModel DatosPromoUnica()
        {

            SqlConnection Cnx = null;
            SqlDataReader Dr = null;
            PromocionUnicaModel oPromocion = null;
            try
            {
                Cnx = Conexion.getInstance().Conectar();
                SqlCommand Cmd = new SqlCommand("USP_DATOS_EVAL_PROMOUNICA", Cnx);
                Cmd.CommandType = CommandType.StoredProcedure; ;
                Cnx.Open();
                Dr = Cmd.ExecuteReader();
                // Only the first row is read, and any further rows are ignored.
                if (Dr.Read())
                {
                    oPromocion = new PromocionUnicaModel();
                    oPromocion.Cantidad = Convert.ToInt32(Dr["CANTIDAD"]);
                    oPromocion.ProductoPais = Dr["IDPRODUCTOXPAIS"].ToString();
                }

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionUnicaDAO", "DatosPromoUnica", "USP_DATOS_EVAL_PROMOUNICA", ex.Message);
                throw ex;
            }
            finally
            {
                Cnx.Close();
            }
            // Null when the procedure returned no rows, so callers must check before using the
            // model.
            return oPromocion;

        }



    }



}
