/*
 * Reads package and discount data for purchases through stored procedures, and one call updates a
 * user's discount. Every method follows the same path: take a connection from the shared Conexion
 * object, bind arguments, open, execute, map result rows into models, and close the connection in
 * finally. Most listing methods map the same five columns (IdPackete, Packete, Descuento, Puntos,
 * Monto) into Packete objects and differ only in procedure and arguments. ListadoPacketesGeneral
 * fills only code and name. Errors are logged through Conexion.RegistrarError and rethrown, and
 * the class is reached only through getInstance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Modelos;

namespace Datos
{
    public class PacketeDatos
    {
        /// <summary>
        /// The single shared instance, created on the first getInstance call.
        /// </summary>
        static PacketeDatos datosPackete;
        private PacketeDatos()
        {

        }

        public static PacketeDatos getInstance()
        {

            if (datosPackete == null)
            {
                datosPackete = new PacketeDatos();
            }

            return datosPackete;
        }

        /// <summary>
        /// Passes the package filter, customer type, customer id and preregistration filter
        /// unchanged to the procedure. An empty result gives an empty list.
        /// </summary>
        public List<Packete> ListarPacketes(string packete, string tipoCiente, string idcliente, int filtroPreregistro)
        {
            SqlConnection con = null;
            SqlDataReader dr = null;
            List<Packete> listaPacketes = new List<Packete>();
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ListarPacketesByPacketeAndTipoCliente_v2", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@tipoCliente", tipoCiente);
                cmd.Parameters.AddWithValue("@packete", packete);
                cmd.Parameters.AddWithValue("@idcliente", idcliente);
                cmd.Parameters.AddWithValue("@filtro_preregistro", filtroPreregistro);
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    Packete ItemPacket = new Packete();


                    ItemPacket.Codigo = dr["IdPackete"].ToString();
                    ItemPacket._Packete = dr["Packete"].ToString();
                    ItemPacket.Descuento = dr["Descuento"].ToString();
                    // Puntos and Monto are converted straight from the column value, so a NULL
                    // there throws InvalidCastException, which is logged and rethrown. Text
                    // columns read a NULL as "".
                    ItemPacket.Puntos = Convert.ToInt32(dr["Puntos"]);
                    ItemPacket.Monto = Convert.ToDouble(dr["Monto"]);
                    listaPacketes.Add(ItemPacket);

                }
            }
            catch (Exception e)
            {
                // Logs the class, method and procedure labels given here with the exception
                // message, then rethrows, so the caller never receives a partial list.
                Conexion.getInstance().RegistrarError("PacketeDatos", "ListarPacketes", "USP_ListarPacketesByPacketeAndTipoCliente", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }
            return listaPacketes;


        }

        /// <summary>
        /// Uses the same mapping as ListarPacketes but calls its procedure with no arguments, so
        /// which packages come back depends only on the procedure.
        /// </summary>
        public List<Packete> NewListPackages()
        {
            SqlConnection con = null;
            SqlDataReader dr = null;
            List<Packete> listaPacketes = new List<Packete>();
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ListarPacketesByPacketeAndTipoCliente_v3", con);
                cmd.CommandType = CommandType.StoredProcedure;                
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    Packete ItemPacket = new Packete();


                    ItemPacket.Codigo = dr["IdPackete"].ToString();
                    ItemPacket._Packete = dr["Packete"].ToString();
                    ItemPacket.Descuento = dr["Descuento"].ToString();
                    ItemPacket.Puntos = Convert.ToInt32(dr["Puntos"]);
                    ItemPacket.Monto = Convert.ToDouble(dr["Monto"]);
                    listaPacketes.Add(ItemPacket);

                }
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("PacketeDatos", "ListarPacketes", "USP_ListarPacketesByPacketeAndTipoCliente_v3", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }
            return listaPacketes;


        }

        /// <summary>
        /// Looks up the purchase type and discount for a user, given the points of the purchase.
        /// With no row returned, the UserDiscount keeps its default values. With several rows, each
        /// read overwrites the previous one, so the final row wins.
        /// </summary>
        public UserDiscount GetUserDiscounts(double pointsPurchase, string userId)
        {
            SqlConnection con = null;
            SqlDataReader dr = null;
            UserDiscount userDiscount = new UserDiscount();
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_GetUserDiscount", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PointsPurchase", pointsPurchase);
                cmd.Parameters.AddWithValue("@UserId", userId);
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // The TypePurchase column is stored in the model property named TyePurchase.
                    userDiscount.TyePurchase = dr["TypePurchase"].ToString();
                    userDiscount.Discount = Convert.ToDouble(dr["Discount"]);
                    
             

                }
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("PacketeDatos", "ListarPacketes", "USP_ListarPacketesByPacketeAndTipoCliente_v3", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }
            return userDiscount;
        }

        /// <summary>
        /// Returns false when the procedure returns no rows; otherwise it returns the StatusPending
        /// value of the last row read.
        /// </summary>
        public bool IsPendingAfiliationPurchase(string userId)
        {
            SqlConnection con = null;
            SqlDataReader dr = null;
            bool isPendingPurchase = false;
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_IsPendingAfiliationPurchase", con);
                cmd.CommandType = CommandType.StoredProcedure;                
                cmd.Parameters.AddWithValue("@UserId", userId);
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // Convert.ToBoolean accepts a bit or numeric value, where any non-zero value
                    // is true. A NULL throws and takes the catch path.
                    isPendingPurchase = Convert.ToBoolean(dr["StatusPending"]);



                }
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("PacketeDatos", "ListarPacketes", "USP_IsPendingAfiliationPurchase", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }
            return isPendingPurchase;
        }

        /// <summary>
        /// Takes only the package filter and the customer type, calls the procedure without a
        /// version suffix, and maps the same five columns as the other lists.
        /// </summary>
        public List<Packete> ListarPacketes_Calculo(string packete, string tipoCiente)
        {
            SqlConnection con = null;
            SqlDataReader dr = null;
            List<Packete> listaPacketes = new List<Packete>();
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_ListarPacketesByPacketeAndTipoCliente", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@tipoCliente", tipoCiente);
                cmd.Parameters.AddWithValue("@packete", packete);
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    Packete ItemPacket = new Packete();

                    ItemPacket.Codigo = dr["IdPackete"].ToString();
                    ItemPacket._Packete = dr["Packete"].ToString();
                    ItemPacket.Descuento = dr["Descuento"].ToString();
                    ItemPacket.Puntos = Convert.ToInt32(dr["Puntos"]);
                    ItemPacket.Monto = Convert.ToDouble(dr["Monto"]);
                    listaPacketes.Add(ItemPacket);

                }
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("PacketeDatos", "ListarPacketes", "USP_ListarPacketesByPacketeAndTipoCliente", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }
            return listaPacketes;


        }
        /// <summary>
        /// Lists purchase types for preregistration with the same five-column mapping, except that
        /// the display name can be replaced.
        /// </summary>
        public List<Packete> ListarPacketes_PreRegistro(string packete, string tipoCiente)
        {
            SqlConnection con = null;
            SqlDataReader dr = null;
            List<Packete> listaPacketes = new List<Packete>();
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_TIPOCOMPRA_PREREGISTRO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@tipoCliente", tipoCiente);
                cmd.Parameters.AddWithValue("@packete", packete);
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    Packete ItemPacket = new Packete();

                    ItemPacket.Codigo = dr["IdPackete"].ToString();

                    // For example, tipoCiente "03" gives "Afiliación: C. Inteligente" and "05"
                    // gives "Afiliación: Consultor" on every row, whatever the Packete column
                    // holds. Any other value, such as "01", keeps the column text. The match is
                    // exact, so " 03" does not count as "03".
                    ItemPacket._Packete = tipoCiente == "03" ? "Afiliación: C. Inteligente" 
                        : tipoCiente == "05" 
                            ? "Afiliación: Consultor" 
                            : dr["Packete"].ToString();

                    ItemPacket.Descuento = dr["Descuento"].ToString();
                    ItemPacket.Puntos = Convert.ToInt32(dr["Puntos"]);
                    ItemPacket.Monto = Convert.ToDouble(dr["Monto"]);
                    listaPacketes.Add(ItemPacket);

                }
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("PacketeDatos", "ListarPacketes_PreRegistro", "USP_LISTA_TIPOCOMPRA_PREREGISTRO", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }
            return listaPacketes;


        }
        /// <summary>
        /// Fills only code and name for each package. Descuento, Puntos and Monto keep the Packete
        /// defaults, so callers cannot rely on them from this list.
        /// </summary>
        public List<Packete> ListadoPacketesGeneral()
        {
            SqlConnection con = null;
            SqlDataReader dr = null;
            List<Packete> listaPacketes = new List<Packete>();
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTAPAQUETE", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    Packete nuevoClsPacketes = new Packete();
                    nuevoClsPacketes.Codigo = dr["IdPackete"].ToString();
                    nuevoClsPacketes._Packete = dr["Packete"].ToString();
                    listaPacketes.Add(nuevoClsPacketes);

                }
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("PacketeDatos", "ListadoPacketesGeneral", "USP_LISTAPAQUETE", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }
            return listaPacketes;


        }

        /// <summary>
        /// Runs the update procedure for the user and returns nothing; the only sign of success is
        /// that no exception is thrown.
        /// </summary>
        public void UpdateUserDiscount(string userId)
        {
            SqlConnection con = null;
            try
            {
                con = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("[dbo].[USP_UpdateUserDiscount]", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserId", userId);
                con.Open();
                cmd.ExecuteNonQuery();
                // Returning inside try still runs the finally block, so the connection is also
                // closed on this path.
                return;
            }
            catch (Exception e)
            {
                Conexion.getInstance().RegistrarError("PacketeDatos", "UpdateUserDiscount", "USP_UpdateUserDiscount", e.Message);

                throw e;
            }
            finally
            {
                con.Close();
            }


        }
    }
}
