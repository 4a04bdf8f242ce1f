/*
 * Reads and writes promotion records through SQL Server stored procedures. On writes, each
 * Promocion field is mapped to a named procedure parameter; on reads, each result column is mapped
 * back to a Promocion field. Callers share one PromocionDAO from getInstance, which keeps no state
 * between calls: each database method gets its own connection from Conexion, opens it just before
 * executing and closes it in a finally block. Each of the five database methods handles errors the
 * same way: it passes the class name, method name, procedure name and exception message to
 * Conexion.RegistrarError, then rethrows. Two methods return full Promocion lists, while the last
 * two reduce their result set to one value taken from the last row read.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    /// <summary>
    /// Data access for promotions. Callers reach its methods only through the object returned by
    /// getInstance, because the constructor is private.
    /// </summary>
    public class PromocionDAO
    {
        /// <summary>
        /// Holds the shared instance; it stays null until the first getInstance call creates it.
        /// </summary>
        private static PromocionDAO _promoDatos;
        /// <summary>
        /// Private so that no outside code can create a second PromocionDAO; getInstance is the
        /// only way in.
        /// </summary>
        private PromocionDAO() { }

        /// <summary>
        /// The first call creates the instance and every later call returns that same object. The
        /// class has no fields besides this one, so sharing it carries no data from one caller's
        /// call to another's.
        /// </summary>
        public static PromocionDAO getInstance() // patron singleton
        {
            if (_promoDatos == null)
            {
                _promoDatos = new PromocionDAO();
            }
            return _promoDatos;
        }

        public Boolean RegistroPromocion(Promocion objPromocion)
        {
            // Declared outside the try so that the finally block can reach it and close it.
            SqlConnection cn = null;
            // Set to true only after the procedure has executed; the catch block sets it to false
            // before rethrowing.
            Boolean rpta = false;

            try
            {

                cn = Conexion.getInstance().Conectar();
                // With CommandType.StoredProcedure, the command text is treated as a procedure
                // name, so this string must match the procedure name in the database exactly.
                SqlCommand comando = new SqlCommand("USP_REGISTROPROMO", cn);
                comando.CommandType = CommandType.StoredProcedure;
                // SqlClient binds stored procedure parameters by name, so the order of these calls
                // does not matter, but each name must match a parameter that USP_REGISTROPROMO
                // declares. AddWithValue infers the SQL type from the .NET value: string
                // properties go out as NVarChar, int as Int and bool as Bit.
                comando.Parameters.AddWithValue("@NOM_PROM", objPromocion.nom_promo);
                comando.Parameters.AddWithValue("@RANGO", objPromocion.rango);
                comando.Parameters.AddWithValue("@RANGOFIN", objPromocion.rangofin);
                comando.Parameters.AddWithValue("@ESTADO_G", objPromocion.estado_gen);
                // Four numbered slots follow, 1 to 4, and each one sends a point value, a product
                // and a state flag.
                comando.Parameters.AddWithValue("@PUN1", objPromocion.puntos1);
                comando.Parameters.AddWithValue("@PRODU1", objPromocion.producto1);
                comando.Parameters.AddWithValue("@ESTAD1", objPromocion.estado1);
                comando.Parameters.AddWithValue("@PUN2", objPromocion.puntos2);
                comando.Parameters.AddWithValue("@PRODU2", objPromocion.producto2);
                comando.Parameters.AddWithValue("@ESTAD2", objPromocion.estado2);
                comando.Parameters.AddWithValue("@PUN3", objPromocion.puntos3);
                comando.Parameters.AddWithValue("@PRODU3", objPromocion.producto3);
                comando.Parameters.AddWithValue("@ESTAD3", objPromocion.estado3);
                comando.Parameters.AddWithValue("@PUN4", objPromocion.puntos4);
                comando.Parameters.AddWithValue("@PRODU4", objPromocion.producto4);
                comando.Parameters.AddWithValue("@ESTAD4", objPromocion.estado4);
                // The BASICO, PROF, EMP and MILL groups each send a point value, a product and a
                // state, in the same pattern as the numbered slots.
                comando.Parameters.AddWithValue("@PUN_BASICO", objPromocion.punt_basico);
                comando.Parameters.AddWithValue("@PROD_BASICO", objPromocion.prod_basico);
                comando.Parameters.AddWithValue("@ESTADO_BASICO", objPromocion.esta_basico);
                comando.Parameters.AddWithValue("@PUN_PROF", objPromocion.punt_prof);
                comando.Parameters.AddWithValue("@PROD_PROF", objPromocion.prod_prof);
                comando.Parameters.AddWithValue("@ESTADO_PROF", objPromocion.esta_prof);
                comando.Parameters.AddWithValue("@PUN_EMP", objPromocion.punt_emp);
                comando.Parameters.AddWithValue("@PROD_EMP", objPromocion.prod_emp);
                comando.Parameters.AddWithValue("@ESTADO_EMP", objPromocion.esta_emp);
                comando.Parameters.AddWithValue("@PUN_MILL", objPromocion.punt_mill);
                comando.Parameters.AddWithValue("@PROD_MILL", objPromocion.prod_mill);
                comando.Parameters.AddWithValue("@ESTADO_MILL", objPromocion.esta_mill);
                // The four PXC flags are sent as they are held on objPromocion.
                comando.Parameters.AddWithValue("@PXC1", objPromocion.pxc1);
                comando.Parameters.AddWithValue("@PXC2", objPromocion.pxc2);
                comando.Parameters.AddWithValue("@PXC3", objPromocion.pxc3);
                comando.Parameters.AddWithValue("@PXC4", objPromocion.pxc4);
                // In this procedure the CI and CON groups use the names @PUNTO_*, @PRODUC_* and
                // @ESTADO_*. USP_UPDATEPROMO uses @PUN_*, @PROD_* and @ESTADO_* for the same
                // fields, so these blocks cannot be copied between the two methods without
                // renaming.
                comando.Parameters.AddWithValue("@PUNTO_CI", objPromocion.punt_ci);
                comando.Parameters.AddWithValue("@PRODUC_CI", objPromocion.prod_ci);
                comando.Parameters.AddWithValue("@ESTADO_CI", objPromocion.esta_ci);
                comando.Parameters.AddWithValue("@PUNTO_CON", objPromocion.punt_con);
                comando.Parameters.AddWithValue("@PRODUC_CON", objPromocion.prod_con);
                comando.Parameters.AddWithValue("@ESTADO_CON", objPromocion.esta_con);
                // The REGALO flags for the four numbered slots come first, then one REG flag per
                // group for the first and the second set.
                comando.Parameters.AddWithValue("@REGALO1", objPromocion.regalo1);
                comando.Parameters.AddWithValue("@REGALO2", objPromocion.regalo2);
                comando.Parameters.AddWithValue("@REGALO3", objPromocion.regalo3);
                comando.Parameters.AddWithValue("@REGALO4", objPromocion.regalo4);
                comando.Parameters.AddWithValue("@REGBASICO1", objPromocion.regBasico1);
                comando.Parameters.AddWithValue("@REGPROFE1", objPromocion.regProfe1);
                comando.Parameters.AddWithValue("@REGEMPRE1", objPromocion.regEmpre1);
                comando.Parameters.AddWithValue("@REGMILLO1", objPromocion.regMillo1);
                comando.Parameters.AddWithValue("@REGBASICO2", objPromocion.regBasico2);
                comando.Parameters.AddWithValue("@REGPROFE2", objPromocion.regProfe2);
                comando.Parameters.AddWithValue("@REGEMPRE2", objPromocion.regEmpre2);
                comando.Parameters.AddWithValue("@REGMILLO2", objPromocion.regMillo2);
                // The second set of group values (the properties ending in 2) uses the @PUNTO_*2,
                // @PRODUC_*2 and @ESTADO_*2 names, and both procedures share these names.
                comando.Parameters.AddWithValue("@PUNTO_BASICO2", objPromocion.punt_basico2);
                comando.Parameters.AddWithValue("@PUNTO_PROF2", objPromocion.punt_prof2);
                comando.Parameters.AddWithValue("@PUNTO_EMP2", objPromocion.punt_emp2);
                comando.Parameters.AddWithValue("@PUNTO_MILL2", objPromocion.punt_mill2);
                comando.Parameters.AddWithValue("@PRODUC_BASICO2", objPromocion.prod_basico2);
                comando.Parameters.AddWithValue("@PRODUC_PROF2", objPromocion.prod_prof2);
                comando.Parameters.AddWithValue("@PRODUC_EMP2", objPromocion.prod_emp2);
                comando.Parameters.AddWithValue("@PRODUC_MILL2", objPromocion.prod_mill2);
                comando.Parameters.AddWithValue("@ESTADO_BASICO2", objPromocion.esta_basico2);
                comando.Parameters.AddWithValue("@ESTADO_PROF2", objPromocion.esta_prof2);
                comando.Parameters.AddWithValue("@ESTADO_EMP2", objPromocion.esta_emp2);
                comando.Parameters.AddWithValue("@ESTADO_MILL2", objPromocion.esta_mill2);
                // The connection is opened only after all parameters are built, which keeps it
                // open for the execution alone.
                cn.Open();
                // The affected-row count that ExecuteNonQuery returns is not read, so success here
                // means that the call raised no exception.
                comando.ExecuteNonQuery();
                rpta = true;
            }
            catch (Exception ex)
            {
                // The class, method and procedure names are plain string literals, so they must be
                // edited by hand if any of them is renamed.
                Conexion.getInstance().RegistrarError("PromocionDAO", "RegistroPromocion", "USP_REGISTROPROMO", ex.Message);
                rpta = false;
                // The exception goes back to the caller after it is logged, so the rpta value set
                // above is never returned from this path.
                throw ex;
            }
            finally
            {
                // Runs after a successful execution and also after the rethrow above, so a
                // connection that was opened gets closed on both paths.
                cn.Close();
            }
            // This line is reached only when no exception occurred, so the value returned here is
            // true.
            return rpta;
        }

        public Boolean ActualizarPromocion(Promocion objPromocion)
        {
            // Declared before the try so the finally block can close it.
            SqlConnection cn = null;
            Boolean rpta = false;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_UPDATEPROMO", cn);
                comando.CommandType = CommandType.StoredProcedure;
                // id_promo is a string (the readers fill it from ToString), so AddWithValue sends
                // it as an NVarChar parameter.
                comando.Parameters.AddWithValue("@ID_PROMO", objPromocion.id_promo);
                comando.Parameters.AddWithValue("@NOM_PROM", objPromocion.nom_promo);
                comando.Parameters.AddWithValue("@RANGO", objPromocion.rango);
                comando.Parameters.AddWithValue("@RANGOFIN", objPromocion.rangofin);
                comando.Parameters.AddWithValue("@ESTADO_G", objPromocion.estado_gen);
                // The four numbered slots use the same parameter names as in RegistroPromocion.
                comando.Parameters.AddWithValue("@PUN1", objPromocion.puntos1);
                comando.Parameters.AddWithValue("@PRODU1", objPromocion.producto1);
                comando.Parameters.AddWithValue("@ESTAD1", objPromocion.estado1);
                comando.Parameters.AddWithValue("@PUN2", objPromocion.puntos2);
                comando.Parameters.AddWithValue("@PRODU2", objPromocion.producto2);
                comando.Parameters.AddWithValue("@ESTAD2", objPromocion.estado2);
                comando.Parameters.AddWithValue("@PUN3", objPromocion.puntos3);
                comando.Parameters.AddWithValue("@PRODU3", objPromocion.producto3);
                comando.Parameters.AddWithValue("@ESTAD3", objPromocion.estado3);
                comando.Parameters.AddWithValue("@PUN4", objPromocion.puntos4);
                comando.Parameters.AddWithValue("@PRODU4", objPromocion.producto4);
                comando.Parameters.AddWithValue("@ESTAD4", objPromocion.estado4);
                // The group parameters for BASICO, PROF, EMP and MILL have the same names as in
                // the insert.
                comando.Parameters.AddWithValue("@PUN_BASICO", objPromocion.punt_basico);
                comando.Parameters.AddWithValue("@PROD_BASICO", objPromocion.prod_basico);
                comando.Parameters.AddWithValue("@ESTADO_BASICO", objPromocion.esta_basico);
                comando.Parameters.AddWithValue("@PUN_PROF", objPromocion.punt_prof);
                comando.Parameters.AddWithValue("@PROD_PROF", objPromocion.prod_prof);
                comando.Parameters.AddWithValue("@ESTADO_PROF", objPromocion.esta_prof);
                comando.Parameters.AddWithValue("@PUN_EMP", objPromocion.punt_emp);
                comando.Parameters.AddWithValue("@PROD_EMP", objPromocion.prod_emp);
                comando.Parameters.AddWithValue("@ESTADO_EMP", objPromocion.esta_emp);
                comando.Parameters.AddWithValue("@PUN_MILL", objPromocion.punt_mill);
                comando.Parameters.AddWithValue("@PROD_MILL", objPromocion.prod_mill);
                comando.Parameters.AddWithValue("@ESTADO_MILL", objPromocion.esta_mill);
                // Here CON and CI use @PUN_*, @PROD_* and @ESTADO_*, which differ from the
                // insert's @PUNTO_*, @PRODUC_* and @ESTADO_*. Each set must match the parameters
                // its own procedure declares.
                comando.Parameters.AddWithValue("@PUN_CON", objPromocion.punt_con);
                comando.Parameters.AddWithValue("@PROD_CON", objPromocion.prod_con);
                comando.Parameters.AddWithValue("@ESTADO_CON", objPromocion.esta_con);
                comando.Parameters.AddWithValue("@PUN_CI", objPromocion.punt_ci);
                comando.Parameters.AddWithValue("@PROD_CI", objPromocion.prod_ci);
                comando.Parameters.AddWithValue("@ESTADO_CI", objPromocion.esta_ci);
                // Because parameters bind by name, sending the REGALO and PXC groups in a
                // different order than the insert has no effect.
                comando.Parameters.AddWithValue("@REGALO1", objPromocion.regalo1);
                comando.Parameters.AddWithValue("@REGALO2", objPromocion.regalo2);
                comando.Parameters.AddWithValue("@REGALO3", objPromocion.regalo3);
                comando.Parameters.AddWithValue("@REGALO4", objPromocion.regalo4);
                comando.Parameters.AddWithValue("@PXC1", objPromocion.pxc1);
                comando.Parameters.AddWithValue("@PXC2", objPromocion.pxc2);
                comando.Parameters.AddWithValue("@PXC3", objPromocion.pxc3);
                comando.Parameters.AddWithValue("@PXC4", objPromocion.pxc4);
                comando.Parameters.AddWithValue("@REGBASICO1", objPromocion.regBasico1);
                comando.Parameters.AddWithValue("@REGPROFE1", objPromocion.regProfe1);
                comando.Parameters.AddWithValue("@REGEMPRE1", objPromocion.regEmpre1);
                comando.Parameters.AddWithValue("@REGMILLO1", objPromocion.regMillo1);
                comando.Parameters.AddWithValue("@REGBASICO2", objPromocion.regBasico2);
                comando.Parameters.AddWithValue("@REGPROFE2", objPromocion.regProfe2);
                comando.Parameters.AddWithValue("@REGEMPRE2", objPromocion.regEmpre2);
                comando.Parameters.AddWithValue("@REGMILLO2", objPromocion.regMillo2);
                // The second set of group values uses the same names as in the insert.
                comando.Parameters.AddWithValue("@PUNTO_BASICO2", objPromocion.punt_basico2);
                comando.Parameters.AddWithValue("@PUNTO_PROF2", objPromocion.punt_prof2);
                comando.Parameters.AddWithValue("@PUNTO_EMP2", objPromocion.punt_emp2);
                comando.Parameters.AddWithValue("@PUNTO_MILL2", objPromocion.punt_mill2);
                comando.Parameters.AddWithValue("@PRODUC_BASICO2", objPromocion.prod_basico2);
                comando.Parameters.AddWithValue("@PRODUC_PROF2", objPromocion.prod_prof2);
                comando.Parameters.AddWithValue("@PRODUC_EMP2", objPromocion.prod_emp2);
                comando.Parameters.AddWithValue("@PRODUC_MILL2", objPromocion.prod_mill2);
                comando.Parameters.AddWithValue("@ESTADO_BASICO2", objPromocion.esta_basico2);
                comando.Parameters.AddWithValue("@ESTADO_PROF2", objPromocion.esta_prof2);
                comando.Parameters.AddWithValue("@ESTADO_EMP2", objPromocion.esta_emp2);
                comando.Parameters.AddWithValue("@ESTADO_MILL2", objPromocion.esta_mill2);
                // The connection opens only after the command is fully built.
                cn.Open();
                // As in the insert, the row count is not checked.
                comando.ExecuteNonQuery();
                rpta = true;
            }
            catch (Exception ex)
            {
                // The method and procedure names passed here identify this update in the error
                // record.
                Conexion.getInstance().RegistrarError("PromocionDAO", "ActualizarPromocion", "USP_UPDATEPROMO", ex.Message);
                rpta = false;
                throw ex;
            }
            finally
            {

                // Closes the connection after success and after the rethrow alike.
                cn.Close();
            }
            // Reached only on success, so it returns true.
            return rpta;
        }

        /// <summary>
        /// Runs USP_LISTAPROMO and builds one Promocion per result row, in the order the reader
        /// returns them. With no rows, the result is an empty list. A row that fails to convert
        /// stops the whole call with an exception, so callers never receive a partly filled list.
        /// </summary>
        public List<Promocion> ListarPromo()
        {
            // Created before the query so that an empty result set still returns a list instead of
            // null.
            List<Promocion> lista = new List<Promocion>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            try
            {
                // Gets a new connection for this call; the singleton DAO does not keep one between
                // calls.
                cn = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("USP_LISTAPROMO", cn);
                comando.CommandType = CommandType.StoredProcedure;
                cn.Open();
                dr = comando.ExecuteReader();
                // Each Read moves to the next row and returns false after the last one. A new
                // Promocion is created for every row, so list entries do not share an object.
                while (dr.Read())
                {
                    Promocion objP = new Promocion();
                    // Text fields are taken with ToString, so a NULL column (DBNull) becomes an
                    // empty string and no error is raised.
                    objP.id_promo = dr["ID_PROMO"].ToString();
                    objP.nom_promo = dr["NOMBRE_PROMO"].ToString();
                    objP.rango = dr["RANGO"].ToString();
                    objP.rangofin = dr["RANGOFIN"].ToString();
                    // Flags pass through text: a SQL bit gives "True" or "False", which
                    // Convert.ToBoolean parses back. A NULL gives "", which raises a
                    // FormatException that the catch block logs and rethrows.
                    objP.estado_gen = Convert.ToBoolean(dr["ESTADO_GENERAL"].ToString());
                    // Point values also pass through text: "150" becomes 150. A NULL gives "", and
                    // text with a decimal point, such as "1.5", cannot be parsed either, and both
                    // cases raise a FormatException.
                    objP.puntos1 = Convert.ToInt32(dr["PUNTOS1"].ToString());
                    objP.producto1 = (dr["PRODUCTO1"].ToString());
                    objP.estado1 = Convert.ToBoolean(dr["ESTADO1"].ToString());
                    objP.puntos2 = Convert.ToInt32(dr["PUNTOS2"].ToString());
                    objP.producto2 = (dr["PRODUCTO2"].ToString());
                    objP.estado2 = Convert.ToBoolean(dr["ESTADO2"].ToString());
                    objP.puntos3 = Convert.ToInt32(dr["PUNTOS3"].ToString());
                    objP.producto3 = (dr["PRODUCTO3"].ToString());
                    objP.estado3 = Convert.ToBoolean(dr["ESTADO3"].ToString());
                    objP.puntos4 = Convert.ToInt32(dr["PUNTOS4"].ToString());
                    objP.producto4 = (dr["PRODUCTO4"].ToString());
                    objP.estado4 = Convert.ToBoolean(dr["ESTADO4"].ToString());
                    // The column names read here (PUNTO_BASICO, PRODUC_BASICO and so on) differ
                    // from the parameter names used on write (@PUN_BASICO, @PROD_BASICO). Each
                    // side has to match its own procedure.
                    objP.punt_basico = Convert.ToInt32(dr["PUNTO_BASICO"].ToString());
                    objP.prod_basico = (dr["PRODUC_BASICO"].ToString());
                    objP.esta_basico = Convert.ToBoolean(dr["ESTADO_BASICO"].ToString());
                    objP.punt_prof = Convert.ToInt32(dr["PUNTO_PROF"].ToString());
                    objP.prod_prof = (dr["PRODUC_PROF"].ToString());
                    objP.esta_prof = Convert.ToBoolean(dr["ESTADO_PROF"].ToString());
                    objP.punt_emp = Convert.ToInt32(dr["PUNTO_EMP"].ToString());
                    objP.prod_emp = (dr["PRODUC_EMP"].ToString());
                    objP.esta_emp = Convert.ToBoolean(dr["ESTADO_EMP"].ToString());
                    objP.punt_mill = Convert.ToInt32(dr["PUNTO_MILL"].ToString());
                    objP.prod_mill = (dr["PRODUC_MILL"].ToString());
                    objP.esta_mill = Convert.ToBoolean(dr["ESTADO_MILL"].ToString());
                    objP.punt_con = Convert.ToInt32(dr["PUNTO_CON"].ToString());
                    objP.prod_con = (dr["PRODUC_CON"].ToString());
                    objP.esta_con = Convert.ToBoolean(dr["ESTADO_CON"].ToString());
                    objP.punt_ci = Convert.ToInt32(dr["PUNTO_CI"].ToString());
                    objP.prod_ci = (dr["PRODUC_CI"].ToString());
                    objP.esta_ci = Convert.ToBoolean(dr["ESTADO_CI"].ToString());
                    // The PXC and REGALO columns are read as flags, using the same text-to-bool
                    // path as the state columns.
                    objP.pxc1 = Convert.ToBoolean(dr["PXC1"].ToString());
                    objP.pxc2 = Convert.ToBoolean(dr["PXC2"].ToString());
                    objP.pxc3 = Convert.ToBoolean(dr["PXC3"].ToString());
                    objP.pxc4 = Convert.ToBoolean(dr["PXC4"].ToString());
                    objP.regalo1 = Convert.ToBoolean(dr["REGALO1"].ToString());
                    objP.regalo2 = Convert.ToBoolean(dr["REGALO2"].ToString());
                    objP.regalo3 = Convert.ToBoolean(dr["REGALO3"].ToString());
                    objP.regalo4 = Convert.ToBoolean(dr["REGALO4"].ToString());
                    // These are the REG flags for each group in the first and second sets; a NULL
                    // in any of them fails the whole call.
                    objP.regBasico1 = Convert.ToBoolean(dr["REGBASICO1"].ToString());
                    objP.regProfe1 = Convert.ToBoolean(dr["REGPROFE1"].ToString());
                    objP.regEmpre1 = Convert.ToBoolean(dr["REGEMPRE1"].ToString());
                    objP.regMillo1 = Convert.ToBoolean(dr["REGMILLO1"].ToString());
                    objP.regBasico2 = Convert.ToBoolean(dr["REGBASICO2"].ToString());
                    objP.regProfe2 = Convert.ToBoolean(dr["REGPROFE2"].ToString());
                    objP.regEmpre2 = Convert.ToBoolean(dr["REGEMPRE2"].ToString());
                    objP.regMillo2 = Convert.ToBoolean(dr["REGMILLO2"].ToString());
                    // The second-set point, product and state columns follow the same conversion
                    // rules as the first set.
                    objP.punt_basico2 = Convert.ToInt32(dr["PUNTO_BASICO2"].ToString());
                    objP.punt_prof2 = Convert.ToInt32(dr["PUNTO_PROF2"].ToString());
                    objP.punt_emp2 = Convert.ToInt32(dr["PUNTO_EMP2"].ToString());
                    objP.punt_mill2 = Convert.ToInt32(dr["PUNTO_MILL2"].ToString());
                    objP.prod_basico2 = dr["PRODUC_BASICO2"].ToString();
                    objP.prod_prof2 = dr["PRODUC_PROF2"].ToString();
                    objP.prod_emp2 = dr["PRODUC_EMP2"].ToString();
                    objP.prod_mill2 = dr["PRODUC_MILL2"].ToString();
                    objP.esta_basico2 = Convert.ToBoolean(dr["ESTADO_BASICO2"].ToString());
                    objP.esta_prof2 = Convert.ToBoolean(dr["ESTADO_PROF2"].ToString());
                    objP.esta_emp2 = Convert.ToBoolean(dr["ESTADO_EMP2"].ToString());
                    objP.esta_mill2 = Convert.ToBoolean(dr["ESTADO_MILL2"].ToString());
                    // The row is added only after all its fields have converted, so a failing row
                    // never appears in the list.
                    lista.Add(objP);

                }
            }
            catch (Exception ex)
            {
                // Nothing is returned from this path; the caller receives the exception after it
                // is logged.
                Conexion.getInstance().RegistrarError("PromocionDAO", "ListarPromo", "USP_LISTAPROMO", ex.Message);
                throw ex;
            }
            finally
            {
                // Closes the connection, which also ends the reader opened on it.
                cn.Close();
            }
            // Reached only when every row read and converted without error.
            return lista;
        }

        /// <summary>
        /// Runs LISTAVALIDARPROMO and maps its rows exactly as ListarPromo does, except that
        /// NOMBRE_PROMO is not read, so nom_promo keeps whatever default Promocion gives it. The
        /// procedure must still return every other column read below, or the indexer throws.
        /// </summary>
        public List<Promocion> ListaValidarPromo()
        {
            // An empty result set returns this empty list.
            List<Promocion> lista = new List<Promocion>();
            SqlConnection cn = null;
            SqlDataReader dr = null;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("LISTAVALIDARPROMO", cn);
                comando.CommandType = CommandType.StoredProcedure;
                cn.Open();
                dr = comando.ExecuteReader();
                // One new Promocion is created per row, so the list entries are independent.
                while (dr.Read())
                {
                    Promocion objP = new Promocion();
                    // Columns are looked up by name, so reading ESTADO_GENERAL before RANGO has no
                    // effect on the result.
                    objP.id_promo = dr["ID_PROMO"].ToString();
                    // A NULL in any flag or point column raises a FormatException here or below,
                    // which aborts the whole list.
                    objP.estado_gen = Convert.ToBoolean(dr["ESTADO_GENERAL"].ToString());
                    objP.rango = dr["RANGO"].ToString();
                    objP.rangofin = dr["RANGOFIN"].ToString();
                    objP.puntos1 = Convert.ToInt32(dr["PUNTOS1"].ToString());
                    objP.producto1 = (dr["PRODUCTO1"].ToString());
                    objP.estado1 = Convert.ToBoolean(dr["ESTADO1"].ToString());
                    objP.puntos2 = Convert.ToInt32(dr["PUNTOS2"].ToString());
                    objP.producto2 = (dr["PRODUCTO2"].ToString());
                    objP.estado2 = Convert.ToBoolean(dr["ESTADO2"].ToString());
                    objP.puntos3 = Convert.ToInt32(dr["PUNTOS3"].ToString());
                    objP.producto3 = (dr["PRODUCTO3"].ToString());
                    objP.estado3 = Convert.ToBoolean(dr["ESTADO3"].ToString());
                    objP.puntos4 = Convert.ToInt32(dr["PUNTOS4"].ToString());
                    objP.producto4 = (dr["PRODUCTO4"].ToString());
                    objP.estado4 = Convert.ToBoolean(dr["ESTADO4"].ToString());
                    // The group columns use the same names and conversions as in ListarPromo.
                    objP.punt_basico = Convert.ToInt32(dr["PUNTO_BASICO"].ToString());
                    objP.prod_basico = (dr["PRODUC_BASICO"].ToString());
                    objP.esta_basico = Convert.ToBoolean(dr["ESTADO_BASICO"].ToString());
                    objP.punt_prof = Convert.ToInt32(dr["PUNTO_PROF"].ToString());
                    objP.prod_prof = (dr["PRODUC_PROF"].ToString());
                    objP.esta_prof = Convert.ToBoolean(dr["ESTADO_PROF"].ToString());
                    objP.punt_emp = Convert.ToInt32(dr["PUNTO_EMP"].ToString());
                    objP.prod_emp = (dr["PRODUC_EMP"].ToString());
                    objP.esta_emp = Convert.ToBoolean(dr["ESTADO_EMP"].ToString());
                    objP.punt_mill = Convert.ToInt32(dr["PUNTO_MILL"].ToString());
                    objP.prod_mill = (dr["PRODUC_MILL"].ToString());
                    objP.esta_mill = Convert.ToBoolean(dr["ESTADO_MILL"].ToString());
                    objP.punt_con = Convert.ToInt32(dr["PUNTO_CON"].ToString());
                    objP.prod_con = (dr["PRODUC_CON"].ToString());
                    objP.esta_con = Convert.ToBoolean(dr["ESTADO_CON"].ToString());
                    objP.punt_ci = Convert.ToInt32(dr["PUNTO_CI"].ToString());
                    objP.prod_ci = (dr["PRODUC_CI"].ToString());
                    objP.esta_ci = Convert.ToBoolean(dr["ESTADO_CI"].ToString());
                    // The PXC, REGALO and REG flags are converted from text to bool, as in
                    // ListarPromo.
                    objP.pxc1 = Convert.ToBoolean(dr["PXC1"].ToString());
                    objP.pxc2 = Convert.ToBoolean(dr["PXC2"].ToString());
                    objP.pxc3 = Convert.ToBoolean(dr["PXC3"].ToString());
                    objP.pxc4 = Convert.ToBoolean(dr["PXC4"].ToString());
                    objP.regalo1 = Convert.ToBoolean(dr["REGALO1"].ToString());
                    objP.regalo2 = Convert.ToBoolean(dr["REGALO2"].ToString());
                    objP.regalo3 = Convert.ToBoolean(dr["REGALO3"].ToString());
                    objP.regalo4 = Convert.ToBoolean(dr["REGALO4"].ToString());
                    objP.regBasico1 = Convert.ToBoolean(dr["REGBASICO1"].ToString());
                    objP.regProfe1 = Convert.ToBoolean(dr["REGPROFE1"].ToString());
                    objP.regEmpre1 = Convert.ToBoolean(dr["REGEMPRE1"].ToString());
                    objP.regMillo1 = Convert.ToBoolean(dr["REGMILLO1"].ToString());
                    objP.regBasico2 = Convert.ToBoolean(dr["REGBASICO2"].ToString());
                    objP.regProfe2 = Convert.ToBoolean(dr["REGPROFE2"].ToString());
                    objP.regEmpre2 = Convert.ToBoolean(dr["REGEMPRE2"].ToString());
                    objP.regMillo2 = Convert.ToBoolean(dr["REGMILLO2"].ToString());
                    // The second-set columns follow the same rules as in ListarPromo.
                    objP.punt_basico2 = Convert.ToInt32(dr["PUNTO_BASICO2"].ToString());
                    objP.punt_prof2 = Convert.ToInt32(dr["PUNTO_PROF2"].ToString());
                    objP.punt_emp2 = Convert.ToInt32(dr["PUNTO_EMP2"].ToString());
                    objP.punt_mill2 = Convert.ToInt32(dr["PUNTO_MILL2"].ToString());
                    objP.prod_basico2 = dr["PRODUC_BASICO2"].ToString();
                    objP.prod_prof2 = dr["PRODUC_PROF2"].ToString();
                    objP.prod_emp2 = dr["PRODUC_EMP2"].ToString();
                    objP.prod_mill2 = dr["PRODUC_MILL2"].ToString();
                    objP.esta_basico2 = Convert.ToBoolean(dr["ESTADO_BASICO2"].ToString());
                    objP.esta_prof2 = Convert.ToBoolean(dr["ESTADO_PROF2"].ToString());
                    objP.esta_emp2 = Convert.ToBoolean(dr["ESTADO_EMP2"].ToString());
                    objP.esta_mill2 = Convert.ToBoolean(dr["ESTADO_MILL2"].ToString());
                    lista.Add(objP);

                }
            }
            catch (Exception ex)
            {
                // The procedure name logged here is the one without the USP_ prefix, matching the
                // command above.
                Conexion.getInstance().RegistrarError("PromocionDAO", "ListaValidarPromo", "LISTAVALIDARPROMO", ex.Message);
                throw ex;
            }
            finally
            {
                // Closes the connection after success and after the rethrow.
                cn.Close();
            }
            return lista;
        }

        /// <summary>
        /// Runs LISTACANTPROMO and returns the CANTIDAD value from the last row read. If the
        /// procedure returns no rows, the result stays 0. For example, rows with 3 and then 5
        /// return 5.
        /// </summary>
        public int ListaCantPromo()
        {
            List<Promocion> lista = new List<Promocion>();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            // Starts at 0, which is returned when the reader yields no rows.
            int rpta2 = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("LISTACANTPROMO", cn);
                comando.CommandType = CommandType.StoredProcedure;
                cn.Open();
                dr = comando.ExecuteReader();
                // Each pass overwrites rpta2, so only the final row's value is kept.
                while (dr.Read())
                {
                    Promocion objP = new Promocion();
                    // Parsed from text, so a NULL or non-integer CANTIDAD raises a
                    // FormatException, which is then logged and rethrown.
                    objP.cantidad = Convert.ToInt32(dr["CANTIDAD"].ToString());
                    rpta2 = objP.cantidad;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionDAO", "ListaCantPromo", "LISTACANTPROMO", ex.Message);
                throw ex;
            }
            finally
            {
                // Closes the connection on both the success and the error path.
                cn.Close();
            }
            return rpta2;
        }
        /// <summary>
        /// Runs LISTAPROMOACTIVO and returns the ID_PROMO of the last row read, as text. With no
        /// rows, the initial value below is returned unchanged.
        /// </summary>
        public string ListaCodigoPromoActiva()
        {
            List<Promocion> lista = new List<Promocion>();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            // This value is returned when the procedure yields no rows.
            string rpta2 = "";

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand comando = new SqlCommand("LISTAPROMOACTIVO", cn);
                comando.CommandType = CommandType.StoredProcedure;
                cn.Open();
                dr = comando.ExecuteReader();
                // Each row replaces the previous id, so the result reflects only the last row.
                while (dr.Read())
                {
                    Promocion objP = new Promocion();
                    objP.id_promo = dr["ID_PROMO"].ToString();
                    // ID_PROMO is read with ToString, so a NULL id gives an empty string rather
                    // than an error.
                    rpta2 = objP.id_promo;
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("PromocionDAO", "ListaCodigoPromoActiva", "LISTAPROMOACTIVO", ex.Message);
                throw ex;
            }
            finally
            {
                // Closes the connection after the reader loop or after the rethrow.
                cn.Close();
            }
            return rpta2;
        }

    }
}
