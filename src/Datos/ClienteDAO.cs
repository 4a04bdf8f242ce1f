/*
 * Wraps SQL Server stored procedures for customer data: some read lists of rows, some read a
 * single value, and some update profile or qualification state. Every method follows the same
 * shape. It takes a connection from the Conexion singleton and builds a StoredProcedure command
 * with named parameters. It then opens the connection, executes, and maps columns onto Cliente or
 * PeriodoComision objects. Each failure is logged through Conexion.getInstance().RegistrarError
 * with the class, method and procedure names; list-returning and update methods then rethrow,
 * while the methods returning a single string or int keep the message in errores and return their
 * default. Each call opens and closes its own connection, and within these methods the only
 * instance state touched is errores.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Dapper;

namespace Datos
{
    public partial class ClienteDAO
    {
        /// <summary>
        /// Runs USP_LISTASOCIOSCALCULOPUNTAJE with no parameters and turns each returned row into a
        /// Cliente holding six string fields. Values are copied without trimming, and a NULL column
        /// becomes "" because DBNull.ToString returns an empty string. Any failure is logged and
        /// rethrown, so the caller gets either the full list or an exception, never a partial list.
        /// </summary>
        public List<Cliente> ListarClientePeriodo()
        {
           
            List<Cliente> lista = new List<Cliente>();

            // Starting with a real SqlConnection object rather than null keeps the Close call in
            // finally valid even when Conectar throws before cn is reassigned.
            var cn = new SqlConnection();
            var dr = (SqlDataReader)null;

            try
            {
                // The connection comes from the Conexion singleton and is opened only further
                // down, after the command is configured.
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTASOCIOSCALCULOPUNTAJE", cn);

                // With CommandType.StoredProcedure the command text is a procedure name, and every
                // value travels as a named parameter rather than being spliced into SQL.
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();
                dr = cmd.ExecuteReader();

                // Each Read advances one row and the loop stops at the end, so an empty result set
                // gives an empty list, not null.
                while (dr.Read())
                {
                    Cliente objCliente = new Cliente();


                    objCliente.numeroDoc = dr["NumeroDoc"].ToString();
                    objCliente.idCliente = dr["IdCliente"].ToString();
                    objCliente.idClienteUpline = dr["IDU"].ToString();
                    // The factorComision column is stored in the upline field, and IDU goes into
                    // idClienteUpline; callers reading these fields rely on this mapping.
                    objCliente.upline = dr["factorComision"].ToString();
                    objCliente.tipoCliente = dr["TipoCliente"].ToString();
                    objCliente.patrocinador= dr["Patrocinador"].ToString();

                    lista.Add(objCliente);
                }

            }
            catch (Exception error)
            {
                // The error is recorded before rethrowing, so it is logged even though the caller
                // also receives the exception.
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClientePeriodo",
                    "USP_LISTASOCIOSCALCULOPUNTAJE", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        /// <summary>
        /// Returns the factorComision value for a trimmed document number and IDP. If several rows
        /// come back, the loop overwrites the result each time, so the last row wins; with no rows
        /// the result is "". Errors are not rethrown: they are logged, the message is kept in
        /// errores and "" is returned, so a caller must look at errores to tell a failure from an
        /// empty result.
        /// </summary>
        public String ListarFactorComision(string documento, int IDP)
        {

            var lista = new List<Cliente>();
            var cn = new SqlConnection();
            var cmd = new SqlCommand();
            var dr = (SqlDataReader)null;

            // Starting at "" means the no-row and failure paths both return an empty string rather
            // than null.
            String factorComision = "";

            try
            {
                cn = Conexion.getInstance().Conectar();


                cmd = new SqlCommand("USP_LISTAFACTORCOMISION_CP", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                // A null documento makes Trim throw inside the try, which takes the logged-error
                // path and yields "".
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);

                dr = null;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    // Convert.ToString turns a NULL column into "", so a NULL value and a missing
                    // row look the same to the caller.
                    factorComision = Convert.ToString(dr["factorComision"]);
                }

                dr.Close();

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarFactorComision", "USP_LISTAFACTORCOMISION", error.Message);
                // errores holds only the latest message; each failing single-value method
                // overwrites it, and none of these methods clears it on success.
                this.errores = error.Message;
            }
            finally
            {
                // The State check skips Close when the connection never opened, for example when
                // Conectar or Trim failed. Both objects are then disposed; cmd is non-null here
                // because it started as an empty SqlCommand.
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
            return factorComision;
        }

        public String ListarUpline_VentaDirecta(string documento, int IDP)
        {
            String DNI = "";

            var cn = new SqlConnection();
            var cmd = new SqlCommand();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();


                cmd = new SqlCommand("USP_LISTA_UPLINES_VENTA_DIRECTA_VP", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI", documento.Trim());
                cmd.Parameters.AddWithValue("@IDP", IDP);

                dr = null;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    // With rows A then B, DNI ends as B's DOCUMENTO; earlier rows are discarded.
                    DNI = Convert.ToString(dr["DOCUMENTO"]);
                }

                dr.Close();

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarUpline_VentaDirecta", "USP_LISTA_UPLINES_VENTA_DIRECTA_VP", error.Message);
                this.errores = error.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }

            return DNI;
        }

        /// <summary>
        /// Sends every profile field of objCliente to USP_UPDATEPERFILSOCIO as one update. The
        /// result is true once ExecuteNonQuery returns, whatever the affected-row count. Any
        /// failure is logged and rethrown, so in practice the method either returns true or throws.
        /// </summary>
        public Boolean ActualizarPerfilSocio(Cliente objCliente)
        {

            Boolean flag = false;
            var cn = new SqlConnection();
            var cmd = new SqlCommand();

            try
            {
                cn = Conexion.getInstance().Conectar();
                cmd = new SqlCommand("USP_UPDATEPERFILSOCIO", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                // Values go straight from the object, and AddWithValue infers each SQL type from
                // the runtime value. A null field produces a parameter with no value, which SQL
                // Server treats as not supplied, unlike the DBNull.Value used for the two optional
                // fields below.
                cmd.Parameters.AddWithValue("@IDSOCIO", objCliente.idCliente);
                cmd.Parameters.AddWithValue("@USUARIO", objCliente.usuario);
                cmd.Parameters.AddWithValue("@CLAVE", objCliente.clave);
                cmd.Parameters.AddWithValue("@NOMBRE", objCliente.nombre);
                cmd.Parameters.AddWithValue("@APEPAT", objCliente.apellidoPat);
                cmd.Parameters.AddWithValue("@APEMAT", objCliente.apellidoMat);
                cmd.Parameters.AddWithValue("@NACIMIENTO", objCliente.fechaNac);
                cmd.Parameters.AddWithValue("@SEXO", objCliente.sexo);
                cmd.Parameters.AddWithValue("@TIPODOC", objCliente.tipoDoc);
                cmd.Parameters.AddWithValue("@DOCUMENTO", objCliente.numeroDoc);
                cmd.Parameters.AddWithValue("@DIRECCION", objCliente.direccion);
                cmd.Parameters.AddWithValue("@REFERENCIA", objCliente.referencia);
                cmd.Parameters.AddWithValue("@TELEFONO", objCliente.telefono);
                cmd.Parameters.AddWithValue("@CELULAR", objCliente.celular);
                cmd.Parameters.AddWithValue("@PAIS", objCliente.pais);
                cmd.Parameters.AddWithValue("@DEPARTAMENTO", objCliente.departamento);
                cmd.Parameters.AddWithValue("@PROVINCIA", objCliente.provincia);
                cmd.Parameters.AddWithValue("@DISTRITO", objCliente.ditrito);
                cmd.Parameters.AddWithValue("@CORREO", objCliente.correo);
                cmd.Parameters.AddWithValue("@RUC", objCliente.ruc);
                cmd.Parameters.AddWithValue("@INTERBANCARIA", objCliente.nroCtaInterbancaria);
                cmd.Parameters.AddWithValue("@BANCO", objCliente.nombreBanco);
                cmd.Parameters.AddWithValue("@DEPOSITO", objCliente.nroCtaDeposito);
                cmd.Parameters.AddWithValue("@DETRACCIONES", objCliente.nroCtaDetraccion);
                cmd.Parameters.AddWithValue("@IMAGEN", objCliente.imagen);
                cmd.Parameters.AddWithValue("@UBIGEO", objCliente.Ubigeo);
                cmd.Parameters.AddWithValue("@ARCHIVO_DNI", objCliente.archivo_DNI);
                cmd.Parameters.AddWithValue("@ARCHIVO_DIRECCION", objCliente.archivo_Direccion);
                // "", null and "0" are treated alike: any of them sends SQL NULL for
                // @ESTABLECIMIENTO, and any other string is passed as-is. The single | evaluates
                // all three comparisons, and string == handles null without throwing.
                if (objCliente.tipoEstablecimiento == "" | objCliente.tipoEstablecimiento == null | objCliente.tipoEstablecimiento == "0")
                {
                    cmd.Parameters.AddWithValue("@ESTABLECIMIENTO", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@ESTABLECIMIENTO", objCliente.tipoEstablecimiento);
                }
                // The same rule applies to @CDPREMIO: "3" is passed through, while "0", "" or null
                // become DBNull.Value.
                if (objCliente.idtipoEstablecimientoPremio == "" | objCliente.idtipoEstablecimientoPremio == null | objCliente.idtipoEstablecimientoPremio == "0")
                {
                    cmd.Parameters.AddWithValue("@CDPREMIO", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@CDPREMIO", objCliente.idtipoEstablecimientoPremio);
                }


                cn.Open();
                cmd.ExecuteNonQuery();
                // flag is set only after ExecuteNonQuery returns without throwing; the number of
                // affected rows is not checked.
                flag = true;


            }
             
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarPerfilSocio",
                    "USP_UPDATEPERFILSOCIO", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return flag;
        }




        /// <summary>
        /// Calls USP_PUNTAJEPERSONAL for one document, untrimmed here unlike the single-value
        /// methods, and builds one Cliente per row with five numeric scores and the RANGO text.
        /// </summary>
        public List<Cliente> ListarDatosIndex(string documento)
        {
            List<Cliente> lista = new List<Cliente>();

            var cn = new SqlConnection();
            var cmd = new SqlCommand();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();


                cmd = new SqlCommand("USP_PUNTAJEPERSONAL", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI", documento);
                // A CommandTimeout of 0 lets the procedure run with no time limit, so a slow call
                // blocks the caller instead of timing out.
                cmd.CommandTimeout = 0;

               

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente obj = new Cliente();
                    obj.VQ = Convert.ToDouble(dr["VQ"].ToString());
                    obj.PP = Convert.ToDouble(dr["PP"].ToString());
                    obj.VP = Convert.ToDouble(dr["VP"].ToString());
                    obj.VG = Convert.ToDouble(dr["VG"].ToString());
                    obj.VIP = Convert.ToDouble(dr["VIP"].ToString());

                    // Convert.ToString over a string that is already converted just returns it; a
                    // NULL RANGO ends up as "".
                    obj.rango = Convert.ToString(dr["RANGO"].ToString());

                    lista.Add(obj);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarDatosIndex",
                    "USP_PUNTAJEPERSONAL", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        /// <summary>
        /// Reads USP_PROGRESO_NUEVO_RANGO for a document, with no command timeout, and maps
        /// PUNTAJERANGO, NOMBRE and IDRANGO into VQProximo, rangoProximo and idRango, one Cliente
        /// per row.
        /// </summary>
        public List<Cliente> ListarDatosRangoProximo(string documento)
        {
            List<Cliente> lista = new List<Cliente>();

            var cn = new SqlConnection();
            var cmd = new SqlCommand();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();


                cmd = new SqlCommand("USP_PROGRESO_NUEVO_RANGO", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DOCUMENTO", documento);
                cmd.CommandTimeout = 0;



                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente obj = new Cliente();

                    obj.VQProximo = Convert.ToDouble(dr["PUNTAJERANGO"]);

                    obj.rangoProximo = Convert.ToString(dr["NOMBRE"]);

                    obj.idRango = Convert.ToInt32(dr["IDRANGO"]);

                    lista.Add(obj);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarDatosRangoProximo",
                    "USP_PROGRESO_NUEVO_RANGO", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        /// <summary>
        /// Returns the CANTIDAD column from USP_SOCIOSACTIVOSPERSONAL as a string rather than a
        /// number. The last row wins; no rows or any error give "", and the error message is kept
        /// in errores.
        /// </summary>
        public String SociosActivosIndex(string documento)
        {

            var lista = new List<Cliente>();
            var cn = new SqlConnection();
            var cmd = new SqlCommand();
            var dr = (SqlDataReader)null;

            String activos = "";

            try
            {
                cn = Conexion.getInstance().Conectar();


                cmd = new SqlCommand("USP_SOCIOSACTIVOSPERSONAL", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                // This procedure takes the document as @DOCUMENTO, while DirectosActivosIndex
                // sends it as @DNI; each name has to match its own procedure's parameter.
                cmd.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                
                dr = null;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    activos = Convert.ToString(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "SociosActivosIndex", "USP_SOCIOSACTIVOSPERSONAL", error.Message);
                this.errores = error.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
            return activos;
        }

        public String DirectosActivosIndex(string documento)
        {

            var lista = new List<Cliente>();
            var cn = new SqlConnection();
            var cmd = new SqlCommand();
            var dr = (SqlDataReader)null;

            String activos = "";

            try
            {
                cn = Conexion.getInstance().Conectar();


                cmd = new SqlCommand("USP_DIRECTOSACTIVOSPERSONAL", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI", documento.Trim());

                dr = null;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    activos = Convert.ToString(dr["CANTIDAD"]);
                }

                dr.Close();

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "DirectosActivosIndex", "USP_DIRECTOSACTIVOSPERSONAL", error.Message);
                this.errores = error.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
            return activos;
        }

        /// <summary>
        /// Returns FechaRegistro as the text produced by Convert.ToString. If the column is a
        /// date/time value, that text follows the thread's current culture rather than a fixed
        /// pattern. NULL, no rows or an error all give "".
        /// </summary>
        public String ObtenerFechaRegistro(string documento)
        {

            var lista = new List<Cliente>();
            var cn = new SqlConnection();
            var cmd = new SqlCommand();
            var dr = (SqlDataReader)null;

            String fecha = "";

            try
            {
                cn = Conexion.getInstance().Conectar();


                cmd = new SqlCommand("USP_OBTENERFECHA_REGISTRO", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI", documento.Trim());

                dr = null;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    fecha = Convert.ToString(dr["FechaRegistro"]);
                }

                dr.Close();

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ObtenerFechaRegistro", "USP_OBTENERFECHA_REGISTRO", error.Message);
                this.errores = error.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
            return fecha;
        }

        public int CantidadAfiliacionesGeneradas(string documento, string fechaInicio, string fechaFin)
        {

           
            var cn = new SqlConnection();
            var cmd = new SqlCommand();
            var dr = (SqlDataReader)null;

            int cantidad = 0;

            try
            {
                cn = Conexion.getInstance().Conectar();


                cmd = new SqlCommand("USP_OBTENER_CANT_AFILI", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                // Trim on a null fechaInicio, fechaFin or documento throws NullReferenceException
                // inside the try, which is logged and turns into a result of 0.
                cmd.Parameters.AddWithValue("@INICIO", fechaInicio.Trim());
                cmd.Parameters.AddWithValue("@FIN", fechaFin.Trim());
                cmd.Parameters.AddWithValue("@DNI", documento.Trim()); //nro de documento

                dr = null;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    // The last row wins. If a row holds NULL, Convert.ToInt32 throws
                    // InvalidCastException, and the value from earlier rows (0 if it was the first
                    // row) is returned after the error is logged.
                    cantidad = Convert.ToInt32(dr["Cantidad"]);
                }

                dr.Close();

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "CantidadAfiliacionesGeneradas", "USP_OBTENER_CANT_AFILI", error.Message);
                this.errores = error.Message;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
                cn.Dispose();
                cmd.Dispose();
            }
            return cantidad;
        }


        //Proceso para Calificacion (Tiburon y otros)

        public Boolean ActualizarEstadoTiburon(String dni,int tiburon)
        {          
            // Updates the tiburon value for a DNI through USP_UPDATECALIFICACION_TIBURON. It
            // returns true only when ExecuteNonQuery reports at least one affected row; a
            // procedure that suppresses row counts makes it return -1, which yields false even if
            // data changed. Errors are logged and rethrown.
            SqlConnection cn = null;            
            Boolean flag = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATECALIFICACION_TIBURON", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                
                cmd.Parameters.AddWithValue("@DNI", dni);
                cmd.Parameters.AddWithValue("@TIBURON", tiburon);
                
                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    flag = true;
                }
            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarEstadoTiburon",
                    "USP_UPDATECALIFICACION_TIBURON", error.Message);
                flag = false;
                throw error;

            }
            finally
            {
                cn.Close();
            }
            return flag;
        }


        //Proceso para Calificacion RECALCULO (Tiburon y otros)

        public Boolean ActualizarEstadoTiburonRecalculo(String dni, int tiburon,int IDP)
        {
            // Works like ActualizarEstadoTiburon but also sends IDP and targets
            // USP_UPDATECALIFICACION_TIBURON_RECALCULO. The true/false rule on affected rows and
            // the rethrow on failure are the same.
            SqlConnection cn = null;
            Boolean flag = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATECALIFICACION_TIBURON_RECALCULO", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI", dni);
                cmd.Parameters.AddWithValue("@TIBURON", tiburon);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    flag = true;
                }
            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarEstadoTiburonRecalculo",
                    "USP_UPDATECALIFICACION_TIBURON_RECALCULO", error.Message);
                flag = false;
                throw error;

            }
            finally
            {
                cn.Close();
            }
            return flag;
        }

        //Proceso para Calificacion RECALCULO (Tiburon y otros)

        public Boolean ActualizarEvalTiburonFec(String dni, int tiburon, int IDP)
        {
            // Sends the same three values (dni, tiburon, IDP) to USP_UPDATE_EVAL_TIBURON_FEC. The
            // result is true only if the reported affected-row count is positive.
            SqlConnection cn = null;
            Boolean flag = false;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_UPDATE_EVAL_TIBURON_FEC", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI", dni);
                cmd.Parameters.AddWithValue("@TIBURON", tiburon);
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    flag = true;
                }
            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarEvalTiburonFec",
                    "USP_UPDATE_EVAL_TIBURON_FEC", error.Message);
                flag = false;
                throw error;

            }
            finally
            {
                cn.Close();
            }
            return flag;
        }
        public List<Cliente> ListarClienteTiburon(int IDP)
        {
            // Lists, for one IDP, each row's DOCUMENTO, FechaRegistro and EVAL_TIBU_FEC from
            // USP_LISTAR_CLIENTES_FECREGISTRO_TIBURON, with no time limit on the command.
            List<Cliente> lista = new List<Cliente>();

            var cn = new SqlConnection();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTAR_CLIENTES_FECREGISTRO_TIBURON", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente objCliente = new Cliente();

                    objCliente.numeroDoc = dr["DOCUMENTO"].ToString();
                    // FechaRegistro is kept as untrimmed text, formatted by the current culture if
                    // the column is a date type.
                    objCliente.FechaRegistro = dr["FechaRegistro"].ToString();
                    // EVAL_TIBU_FEC must be non-NULL and convertible to int; otherwise
                    // Convert.ToInt32 throws and the whole list is discarded.
                    objCliente.EvalTibuFec = Convert.ToInt32(dr["EVAL_TIBU_FEC"]);
                    lista.Add(objCliente);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteTiburon",
                    "USP_LISTAR_CLIENTES_FECREGISTRO", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        //Proceso de Parchados

        public List<Cliente> ListarClienteConCompras()
        {
            // Runs USP_LISTA_SOCIOS_CONCOMPRAS without parameters and keeps only the NumeroDoc of
            // each row, trimmed of surrounding whitespace.
            List<Cliente> lista = new List<Cliente>();

            var cn = new SqlConnection();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_SOCIOS_CONCOMPRAS", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente objCliente = new Cliente();

                    objCliente.numeroDoc = dr["NumeroDoc"].ToString().Trim();                    
                    lista.Add(objCliente);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteConCompras",
                    "USP_LISTA_SOCIOS_CONCOMPRAS", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        public List<Cliente> ListarClienteConComprasRecalculo(int IDP)
        {
            // Works like ListarClienteConCompras, but filtered by IDP through the _RECALCULO
            // procedure. It also keeps FechaRegistro, and both values are trimmed.
            List<Cliente> lista = new List<Cliente>();

            var cn = new SqlConnection();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_SOCIOS_CONCOMPRAS_RECALCULO", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);
                
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente objCliente = new Cliente();

                    objCliente.numeroDoc = dr["NumeroDoc"].ToString().Trim();

                    objCliente.FechaRegistro = dr["FechaRegistro"].ToString().Trim();

                    lista.Add(objCliente);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteConComprasRecalculo",
                    "USP_LISTA_SOCIOS_CONCOMPRAS_RECALCULO", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        //Bono Escolaridad BLOQUE CALIFICACION EDUCACION

        public List<Cliente> ListarClienteBonoEscolaridad(int IDP)
        {
            // Sends IDP to USP_LISTA_SOCIOS_ESCOLARIDAD and returns one Cliente per row holding
            // only the trimmed DniSocio, stored as numeroDoc.
            List<Cliente> lista = new List<Cliente>();

            var cn = new SqlConnection();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_SOCIOS_ESCOLARIDAD", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                // The method argument is IDP but it is bound to @PER, the name the procedure
                // expects; renaming the parameter here would break the call.
                cmd.Parameters.AddWithValue("@PER", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente objCliente = new Cliente();

                    objCliente.numeroDoc = dr["DniSocio"].ToString().Trim();
                    lista.Add(objCliente);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteBonoEscolaridad",
                    "USP_LISTA_SOCIOS_ESCOLARIDAD", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        /// <summary>
        /// Sends four date ranges, FI0–FF0 through FI3–FF3, plus IDP to USP_LISTA_CALCULO_MERCADEO.
        /// It returns one PeriodoComision per row with the trimmed DOCUMENTO and with MONTO as
        /// COMMERCA. Argument order matters because each FI/FF pair is bound to its own numbered
        /// parameter.
        /// </summary>
        public List<PeriodoComision> ListarClienteBonoMercadeo(String FI0,String FF0, String FI1, String FF1,
            String FI2, String FF2, String FI3, String FF3, int IDP)
        {
            List<PeriodoComision> lista = new List<PeriodoComision>();

            var cn = new SqlConnection();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_CALCULO_MERCADEO", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                // Each input is parsed with Convert.ToDateTime under the current culture and
                // written back as year, month, day text. In a custom format "/" is replaced by the
                // culture's date separator, so the exact text sent depends on the thread culture.
                // A null string becomes DateTime.MinValue rather than failing. An unparsable
                // string throws FormatException before the procedure runs, and that error is
                // logged and rethrown.
                cmd.Parameters.AddWithValue("@FI0", Convert.ToDateTime(FI0).ToString("yyyy/MM/dd"));
                cmd.Parameters.AddWithValue("@FF0", Convert.ToDateTime(FF0).ToString("yyyy/MM/dd"));
                cmd.Parameters.AddWithValue("@FI1", Convert.ToDateTime(FI1).ToString("yyyy/MM/dd"));
                cmd.Parameters.AddWithValue("@FF1", Convert.ToDateTime(FF1).ToString("yyyy/MM/dd"));
                cmd.Parameters.AddWithValue("@FI2", Convert.ToDateTime(FI2).ToString("yyyy/MM/dd"));
                cmd.Parameters.AddWithValue("@FF2", Convert.ToDateTime(FF2).ToString("yyyy/MM/dd"));
                cmd.Parameters.AddWithValue("@FI3", Convert.ToDateTime(FI3).ToString("yyyy/MM/dd"));
                cmd.Parameters.AddWithValue("@FF3", Convert.ToDateTime(FF3).ToString("yyyy/MM/dd"));
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    PeriodoComision objPeriodoComision = new PeriodoComision();

                    objPeriodoComision.Documento = dr["DOCUMENTO"].ToString().Trim();
                    // MONTO is turned into text and parsed back under the same culture. A NULL
                    // gives "", which makes the parse throw and aborts the list.
                    objPeriodoComision.COMMERCA = Convert.ToDouble(dr["MONTO"].ToString());
                    lista.Add(objPeriodoComision);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteBonoMercadeo",
                    "USP_LISTA_CALCULO_MERCADEO", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        //CALIFICACION BONO BRONCE

        public List<Cliente> ListarClienteBonoBronce(int IDP)
        {
            // Sends IDP as @Periodo to USP_LISTA_CALCULO_BRONCE, with no command timeout, and
            // keeps only the trimmed DniSocio of each row as numeroDoc.
            List<Cliente> lista = new List<Cliente>();

            var cn = new SqlConnection();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_CALCULO_BRONCE", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Periodo", IDP);
                cmd.CommandTimeout = 0;
                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente objCliente = new Cliente();

                    objCliente.numeroDoc = dr["DniSocio"].ToString().Trim();
                    lista.Add(objCliente);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteBonoBronce",
                    "USP_LISTA_CALCULO_BRONCE", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        /// <summary>
        /// Works like ListarClienteConComprasRecalculo, but against the _BRONCE procedure: IDP goes
        /// in, and trimmed NumeroDoc and FechaRegistro come out for each row.
        /// </summary>
        public List<Cliente> ListarClienteConComprasRecalculoBronce(int IDP)
        {
            List<Cliente> lista = new List<Cliente>();

            var cn = new SqlConnection();
            var dr = (SqlDataReader)null;

            try
            {
                cn = Conexion.getInstance().Conectar();

                SqlCommand cmd = new SqlCommand("USP_LISTA_SOCIOS_CONCOMPRAS_RECALCULO_BRONCE", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDP", IDP);

                cn.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Cliente objCliente = new Cliente();

                    objCliente.numeroDoc = dr["NumeroDoc"].ToString().Trim();

                    objCliente.FechaRegistro = dr["FechaRegistro"].ToString().Trim();

                    lista.Add(objCliente);
                }

            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ListarClienteConComprasRecalculoBronce",
                    "USP_LISTA_SOCIOS_CONCOMPRAS_RECALCULO_BRONCE", error.Message);
                throw error;
            }
            finally
            {
                cn.Close();
            }
            return lista;
        }

        /// <summary>
        /// Calls DBO.USP_UPDATE_DNI_STOCK with dni and antiguo and returns true only when at least
        /// one row is reported as affected. Errors are logged under the schema-qualified name and
        /// rethrown.
        /// </summary>
        public Boolean ActualizarDniCDR(String dni, String antiguo)
        {
            Boolean flag = false;
            var cn = new SqlConnection();
            var cmd = new SqlCommand();

            try
            {
                cn = Conexion.getInstance().Conectar();
                // The schema prefix makes the name resolve to the same procedure whatever the
                // login's default schema is.
                cmd = new SqlCommand("DBO.USP_UPDATE_DNI_STOCK", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@DNI", dni);
                cmd.Parameters.AddWithValue("@ANTIGUO", antiguo);

                cn.Open();
                if (cmd.ExecuteNonQuery() > 0)
                {
                    flag = true;
                }
            }
            catch (Exception error)
            {
                Conexion.getInstance().RegistrarError("ClienteDAO", "ActualizarDniCDR",
                    "DBO.USP_UPDATE_DNI_STOCK", error.Message);
                flag = false;
                throw error;

            }
            finally
            {
                cn.Close();
            }
            return flag;
        }




    }
}
