/*
 * Loads network-structure and statistics rows for tree grids and tree tables, each method running
 * one stored procedure and turning every result row into an ElementosTreeGrid. Where a row carries
 * a parent link, it sits in properties that vary by method. Some methods use EmployeeID and
 * ReportsTo as Int64 values. Others use DOCUMENTO and UPLINE as text, or IDSOCIO paired with
 * IDUPLINE or IDPATROCINADOR. Every method gets a connection from the Conexion singleton, opens it
 * just before the reader runs, closes it in finally, and logs failures through RegistrarError
 * before rethrowing. The historical table methods map the same columns as their current
 * counterparts but call separate procedures.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace Datos
{
    /// <summary>
    /// Each method builds its own connection, command and reader as locals, and callers reach the
    /// single instance through getInstance.
    /// </summary>
    public class ElementosTreeGridDAO
    {
        /* ****************************************************************************
        * Creacion de una instancia de la clase ElementosTreeGridDAO
        * **************************************************************************** */
        private static ElementosTreeGridDAO daoCliente;
        private string errores = "";

        /* ****************************************************************************
         * Constructor de la clase ElementosTreeGridDAO
         * **************************************************************************** */
        private ElementosTreeGridDAO() { }

        /* ****************************************************************************
        * Retorno de una instancia de la clase ElementosTreeGridDAO
        * **************************************************************************** */
        public static ElementosTreeGridDAO getInstance()
        {
            // The first call creates the instance; later calls return the same object.
            if (daoCliente == null) daoCliente = new ElementosTreeGridDAO();

            return daoCliente;
        }

        /* ******************************************************************************** 
         * Genera un listado con la Estructura de la linea Descendete (TREE GRID)
         * ******************************************************************************** */
        public List<ElementosTreeGrid> ListaTreeGrid(string documento)
        {
            // Declared outside the try so the finally block can reach it.
            SqlConnection con = null;
            // Returned empty, not null, when the procedure yields no rows.
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_ESTRUCTURATREEGRID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // A CommandTimeout of 0 removes the client-side time limit, so this query waits as
                // long as the server takes instead of failing after the default 30 seconds.
                cmd.CommandTimeout = 0;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                // Reads forward one row at a time, so the list keeps the order in which the
                // procedure returns rows.
                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    // Convert.ToInt64 works on the column object, so a NULL document or upline
                    // throws InvalidCastException; that aborts the whole list, and the exception
                    // is logged and rethrown.
                    tree.EmployeeID = Convert.ToInt64(rd["NumeroDoc"]);
                    tree.ReportsTo = Convert.ToInt64(rd["Upline"]);
                    tree.LastName = rd["Apellidos"].ToString();
                    // Columns PP, VP, VG and VQ land in Country, City, Address and Title here,
                    // while ListaTreeGridByPeriodo stores the same columns in properties named PP,
                    // VP, VG and VQ. Consumers of this list must read the renamed properties.
                    tree.Country = rd["PP"].ToString();
                    tree.City = rd["VP"].ToString();
                    tree.VR = rd["VR"].ToString();
                    tree.Address = rd["VG"].ToString();
                    tree.Title = rd["VQ"].ToString();
                    tree.Rango = rd["RANGO"].ToString();
                    // Text columns go through ToString, so a NULL becomes an empty string, and a
                    // date column takes the text form of the current culture.
                    tree.Fecha = rd["FECHA"].ToString();
                    tree.Telefono = rd["TELEFONO"].ToString();
                    tree.Pais = rd["PAIS"].ToString();
                    tree.IDRANGO = rd["IDRANGO"].ToString();
                    tree.VIP = rd["VIP"].ToString();
                    tree.MAXIMORANGO = rd["MAXIMORANGO"].ToString();
                    // The list stays flat; the tree shape exists only through the parent-link
                    // properties set above.
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                // The class, method and procedure names are logged with the message before the
                // exception goes back to the caller.
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeGrid", "USP_ESTRUCTURATREEGRID", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            // Reached only when reading finished without error, after finally has closed the
            // connection.
            return lista;
        }


        /* ******************************************************************************** 
         * Genera un listado con la Estructura de la linea Descendete (TREE GRID)
         * ******************************************************************************** */
        public List<ElementosTreeGrid> ListaTreeGridByPeriodo(string documento, int IDP)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_ESTRUCTURATREEGRIDBYPERIODO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // Same unlimited timeout as ListaTreeGrid, since this also returns a descendant
                // structure.
                cmd.CommandTimeout = 0;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    // Unlike ListaTreeGrid, the document and upline stay text in DOCUMENTO and
                    // UPLINE, so no numeric conversion takes place and a NULL arrives as an empty
                    // string instead of throwing.
                    tree.DOCUMENTO = rd["NumeroDoc"].ToString();
                    tree.UPLINE = rd["Upline"].ToString();
                    tree.LastName = rd["Apellidos"].ToString();
                    // Here the metric columns keep properties matching their own names rather than
                    // the Country, City, Address and Title slots used by ListaTreeGrid.
                    tree.PP = rd["PP"].ToString();
                    tree.VP = rd["VP"].ToString();
                    tree.VR = rd["VR"].ToString();
                    tree.VG = rd["VG"].ToString();
                    tree.VQ = rd["VQ"].ToString();
                    tree.Rango = rd["RANGO"].ToString();
                    tree.Fecha = rd["FECHA"].ToString();
                    tree.Telefono = rd["TELEFONO"].ToString();
                    tree.Pais = rd["PAIS"].ToString();
                    tree.IDRANGO = rd["IDRANGO"].ToString();
                    tree.VIP = rd["VIP"].ToString();
                    tree.MAXIMORANGO = rd["MAXIMORANGO"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeGridByPeriodo", "USP_ESTRUCTURATREEGRIDBYPERIODO", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return lista;
        }

        /* ******************************************************************************** 
         * Genera un listado con la Estructura del patrocinio (TREE GRID)
         * ******************************************************************************** */
        public List<ElementosTreeGrid> ListaTreeGridPatrocinador(string documento)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_ESTRUCTURATREEGRIDPATROCINIO", con);
                // No CommandTimeout is set, so this query runs under the default client time
                // limit, unlike the descendant-line methods.
                cmd.CommandType = CommandType.StoredProcedure;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    tree.EmployeeID = Convert.ToInt64(rd["NumeroDoc"]);
                    // The parent link comes from the Patrocinador column instead of Upline, so a
                    // tree built from this list follows sponsorship rather than the upline chain.
                    tree.ReportsTo = Convert.ToInt64(rd["Patrocinador"]);
                    tree.LastName = rd["Apellidos"].ToString();
                    tree.Telefono = rd["TELEFONO"].ToString();
                    tree.IDRANGO = rd["IDRANGO"].ToString();
                    // TIPOC and PAQUETE are filled here, which the upline-based grids leave unset,
                    // and the date comes from FECHAREG instead of FECHA.
                    tree.TIPOC = rd["TIPOC"].ToString();
                    tree.PAQUETE = rd["PAQUETE"].ToString();
                    tree.Pais = rd["PAIS"].ToString();
                    tree.Fecha = rd["FECHAREG"].ToString();
                    tree.PP = rd["PP"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeGridPatrocinador", "USP_ESTRUCTURATREEGRIDPATROCINIO", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return lista;
        }

        /* ******************************************************************************** 
      * Genera un listado con la estadistica del socio (TREE GRID)
      * ******************************************************************************** */
        public List<ElementosTreeGrid> ListaTreeGridSocio(string documento)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_ESTADISTICASOCIO", con);
                cmd.CommandType = CommandType.StoredProcedure;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                // The statistics methods read fewer columns than the structure grids; any property
                // they do not set keeps whatever value ElementosTreeGrid gives it on creation.
                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    tree.EmployeeID = Convert.ToInt64(rd["NumeroDoc"]);
                    // Statistics rows still carry the Upline link in ReportsTo, with only PP, VP,
                    // phone and rank id besides the name.
                    tree.ReportsTo = Convert.ToInt64(rd["Upline"]);
                    tree.LastName = rd["Apellidos"].ToString();
                    tree.PP = rd["PP"].ToString();
                    tree.VP = rd["VP"].ToString();
                    tree.Telefono = rd["TELEFONO"].ToString();
                    tree.IDRANGO = rd["IDRANGO"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeGridSocio", "USP_ESTADISTICASOCIO", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return lista;
        }

        /* ******************************************************************************** 
    * Genera un listado con la estadistica del consultor (TREE GRID)
    * ******************************************************************************** */
        public List<ElementosTreeGrid> ListaTreeGridConsultor(string documento)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_ESTADISTICACONSULTOR", con);
                cmd.CommandType = CommandType.StoredProcedure;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    tree.EmployeeID = Convert.ToInt64(rd["NumeroDoc"]);
                    // ReportsTo receives the factorComision column here, converted with
                    // Convert.ToInt64, so for this method the field holds that value rather than a
                    // parent document.
                    tree.ReportsTo = Convert.ToInt64(rd["factorComision"]);
                    tree.LastName = rd["Apellidos"].ToString();
                    tree.PP = rd["PP"].ToString();
                    tree.Telefono = rd["TELEFONO"].ToString();
                    tree.IDRANGO = rd["IDRANGO"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeGridConsultor", "USP_ESTADISTICACONSULTOR", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return lista;
        }

        /* ******************************************************************************** 
    * Genera un listado con la estadistica CCI (TREE GRID)
    * ******************************************************************************** */
        public List<ElementosTreeGrid> ListaTreeGridCCI(string documento)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_ESTADISTICACCI", con);
                cmd.CommandType = CommandType.StoredProcedure;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    tree.EmployeeID = Convert.ToInt64(rd["NumeroDoc"]);
                    // Maps exactly the same columns as ListaTreeGridConsultor, with factorComision
                    // again in ReportsTo; only the procedure and the logged names differ.
                    tree.ReportsTo = Convert.ToInt64(rd["factorComision"]);
                    tree.LastName = rd["Apellidos"].ToString();
                    tree.PP = rd["PP"].ToString();
                    tree.Telefono = rd["TELEFONO"].ToString();
                    tree.IDRANGO = rd["IDRANGO"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeGridCCI", "USP_ESTADISTICACCI", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return lista;
        }

        /* ******************************************************************************** 
         * Genera un listado para servirlo en una grilla (TREE TABLE)
         * ******************************************************************************** */
        public List<ElementosTreeGrid> ListaTreeTable(string idcliente, int condicion, int idPeriodo)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_CONSULTA_MAPA_RED", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // Unlimited timeout, as for the other network-map queries.
                cmd.CommandTimeout = 0;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@IDP", idPeriodo);
                // idcliente is a string, so AddWithValue binds it as nvarchar, while @IDP and
                // @CONDICION are bound as int.
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@CONDICION", condicion);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    // Convert.ToString turns a NULL document or upline into an empty string, so a
                    // row whose Upline is NULL gets an empty UPLINE instead of an exception.
                    tree.DOCUMENTO = Convert.ToString(rd["NumeroDoc"]);
                    tree.UPLINE = Convert.ToString(rd["Upline"]);
                    // The Apellidos column goes into NOMBRES here, not into LastName as in the
                    // grid methods.
                    tree.NOMBRES = rd["Apellidos"].ToString();
                    tree.CORAZONES = rd["CORAZONES"].ToString();
                    tree.PP = rd["PP"].ToString();
                    tree.VIP = rd["VIP"].ToString();
                    tree.VP = rd["VP"].ToString();
                    tree.VR = rd["VR"].ToString();
                    tree.VG = rd["VG"].ToString();
                    tree.VQ = rd["VQ"].ToString();
                    tree.Rango = rd["RANGO"].ToString();
                    tree.MAXIMORANGO = rd["MAXIMORANGO"].ToString();
                    // Date and phone come from FechaRegistro and Celular here, not from FECHA and
                    // TELEFONO as in the grid methods.
                    tree.Fecha = rd["FechaRegistro"].ToString();
                    tree.Telefono = rd["Celular"].ToString();
                    tree.Pais = rd["PAIS"].ToString();
                    tree.IDRANGO = rd["IDRANGO"].ToString();
                    tree.RED = rd["RED"].ToString();
                    // IDSOCIO and IDUPLINE give each row a second parent link by id, beside the
                    // DOCUMENTO and UPLINE link by document.
                    tree.IDSOCIO = rd["IDSOCIO"].ToString();
                    tree.IDUPLINE = rd["IDSOCIOUPLINE"].ToString();
                    tree.Generacion = rd["Generacion"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeTable", "USP_CONSULTA_MAPA_RED", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return lista;
        }


        /// <summary>
        /// Takes the same parameters and maps the same twenty columns as ListaTreeTable, read from
        /// USP_CONSULTA_MAPA_RED_HISTORICO. A column missing from that procedure's result makes the
        /// reader's name lookup throw IndexOutOfRangeException.
        /// </summary>
        public List<ElementosTreeGrid> ListaTreeTableHistorico(string idcliente, int condicion, int idPeriodo)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_CONSULTA_MAPA_RED_HISTORICO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@IDP", idPeriodo);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@CONDICION", condicion);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    tree.DOCUMENTO = Convert.ToString(rd["NumeroDoc"]);
                    tree.UPLINE = Convert.ToString(rd["Upline"]);
                    tree.NOMBRES = rd["Apellidos"].ToString();
                    tree.CORAZONES = rd["CORAZONES"].ToString();
                    tree.PP = rd["PP"].ToString();
                    tree.VIP = rd["VIP"].ToString();
                    tree.VP = rd["VP"].ToString();
                    tree.VR = rd["VR"].ToString();
                    tree.VG = rd["VG"].ToString();
                    tree.VQ = rd["VQ"].ToString();
                    tree.Rango = rd["RANGO"].ToString();
                    tree.MAXIMORANGO = rd["MAXIMORANGO"].ToString();
                    tree.Fecha = rd["FechaRegistro"].ToString();
                    tree.Telefono = rd["Celular"].ToString();
                    tree.Pais = rd["PAIS"].ToString();
                    tree.IDRANGO = rd["IDRANGO"].ToString();
                    tree.RED = rd["RED"].ToString();
                    tree.IDSOCIO = rd["IDSOCIO"].ToString();
                    tree.IDUPLINE = rd["IDSOCIOUPLINE"].ToString();
                    tree.Generacion = rd["Generacion"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeTable", "USP_CONSULTA_MAPA_RED", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return lista;
        }

        /* ******************************************************************************** 
         * Genera un listado para servirlo en una grilla (TREE TABLE)
         * ******************************************************************************** */
        public List<ElementosTreeGrid> ListaTreeTable_Patrocinador(string idcliente, int condicion, int idPeriodo)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_CONSULTA_MAPA_PATROCINIO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // Unlimited timeout, as in ListaTreeTable.
                cmd.CommandTimeout = 0;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@IDP", idPeriodo);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@CONDICION", condicion);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    // Only a document is kept, with no UPLINE; the parent link for this table is
                    // the IDSOCIO and IDPATROCINADOR pair.
                    tree.DOCUMENTO = Convert.ToString(rd["NumeroDoc"]);
                    tree.NOMBRES = rd["Apellidos"].ToString();
                    tree.PP = rd["PP"].ToString();
                    // Columns are looked up by their exact names, including TIPOCLIENTE and
                    // Packete, which must match the procedure's output.
                    tree.TIPOC = rd["TIPOCLIENTE"].ToString();
                    tree.PAQUETE = rd["Packete"].ToString();
                    tree.Telefono = rd["Celular"].ToString();
                    tree.Pais = rd["PAIS"].ToString();
                    tree.Fecha = rd["FechaRegistro"].ToString();
                    tree.RED = rd["RED"].ToString();
                    tree.IDSOCIO = rd["IDSOCIO"].ToString();
                    // IDSOCIO_PATROCINADOR fills IDPATROCINADOR, the parent id for the sponsorship
                    // table; IDUPLINE is not set here.
                    tree.IDPATROCINADOR = rd["IDSOCIO_PATROCINADOR"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeTable_Patrocinador", "USP_CONSULTA_MAPA_PATROCINIO", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            return lista;
        }

        /// <summary>
        /// Takes the same inputs and maps the same eleven columns as ListaTreeTable_Patrocinador,
        /// read from USP_CONSULTA_MAPA_PATROCINIO_HISTORICO.
        /// </summary>
        public List<ElementosTreeGrid> ListaTreeTableHistorico_Patrocinador(string idcliente, int condicion, int idPeriodo)
        {
            SqlConnection con = null;
            List<ElementosTreeGrid> lista = new List<ElementosTreeGrid>();
            SqlDataReader rd = null;

            try
            {
                // Conectar a la BD
                con = Conexion.getInstance().Conectar();
                // Instancia del comando sql
                SqlCommand cmd = new SqlCommand("USP_CONSULTA_MAPA_PATROCINIO_HISTORICO", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;

                //Agregar parametros al objeto SqlCommand
                cmd.Parameters.AddWithValue("@IDP", idPeriodo);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@CONDICION", condicion);

                // Abrir conexión
                con.Open();
                // Ejecutar el comando
                rd = cmd.ExecuteReader();

                // Row mapping here is identical to ListaTreeTable_Patrocinador.
                while (rd.Read())
                {
                    ElementosTreeGrid tree = new ElementosTreeGrid();
                    tree.DOCUMENTO = Convert.ToString(rd["NumeroDoc"]);
                    tree.NOMBRES = rd["Apellidos"].ToString();
                    tree.PP = rd["PP"].ToString();
                    tree.TIPOC = rd["TIPOCLIENTE"].ToString();
                    tree.PAQUETE = rd["Packete"].ToString();
                    tree.Telefono = rd["Celular"].ToString();
                    tree.Pais = rd["PAIS"].ToString();
                    tree.Fecha = rd["FechaRegistro"].ToString();
                    tree.RED = rd["RED"].ToString();
                    tree.IDSOCIO = rd["IDSOCIO"].ToString();
                    tree.IDPATROCINADOR = rd["IDSOCIO_PATROCINADOR"].ToString();
                    lista.Add(tree);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("ElementosTreeGridDAO", "ListaTreeTable_Patrocinador", "USP_CONSULTA_MAPA_PATROCINIO_HISTORICO", ex.Message);
                throw ex;
            }
            finally { con.Close(); }

            // An empty list is returned when the procedure yields no rows.
            return lista;
        }
    }
}
