/*
 * Reads and writes a student's record for a data-update form: personal data, disability, number of
 * dependants, emergency contact, and a flag showing whether the form was completed, plus transport
 * registration and schedules. Most methods open a conexion.conexion by connection name, run SQL
 * built from strings with most values passed through escapar, and close the connection in finally.
 * Catalog, sector and campus lookups instead go through llenar_ddl, which builds a SqlConnection
 * from encrypted AppSettings via ObtenerCadena, ParametroCrypt and Parametro, and binds
 * SqlParameters. Transport needs a fixed order: insertarHorarioTransporte creates the
 * estudiante_transporte row, then insertarHorarioIngreso and insertarHorarioSalida attach
 * schedules to the newest row for that student.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using conexion;
namespace Datos
{
    public class FormularioActualizacionDatos
    {
        public static string str;
        //metodo para cargar todos los elementos del catalogo seleccionado
        public static string cargaCatalogoDetalle(string Catalogo)
        {
            // Only builds the query text, which the caller runs. The catalog code is quoted and
            // passed through escapar, so a null catalog becomes cat_codigo = ''.
            string mySelect = "SELECT det_cat_codigo_alterno, det_cat_nombre,det_cat_codigo FROM catalogo_detalle ";
            mySelect = mySelect + " where cat_codigo = '" + escapar(Catalogo) + "' ";
            mySelect = mySelect + " order by det_cat_nombre";
            return mySelect;
        }

        public static string cargaDiscapacidad()
        {
            // Returns query text for catalog 23 without detail 1036. cargaDiscapacidadNinguna
            // returns that single detail, so a caller can list the two apart.
            string mySelect = "SELECT det_cat_codigo_alterno, det_cat_nombre,det_cat_codigo FROM catalogo_detalle ";
            mySelect = mySelect + " where cat_codigo = 23 and det_cat_codigo <> 1036 ";
            mySelect = mySelect + " order by det_cat_nombre";
            return mySelect;
        }

        public static string cargaDiscapacidadNinguna()
        {
            string mySelect = "SELECT det_cat_codigo_alterno, det_cat_nombre,det_cat_codigo FROM catalogo_detalle ";
            mySelect = mySelect + " where  det_cat_codigo = 1036 ";
            mySelect = mySelect + " order by det_cat_nombre";
            return mySelect;
        }

        //Metodo para cargar los datos de estudiante
        public static string[] cargaDatosEstudiante(string exEstudiante)
        {
            // Selects 18 columns, and callers read them by position: index 0 is est_codigo, 3 to 5
            // disability, 6 dependants, 7 to 10 emergency contact, 11 to 17 personal data ending
            // with income. The left joins keep the student when no disability or contact row
            // exists, and those columns then come back empty.
            string mySelect = "select e.est_codigo ,est_sexo,est_etnia,estdis_tipo_discapacidad,estdis_porcentaje,est_discapacidad_numero_carnet,"+
                                "est_num_carga,ece_nombres, ece_apellidos, ece_celular,ece_parentesco,est_telefono3,est_formacion_padre,"+
                                "est_formacion_madre,est_miembros_hogar, est_direccion,est_mail,est_ingreso_familia_mes "+
                                "from escuelaxestudiante exe,estudiante e "+
                                "left join estudiante_discapacidad ed on ed.est_codigo = e.est_codigo " +
                                "left join estudiante_contacto_emergencia ece on ece.est_codigo = e.est_codigo ";
            // The student is found through escuelaxestudiante, so the argument is an exest_codigo,
            // not an est_codigo.
            mySelect = mySelect + "where e.est_codigo = exe.est_codigo and exe.exest_codigo = '" + escapar(exEstudiante) + "'";

            // Returned unchanged when no row matches, so the caller then gets 20 null slots
            // instead of 18 strings.
            string[] devuelveItem = new string[20];
            conexion.conexion conectar = new conexion.conexion();
            DataSet datos = new DataSet();

            try
            {
                conectar.conectar("estudiante", "", "");
                datos = conectar.consultar_ds(mySelect, "datosFormulario");

            }
            catch (SystemException ex)
            {
                throw ex;
            }
            finally
            {
                conectar.cerrar();
                datos.Dispose();
            }

            // Each row replaces the array, so if the joins yield several rows, the last one is
            // returned. DBNull values become "" through ToString.
            foreach (DataRow fila in datos.Tables[0].Rows)
            {
                devuelveItem = new string[fila.ItemArray.Count()];
                for (int n = 0; n < fila.ItemArray.Count(); n++)
                {
                    devuelveItem[n] = fila.ItemArray[n].ToString();
                }
            }
            return devuelveItem;
        }

        //Método para actualizar datos estudiante
        public static Boolean actualizarDatosPersonales(string estudiante, string genero, string etnia, string celular, string direccion, string Mail,
            string formacionPadre, string formacionMadre, int miembros, string ingreso)
        {
            // The exception is rethrown after being caught, so callers see either true or an
            // exception.
            Boolean devuelve = true;
            string sql;
            conexion.conexion conectar = new conexion.conexion();

            // With a non-blank income, the income column is set as well, and Convert.ToInt32
            // throws FormatException for text such as "12a" before any connection opens. A blank
            // or whitespace income leaves the stored income untouched.
            if(!String.IsNullOrWhiteSpace(ingreso))
            {
                // miembros and the converted income go in unquoted as numbers, and every text
                // field is quoted and escaped.
                sql = "update estudiante set est_sexo ='" + escapar(genero) + "', est_etnia =  '" + escapar(etnia) + "',est_telefono3 = '" + escapar(celular) + "',"+
                    "est_formacion_padre='" + escapar(formacionPadre) + "',est_formacion_madre = '" + escapar(formacionMadre) + "',est_miembros_hogar=" + miembros + 
                    ", est_direccion = '" + escapar(direccion) + "',est_mail = '" + escapar(Mail) + "',est_ingreso_familia_mes =" + Convert.ToInt32(ingreso) + 
                    "  where est_codigo = '" + escapar(estudiante) + "'";

            }
            else
	                sql = "update estudiante set est_sexo ='" + escapar(genero) + "', est_etnia =  '" + escapar(etnia) + "',est_telefono3 = '" + escapar(celular) + "'," +
                    "est_formacion_padre='" + escapar(formacionPadre) + "',est_formacion_madre = '" + escapar(formacionMadre) + "',est_miembros_hogar=" + miembros + 
                    ", est_direccion = '" + escapar(direccion) + "',est_mail = '" + escapar(Mail) + "'  where est_codigo = '" + escapar(estudiante) + "'";
            try
            {
                conectar.conectar("estudiante", "", "");
                conectar.EjecutaSQL(sql);
            }
            catch (SystemException ex)
            {
                devuelve = false;
                throw ex;
            }
            finally
            {
                conectar.cerrar();
            }
            return devuelve;
        }

        //Método para actualizar datos discapacidad
        public static Boolean actualizarDiscapacidad(string estudiante, string estado, string tipo, string porcentaje, string carnet)
        {
            // Creates or updates the disability row for est_codigo, and may also store the card
            // number on the estudiante table.
            Boolean devuleve = true;
            conexion.conexion conectar = new conexion.conexion();
            DataSet datos = new DataSet();
            string sql,sql1,sql2;
            // Used only to test whether a disability row already exists for the student.
            string buscaDiscapacidad = "select estdis_tipo_discapacidad valor from estudiante_discapacidad where est_codigo = '" + escapar(estudiante) + "'";
            sql = " update estudiante_discapacidad set estdis_tipo_discapacidad = '" + escapar(tipo) + "' , estdis_porcentaje ='" + escapar(porcentaje) +
            "' where est_codigo ='" + escapar(estudiante) + "'";
            sql1 = "INSERT INTO [estudiante_discapacidad] ([est_codigo],[estdis_tipo_discapacidad],[estdis_porcentaje]) VALUES('" + escapar(estudiante) +
                "','"+ escapar(tipo) +"','"+ escapar(porcentaje) + "')";
            sql2 = "update estudiante set est_discapacidad_numero_carnet ='" + escapar(carnet) + "'  where est_codigo ='" + escapar(estudiante) + "'";
            try
            {
                conectar.conectar("estudiante", "", "");
                datos = conectar.consultar_ds(buscaDiscapacidad, "verificaDiscapacidad");

                // When a row exists, both the update and the card-number update run whatever
                // estado is. When none exists, the insert runs, and the card number is written
                // only when estado is exactly "SI" (case-sensitive).
                if (datos.Tables["verificaDiscapacidad"].Rows.Count > 0)
                {
                    if (estado == "SI")
                    {
                        conectar.EjecutaSQL(sql);
                        conectar.EjecutaSQL(sql2);
                    }
                    else
                    {
                        conectar.EjecutaSQL(sql);
                        conectar.EjecutaSQL(sql2);
                    }
                }
                else
                {
                    if (estado == "SI")
                    {
                        conectar.EjecutaSQL(sql1);
                        conectar.EjecutaSQL(sql2);
                    }else conectar.EjecutaSQL(sql1);
                }
            }
            catch (SystemException ex)
            {
                devuleve = false;
                throw ex;
            }
            finally
            {
                conectar.cerrar();
            }
            return devuleve;

        }

        //Método para actualizar hijos
        public static Boolean actualizarHijos(string estudiante, string hijos)
        {
            Boolean devuelve = true;
            string sql;
            conexion.conexion conectar = new conexion.conexion();

            // est_num_carga is written as quoted text, so hijos is passed through as given.
            sql = "update estudiante set est_num_carga ='" + escapar(hijos) + "' where est_codigo = '" + escapar(estudiante) + "'";
           
            try
            {
                conectar.conectar("estudiante", "", "");
                conectar.EjecutaSQL(sql);
            }
            catch (SystemException ex)
            {
                devuelve = false;
                throw ex;
            }
            finally
            {
                conectar.cerrar();
            }
            return devuelve;
        }

        //Método para actualizar contacto de emergencia
        public static Boolean actualizarContactoEmergencia(string estudiante, string nombre, string apellido, string celular, string parentesco)
        {
            Boolean devuelve = true;
            conexion.conexion conectar = new conexion.conexion();
            DataSet datos = new DataSet();
            string sql,sql1;
            // estudiante is placed here unquoted and without escapar, so SQL Server reads it as a
            // bare literal, unlike the quoted est_codigo in the two statements below.
            string buscaContactoEmergencia = "select  * from [estudiante_contacto_emergencia] where est_codigo = " + estudiante;
            // Names and relationship are upper-cased and trimmed before saving, but the phone is
            // not. A null nombre, apellido or parentesco throws NullReferenceException before the
            // connection opens.
            sql = " UPDATE[estudiante_contacto_emergencia] SET [ece_nombres] = '" + escapar(nombre.ToUpper().Trim()) + "',[ece_apellidos] ='" + escapar(apellido.ToUpper().Trim()) +
            "' ,[ece_celular] = '"+ escapar(celular) + "' ,[ece_parentesco] ='"+ escapar(parentesco.ToUpper().Trim()) +"' WHERE [est_codigo] ='" + escapar(estudiante) + "'";
            sql1 = "INSERT INTO [estudiante_contacto_emergencia]([ece_nombres],[ece_apellidos],[ece_celular],[ece_parentesco],[est_codigo]) VALUES('" +
                   escapar(nombre.ToUpper().Trim()) + "','" + escapar(apellido.ToUpper().Trim()) + "','" + escapar(celular)+ "','" + escapar(parentesco.ToUpper().Trim())+ 
                   "','" + escapar(estudiante) + "')";
            try
            {
                conectar.conectar("estudiante", "", "");
                datos = conectar.consultar_ds(buscaContactoEmergencia, "verificaContactoEmergencia");

                // Upsert by existence: update when any contact row matches the student, otherwise
                // insert one.
                if (datos.Tables["verificaContactoEmergencia"].Rows.Count > 0)
                {
                    conectar.EjecutaSQL(sql);
                }else conectar.EjecutaSQL(sql1);
            }
            catch (SystemException ex)
            {
                devuelve = false;
                throw ex;
            }
            finally
            {
                conectar.cerrar();
            }
            return devuelve;
        }

        //Método para obtener si actualizó los datos
        public static Boolean haActualizadoDatos(string exest)
        {
            Boolean devuelve = false;
            conexion.conexion conectar = new conexion.conexion();
            DataTable Dtact = new DataTable();
            DataSet datos = new DataSet();
            // The connection opens before the try, so the finally that closes it only covers the
            // query.
            conectar.conectar("estudiante", "", "");

            try
            {
                // Joins through escuelaxestudiante, so the argument is an exest_codigo.
                // actualizarParametro, by contrast, takes est_codigo.
                string strSQL = "select est_actualizado ";
                strSQL = strSQL + "from escuelaxestudiante exe, estudiante est ";
                strSQL = strSQL + "where exest_codigo='" + escapar(exest) + "'";
                strSQL = strSQL + " and est.est_codigo=exe.est_codigo";
                datos = conectar.consultar_ds(strSQL, "estudiante");

                Dtact = datos.Tables["estudiante"];

            }
            catch (SystemException ex)
            {
                devuelve = false;
                throw ex;
            }
            finally
            {
                conectar.cerrar();
            }
            // Returns true when the flag is anything but "1", including NULL (which reads as ""),
            // so true means the form is still pending. After actualizarParametro stores 1 it
            // returns false. With no matching row, Rows[0] throws IndexOutOfRangeException.
            if (Dtact.Rows[0]["est_actualizado"].ToString().Trim() != "1") devuelve = true;
            return devuelve;
        }

        //Método para cambiar parámetros
        public static Boolean actualizarParametro(string estudiante)
        {
            Boolean devuelve = true;
             string sql;
            conexion.conexion conectar = new conexion.conexion();

            // Marks the form as done and makes haActualizadoDatos return false for this student.
            sql = "update estudiante set est_actualizado =" + 1 + " where est_codigo = '" + escapar(estudiante) + "'";

            try
            {
                conectar.conectar("estudiante", "", "");
                conectar.EjecutaSQL(sql);
            }
            catch (SystemException ex)
            {
                devuelve = false;
                throw ex;
            }
            finally
            {
                conectar.cerrar();
            }
            return devuelve;
        }

        //metodo para cargar todos los elementos del catalogo seleccionado
        public static DataSet cargaCatalogoDetalleData(string Catalogo)
        {
            string mySelect = "SELECT det_cat_codigo_alterno, det_cat_nombre FROM catalogo_detalle ";
            mySelect = mySelect + " where cat_codigo = @catalogo ";
            mySelect = mySelect + " order by det_cat_nombre";
            // Parameterized, unlike cargaCatalogoDetalle, and returns only code and name. A null
            // catalog is sent as DBNull. The empty connection name makes every setting lookup use
            // the unsuffixed keys, such as "Data" instead of "DataConfig".
            return llenar_ddl(mySelect, "", new SqlParameter("@catalogo", (object)Catalogo ?? DBNull.Value));
        }
        public static DataSet cargasectorData()
        {
            string mySelect = "select sec_codigo,sec_nombre from sector order by sec_nombre";
            // "Config" selects the settings suffixed with Config, such as DataConfig and
            // BaseConfig, falling back per key to the unsuffixed ones.
            return llenar_ddl(mySelect, "Config");

        }
        #region Metodo lenar_ddl
        /// <summary>
        /// SqlDataAdapter.Fill opens the closed connection and closes it again, so no explicit Open
        /// or Close is needed. The result holds one table named "Table", which callers read as
        /// Tables[0].
        /// </summary>
        public static DataSet llenar_ddl(string sql, string cadena)
        {
            conexion.conexion conectar = new conexion.conexion();
            SqlConnection con = new SqlConnection(ObtenerCadena(cadena));

            SqlCommand cmd = new SqlCommand(sql, con);
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataSet datos_ddl = new DataSet();

            da.Fill(datos_ddl);
            return datos_ddl;

        }
        /// <summary>
        /// Same as the public overload, but binds the given parameters to the command so values
        /// never enter the SQL text.
        /// </summary>
        private static DataSet llenar_ddl(string sql, string cadena, params SqlParameter[] parametros)
        {
            SqlConnection con = new SqlConnection(ObtenerCadena(cadena));

            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.Parameters.AddRange(parametros);
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataSet datos_ddl = new DataSet();

            da.Fill(datos_ddl);
            return datos_ddl;
        }
        internal static string ObtenerCadena(string nombre)
        {
            string Puerto = "";
            try
            {
                // The port is optional: a missing or empty Puerto setting leaves Puerto empty,
                // because the exception is swallowed.
                Puerto = ParametroCrypt("Puerto", nombre);
                if (Puerto != "") Puerto = "," + Puerto;
            }
            catch { Puerto = ""; }
            // For example, with Data "host", Puerto "1433" and Base "db", this yields "Data
            // Source=host,1433;Network Library=DBMSSOCN;Initial Catalog=db;". Without a port the
            // Network Library part is left out.
            string str = "Data Source=" + ParametroCrypt("Data", nombre) + Puerto + ";" + (Puerto == "" ? "" : "Network Library=DBMSSOCN;") +
                  "Initial Catalog=" + ParametroCrypt("Base", nombre) + ";";
            string User = "";
            // A missing User setting is treated like an empty one.
            try { User = ParametroCrypt("User", nombre); }
            catch
            {
                User = "";
            }
            // A non-empty user selects SQL authentication with the decrypted Pwd. Otherwise
            // Windows integrated security is used.
            if (User != "")
            {
                str += "User ID=" + User + ";Password=" + ParametroCrypt("Pwd", nombre) + ";";
            }
            else
            {
                str += "Integrated Security=SSPI;";
            }
            return str;
        }
        internal static string ParametroCrypt(string param, string name)
        {
            string lenKey = "";
            string desencripta = "";

            try
            {
                // When the named key is missing, the indexer returns null, ToString throws
                // NullReferenceException, and the catch falls back to the plain "Crypt" key. If
                // that is also missing, the exception propagates.
                lenKey = System.Configuration.ConfigurationManager.AppSettings["Crypt" + name].ToString();
            }
            catch
            {
                lenKey = System.Configuration.ConfigurationManager.AppSettings["Crypt"].ToString();
            }
            string valor = "";
            valor = Parametro(param, name);
            // An empty setting throws instead of being decrypted. Callers such as ObtenerCadena
            // catch this for Puerto and User only.
            if (valor == "") throw new ArgumentNullException("No existe información a desencriptar");
            desencripta = RevEnc.Encode.Decriptar(valor, lenKey);

            return desencripta;
        }
        internal static string Parametro(string param, string name)
        {
            string valor = "";
            try
            {
                // Tries the suffixed key first, for example "Data" + "Config" = "DataConfig", then
                // the bare "Data". If neither exists, NullReferenceException propagates.
                valor = System.Configuration.ConfigurationManager.AppSettings[param + name].ToString();
            }
            catch
            {
                valor = System.Configuration.ConfigurationManager.AppSettings[param].ToString();
            }

            return valor;

        }
        #endregion
        #region SECTOR

        //Insertar Horario de Ingreso y Salida del Estudiante Registrado
        public static bool insertarHorarioTransporte(string paramInsert)
        {
            conexion.conexion conectar = new conexion.conexion();
            // Expects at least nine '|'-separated fields: indexes 0 to 7 fill exest_codigo through
            // matr_codigo in order, and index 8 seeds the contract. Fewer fields throw
            // IndexOutOfRangeException.
            string[] paramValores = paramInsert.Split('|');
            Boolean estado = false;
            // The contract value is field 8 followed by the current date as yyyyMMdd, for example
            // "C7" plus eight digits. fecha_ingreso comes from the server clock instead.
            string sql1 = "insert into estudiante_transporte (exest_codigo,txest_sector,txest_tipoTransporte,txest_direccionIng,txest_direccionSal,txest_urlIng,txest_urlSal,matr_codigo,fecha_ingreso,txest_contrato) " +
                           "values ('" + escapar(paramValores[0]) + "','" + escapar(paramValores[1]) + "','" + escapar(paramValores[2]) + "','" + escapar(paramValores[3]) + "','" + escapar(paramValores[4]) + "','" + escapar(paramValores[5]) + "','" + escapar(paramValores[6]) + "','" + escapar(paramValores[7]) + "',getdate(),'"+escapar(paramValores[8])+DateTime.Now.ToString("yyyyMMdd")+"')";

            try
            {
                conectar.conectar("estudiante", "", "");
                conectar.EjecutaSQL(sql1);
                estado = true;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the message, so the original
                // exception type and inner details are not passed on.
                throw new Exception(ex.Message);
            }
            finally
            {
                conectar.cerrar();
            }
            return estado;
        }
        public static bool insertarHorarioIngreso(string paramInsert)
        {
            conexion.conexion conectar = new conexion.conexion();
            Boolean estado = false;
            string sql1 = "";
            DataTable Dtact = new DataTable();
            string[] paramValores = paramInsert.Split('|');

            // Takes the highest txest_codigo for the student, so this must run after
            // insertarHorarioTransporte has inserted the row. With no row, Rows[0] throws.
            string codtran = "select top 1 txest_codigo from estudiante_transporte where exest_codigo = '" + escapar(paramValores[0]) + "' order by txest_codigo desc";
            conectar.conectar("estudiante", "", "");
            Dtact = conectar.consultar_ds(codtran, "estudiante_transporte").Tables["estudiante_transporte"];
            string codtrans = Dtact.Rows[0]["txest_codigo"].ToString();

            try
            {
                // Field 0 is the exest_codigo, and fields 1 to 6 are one per day, so paramInsert
                // needs at least seven fields.
                for (int i = 1; i < 7; i++)
                {
                    // Each day field needs at least three characters: character 0 is the day and
                    // character 2 the hour. For "1x5", day "1" and hour "5" are stored, while
                    // "1x0" is skipped. Only single-character values fit.
                    if (paramValores[i].Substring(2, 1) != "0")
                    {
                        // hxtra_tipoES 1 marks entry times. codtrans is numeric text from the
                        // database and goes in unquoted.
                        sql1 = "insert into horario_estudiante_transporte (txest_codigo,hxtra_tipoES,hxtra_dia,hxtra_hora)" +
                               "values (" + codtrans + ", 1 , '" + escapar(paramValores[i].Substring(0, 1)) + "' , '" + escapar(paramValores[i].Substring(2, 1)) + "')";
                        conectar.EjecutaSQL(sql1);
                        // True as soon as one day is stored. When every hour is "0" nothing is
                        // inserted and the method returns false.
                        estado = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                conectar.cerrar();
            }
            return estado;
        }
        public static bool insertarHorarioSalida(string paramInsert)
        {
            conexion.conexion conectar = new conexion.conexion();
            Boolean estado = false;
            string sql1 = "";

            DataTable Dtact = new DataTable();
            string[] paramValores = paramInsert.Split('|');

            string codtran = "select top 1 txest_codigo from estudiante_transporte where exest_codigo = '" + escapar(paramValores[0]) + "' order by txest_codigo desc";
            conectar.conectar("estudiante", "", "");
            Dtact = conectar.consultar_ds(codtran, "estudiante_transporte").Tables["estudiante_transporte"];
            string codtrans = Dtact.Rows[0]["txest_codigo"].ToString();
            try
            {
                for (int i = 1; i < 7; i++)
                {
                    if (paramValores[i].Substring(2, 1) != "0")
                    {
                        // Same layout as insertarHorarioIngreso, but hxtra_tipoES 2 marks exit
                        // times.
                        sql1 = "insert into horario_estudiante_transporte (txest_codigo,hxtra_tipoES,hxtra_dia,hxtra_hora)" +
                               "values (" + codtrans + ", 2 , '" + escapar(paramValores[i].Substring(0, 1)) + "' , '" + escapar(paramValores[i].Substring(2, 1)) + "')";
                        conectar.EjecutaSQL(sql1);
                        estado = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                conectar.cerrar();
            }

            return estado;
        }
        public static string verificaPeriodoMatricula(string CodEscxEst)
        {
            conexion.conexion conectar = new conexion.conexion();
            string codigoMatricula = "";
            DataTable Dtact = new DataTable();

            //Verifica el período de matrícula final y si la persona está matriculada
            string strSQL = "select mal.esc_codigo, uni_codigo, esc_nombre, exest_modalidad, esc_nmaterias, plec_fecha_matr, ple.plec_codigo, plec_nombre, " +
                           "exest_modalidad, isnull(matr_tipo,1) matr_tipo, isnull(mtr.matr_codigo,0) matr_codigo, isnull(matr_descuento,0) matr_descuento, " +
                           "isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') nombres, " +
                            "isnull(matr_aprobado,0) matr_aprobado, isnull(matr_pago,0) matr_pago, isnull(matr_imprimir,0) matr_imprimir, count(*) MatTomadas, " +
                            "(case when exest_estado in(1,2,3) then 1 else 0 end) exest_estado, epl.exper_codigo " +
                            "from escuelaxestudiante exe left join malla mal on mal.mal_codigo=exe.mal_codigo " +
                            "left join escuelaxperiodo_lectivo epl on epl.esc_codigo=mal.esc_codigo " +
                            "left join matricula mtr on mtr.exper_codigo=epl.exper_codigo and mtr.exest_codigo=exe.exest_codigo " +
                            "left join materiaxestudiante mxe on mxest_estado=4 and mxe.matr_codigo=mtr.matr_codigo, " +
                            "periodo_lectivo ple, estudiante est, escuela esc, facultad fac  WITH(NOLOCK) " +
                            "where exe.exest_codigo='" + escapar(CodEscxEst) + "'\r\n" +
                             " and mal.mal_codigo=exe.mal_codigo and getdate() between DateAdd(day, -4, plec_fecha_matr) and DateAdd(day, 1, plec_fecha_matr)\r\n" +
                             " and ple.plec_codigo=epl.plec_codigo and est.est_codigo=exe.est_codigo and mal.esc_codigo=esc.esc_codigo " +
                             " and fac.fac_codigo=esc.fac_codigo " +
                             " and (case when exest_modalidad=6 and per_codigo=6 then 1 when exest_modalidad in(0,9) and per_codigo in(1,3,9) then 1 else 0 end)=1 " +
                            "group by mal.esc_codigo, uni_codigo, esc_nombre, exest_modalidad, exest_jornada, plec_fecha_matr, ple.plec_codigo, plec_nombre,\r\nexest_modalidad, matr_tipo, exest_estado, epl.exper_codigo,"+
"isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,''),\r\nmtr.matr_codigo, matr_descuento, matr_aprobado, matr_pago, matr_imprimir, esc_nmaterias";
            // Uses the "escuela" connection, unlike the student methods above.
            conectar.conectar("escuela", "", "");
            Dtact = conectar.consultar_ds(strSQL, "escuela").Tables["escuela"];

            // Returns "" when no period is open, "0" when a period is open but the student has no
            // enrolment, and otherwise the enrolment code of the first group.
            if (Dtact.Rows.Count != 0)
            {
                codigoMatricula = Dtact.Rows[0]["matr_codigo"].ToString();
            }
            conectar.cerrar();
            return codigoMatricula;
        }

        public static string validarContratoUnico(string codMatricula)
        {
            conexion.conexion conectar = new conexion.conexion();
            string codTransporte = "";
            DataTable Dtact = new DataTable();
            // Finds an existing transport registration for the enrolment, letting a caller avoid a
            // second contract.
            string strSQL = "select txest_codigo from estudiante_transporte where matr_codigo = '" + escapar(codMatricula) + "'";
            try
            {
                conectar.conectar("estudiante_transporte", "", "");
                Dtact = conectar.consultar_ds(strSQL, "estudiante_transporte").Tables["estudiante_transporte"];

                // Returns the first matching txest_codigo, or "" when none exists. A
                // SystemException during the query is swallowed and also yields "".
                if (Dtact.Rows.Count != 0)
                {
                    codTransporte = Dtact.Rows[0]["txest_codigo"].ToString();
                }
            }
            catch (SystemException)
            {

            }
            finally
            {
                conectar.cerrar();
            }
            return codTransporte;
        }

        public static string cargartipoTransporte(string codSector)
        {
            string tipoTransporte = "";
            DataSet cargaDatosasig = new DataSet();
            DataTable Dtact = new DataTable();
            // Reads the sector's transport type through the Config connection, and a null sector
            // is sent as DBNull.
            string strSQL = "select sec_tipo from sector where sec_codigo = @sector";
            cargaDatosasig = llenar_ddl(strSQL, "Config", new SqlParameter("@sector", (object)codSector ?? DBNull.Value));
            Dtact = cargaDatosasig.Tables[0];
            // An unknown sector gives "".
            if(Dtact.Rows.Count != 0)
            {
                tipoTransporte = Dtact.Rows[0]["sec_tipo"].ToString();
            }
            return tipoTransporte;
        }
        public static string validarSede(string codEscxEst)
        {
            string uniCodigo = "";
            DataSet cargaDatosasig = new DataSet();
            DataTable Dtact = new DataTable();
            // Walks student, curriculum, school and faculty to reach the campus code, using the
            // unsuffixed connection settings.
            string strSQL = "select f.uni_codigo\r\n                            from [escuelaxestudiante] exest,malla m,escuela e,facultad f \r\n                            where m.mal_codigo = exest.mal_codigo \r\n                            and e.esc_codigo = m.esc_codigo\r\n                            and f.fac_codigo = e.fac_codigo\r\n                            and exest_codigo = @codigo";

            cargaDatosasig = llenar_ddl(strSQL, "", new SqlParameter("@codigo", (object)codEscxEst ?? DBNull.Value));
            Dtact = cargaDatosasig.Tables[0];
            // Returns "" when the exest_codigo has no matching chain.
            if (Dtact.Rows.Count != 0)
            {
                uniCodigo = Dtact.Rows[0]["uni_codigo"].ToString();
            }
            return uniCodigo;
        }
        #endregion

        private static string escapar(string valor)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil. Null becomes "", and numeric or unquoted positions
            // are not covered by this.
            return (valor ?? "").Replace("'", "''");
        }

        private static DbConnection conexion = null;
        private static DbProviderFactory factory = null;
    }
}
