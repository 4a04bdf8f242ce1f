/*
 * Data-access layer for a tracking application built on TB_VINC_* tables: laboratories and
 * programs, projects with objectives, results and weeks, weekly reports, participants and their
 * logged activities, planned and evidenced expenses, surveys and competency evaluations. Every
 * method is static and builds T-SQL by concatenating its arguments into the text. Results reach
 * callers in three ways: llenar_ddl fills a DataSet on a connection string that ObtenerCadena
 * assembles from encrypted appSettings entries, the Conexion helper runs scalar queries and
 * commands, and many methods only return SQL text for the caller to run. Some flows depend on call
 * order, such as inserting a row and then reading back the highest code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using conexion;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using RevEnc;
using System.Configuration;
using System.Linq.Expressions;


namespace Datos
{
    /// <summary>
    /// Holds no per-instance state; the only value shared between calls is the static str, which
    /// ObtenerCadena overwrites each time it runs.
    /// </summary>
    public class VinculacionDatos
    {
        static DbConnection conexion = null;
        static DbProviderFactory factory = null;
        /// <summary>
        /// Last connection string built by ObtenerCadena. It is static, so it is shared by every
        /// caller and replaced on each build; it is not read back anywhere in this class.
        /// </summary>
        public static String str;

        #region BASE_DATOS_PERSONALIZADA_TOOLS
        /// <summary>
        /// Procedimiento que retorna un arreglo con los campos de la primera fila de la consulta
        /// </summary>
        /// <param name="Consult"></param>
        /// <param name="BD"></param>
        /// <returns></returns>
        public static string[] EjecutarArregloString_3(string Consult, string BD)
        {
            // Opens the named database through Conexion, runs Consult and copies columns 0–2 of
            // the first row only; any later rows are ignored. Conectar must come before
            // CrearComando, and EjecutarConsulta after it.
            Conexion miconex = new Conexion();
            // Four slots are allocated but only indexes 0–2 are written, so slot 3 stays null;
            // when the query returns no row, all four slots stay null.
            string[] campos = new string[4];
            miconex.Conectar(BD);
            miconex.CrearComando(Consult);
            DbDataReader resultado = miconex.EjecutarConsulta();
            if (resultado.Read())
            {
                // Columns are read by ordinal, so a query returning fewer than three columns
                // throws IndexOutOfRangeException here. A NULL column gives an empty string,
                // because DBNull.ToString returns String.Empty.
                campos[0] = resultado[0].ToString();
                campos[1] = resultado[1].ToString();
                campos[2] = resultado[2].ToString();

            }
            miconex.Desconectar();
            return campos;
        }

        /// <summary>
        /// Same pattern as EjecutarArregloString_3, but fills all four slots from columns 0–3 of
        /// the first row. cargarinfProyectoGeneral relies on this to get tema, presupuesto,
        /// fechaInicio and alcance in that order.
        /// </summary>
        public static string[] EjecutarArregloString_4(string Consult, string BD)
        {
            Conexion miconex = new Conexion();
            string[] campos = new string[4];
            miconex.Conectar(BD);
            miconex.CrearComando(Consult);
            DbDataReader resultado = miconex.EjecutarConsulta();
            if (resultado.Read())
            {
                campos[0] = resultado[0].ToString();
                campos[1] = resultado[1].ToString();
                campos[2] = resultado[2].ToString();
                campos[3] = resultado[3].ToString();

            }
            miconex.Desconectar();
            return campos;
        }

        /// <summary>
        /// Despite the 5 in its name, it reads six columns (0–5) of the first row into a six-slot
        /// array. cargarInfoDocente's query selects exactly six columns to match.
        /// </summary>
        public static string[] EjecutarExpString_5(string Consult, string BD)
        {
            Conexion miconex = new Conexion();
            string[] campos = new string[6];
            miconex.Conectar(BD);
            miconex.CrearComando(Consult);
            DbDataReader resultado = miconex.EjecutarConsulta();
            if (resultado.Read())
            {
                campos[0] = resultado[0].ToString();
                campos[1] = resultado[1].ToString();
                campos[2] = resultado[2].ToString();
                campos[3] = resultado[3].ToString();
                campos[4] = resultado[4].ToString();
                campos[5] = resultado[5].ToString();


            }
            miconex.Desconectar();
            return campos;
        }

        /// <summary>
        /// Allocates ten slots but fills only 0–5 from the first row; slots 6–9 stay null.
        /// cargarGastos' query supplies the six columns.
        /// </summary>
        public static string[] EjecutarArregloString_6(string Consult, string BD)
        {
            Conexion miconex = new Conexion();
            string[] campos = new string[10];
            miconex.Conectar(BD);
            miconex.CrearComando(Consult);
            DbDataReader resultado = miconex.EjecutarConsulta();
            if (resultado.Read())
            {
                campos[0] = resultado[0].ToString();
                campos[1] = resultado[1].ToString();
                campos[2] = resultado[2].ToString();
                campos[3] = resultado[3].ToString();
                campos[4] = resultado[4].ToString();
                campos[5] = resultado[5].ToString();

            }
            miconex.Desconectar();
            return campos;
        }

        /// <summary>
        /// Procedimiento que retorna la cadena de conexion establecida en el web config 
        /// </summary>
        /// <param name="parametro"></param>
        /// <returns></returns>
        public static string cadena(string parametro)
        {
            // Delegates to Conexion.ObtenerCadena, not to the internal ObtenerCadena defined
            // further down in this class.
            return Conexion.ObtenerCadena(parametro);
        }
        #endregion

        /// <summary>
        /// Procedimiento que carga las escuelas de una facultad para llenar los combobox
        /// </summary>
        /// <returns></returns>
        public static DataSet ddl_escuela(string facultad)
        {
            // Lists only active schools (esc_estado = 1) of one faculty, sorted by name. The
            // faculty code is inserted without quotes, so it must be numeric text for the query to
            // parse.
            string sql = @"select esc_nombre,esc_codigo from escuela e,facultad f
                                where
                                e.fac_codigo = f.fac_codigo and
                                esc_estado = 1 and
                                e.fac_codigo = " + facultad + " order by esc_nombre";



            // llenar_ddl returns null on any failure, so callers binding this result must expect
            // null as well as an empty table.
            return llenar_ddl(sql, "");

        }

        #region BASE_DATOS_GENERAL

        /// <summary>
        /// Procedimiento que retorna si una consulta enviada existe
        /// </summary>
        /// <param name="Consult"></param>
        /// <param name="BD"></param>
        /// <returns></returns>
        public static bool EjecutarSqltBoolExist(string Consult, string BD)
        {
            // Returns true when the query yields at least one row. Any exception, including a
            // connection or syntax error, is caught, written to the console and turned into false,
            // so false cannot tell "no row" apart from "query failed".
            bool estadoSQl = false;
            try
            {

                Conexion conec = new Conexion();
                conec.Conectar(BD);
                conec.CrearComando(Consult);
                DbDataReader dr = conec.EjecutarConsulta();

                if (dr.Read())
                {
                    estadoSQl = true;
                }
                else
                {
                    estadoSQl = false;
                }
                // Desconectar is reached only on the success path; when EjecutarConsulta or Read
                // throws, control jumps straight to the catch.
                conec.Desconectar();

            }
            catch (Exception ex)
            {
                estadoSQl = false;
                Console.Write(ex.Message);
            }

            return estadoSQl;
        }

        /// <summary>
        /// Procedimiento que llena los dataset para los datos usados
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="cadena"></param>
        /// <returns></returns>
        public static DataSet llenar_ddl(string sql, string cadena)
        {
            // Runs sql against the connection named by cadena and returns every result set as a
            // table in a new DataSet. Most methods in this class pass an empty name.
            try
            {
                global::conexion.conexion objConexion = new global::conexion.conexion();
                // The connection string is rebuilt from configuration on every call, so a
                // configuration change is picked up by the next query.
                SqlConnection objConec = new SqlConnection(ObtenerCadena(cadena));
                SqlCommand objComando = new SqlCommand(sql, objConec);
                SqlDataAdapter adaptorF = new SqlDataAdapter(objComando);
                DataSet docenteFacultad = new DataSet();
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again when
                // done, which is why the connection is never opened explicitly here.
                adaptorF.Fill(docenteFacultad);
                return docenteFacultad;
            }
            catch (Exception ex)
            {
                // Every exception, whether from configuration, decryption, connection or SQL, is
                // swallowed and reported only as a null DataSet.
                return null;
            }
        }

        /// <summary>
        /// Procedimiento que Obtener la cadena de conexion para un nombre dado
        /// </summary>
        /// <param name="nombre"></param>
        /// <returns></returns>
        internal static string ObtenerCadena(string nombre)
        {
            // Builds a SqlClient connection string from appSettings values decrypted by
            // ParametroCrypt. The name argument is appended to each key before the fallback to the
            // bare key.
            string Puerto = "";
            try
            {
                // The port is optional. A missing or empty Puerto entry makes ParametroCrypt
                // throw, and the catch turns that into no port at all.
                Puerto = ParametroCrypt("Puerto", nombre);
                if (Puerto != "")
                    Puerto = "," + Puerto;
            }
            catch (Exception)
            {
                Puerto = "";
            }

            // With Data = "srv", Puerto = "1433" and Base = "db" this yields "Data
            // Source=srv,1433;Network Library=DBMSSOCN;Initial Catalog=db;". Without a port, the
            // Network Library part is left out. Data and Base are not wrapped in a try, so a
            // missing entry there propagates to the caller.
            str = "Data Source=" + ParametroCrypt("Data", nombre) + Puerto + ";" +
                (Puerto == "" ? "" : "Network Library=DBMSSOCN;") +
                "Initial Catalog=" + ParametroCrypt("Base", nombre) + ";";
            // Credentials are optional too: a missing or empty User entry is caught and leads to
            // the SSPI branch below, where the Windows identity of the process is used instead of
            // a login.
            string user = "";
            try
            {
                user = ParametroCrypt("User", nombre);
            }
            catch (Exception)
            {
                user = "";
            }
            if (user != "")
            {
                // Pwd is read only when User is present; a missing Pwd then throws out of
                // ObtenerCadena.
                str += "User ID=" + user + ";Password=" + ParametroCrypt("Pwd", nombre) + ";";
            }
            else
            {
                //SSPI
                str += "Integrated Security=SSPI;";
            }

            return str;
        }

        /// <summary>
        /// Procedimiento que permite desencriptar el parametro dado y devolverlo desencriptado
        /// </summary>
        /// <param name="param"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static string ParametroCrypt(string param, string name)
        {
            // Resolves the decryption key and the encrypted value for param, then decrypts the
            // value with RevEnc.Encode.Decriptar.
            string kry = "";
            string aux = "";
            try
            {
                // AppSettings returns null for an absent key, and calling ToString on null throws
                // NullReferenceException. The catch uses that to fall back from "Crypt" + name to
                // the shared "Crypt" key. If the shared key is also absent, the exception from the
                // catch block escapes.
                kry = ConfigurationManager.AppSettings["Crypt" + name].ToString();
            }
            catch
            {
                kry = ConfigurationManager.AppSettings["Crypt"].ToString();
            }

            string Par = "";
            Par = Parametro(param, name);

            // An empty setting is rejected before decryption with ArgumentNullException. The text
            // passed in ends up as the parameter name, not as the message. ObtenerCadena relies on
            // this throw to detect an optional value that is not there.
            if (Par == "")
                throw new ArgumentNullException("No existe información a desencriptar");
            aux = RevEnc.Encode.Decriptar(Par, kry);
            return aux;
        }

        /// <summary>
        /// Procedimiento que retorna el valor almacenado por un parametro dado
        /// </summary>
        /// <param name="param"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static string Parametro(string param, string name)
        {
            // Looks up param + name first and, when that key is absent, the bare param key, using
            // the same null-ToString fallback as ParametroCrypt. It returns the raw stored
            // (encrypted) text.
            string Par = "";
            try
            {
                Par = ConfigurationManager.AppSettings[param + name].ToString();
            }
            catch
            {
                Par = ConfigurationManager.AppSettings[param].ToString();
            }
            return Par;
        }

        #endregion

        #region RUBROS_ACTIVIDADES


        public static DataSet ddl_catalogo_cargos(string cat_codigo)
        {
            // The alternate code is returned under an explicit alias so bound controls can use
            // det_cat_codigo_alterno_alterno... no, under the alias det_cat_codigo_alterno; the
            // real det_cat_codigo column is not selected.
            return llenar_ddl("select det_cat_codigo as det_cat_codigo_alterno, det_cat_nombre from catalogo_detalle where cat_codigo = " + cat_codigo, "");
        }

        public static DataSet ddl_escuelas()
        {
            // Active schools only (esc_estado = 1), with no ordering clause, so row order is left
            // to the server.
            return llenar_ddl("select esc_codigo, esc_nombre from escuela where esc_estado = 1", "");
        }


        public static string cargarProyectosXInvestigador(string cedDocente)
        {

            // Resolves the teacher's internal code from the cédula. The cédula is wrapped in
            // quotes, while the code found is later inserted without quotes.
            string querySelectDocente = "select doc_codigo from docente where doc_cedula = '" + cedDocente + "'";
            string codDocente = Conexion.EjecutarConsult(querySelectDocente, "");

            // When no teacher matches, the code becomes "0", so the later WHERE clause still
            // parses instead of ending in "doc_codigo = ".
            if(String.IsNullOrWhiteSpace(codDocente))
                codDocente ="0";

             // Returns SQL text only; the caller runs it. The join to escuela_proyecto repeats a
             // project once per school, and DISTINCT collapses those duplicates. pi_estado is
             // shown as the catalogue 53 name whose alternate code equals the stored state. Only
             // rows with pi_tipoProy = 1 are kept, so the CASE always labels them with its first
             // branch.
             string querySelect = @"select distinct 
pp.pi_codigo,pi_tema,
(select det_cat_nombre from catalogo_detalle where cat_codigo = 53 and det_cat_codigo_alterno = pi_estado) as pi_estado,
pi_AprobacionProy as Aprobacion,
pi_urlpreproyecto,
case pi_tipoProy when 1 then 'INVESTIGACIÓN' when 2 then 'VINCULACIÓN' end as proyecto,pi_anioConvocatoria
from proyectoInvestigacion pp ,escuela_proyecto ep                           
where 
pp.pi_codigo = ep.pi_codigo 
and pp.pi_tipoProy = 1 and pp.doc_codigo =  " + codDocente + "  order by pi_tema";

             return querySelect;

        }


        
        public static string getCodigoCatalogoDocente(string cat_codigo, string det_cat_codigo_alterno)
        {
            // Maps an alternate catalogue code back to the real det_cat_codigo within catalogue
            // cat_codigo. The result is whatever EjecutarConsult returns for the first cell.
            string sql = "select det_cat_codigo from catalogo_detalle where cat_codigo="+ cat_codigo + " and det_cat_codigo_alterno="+det_cat_codigo_alterno;
            return Conexion.EjecutarConsult(sql, "");
        }



        
        #endregion



        //-- CATALOGOS


        public static string getlaboratorios()
        {
            // Returns SQL text for all laboratories, active or not; compare getLaboratorioActivos,
            // which filters on lab_estado = 1 and runs the query itself.
            string query = @"select lb.lab_codigo,lb.lab_nombre from TB_VINC_LABORATORIOS lb  ";
            return query;
        }

        /// <summary>
        /// Active laboratories only, returned as a DataSet for list binding.
        /// </summary>
        public static DataSet getLaboratorioActivos()
        {
            return llenar_ddl(@"select lb.lab_codigo,lb.lab_nombre from TB_VINC_LABORATORIOS lb where lb.lab_estado=1", "");
        }
        public static DataSet getProgramasActivos()
        {
            // Active programs only (prog_estado = 1), across every laboratory.
            return llenar_ddl(@"select prog_codigo,prog_nombre from TB_VINC_PROGRAMAS  where prog_estado=1", "");
        }

        public static DataSet getLaboartorioActivos()
        {
            // Selects the same two columns and rows as getLaboratorioActivos, without table
            // aliases.
            return llenar_ddl(@"select lab_codigo,lab_nombre from TB_VINC_LABORATORIOS  where lab_estado=1", "");
        }

        public static string getProgramas(string lab_codigo)
        {
            // Returns SQL text listing the programs of one laboratory. The inner join drops
            // laboratories that have no programs.
            string query = @"select p.prog_codigo,lb.lab_nombre,p.prog_nombre from TB_VINC_LABORATORIOS lb
                            inner join TB_VINC_PROGRAMAS p on p.lab_codigo=lb.lab_codigo where lb.lab_codigo="+ lab_codigo;
            return query;
        }

        public static DataSet getLaboratorioDatos(string lab_codigo) {
            // A NULL lab_estado is shown as 0, so a state control bound to it always receives a
            // value.
            return llenar_ddl(@"select lb.lab_codigo,lb.lab_nombre, coalesce(lb.lab_estado,0) as lab_estado from TB_VINC_LABORATORIOS lb where lb.lab_codigo="+ lab_codigo, "");
        }

        public static DataSet getProgramaDatos(string prog_codigo)
        {
            // Returns one row per program with its laboratory's name and state. Both states are
            // coalesced to 0, so a NULL flag reads as inactive.
            return llenar_ddl(@"	select lb.lab_codigo, p.prog_codigo,lb.lab_nombre,p.prog_nombre , coalesce(lb.lab_estado,0) as lab_estado,  coalesce(p.prog_estado,0) as prog_estado from TB_VINC_LABORATORIOS lb
                            inner join TB_VINC_PROGRAMAS p on p.lab_codigo=lb.lab_codigo where p.prog_codigo=" + prog_codigo, "");
        }

        public static Boolean ActualizarLaboratorio(string lab_nombre, string lab_estado, string lab_codigo)
        {
            // Single quotes in the name are doubled so the name stays inside its SQL literal;
            // lab_estado and lab_codigo are inserted as bare numbers.
            string query = @"update TB_VINC_LABORATORIOS set lab_nombre='" + lab_nombre.Replace("'", "''") + "', lab_estado =" + lab_estado + " where lab_codigo = " + lab_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean CrearLaboratorio(string lab_nombre, string lab_estado)
        {
            // lab_codigo is not supplied, so the table generates it; the name gets the same quote
            // doubling as in ActualizarLaboratorio.
            string query = @"insert into TB_VINC_LABORATORIOS (lab_nombre,lab_estado) values ('" + lab_nombre.Replace("'", "''") + "' , " + lab_estado + ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean EliminarLaboratorio(string lab_codigo)
        {
            // Deletes by primary code only; programs that point at this laboratory are not touched
            // here.
            string query = @"delete from TB_VINC_LABORATORIOS where lab_codigo=" + lab_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean ActualizarPrograma(string prog_nombre, string prog_estado, string lab_codigo, string prog_codigo)
        {
            // Can also move the program to another laboratory through lab_codigo. Unlike the
            // laboratory methods, the name's quotes are not doubled here.
            string query = @"update TB_VINC_PROGRAMAS set prog_nombre='" + prog_nombre + "', prog_estado =" + prog_estado + ", lab_codigo=" + lab_codigo + "  where prog_codigo = " + prog_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean CrearPrograma(string prog_nombre, string prog_estado, string lab_codigo)
        {
            // Same column set as ActualizarPrograma; prog_codigo is generated by the table.
            string query = @"insert into TB_VINC_PROGRAMAS (prog_nombre,prog_estado,lab_codigo) values ('" + prog_nombre + "' , " + prog_estado + "," + lab_codigo + ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean EliminarPrograma(string prog_codigo)
        {
            string query = @"delete from TB_VINC_PROGRAMAS where prog_codigo=" + prog_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static DataSet getcantonesTemp() {
           // Pairs every catalogue 1 row (aliased canton) with every catalogue 3 row whose
           // alternate code, followed by '0', appears inside the canton's alternate code. For
           // example, a province code "9" matches canton codes containing "90". Each output row is
           // "Canton(Province)".
           return llenar_ddl(@"select  c.det_cat_nombre+'('+p.det_cat_nombre+')' as canton from catalogo_detalle p , catalogo_detalle c
							where  p.cat_codigo=3 and c.cat_codigo=1 and c.det_cat_codigo_alterno like'%'+p.det_cat_codigo_alterno+'0%'" , "");

        }

        public static DataSet getProvinciaTemp()
        {
            // Rows from catalogue 3, with the alternate code as value and the name aliased
            // provincia; getCanton takes that code as its argument.
            return llenar_ddl("select det_cat_codigo_alterno, det_cat_nombre as provincia  from catalogo_detalle where cat_codigo=3", "");
        }

        public static DataSet getCanton(string cod_prov)
        {
            // Uses the same "code followed by 0" LIKE pattern as getcantonesTemp, e.g. cod_prov
            // "9" becomes '%90%', and returns only canton names.
            return llenar_ddl(@"select det_cat_nombre as canton from catalogo_detalle where det_cat_codigo_alterno like'%" + cod_prov + "0%' and cat_codigo=1", "");
        }


    

       public static String consultarUrlCarpeta()
        {
            // Reads the active TB_VINC_CONFIG row keyed urlCarpeta; its description column holds
            // the value.
            return Conexion.EjecutarConsult(@"select vconf_descripcion from TB_VINC_CONFIG where vconf_clave='urlCarpeta' and vconf_estado=1", "");
        }

        public static String consultarFechaCierre(String clave, String plec_codigo)
        {
            // Style 103 formats the date as dd/mm/yyyy text. The row is selected by key and
            // period, and only when vconf_estado = 1.
            return Conexion.EjecutarConsult(@"select CONVERT(VARCHAR(24),vconf_fecha,103) from TB_VINC_CONFIG where vconf_estado=1 and vconf_clave='" + clave + "' and plec_codigo=" + plec_codigo, "");
        }

        public static int consultarDocentePermitidoPostulacion(String doc_codigo, String plec_codigo)
        {
            // Permission is checked in two steps. First, an active coordinator row (conf_tipo = 0,
            // conf_estado = 1) for the teacher grants access for any period. Convert.ToInt16
            // throws if the count text is empty or above 32767.
            int docPerm = Convert.ToInt16(Conexion.EjecutarConsult(@"select count(*) from TB_CONF_COORDINADORES where conf_tipo=0 and conf_estado=1 and doc_codigo=" + doc_codigo, ""));
            if (docPerm > 0)
                return docPerm;
            else
            {
                // Without a coordinator row, the result is the number of con_tipo = 3 contracts
                // the teacher has in the given period. Callers read any positive value as
                // "allowed".
                return Convert.ToInt16(Conexion.EjecutarConsult(@"select  Count(d.doc_codigo)  from docente d
						inner join CONTRATO c on c.doc_codigo= d.doc_codigo		
						inner join escuelaxperiodo_lectivo exe on exe.exper_codigo= c.exper_codigo
						where c.con_tipo=3 and exe.plec_codigo="+ plec_codigo + " and d.doc_codigo="+doc_codigo, ""));

                
            }
        }


       public static int consultarNumeroProyectos(String doc_codigo, String plec_codigo,String lab_codigo)
        {
            // Counts the teacher's projects in one laboratory and period, which callers can
            // compare against a limit.
            return Convert.ToInt16(Conexion.EjecutarConsult(@"select count(pv_codigo) from TB_VINC_PROYECTOS 
						where plec_codigo=" + plec_codigo + " and doc_codigo="+ doc_codigo + " and lab_codigo="+lab_codigo, ""));
        }

        public static String consultarEstadoProyecto(String pv_codigo)
        {
            // Returns the raw numeric pv_estado. cargarinfProyecto's CASE shows the labels, e.g. 1
            // = INGRESADO and 3 = APROBADO.
            return Conexion.EjecutarConsult(@"select pv_estado from TB_VINC_PROYECTOS  where pv_codigo="+ pv_codigo , "");
        }

        public static String consultarEstadoInforme(String vrxs_codigo)
        {
            // Returns the raw vrxs_estadoInf value. dataResultSemana maps it to colours: null or 0
            // transparent, 1 blue, 2 green, 3 red.
            return Conexion.EjecutarConsult(@"select vrxs_estadoInf from TB_VINC_ResultadoXsemana  where vrxs_codigo=" + vrxs_codigo, "");
        }


        #region INGRESO_DATOS_PROYECTOS

        public static Boolean creaNuevoProyecto(string lab_codigo, string plec_codigo, string doc_codigo)
        {
            // New projects start with pv_estado '1' (INGRESADO) and the server's current date.
            // Tema, budget and dates are filled in later by insertarDatosGenerales.
            string query = "insert into TB_VINC_PROYECTOS (pv_fechaIngreso,pv_estado,lab_codigo,plec_codigo,doc_codigo)values(getdate(),'1'," + lab_codigo + "," + plec_codigo + "," + doc_codigo + ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static string codigoProyectoCreado()
        {
            // Returns the highest pv_codigo in the whole table at call time, not one tied to a
            // caller. Callers that need the new project's code read it this way right after
            // creaNuevoProyecto.
            string query = "select top 1 pv_codigo from TB_VINC_PROYECTOS  order by pv_codigo desc ";
            return Conexion.EjecutarConsult(query, "");
        }

        public static void insertarDocenteXProyecto(string codProy, string codDoc)
        {
            // The success flag returned by EjecutarSqltBoolRetornaError is discarded, so the
            // caller cannot tell whether the link was stored.
            string query = "insert into TB_VINC_DocenteXproyecto (pv_codigo,doc_codigo)values(" + codProy + "," + codDoc + ")";
            Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static string cargarinfProyecto(string codDocente,string prog_codigo, string plec_codigo, string filtro)
        {
            // Returns SQL text. filtro is pasted inside NOT IN, so it must be a comma list such as
            // "4,6", which hides RECHAZADO and CANCELADO projects. The second argument is compared
            // with p.lab_codigo, whatever its name says.
            string query = @" select p.pv_codigo,p.pv_tema,case when pv_estado=1 then 'INGRESADO'  when pv_estado=2 then 'CON OBSERVACIONES' when pv_estado=3 then 'APROBADO' when pv_estado=4 then 'RECHAZADO' when pv_estado=5 then 'FINALIZADO' when pv_estado=6 then 'CANCELADO'  END AS pv_estado,
                            CONVERT(VARCHAR(24),p.pv_fechaIngreso,103) as pv_fechaIngreso from TB_VINC_PROYECTOS p
                            where p.doc_codigo=" + codDocente + " and p.pv_estado not in (" + filtro + ") and p.lab_codigo=" + prog_codigo + " and p.plec_codigo =" + plec_codigo;
            return query;
        }

        public static string cargarinfProyectoSubDoc(string codDocente, string lab_codigo, string filtro_estado)
        {
            // A blank laboratory becomes "0", so the WHERE clause stays well-formed.
            if (String.IsNullOrWhiteSpace(lab_codigo))
            {
                lab_codigo = "0";
            }
            // Newest projects first (pv_codigo descending). Unlike cargarinfProyecto, it shows the
            // start date rather than the entry date and does not filter by period.
            string query = @" select p.pv_codigo,p.pv_tema,case when pv_estado=1 then 'INGRESADO'  when pv_estado=2 then 'CON OBSERVACIONES' when pv_estado=3 then 'APROBADO' when pv_estado=4 then 'RECHAZADO' when pv_estado=5 then 'FINALIZADO' when pv_estado=6 then 'CANCELADO' END AS pv_estado,
                            CONVERT(VARCHAR(24),p.pv_fechaInicio,103) as pv_fechaInicio from TB_VINC_PROYECTOS p
                            where p.doc_codigo=" + codDocente + "  and p.lab_codigo=" + lab_codigo + " and p.pv_estado not in (" + filtro_estado + ") order by p.pv_codigo desc ";
            return query;
        }


        public static DataSet ddl_materias(string esc_codigo, string plec_codigo)
        {
            // Lists subjects that have an active mesh entry (mxmal_estado = 1) in the school's
            // curriculum and at least one parallel in the given period. Faculties 15, 11 and 42
            // are excluded. DISTINCT removes repeats caused by several meshes or parallels.
            string sql = @"select distinct m.mat_codigo, m.mat_nombre from  materia m
                                inner join materiaxmalla mxl on m.mat_codigo=mxl.mat_codigo 
                                inner join malla ml on ml.mal_codigo= mxl.mal_codigo
								inner join escuelaxperiodo_lectivo epl on epl.esc_codigo=ml.esc_codigo
								inner join escuela e on e.esc_codigo= epl.esc_codigo
                                inner join facultad f on f.fac_codigo= e.fac_codigo and f.fac_codigo not in (15 , 11, 42)
								inner join materiaxparalelo mp on mp.exper_codigo= epl.exper_codigo and mp.mxmal_codigo=mxl.mxmal_codigo                                
                                where mxl.mxmal_estado=1 and ml.esc_codigo=" + esc_codigo + " and epl.plec_codigo=" + plec_codigo;

            return llenar_ddl(sql, "");
        }

        public static int consultarExisteEscuelaMateria(string codProy)
        {
            // Counts every subject row linked to the project, whatever the school; a result of 0
            // means nothing has been assigned yet.
            string query = "select count(*) from TB_VINC_MateriasXproyecto where pv_codigo = " + codProy;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static string consultarMateriaXproyecto(string codProy, string esc_codigo, string mat_codigo)
        {
            // Checks whether this exact project/school/subject triple already exists. An empty
            // answer means no row, which callers can use before insertarMateriaXproyecto to avoid
            // duplicates.
            string query = @"select vmxp_codigo from TB_VINC_MateriasXproyecto where pv_codigo=" + codProy + " and esc_codigo=" + esc_codigo + " and mat_codigo=" + mat_codigo;
            return Conexion.EjecutarConsult(query, "");
        }

        public static Boolean insertarMateriaXproyecto(string pv_codigo, string esc_codigo, string mat_codigo)
        {
            string query = "insert into TB_VINC_MateriasXproyecto(pv_codigo,esc_codigo,mat_codigo) values (" + pv_codigo + "," + esc_codigo + "," + mat_codigo + ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static string cargarEscuelaProyecto(string codProyecto)
        {
            // Returns SQL text listing the project's school–subject links, with the link code
            // first so a grid row can be deleted through EliminarMateriaSeleccionada.
            string query = @"select mp.vmxp_codigo,e.esc_codigo,e.esc_nombre , m.mat_nombre from TB_VINC_MateriasXproyecto mp                            
                            inner join escuela e on e.esc_codigo= mp.esc_codigo
                            inner join materia m on mp.mat_codigo=m.mat_codigo
                            where mp.pv_codigo= " + codProyecto;
            return query;
        }

        public static DataSet DatosMatrizResultados(string codProyecto)
        {

            // Builds one row per project week. vsxp_semana is returned both as text and as a
            // number so the ordering is numeric (2 before 10). The completion percentage gets '%'
            // appended, with NULL shown as 0%. FOR XML PATH concatenates the related objectives
            // and results into single strings, and STUFF(...,1,1,'') deletes their first
            // character.
            string query = @"select CONVERT(varchar, m.vsxp_semana) as vsxp_semana,CONVERT(numeric, m.vsxp_semana) as semana ,convert(varchar,coalesce(vsxp_porcentajeCump,0))+'%' as vsxp_porcentajeCump,  (select 
 STUFF(
    (SELECT  ',' + convert(varchar(max),o.voxp_descripcion)   
	 from TB_VINC_ResultadosXproyecto r			
			 inner join TB_VINC_ObjetivosResultadosRel rel on rel.vrxp_codigo = r.vrxp_codigo
			inner join TB_VINC_ObjetivosXproyecto o on o.voxp_codigo=rel.voxp_codigo
			inner join TB_VINC_ResultadoXsemana rs on rs.vrxp_codigo= r.vrxp_codigo				
			where rs.vsxp_codigo= m.vsxp_codigo
    FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'')) as voxp_descripcion,
					(select 
 STUFF(
    (SELECT '   -   ' + convert(varchar(max),r.vrxp_descripcion)   
	 from TB_VINC_ResultadosXproyecto r	
			 inner join TB_VINC_ResultadoXsemana rs on rs.vrxp_codigo= r.vrxp_codigo
			where rs.vsxp_codigo= m.vsxp_codigo order by r.vrxp_codigo asc 
    FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'')) as vrxp_descripcion						
			from TB_VINC_SemanaXproyecto m					
			where m.pv_codigo=" + codProyecto + " order by semana asc";
            return llenar_ddl(query, "");
        }

        /// <summary>
        /// Enviar vmxp_codigo seleccionado 
        /// 
        /// </summary>
        /// <param name="vmxp_codigo"></param>
        /// <returns></returns>
        public static Boolean EliminarMateriaSeleccionada(string vmxp_codigo)
        {
            // Deletes a single project-subject link, using the vmxp_codigo supplied by the grid
            // built from cargarEscuelaProyecto.
            string query = "delete TB_VINC_MateriasXproyecto where vmxp_codigo = " + vmxp_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }


        public static int contarMateriasXEscuela(string vmxp_codigo)
        {
            // Counts rows by link code, not by school, so it reports whether that one link still
            // exists.
            string query = "select count(*) from TB_VINC_MateriasXproyecto where vmxp_codigo = " + vmxp_codigo;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static string[] cargarInfoDocente(string codDocente)
        {
            string[] vectorInfo = new string[6];

            // Name parts are joined with ISNULL so a missing part does not null the whole name.
            // The second phone falls back to the third and the mail to mail2. doc_autSenesyt
            // becomes 1 for 'true', 0 for 'false' and 2 for anything else, including NULL.
            string querySelect = @"select 
                            ISNULL(doc_apellido1,'')+' '+ISNULL(doc_apellido2,'')+' '+ISNULL(doc_nombre1,'')+' '+ISNULL(doc_nombre2,'') as docente,
                            doc_telefono1 as covencional,
                            ISNULL(doc_telefono2,doc_telefono3) as celular,
                            isnull(doc_mail,doc_mail2) as mail,
                            ISNULL(doc_mail_institucion,'') as mailInstitucional,
                            case when d.doc_autSenesyt='true' then 1 else case when d.doc_autSenesyt='false' then 0 else 2 end end as doc_autSenesyt 
                            from docente d
                            where 
                             d.doc_codigo = " + codDocente;

            // The six selected columns line up with the six slots that EjecutarExpString_5 fills:
            // index 0 name, 1 landline, 2 mobile, 3 mail, 4 institutional mail, 5 authorisation
            // flag.
            return EjecutarExpString_5(querySelect, "");
        }

        public static string cargarTitulosXDocente(string codDocente)
        {
            // Returns SQL text. There is one row per profession linked through docentexprofesion,
            // so a teacher with no profession yields no rows.
            string querySelect = @"select 
                            prof_nombre
                            from docente d, docentexprofesion dp, profesion p
                            where
                            d.doc_codigo = dp.doc_codigo
                            and dp.prof_codigo = p.prof_codigo
                            and d.doc_codigo = " + codDocente;
            return querySelect;
        }

        public static Boolean EliminarLineaInvestigacionXProy(string codLxproy)
        {
            // Deletes one project–research-line link by its own code (vlinv_codigo), as listed by
            // cargarLineasXProyecto.
            string query = "delete TB_VINC_lineaInvestigacion where vlinv_codigo = " + codLxproy;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static string cargarLineasXProyecto(string codProy)
        {
            // Returns SQL text joining the link table to LineasInvestigacion for the description,
            // sorted alphabetically.
            string query = @"select 
                            vlinv_codigo,li.li_descLinea 
                            from 
                            TB_VINC_lineaInvestigacion pli,LineasInvestigacion li
                            where 
                            pli.li_codigo = li.li_codigo and
                            pli.pv_codigo = " + codProy + " order by li_descLinea";
            return query;
        }

        public static Boolean guardaLineaInvestigacion(string linea, string codProy)
        {
            // Does no duplicate check of its own; validaLineasInvExistencia tests the same pair
            // beforehand.
            string query = "insert into TB_VINC_lineaInvestigacion (li_codigo,pv_codigo) values (" + linea + "," + codProy + ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean validaLineasInvExistencia(string linea, string codProy)
        {
            // True when the line is already linked to the project. Because EjecutarSqltBoolExist
            // maps errors to false, a failing query also reads as "not linked".
            string query = "select vlinv_codigo from TB_VINC_lineaInvestigacion where li_codigo = " + linea + " and pv_codigo = " + codProy;
            return EjecutarSqltBoolExist(query, "");
        }

        public static Boolean insertarDatosGenerales(string pv_tema, string pv_presupuesto, string pv_alcance,string pv_fechaInicio, string pv_codigo)
        {
            // Tema, budget and start date have their quotes doubled. The start is parsed with
            // style 103 (dd/mm/yyyy), and pv_fechaFin is always set to 16 weeks after it, so the
            // end date cannot be entered separately. pv_alcance goes in as a bare number.
            string query = "update TB_VINC_PROYECTOS set pv_tema = '" + pv_tema.Replace("'", "''") + "',pv_presupuesto = '" + pv_presupuesto.Replace("'", "''") + "', pv_alcance=" + pv_alcance+ ",pv_fechaInicio = convert(date,'" + pv_fechaInicio.Replace("'", "''") + "',103), pv_fechaFin=dateadd(WEEK,16 , convert(date,'" + pv_fechaInicio.Replace("'", "''") + "',103))  where pv_codigo = " + pv_codigo;
            try
            {
                return Conexion.EjecutarSqltBool(query, "");
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that carries only the message, so callers see
                // neither the original exception type nor its inner details.
                throw new Exception(ex.Message);
            }
        }

        public static string[] cargarinfProyectoGeneral(string codProy) {
            string[] vectorInfo = new string[10];

            // Column order must match EjecutarArregloString_4's slots: 0 tema, 1 presupuesto, 2
            // start date as dd/mm/yyyy, 3 alcance.
            string querySelect = @"select pv_tema,pv_presupuesto,convert(varchar(10),pv_fechaInicio,103) as pv_fechaInicio, pv_alcance 
                            from TB_VINC_PROYECTOS where pv_codigo = " + codProy;

            vectorInfo = EjecutarArregloString_4(querySelect, "");
            return vectorInfo;
        }

        public static Boolean insertarDescripcionProyecto(string pv_diagLineaBase, string pv_numBeneficiarios,string pv_localizacion, string pv_codigo)
        {

            // Writes the three description fields as quoted text, including the beneficiary count.
            string query = "update TB_VINC_PROYECTOS set pv_diagLineaBase = '" + pv_diagLineaBase + "', pv_numBeneficiarios='" + pv_numBeneficiarios +  "',pv_localizacion='"+ pv_localizacion+"' where pv_codigo = " + pv_codigo;
            try
            {
                return Conexion.EjecutarSqltBoolRetornaError(query, "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public static string[] cargarDescripcionProyecto(string codProy) {
            string[] vectorInfo = new string[10];

            // Three columns feed EjecutarArregloString_3: 0 baseline diagnosis, 1 beneficiaries, 2
            // location. The returned array has four slots, and the last one stays null.
            string query = "select pv_diagLineaBase,pv_numBeneficiarios,pv_localizacion from TB_VINC_PROYECTOS where pv_codigo = " + codProy;

            vectorInfo = EjecutarArregloString_3(query, "");
            return vectorInfo;
        }

        public static Boolean insertarObjetivo(string voxp_descripcion, string voxp_tipo, string codProy)
        {
             
            // voxp_tipo is a bare number. sql_Objetivos shows 0 or NULL as GENERAL and any other
            // value as ESPECÍFICO; the result-linking queries list only type 1.
            string query = "insert into TB_VINC_ObjetivosXproyecto (voxp_descripcion,voxp_tipo,pv_codigo) values('" + voxp_descripcion + "'," + voxp_tipo + "," + codProy + ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean actualizarObjetivo(string voxp_descripcion, string voxp_codigo)
        {            
            // Changes only the description; the type and project stay as they were.
            string query = "update TB_VINC_ObjetivosXproyecto set voxp_descripcion='" + voxp_descripcion + "' where voxp_codigo=" + voxp_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static string sql_Objetivos(string codProyecto)
        {
            // Returns SQL text; the CASE turns the numeric objective type into the label shown in
            // the grid.
            string sql = @" select voxp_codigo, voxp_descripcion,case when coalesce(voxp_tipo,0)=0 then 'GENERAL' ELSE 'ESPECÍFICO' end as voxp_tipo from TB_VINC_ObjetivosXproyecto where pv_codigo=" + codProyecto;
            return sql;
        }


        public static Boolean EliminarObjetivo(string voxp_codigo)
        {
            bool estado = false;
            // Link rows in TB_VINC_ObjetivosResultadosRel are removed first, so no link still
            // names the objective when it is deleted. The objective is deleted only when the first
            // command reports success; otherwise the method returns false and the objective stays.
            string query = "delete TB_VINC_ObjetivosResultadosRel where voxp_codigo=" + voxp_codigo;
            string query1 = "delete TB_VINC_ObjetivosXproyecto where voxp_codigo = " + voxp_codigo;
            if (Conexion.EjecutarSqltBool(query, ""))
                estado = Conexion.EjecutarSqltBool(query1, "");
            return estado;
        }

        public static string sql_Resultados(string codProyecto)
        {
            // The constant 0 marcar column gives the grid an unchecked checkbox value for every
            // result.
            string sql = @" select vrxp_codigo, vrxp_descripcion, 0 marcar from TB_VINC_ResultadosXproyecto where pv_codigo=" + codProyecto;
            return sql;
        }

        public static Boolean insertarResultado(string vrxp_descripcion, string pv_codigo)
        {
            
            // The description goes in quoted as entered; getUltimoCodigoResultado can then read
            // back the newest code for the project.
            string query = "insert into TB_VINC_ResultadosXproyecto (vrxp_descripcion,pv_codigo) values('" + vrxp_descripcion + "'," + pv_codigo + ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean ActualizaResultado(string vrxp_descripcion, string vrxp_codigo)
        {
             
            // Updates only the description text of one result.
            string query = "update TB_VINC_ResultadosXproyecto set vrxp_descripcion='" + vrxp_descripcion + "' where  vrxp_codigo=" + vrxp_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }



        public static Boolean EliminarRelacionObjetivoREsultado(string vrxp_codigo)
        {
            
            // Removes every objective link of the result while keeping the result itself, so the
            // links can be rebuilt with insertarObjetivoResultadoRel.
            string query = "delete TB_VINC_ObjetivosResultadosRel where vrxp_codigo= " + vrxp_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static Boolean EliminarResultados(string vrxp_codigo)
        {
            bool estado = false;
            // Same two-step order as EliminarObjetivo: links first, then the result, and the
            // second delete runs only after the first reports success.
            string query = "delete TB_VINC_ObjetivosResultadosRel where vrxp_codigo=" + vrxp_codigo;
            string query1 = "delete TB_VINC_ResultadosXproyecto where vrxp_codigo = " + vrxp_codigo;
            if (Conexion.EjecutarSqltBool(query, ""))
                estado = Conexion.EjecutarSqltBool(query1, "");
            return estado;
        }

        public static string sql_ObjetivosResultados(string codProyecto)
        {
            // Lists the project's specific objectives (voxp_tipo = 1) all unchecked, for a result
            // that has no links yet.
            return "select voxp_codigo,voxp_descripcion ,0 as marcar from tb_vinc_ObjetivosXproyecto where voxp_tipo=1 and pv_codigo=" + codProyecto;
        }

        public static string sql_ObjetivosResultadosMarcar(string codProyecto, string cod_resultado)
        {
            // The LEFT JOIN is limited to links of cod_resultado, so each specific objective
            // appears once, with marcar = 1 when it is already linked to that result and 0
            // otherwise. DISTINCT guards against repeats from the second join.
            return @"select distinct o.voxp_codigo,voxp_descripcion, case when ro.vrxp_codigo =" + cod_resultado + @" then 1 else 0 end as marcar 
                    from tb_vinc_ObjetivosXproyecto o
                    left join TB_VINC_ObjetivosResultadosRel ro on ro.voxp_codigo=o.voxp_codigo and ro.vrxp_codigo =" + cod_resultado + @" 
                    left join TB_VINC_ResultadosXproyecto r on r.vrxp_codigo=ro.vrxp_codigo
                    where o.voxp_tipo=1 and o.pv_codigo=" + codProyecto;
        }

        public static Boolean actualizarObjetivoResultado(string vrxp_codigo, string voxp_codigo)
        {
             
            // Stores a single result code directly on the objective row. This is separate from the
            // many-to-many TB_VINC_ObjetivosResultadosRel table, and getCodResultadoObjetivo reads
            // it back.
            string query = "update TB_VINC_ObjetivosXproyecto set vrxp_codigo=" + vrxp_codigo + " where voxp_codigo=" + voxp_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static string getUltimoCodigoResultado(string pv_codigo)
        {
            // Newest result of this project, by highest vrxp_codigo; it is empty when the project
            // has no results.
            string query = "select top 1 vrxp_codigo from TB_VINC_ResultadosXproyecto where pv_codigo=" + pv_codigo + " order by vrxp_codigo desc ";
            return Conexion.EjecutarConsult(query, "");
        }

        public static string getFechaInicioProyecto(string pv_codigo)
        {
            // Returns the start date as dd/mm/yyyy text, the format that insertarDatosGenerales
            // parses back with style 103.
            string query = "select CONVERT(VARCHAR(24),pv_fechaInicio,103) as pv_fechaInicio from TB_VINC_PROYECTOS where pv_codigo=" + pv_codigo;
            return Conexion.EjecutarConsult(query, "");
        }




        public static string sql_O(string codigo)
        {
            // Returns SQL text for objectives whose own vrxp_codigo column points at the given
            // result, as written by actualizarObjetivoResultado.
            string sql = @"select voxp_descripcion as descripcion  from tb_vinc_ObjetivosXproyecto where vrxp_codigo=" + codigo;
            return sql;
        }

        public static string sql_R(string codigo)
        {
            // Returns SQL text for the description of one result, aliased descripcion like sql_O
            // so both can bind to the same column.
            string sql = @"select vrxp_descripcion as descripcion from tb_vinc_ResultadosXproyecto where vrxp_codigo=" + codigo;
            return sql;
        }
        #endregion

        public static DataSet ddl_catalogo_Detalle(string codCataDet)
        {
            // Alternate code as value, name as text, sorted by name.
            return llenar_ddl("SELECT det_cat_codigo_alterno, det_cat_nombre FROM catalogo_detalle where cat_codigo = " + codCataDet + " order by det_cat_nombre", "");
        }

        public static DataSet BuscarFacultad(string plec_codigo)
        {
            // Lists active faculties (fac_estado = 1), other than 15, 11 and 42, that have at
            // least one school offered in the period. The displayed text is "faculty |
            // university", with REPLACE shortening the university name. DISTINCT removes the
            // repeats caused by several schools.
            return llenar_ddl("select distinct f.fac_codigo,  f.fac_nombre +' | '+ replace(uni_nombre,'INSTITUTO SUPERIOR MODELO','SEDE') as uni_nombre " +
                                "from facultad f,universidad u , escuelaxperiodo_lectivo ep , escuela e  " +
                                " where f.fac_codigo not in (15 , 11, 42) and f.uni_codigo = u.uni_codigo and f.fac_estado=1 " +
                                " and e.esc_codigo=ep.esc_codigo and e.fac_codigo=f.fac_codigo and ep.plec_codigo= " + plec_codigo + " " +
                                " order by uni_nombre ", "");
        }

        public static DataSet BuscarPeriodoLectivo(string doc_codigo)
        {
            // The union gives two ways into a period, both only for periods with an active
            // finIngreso config row. A teacher with a con_tipo = 3 contract in the period gets it.
            // An active coordinator (conf_tipo = 0) gets every such period, because that branch
            // ignores contracts. Newest period first.
            return llenar_ddl(@"select distinct pl.plec_codigo, pl.plec_nombre  from docente d
						inner join CONTRATO c on c.doc_codigo= d.doc_codigo		
						inner join escuelaxperiodo_lectivo exe on exe.exper_codigo= c.exper_codigo
						inner join TB_VINC_CONFIG cf on cf.plec_codigo=exe.plec_codigo
						inner join periodo_lectivo pl on pl.plec_codigo=cf.plec_codigo
						where c.con_tipo=3 and cf.vconf_clave='finIngreso' and cf.vconf_estado =1  and d.doc_codigo=" + doc_codigo + @" 
                                 union 
	select distinct pl.plec_codigo, pl.plec_nombre  from TB_VINC_CONFIG cf 
						inner join periodo_lectivo pl on pl.plec_codigo=cf.plec_codigo
						inner join TB_CONF_COORDINADORES cord on cord.doc_codigo=" + doc_codigo + @" and conf_tipo=0 and conf_estado=1
						where cf.vconf_clave='finIngreso' and cf.vconf_estado =1  
                                order by pl.plec_codigo desc  ", "");
        }

        public static DataSet cargarLineasInvestigacion()
        {
            string sql = "select li_codigo,li_descLinea from LineasInvestigacion order by li_descLinea";
            return llenar_ddl(sql, "");
        }


        public static string ConsultarDocente(String txtBuscDoc, String plec_codigo)
        {
            // Returns SQL text. Teachers must hold a con_tipo = 3 contract in the period, and the
            // name filter passes through FN_sblanco, so each word of the search may be separated
            // by anything.
            return "select distinct d.doc_codigo , ISNULL(d.doc_apellido1,' ') +' '+" +
                        "   ISNULL(d.doc_apellido2,' ') +' '+ ISNULL(d.doc_nombre1,' ')+' '+ISNULL(d.doc_nombre2,' ') as Nombres " +
                        @" from docente d
						inner join CONTRATO c on c.doc_codigo= d.doc_codigo 
                        inner join escuelaxperiodo_lectivo exe on exe.exper_codigo= c.exper_codigo 
						where c.con_tipo=3 and exe.plec_codigo=" + plec_codigo + " and dbo.f_NombreDocente(d.doc_codigo) like '%" + FN_sblanco(txtBuscDoc) + @"%'  
                        order by Nombres asc ";
        }



        private static String FN_sblanco(String Vl_texto)
        {
            // Doubles single quotes, then turns every space into %, so "ana perez" becomes
            // "ana%perez", which LIKE matches against "ANA MARIA PEREZ".
            return Vl_texto.Replace("'", "''").Replace(' ', '%');
        }


        public static String ConsultarEstudiantePostulacion(String txtBuscEst, String pv_codigo)
        {
            // Returns SQL text for students enrolled in a subject linked to the project, with the
            // school taken from their own mesh. Enrolment and subject states are filtered, faculty
            // 42 is excluded, and only active meshes (mal_estado = 1) count. The name must start
            // with the search text, since there is no leading %.
            return "select distinct e.est_codigo, dbo.f_NombreEstudiante(e.est_codigo) as Nombres , e.est_cedula as Cedula, es.esc_nombre as Escuela,es.esc_codigo, exe.exest_codigo, REPLACE(u.uni_nombre, 'INSTITUTO SUPERIOR MODELO -', '')  as Sede" +
	                     @" from estudiante e
	                    inner join escuelaxestudiante exe on exe.est_codigo= e.est_codigo
	                    inner join matricula m on m.exest_codigo= exe.exest_codigo
	                    inner join escuelaxperiodo_lectivo epl on epl.exper_codigo= m.exper_codigo
	                    inner join malla ml on ml.mal_codigo = exe.mal_codigo and ml.esc_codigo= epl.esc_codigo
	                    inner join materiaxestudiante me on me.matr_codigo= m.matr_codigo
	                    inner join materiaxparalelo mp on me.mxpar_codigo= mp.mxpar_codigo  
	                    inner join materiaxmalla mm on mm.mxmal_codigo = mp.mxmal_codigo 	
	                    inner join TB_VINC_MateriasXproyecto vm on vm.mat_codigo=mm.mat_codigo --and  vm.esc_codigo=ml.esc_codigo 
	                    --inner join escuela es on vm.esc_codigo=es.esc_codigo
                        inner join escuela es on ml.esc_codigo=es.esc_codigo 
	                    inner join facultad f on f.fac_codigo= es.fac_codigo
                        inner join universidad u on u.uni_codigo= f.uni_codigo 
	                    where  me.mxest_estado in (1,4) and  exe.exest_estado not in(9,6,8,5,3) and f.fac_codigo not in (42) and me.mxest_estado not in (0,3) and ml.mal_estado =1  
	                    and  vm.pv_codigo=" + pv_codigo + " and  dbo.f_NombreEstudiante(e.est_codigo) like '" + FN_sblanco(txtBuscEst) + "%' order by dbo.f_NombreEstudiante(e.est_codigo) asc";

        }

        public static bool insertarParticipantes(string pv_codigo, string vpxp_tipoParticipante, string vpxp_codParticipante, string vpxp_horaDedicacion)
        {

            // vpxp_tipoParticipante is a bare number: elsewhere 1 joins to docente and 2 to
            // escuelaxestudiante, so vpxp_codParticipante means a teacher code or a
            // student-enrolment code depending on it.
            string query = @"insert into TB_VINC_ParticipanteXproyecto (pv_codigo, vpxp_tipoParticipante, vpxp_codParticipante, vpxp_horaDedicacion)     
                               values(" + pv_codigo + "," + vpxp_tipoParticipante + "," + vpxp_codParticipante + ", " + vpxp_horaDedicacion + ")";

            bool status;
            try
            {
                // Failures are rethrown as a plain Exception carrying only the message.
                status = Conexion.EjecutarSqltBoolRetornaError(query, "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return status;
        }

        public static string buscarParticipantesDocente(string codProyecto)
        {
            // Returns SQL text for teacher participants (type 1), with names from
            // dbo.f_NombreDocente and their dedication hours.
            string query = @"select pp.vpxp_codigo, dbo.f_NombreDocente(d.doc_codigo) as doc_nombre, vpxp_horaDedicacion
                            from TB_VINC_ParticipanteXproyecto pp
                            inner join docente d on d.doc_codigo=pp.vpxp_codParticipante where pp.vpxp_tipoParticipante=1 and pp.pv_codigo = " + codProyecto;
            return query;
        }

        public static string buscarParticipantesEstudiante(string codProyecto)
        {
            // Returns SQL text for student participants (type 2). The participant code is an
            // exest_codigo, so the query goes through escuelaxestudiante to reach the student.
            string query = @"select pp.vpxp_codigo,  e.est_cedula, dbo.f_NombreEstudiante(e.est_codigo) as est_nombre  , pp.vpxp_horaDedicacion
                            from TB_VINC_ParticipanteXproyecto pp
                            inner join escuelaxestudiante ee on ee.exest_codigo= pp.vpxp_codParticipante 
                            inner join estudiante e on ee.est_codigo=e.est_codigo where pp.vpxp_tipoParticipante=2 and pp.pv_codigo = " + codProyecto;
            return query;
        }
        public static Boolean EliminarParticipanteEst(string codPartEst)
        {
             
            // Deletes any participant row by code, teacher or student; activities that point at it
            // are not removed here (see contarActivXparticip).
            string query = "delete TB_VINC_ParticipanteXproyecto where vpxp_codigo = " + codPartEst;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static string cargarGVCatalogoDetallePresupuesto(string codCategoria, string codProy)
        {
            // The budget grid has two shapes. Until the project has any TB_VINC_GastoActividad
            // row, every catalogue item is listed with an empty detail and zero contributions.
            string query = "select top 1 vga_codigo from TB_VINC_GastoActividad where pv_codigo = " + codProy;
            string codGasto = Conexion.EjecutarConsult(query, "");
            string queryCatalogoDetalle="";
            // IsNullOrWhiteSpace treats both "no row" and an empty cell as "no expense lines yet".
            if (String.IsNullOrWhiteSpace(codGasto))
                queryCatalogoDetalle = "select det_cat_codigo, det_cat_nombre,det_cat_codigo_alterno,ROW_NUMBER() OVER(ORDER BY det_cat_codigo ASC) as numero,'' as vga_detalle, '0' as vga_AporteZALVIVIA , '0' as vga_AporteAutogs from catalogo_detalle where cat_codigo = " + codCategoria + "  order by det_cat_codigo";
            else
                queryCatalogoDetalle = @"select distinct cd.det_cat_codigo,det_cat_codigo_alterno,ROW_NUMBER() OVER(ORDER BY det_cat_codigo ASC) as numero,det_cat_nombre,pg.vga_detalle, pg.vga_AporteZALVIVIA,pg.vga_AporteAutogs 
                        from 
                        catalogo_detalle cd left join TB_VINC_GastoActividad pg on cd.det_cat_codigo_alterno = pg.Concepto_Gasto 
                        where 
                        cd.cat_codigo = " + codCategoria + "  and" + @"
                        pg.pv_codigo = " + codProy + " order by cd.det_cat_codigo asc ";
            return queryCatalogoDetalle;
        }

        public static int cargarPresupuesto(string codProy)
        {
            // Number of planned-expense lines of the project; 0 means the budget has not been
            // started.
            string query = "select count(vga_codigo) from TB_VINC_GastoActividad where pv_codigo = " + codProy;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static decimal getPresupuesto(string codProy)
        {
            // pv_presupuesto is converted to decimal(16,2), with NULL read as 0, before it is
            // parsed on the C# side.
            string query = "select coalesce( convert(decimal(16,2), pv_presupuesto),0) as pv_presupuesto from TB_VINC_PROYECTOS where pv_codigo =" + codProy;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }
        public static bool insertarInsertarRubros(string codTipoGasto, string codProy, int contRubros)
        {
            // Inserts one planned-expense line, and only while the project has fewer than
            // contRubros lines. With contRubros = 5 and 5 existing lines, no insert text is built.
            string query = "select count(vga_codigo) from TB_VINC_GastoActividad where pv_codigo = " + codProy;
            int status = Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
            string query1 = "";
            if (status < contRubros)
                query1 = @"insert into TB_VINC_GastoActividad(Concepto_Gasto,pv_codigo)values
                           (" + codTipoGasto + "," + codProy + ")";
            return Conexion.EjecutarSqltBool(query1, "");
        }

        public static Boolean ActualizaRubrosGastos(string codTipoGasto,  string vga_AporteZALVIVIA, string vga_AporteAutogs, string codProy, int contRubros)
        {
             
             
            // Decimal commas become points so the amounts parse as numeric literals in SQL, e.g.
            // "12,50" becomes 12.50. A value such as "1.234,50" would turn into "1.234.50".
            vga_AporteZALVIVIA = vga_AporteZALVIVIA.Replace(",", ".");//UTILIZAR ESTE PARA LA CONSULTA 
            vga_AporteAutogs = vga_AporteAutogs.Replace(",", ".");
            string query1 = "update TB_VINC_GastoActividad set  "+
                            "vga_AporteZALVIVIA = " + vga_AporteZALVIVIA + ",vga_AporteAutogs=" + vga_AporteAutogs + @"
                             where  Concepto_Gasto = " + codTipoGasto + " and pv_codigo = " + codProy;

            return Conexion.EjecutarSqltBool(query1, "");
        }

        public static int existeMatrizResultados(string codProy)
        {
            // Counts the project's week rows; a non-zero count means the weekly results matrix has
            // already been generated.
            string query = "select count(vsxp_codigo) from TB_VINC_SemanaXproyecto where pv_codigo = " + codProy;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static int contarObjetivos(string codProy, string tipo, int num)
        {
             
            // Counts the project's objectives of one type (0 general, 1 specific); the num
            // argument does not enter the query.
            string query = "select count(voxp_codigo) from TB_VINC_ObjetivosXproyecto where voxp_tipo=" + tipo + " and pv_codigo = " + codProy;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static Boolean actualizarUrlArchivos(string vrxs_fechaEvidencia, string vrxs_urlEvidencia, string vrxs_codigo)
        {

                // Stores the evidence date and URL on one result-week report; both go in quoted as
                // passed.
                string query = "update TB_VINC_ResultadoXsemana set vrxs_fechaEvidencia='" + vrxs_fechaEvidencia + "', vrxs_urlEvidencia = '" + vrxs_urlEvidencia + "'  where vrxs_codigo = " + vrxs_codigo;
                return Conexion.EjecutarSqltBool(query, "");
        }


        public static Boolean actualizarJustificación(string vrxs_justificacion, string vrxs_codigo)
        {
            // Sets only the justification text of a result-week report. actualizarEstadoInforme
            // writes the same field while also submitting the report.
            string query = "update TB_VINC_ResultadoXsemana set vrxs_justificacion='" + vrxs_justificacion + "'  where vrxs_codigo = " + vrxs_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static DataSet get_fechasXsemana(string vrxs_codigo)
        {
            // Returns the start and end dates, as dd/mm/yyyy, of the week that owns the given
            // result-week report.
            string query = @"select CONVERT(VARCHAR(24),s.vsxp_fechaInicio,103) as vsxp_fechaInicio,CONVERT(VARCHAR(24),s.vsxp_fechaFin,103) as vsxp_fechaFin
                            from TB_VINC_ResultadoXsemana rs 
                            inner join TB_VINC_SemanaXproyecto s on s.vsxp_codigo=rs.vsxp_codigo 
                            where rs.vrxs_codigo=" + vrxs_codigo;
            return llenar_ddl(query, "");
        }

        public static string cargarPresupuestoEstimado(string codProy)
        {
            // Sums the planned vga_AporteZALVIVIA amounts after turning decimal commas into points
            // and NULLs into 0. Lines of "10,5" and "4.5" give 15. Returns text.
            string query = "select isnull(sum(cast(isnull(replace(vga_AporteZALVIVIA, ',', '.'), 0) as float)), 0) Valor_Gasto from TB_VINC_GastoActividad where pv_codigo =" + codProy;
            return Conexion.EjecutarConsult(query, "");

        }

        public static string cargarPresupuestoIngresado(string codProy)
        {
            // Returns pv_presupuesto exactly as stored, with no conversion; compare
            // getPresupuesto.
            string query = "select pv_presupuesto from TB_VINC_PROYECTOS where pv_codigo = " + codProy;
            return Conexion.EjecutarConsult(query, "");
        }

        public static string BuscarCedulaDocente(string codDocente)
        {            
            // Reverse of the cédula lookup in cargarProyectosXInvestigador: code in, cédula out.
            return Conexion.EjecutarConsult("select doc_cedula from docente where doc_codigo =" + codDocente, "");
        }

        /// <summary>
        /// Metodo para validar que el docente se encuentre o no ya registrado
        /// </summary>
        /// <param name="codProyecto"></param>
        /// <param name="Participante"></param>
        /// <returns></returns>
        public static bool validarDocenteDuplicado(String codProyecto, String Participante)
        {
            bool valDoc = false;
            // Despite its name, this checks whether Participante is the project's owner
            // (doc_codigo on TB_VINC_PROYECTOS), not whether that teacher is already among the
            // participants.
            int exite = Convert.ToInt16(Conexion.EjecutarConsult("select count(doc_codigo) from TB_VINC_PROYECTOS where pv_codigo=" + codProyecto + " and doc_codigo=" + Participante, ""));
            if (exite > 0)
                valDoc = true;

            return valDoc;
        }

        public static int contarActivXparticip(string vpxp_codigo) {

            // Counts the activities logged by one participant, which callers can check before
            // EliminarParticipanteEst.
            string query = "select count(*) from TB_VINC_Actividades where vpxp_codigo=" + vpxp_codigo;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static int contarExisteParticip(string vpxp_codParticipante, string pv_codigo)
        {
            // Counts rows for a participant code in the project without filtering by participant
            // type, so a teacher code and an enrolment code that share the same number match each
            // other.
            string query = "select count(pv_codigo) from TB_VINC_ParticipanteXproyecto where vpxp_codParticipante=" + vpxp_codParticipante +" and pv_codigo=" + pv_codigo;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static string horasInvestigacionDocente(string codDocente, string plec_codigo)
        {
            // The variable receives the period of the teacher's latest contract (highest
            // con_codigo) restricted to plec_codigo, so it equals plec_codigo when a contract
            // exists and is NULL otherwise. con_horas_vs is then summed over the teacher's
            // contracts in that period, and ISNULL returns 0 when nothing matches.
            string query = @"declare @codPeriodoLectivo int
                        set  @codPeriodoLectivo = (SELECT top 1  periodo_lectivo.plec_codigo
                        FROM escuela, escuelaxperiodo_lectivo, facultad,
                        periodo_lectivo, contrato 
                        WHERE  
                        escuelaxperiodo_lectivo.esc_codigo = escuela.esc_codigo  and  
                        facultad.fac_codigo = escuela.fac_codigo  and 
                        periodo_lectivo.plec_codigo = escuelaxperiodo_lectivo.plec_codigo  and  
                        contrato.exper_codigo = escuelaxperiodo_lectivo.exper_codigo  and 
                        dbo.contrato.doc_codigo =  '" + codDocente + @"'  
                        and periodo_lectivo.plec_codigo=" + plec_codigo + @" order by contrato.con_codigo   DESC)

                        select isnull(sum(isnull(con_horas_vs,0)),0)   as horas_investigación from contrato c, escuelaxperiodo_lectivo epl,periodo_lectivo plec
                        where
                        c.exper_codigo = epl.exper_codigo and
                        epl.plec_codigo = plec.plec_codigo and
                        c.doc_codigo = " + codDocente + " and epl.plec_codigo=" + plec_codigo + @" and
                        plec.plec_codigo = @codPeriodoLectivo ";

            return Conexion.EjecutarConsult(query, "");
        }

        public static void finalizarIngresoProyecto(String codProy)
        {
             
            // Sets pv_finPostulacion = 1; cargarinfProyectoIngresoActividades returns this flag
            // with each project. The command's result is discarded.
            string query = "update TB_VINC_PROYECTOS set pv_finPostulacion = 1  where pv_codigo = " + codProy;
            Conexion.EjecutarSqltBool(query, "");
        }

        public static String BuscarCodigoSemana(String vrxs_codigo)
        {
            // Returns the week number, not the week code, of the week that holds the report;
            // Buscar_vsxp_codigo returns the code.
            return Conexion.EjecutarConsult(@"select  s.vsxp_semana
                                            from TB_VINC_ResultadoXsemana rs 
                                            inner join TB_VINC_SemanaXproyecto s on s.vsxp_codigo=rs.vsxp_codigo 
                                            where rs.vrxs_codigo=" + vrxs_codigo, "");
        }

        public static String getEmailVinculacion(String email_confcodigo)
        {
            // FOR XML PATH joins the active addresses of one mail configuration, each preceded by
            // ' , '. STUFF(...,2,2,'') deletes the comma and the space after it, so ' , a , b'
            // becomes ' a , b'.
            string sql = 
                @"select 
                         STUFF(
    (SELECT ' , ' + convert(varchar(max),u.usu_mail)   
	 from TB_MAE_EMAILCONFIG cf
						inner join usuario u on u.usu_codigo= cf.usu_codigo
						where cf.email_estado=1 and cf.email_confcodigo='" + email_confcodigo + @"'
    FOR XML PATH(''),type).value('.','nvarchar(max)'),2,2,'')";
            return Conexion.EjecutarConsult(sql, "");
        }

        public static String getEmailTemaVinculacion(String pv_codigo)
        {
            string sql = @"select pv_tema from TB_VINC_PROYECTOS where pv_codigo="+ pv_codigo;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static String getCodResultadoObjetivo(String voxp_codigo)
        {
            // Reads the single result code stored on the objective row by
            // actualizarObjetivoResultado.
            string sql = "select vrxp_codigo from TB_VINC_ObjetivosXproyecto where voxp_codigo="+ voxp_codigo;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static String getSemanaResultadoMatriz(String vrxp_codigo)
        {
            // Returns the earliest week number, by ascending vsxp_semana, in which the result is
            // scheduled; empty when it has no weeks.
            string sql = @"select top 1 s.vsxp_semana from TB_VINC_ResultadoXsemana r
				 inner join TB_VINC_SemanaXproyecto s on s.vsxp_codigo= r.vsxp_codigo
				 where r.vrxp_codigo="+ vrxp_codigo + " order by s.vsxp_semana asc";
            return Conexion.EjecutarConsult(sql, "");
        }

        public static String sql_ResultadosMatrizMarcar(String codProyecto, String cod_resultado)
        {
            // Returns SQL text listing all results of the project, with marcar = 1 only for
            // cod_resultado.
            return @"select vrxp_codigo,vrxp_descripcion, case when vrxp_codigo=" + cod_resultado + @" then 1 else 0 end as marcar from TB_VINC_ResultadosXproyecto
                    where pv_codigo=" + codProyecto;
        }

        public static DataSet getperiodoLectivo(String pv_codigo)
        {
            // Returns the start and end dates of the academic period the project belongs to, as
            // DataSet columns.
            return llenar_ddl(@"select pl.plec_fecha_ini,pl.plec_fecha_fin from TB_VINC_PROYECTOS p
                                inner join periodo_lectivo pl on pl.plec_codigo= p.plec_codigo
                                where p.pv_codigo= " + pv_codigo, "");

        }

        public static string getCodResultadoObjetivoRel(string voxp_codigo, string vrxp_codigo)
        {
            // Returns the link code when the objective–result pair is already linked, and empty
            // otherwise; checking this before insertarObjetivoResultadoRel avoids duplicate links.
            string sql = "select vor_codigo from TB_VINC_ObjetivosResultadosRel where voxp_codigo="+ voxp_codigo +"  and vrxp_codigo=" + vrxp_codigo;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static bool insertarObjetivoResultadoRel(string vrxp_codigo, string voxp_codigo)
        {

            // The first parameter is the result and the second the objective, while the column
            // list names the objective first; swapping the arguments would store the pair
            // reversed.
            string query = "insert into TB_VINC_ObjetivosResultadosRel (voxp_codigo , vrxp_codigo) values ("+ voxp_codigo + "," + vrxp_codigo+ ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static int contarSemanasXproyecto(string codProy)
        {
            // Total week rows of the project, which also covers the case where weeks were added
            // one at a time.
            string query = "select COUNT(vsxp_codigo) from TB_VINC_SemanaXproyecto where pv_codigo= "+ codProy;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static int existeSemanaXproyecto(string codProy, int semana)
        {
            // Checks for a given week number so insertarSemanaXproyecto is not run twice for the
            // same week.
            string query = "select COUNT(vsxp_codigo) from TB_VINC_SemanaXproyecto where pv_codigo= " + codProy+ " and vsxp_semana="+ semana;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static bool insertarSemanaXproyecto(string pv_codigo, int vsxp_semana ,string vsxp_fechaInicio, string vsxp_fechaFin)
        {
            // The dates go in as quoted text, so they must already be in a format the SQL Server
            // session parses.
            string query = "insert into TB_VINC_SemanaXproyecto (pv_codigo, vsxp_semana,vsxp_fechaInicio,vsxp_fechaFin) values ("+ pv_codigo + ","+vsxp_semana+",'"+ vsxp_fechaInicio+ "','" + vsxp_fechaFin + "')";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static string getCodSemana(String pv_codigo, String semana)
        {
            // Maps a project and week number to the week's code, the key that
            // TB_VINC_ResultadoXsemana uses.
            string sql = "select vsxp_codigo from TB_VINC_SemanaXproyecto where pv_codigo="+ pv_codigo+" and vsxp_semana ="+ semana;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static string vrxs_codigoResultadoXsemana(String vsxp_codigo, string vrxp_codigo)
        {
            // Returns the report code for a result in a week, or empty when that result is not
            // scheduled there.
            string sql = "select vrxs_codigo from TB_VINC_ResultadoXsemana where vsxp_codigo=" + vsxp_codigo+ " and vrxp_codigo= " + vrxp_codigo;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static bool insertresultadoXsemana(string vrxp_codigo, string vsxp_codigo)
        {

            // Schedules a result in a week; each such row is a weekly report that later gets
            // evidence, activities and expenses.
            string query = "insert into TB_VINC_ResultadoXsemana (vrxp_codigo,vsxp_codigo) values(" + vrxp_codigo + "," + vsxp_codigo + ")";
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static bool deleteResultadoXsemana(string vrxp_codigo, string vsxp_codigo)
        {
            // Unschedules a result from a week. Rows keyed by vrxs_codigo, such as activities or
            // expenses, are not removed here.
            string sql = " delete from TB_VINC_ResultadoXsemana where vrxp_codigo=" + vrxp_codigo + " and  vsxp_codigo=" + vsxp_codigo;
            return Conexion.EjecutarSqltBool(sql, "");
        }

        public static string SqlResultadoSemanaAsignar(string codProyecto)
        {
            // Returns SQL text for the project's results in creation order, as rows of the
            // scheduling grid.
            string sql = @" select vrxp_codigo,vrxp_descripcion from TB_VINC_ResultadosXproyecto where pv_codigo=" + codProyecto + " order by vrxp_codigo asc";
            return sql;
        }

        public static DataSet codigossemanasResultado(string pv_codigo, string vrxp_codigo)
        {
            // Returns the week numbers, as text, in which one result is scheduled for the project,
            // so a grid can pre-check them.
            string sql = @"select convert(varchar, sp.vsxp_semana) as vsxp_semana from TB_VINC_ResultadoXsemana rs
                            inner join TB_VINC_ResultadosXproyecto rp on rp.vrxp_codigo= rs.vrxp_codigo
                            inner join TB_VINC_SemanaXproyecto sp on sp.vsxp_codigo=rs.vsxp_codigo
                            where rp.vrxp_codigo=" + vrxp_codigo + " and sp.pv_codigo=" + pv_codigo;

            return llenar_ddl(sql, "");
        }

        public static DataSet sqlMatrizSemanas(string pv_codigo) {
            // One row per week, ordered numerically so week 10 follows week 9. Dates are
            // dd/mm/yyyy and the completion percentage has '%' appended, with NULL shown as 0%.
            string sql = @"select vsxp_codigo, convert(varchar, vsxp_semana) as vsxp_semana,convert(varchar, coalesce(vsxp_porcentajeCump,0))+'%' as vsxp_porcentajeCump,
                            CONVERT(VARCHAR(24),vsxp_fechaInicio,103) as vsxp_fechaInicio,CONVERT(VARCHAR(24),vsxp_fechaFin,103) as vsxp_fechaFin 
                            from TB_VINC_SemanaXproyecto where pv_codigo=" + pv_codigo + @" 
                            order by CONVERT(numeric,vsxp_semana)  asc";
            return llenar_ddl(sql, "");
        }


        public static int totalResultadosXproyecto(string pv_codigo)
        {
            // Number of results defined for the project, usable as the row count of the matrix.
            string query = "select count(vrxp_codigo) from TB_VINC_ResultadosXproyecto where pv_codigo="+ pv_codigo;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static DataSet dataResultSemana(string pv_codigo, string vsxp_codigo) {
            // The LEFT JOIN keeps every result of the project even when it is not scheduled in
            // this week; those rows then have a NULL vrxs_codigo. Report state maps to a colour:
            // NULL or 0 Transparent, 1 Blue, 2 Green, 3 Red. Any other value gives NULL.
            string sql = @"select rs.vrxs_codigo,rs.vrxp_codigo ,
                        case when ( rs.vrxs_estadoInf =0 or rs.vrxs_estadoInf is null) then 'Transparent' when rs.vrxs_estadoInf=1 then 'Blue' when rs.vrxs_estadoInf=2 then 'Green' when rs.vrxs_estadoInf=3 then 'Red' END as vrxs_color  
                        from TB_VINC_ResultadosXproyecto rp 
                        left join TB_VINC_ResultadoXsemana rs on rp.vrxp_codigo= rs.vrxp_codigo  and rs.vsxp_codigo=" + vsxp_codigo + @" 
                        left join TB_VINC_SemanaXproyecto sp  on  sp.vsxp_codigo=rs.vsxp_codigo
                        where  rp.pv_codigo=" + pv_codigo + @" 
                         order by rp.vrxp_codigo asc";
            return llenar_ddl(sql, "");
        }

        public static string existeInforme(string vrxs_codigo)
        {
            // Returns the code only while the report has neither a state nor an evidence URL, i.e.
            // before anything has been submitted; otherwise it returns empty.
            string sql = "select vrxs_codigo  from TB_VINC_ResultadoXsemana where  vrxs_estadoInf is null and vrxs_urlEvidencia is null and vrxs_codigo="+vrxs_codigo;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static DataSet getResultadosInforme(string vrxs_codigo)
        {
            // Loads the report text fields together with the result description and project code
            // for the report editor.
            string sql = @" select r.pv_codigo, r.vrxp_descripcion,rs.vrxs_asunto,rs.vrxs_introduccion,rs.vrxs_desarrollo, rs.vrxs_observ ,rs.vrxs_estadoInf , rs.vrxs_urlEvidencia                          
                            from TB_VINC_ResultadoXsemana rs 
                             inner join TB_VINC_ResultadosXproyecto r on r.vrxp_codigo=rs.vrxp_codigo 
                             where rs.vrxs_codigo=" + vrxs_codigo;


            return llenar_ddl(sql, "");
        }

        public static bool actualizarInforme(string vrxs_asunto, string vrxs_introduccion, string vrxs_desarrollo, string vrxs_codigo)
        {
            bool estado = false;
            // Quotes are doubled, but each closing quote is preceded by a space, so every stored
            // value ends with one trailing space.
            string sql = @"update TB_VINC_ResultadoXsemana set vrxs_asunto='" + vrxs_asunto.Replace("'", "''") + " ', vrxs_introduccion='" + vrxs_introduccion.Replace("'", "''") + " ',vrxs_desarrollo='" + vrxs_desarrollo.Replace("'", "''") + @" ' 
                            where vrxs_codigo=" + vrxs_codigo;

            return estado = Conexion.EjecutarSqltBool(sql, "");
        }


        public static bool insertarActividadInforme(string vrxs_codigo, string vaxi_actividad)
        {
            bool estado = false;
            // Adds one activity line to a weekly report; the text is quoted as given.
            string sql = " insert into TB_VINC_ActividadesXinforme (vrxs_codigo,vaxi_actividad) values ("+ vrxs_codigo+",'"+ vaxi_actividad+"')";

            return estado = Conexion.EjecutarSqltBool(sql, "");
        }

        public static int totalActividadXinforme(string vrxs_codigo)
        {
            // Counts the activity lines of the report, usable before submitting it.
            string query = "select count(vaxi_codigo) from TB_VINC_ActividadesXinforme where vrxs_codigo=" + vrxs_codigo;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static string sqlActividades(string vrxs_codigo)
        {
            // Returns SQL text. It adds the report state and project state to each activity row so
            // the grid can disable editing once they change.
            string sql = @" select a.*, rs.vrxs_estadoInf,p.pv_estado from TB_VINC_ActividadesXinforme a
                            inner join TB_VINC_ResultadoXsemana rs on rs.vrxs_codigo= a.vrxs_codigo
                            inner join TB_VINC_ResultadosXproyecto r on r.vrxp_codigo=rs.vrxp_codigo
							inner join TB_VINC_PROYECTOS p on p.pv_codigo= r.pv_codigo
                            where rs.vrxs_codigo=" + vrxs_codigo + " order by a.vaxi_codigo asc";
            return sql;
        }

        public static Boolean EliminarActividad(string vaxi_codigo)
        {
            // Deletes one report activity line by its own code.
            string query = "delete TB_VINC_ActividadesXinforme where vaxi_codigo = " + vaxi_codigo;
            return Conexion.EjecutarSqltBool(query, "");
        }

        public static bool actualizarEstadoInforme(string vrxs_justificacion, string vrxs_codigo)
        {
            bool estado = false;
            // Submitting a report sets state 1 (shown Blue) and stamps the server's current date
            // together with the justification.
            string sql = "update TB_VINC_ResultadoXsemana set vrxs_fechaInforme = GETDATE() , vrxs_estadoInf=1, vrxs_justificacion='" + vrxs_justificacion + "'  where vrxs_codigo=" + vrxs_codigo;
            return estado = Conexion.EjecutarSqltBool(sql, "");
        }

        #region  GASTOS_PLAN
        public static DataSet ddl_catalogo_Detalle_TipoGasto(string cat_codigo)
        {
            // Same as ddl_catalogo_Detalle but without ORDER BY, so the items are not sorted by
            // name.
            return llenar_ddl("SELECT det_cat_codigo_alterno, det_cat_nombre FROM catalogo_detalle where cat_codigo = " + cat_codigo, "");
        }

        public static string ingresoGastos(string Concepto_Gasto, string Valor_Gasto, string vge_numFactura, string vrxs_codigo, string vge_proveedor, string  vge_detalle, string  vge_urlEvidencia)
        {
            // A decimal comma becomes a point, e.g. "8,75" to "8.75", although the value is stored
            // as a quoted string.
            Valor_Gasto = Valor_Gasto.Replace(",", ".");//UTILIZAR ESTE PARA LA CONSULTA 
            string estado = "";
			bool status = false;
            // New expenses start with vge_estadoGasto = 1. Every value, including the numeric
            // ones, is inserted as quoted text.
            string query = @"insert into TB_VINC_GastoEvidencia (Concepto_Gasto,Valor_Gasto,vge_numFactura,vrxs_codigo,vge_estadoGasto,vge_proveedor,vge_detalle,vge_urlEvidencia) 
                          values ('" + Concepto_Gasto + "','" + Valor_Gasto + "','" + vge_numFactura + "','" + vrxs_codigo + "',1, '"+ vge_proveedor+"', '"+ vge_detalle+"','"+ vge_urlEvidencia+"')";
			status = Conexion.EjecutarSqltBool(query, "");


			// After a reported success, returns the highest vge_codigo in the table as the new
			// expense's code. On failure it returns an empty string, which callers can test.
			string querySelect = " select top 1 vge_codigo from TB_VINC_GastoEvidencia order by vge_codigo desc";
            if (status)
                estado = Conexion.EjecutarConsult(querySelect, "");
            return estado;
        }

        public static string cargarGastosXSemana(string vrxs_codigo, string cat_codigo)
        {
            // Returns SQL text. The subquery turns the stored concept code into its name from
            // catalogue cat_codigo.
            return @"select vge_codigo,vrxs_codigo,(select det_cat_nombre from catalogo_detalle where cat_codigo =" + cat_codigo + @" and det_cat_codigo_alterno = Concepto_Gasto) as Concepto_Gasto,Valor_Gasto,vge_numFactura,vge_proveedor,vge_urlEvidencia 
                    from TB_VINC_GastoEvidencia where vrxs_codigo= " + vrxs_codigo;
        }

        public static string[] cargarGastos(string codGastos)
        {
            string[] vectorInfo = new string[6];

            // Six columns in the order Concepto, Valor, factura, proveedor, detalle and URL,
            // matching slots 0–5 of EjecutarArregloString_6.
            string querySelect = @"select Concepto_Gasto,Valor_Gasto,vge_numFactura,vge_proveedor,vge_detalle,vge_urlEvidencia from TB_VINC_GastoEvidencia where vge_codigo = " + codGastos;

            return EjecutarArregloString_6(querySelect, "");
        }

        public static bool modificarGastos(string Concepto_Gasto, string Valor_Gasto, string vge_numFactura, string vge_proveedor, string vge_detalle, string vge_codigo)
        {
            Valor_Gasto = Valor_Gasto.Replace(",", ".");
            bool estadomod = false;
            // Updates every expense field except the evidence URL, which
            // actualizarUrlArchivosGastos handles; the amount gets the same comma-to-point change
            // as ingresoGastos.
            string queryupdate = @"update TB_VINC_GastoEvidencia set Concepto_Gasto = '" + Concepto_Gasto + "', Valor_Gasto = '" + Valor_Gasto + "', vge_numFactura = '" + vge_numFactura + "', vge_detalle =  '" + vge_detalle + "', vge_proveedor =  '" + vge_proveedor + @"' where vge_codigo = " + vge_codigo;

            return estadomod = Conexion.EjecutarSqltBool(queryupdate, "");
        }
        public static bool eliminarGasto(string codGasto)
        {
            // Deletes one expense by code. Removing any uploaded evidence file is left to the
            // caller, which can read the path first through getUrlEvidenciaGasto.
            string query = " delete TB_VINC_GastoEvidencia where vge_codigo = " + codGasto;
          
            return Conexion.EjecutarSqltBool(query, "");
        }


        public static string getUrl(string getCampo, string tabla, string campofiltro, string campoCodigoFiltro)
        {
            // Generic single-value lookup: column, table, filter column and filter value are all
            // pasted into the text, e.g. ("pv_tema","TB_VINC_PROYECTOS","pv_codigo","7") gives
            // select pv_tema from TB_VINC_PROYECTOS where pv_codigo = 7.
            String query = "select " + getCampo + " from " + tabla + " where  " + campofiltro + " = " + campoCodigoFiltro;
            return Conexion.EjecutarConsult(query, "");
        }
       
        public static bool actualizarUrlArchivosGastos(string vge_urlEvidencia, string vge_codigo)
        {
            string query = "";
                
                // Sets only the evidence URL of one expense.
                query = "update TB_VINC_GastoEvidencia set vge_urlEvidencia='" + vge_urlEvidencia+ "'  where vge_codigo = " + vge_codigo;

                return Conexion.EjecutarSqltBool(query, "");
            
        }

        #endregion

        public static decimal consultarGastoEvidencia(string pv_codigo, string concepto_gasto)
        {
            // Total of evidenced amounts for one expense concept across every weekly report of the
            // project, reached through report → result → project. The total is 0 when there are
            // none.
            string query = @"select coalesce( sum( convert(decimal(16,2), g.Valor_Gasto)),0) as gastoEvid from TB_VINC_GastoEvidencia g
								inner join TB_VINC_ResultadoXsemana rm on rm.vrxs_codigo=g.vrxs_codigo
								inner join TB_VINC_ResultadosXproyecto rp on rp.vrxp_codigo= rm.vrxp_codigo 
								where rp.pv_codigo="+ pv_codigo+ " and g.Concepto_Gasto="+ concepto_gasto;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }

        public static decimal consultarGastoXitem(string vge_codigo)
        {
            // Amount of a single expense as decimal, or 0 when the code matches nothing; callers
            // can compare it with consultarGastoActividad when editing.
            string query = @"select coalesce( sum( convert(decimal(16,2), g.Valor_Gasto)),0) as gastoEvid from TB_VINC_GastoEvidencia g where g.vge_codigo=" + vge_codigo;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }

        public static decimal consultarGastoActividad(string pv_codigo, string concepto_gasto)
        {
            // Planned vga_AporteZALVIVIA amount for one concept of the project, read as decimal,
            // with NULL counted as 0.
            string query = @"select coalesce( convert(decimal(16,2), vga_AporteZALVIVIA),0) as gastoAct 
								from TB_VINC_GastoActividad where pv_codigo =" + pv_codigo + " and Concepto_Gasto=" + concepto_gasto;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }

        public static bool actualizarUrlActaConstitucion(string pv_urlActaConstitucion, string pv_codigo)
        {
            string query = "";

            // Sets only the constitution-record URL of the project.
            query = "update TB_VINC_PROYECTOS set pv_urlActaConstitucion='" + pv_urlActaConstitucion + "'  where pv_codigo = " + pv_codigo;

            return Conexion.EjecutarSqltBool(query, "");
        }

        public static String getUrlEvidenciaGasto(String vge_codigo)
        {
            // Returns the stored path of an expense's evidence file.
            String query = @"select vge_urlEvidencia from TB_VINC_GastoEvidencia where vge_codigo =" + vge_codigo;
            return Conexion.EjecutarConsult(query, "");
        }
        #region REPORTES
        /// <summary>
        /// Metodo que retorna los datos para el reporte de la descripcion del proyecto.
        /// </summary>
        /// <param name="codProyecto"></param>
        /// <param name="codAlcance"></param>
        /// <returns></returns>
        public static DataSet DatosDescripcion(string codProyecto, string codAlcance)
        {
            // Builds the single row of the project description report. The schools come from the
            // project's subjects joined with ' , ' and trimmed by STUFF(...,2,2,'').
            // pv_enEjecucion is SI for states 1–3. The completion percentage divides the sum of
            // weekly percentages by 16 × 100. The plazo counts week rows, and both contribution
            // totals sum comma-fixed text as float.
            string query = @"select pv.pv_tema,(select 
                         STUFF(
    (SELECT ' , ' + convert(varchar(max),e.esc_nombre)   
	                         from TB_VINC_PROYECTOS p 
							inner join TB_VINC_MateriasXproyecto mt on mt.pv_codigo=p.pv_codigo
							inner join escuela e on e.esc_codigo= mt.esc_codigo
							where p.pv_codigo=pv.pv_codigo
    FOR XML PATH(''),type).value('.','nvarchar(max)'),2,2,'')) und_academica, 
							pv_memoAvance,case when pv.pv_estado=1 OR pv.pv_estado=2 OR pv.pv_estado=3   then 'SI' else 'NO' end pv_enEjecucion,
							(select convert(varchar,  cast( (sum(m.vsxp_porcentajeCump)/ (16*100))*100  as decimal (6,2)))+'%'   from TB_VINC_SemanaXproyecto m where m.pv_codigo=pv.pv_codigo ) as pv_porcentajeTot,
					 dbo.f_NombreDocente(pv.doc_codigo) as doc_nombre,
							pv.pv_codigoProyecto, CONVERT(VARCHAR(24),pv.pv_fechaInicio,103) as pv_fechaInicio,CONVERT(VARCHAR(24),pv.pv_fechaFin,103) as pv_fechaFin ,CONVERT(VARCHAR(24),pv.pv_fechaAvance,103) as pv_fechaAvance,pv.pv_diagLineaBase,pv.pv_numBeneficiarios,pv.pv_localizacion,
							cd.det_cat_nombre as pv_alcance ,
							convert(varchar, (select count(s.vsxp_semana) from TB_VINC_SemanaXproyecto s where s.pv_codigo=pv.pv_codigo ))+' Semanas' pv_plazoEjecucion 							
					,( select convert(varchar, isnull(sum(cast(isnull(replace(ga.vga_AporteZALVIVIA, ',', '.'), 0) as float)), 0)) from TB_VINC_GastoActividad ga where ga.pv_codigo=pv.pv_codigo) as vga_AporteZALVIVIA
							,( select convert(varchar, isnull(sum(cast(isnull(replace(ga.vga_AporteAutogs, ',', '.'), 0) as float)), 0)) from TB_VINC_GastoActividad ga where ga.pv_codigo=pv.pv_codigo) as vga_AporteAutogs 				
                    from TB_VINC_PROYECTOS pv
					left join catalogo_detalle cd on cd.det_cat_codigo_alterno=pv.pv_alcance and cat_codigo=" + codAlcance + @" 
                    where pv.pv_codigo=  " + codProyecto;

            return llenar_ddl(query, "");

        }

        public static DataSet DatosObjetivos(string codProyecto, string tipoObjetivo)
        {
            // Objectives of one type with the code turned into text, as the report dataset
            // expects.
            string query = @"select CONVERT(varchar, voxp_codigo) as voxp_codigo ,voxp_descripcion from TB_VINC_ObjetivosXproyecto 
					where  voxp_tipo=" + tipoObjetivo + " and pv_codigo=" + codProyecto;

            return llenar_ddl(query, "");
        }

        public static DataSet DatosResultados(string codProyecto)
        {
            // All results of the project with text codes for the report.
            string query = @"select CONVERT(varchar, vrxp_codigo) as vrxp_codigo,vrxp_descripcion from TB_VINC_ResultadosXproyecto where pv_codigo=" + codProyecto;

            return llenar_ddl(query, "");
        }
        public static DataSet DatosPresupuesto(string codProyecto, string codPresupuesto)
        {


            // Planned expense lines joined to catalogue codPresupuesto for the concept name. The
            // project filter sits in the join condition, which has the same effect as a WHERE for
            // an inner join.
            string query = @"select CONVERT(varchar, pa.vga_codigo) as vga_codigo, pa.vga_AporteZALVIVIA, pa.vga_AporteAutogs,cd.det_cat_nombre from TB_VINC_GastoActividad pa
					inner join catalogo_detalle cd on cd.det_cat_codigo_alterno=pa.Concepto_Gasto and cd.cat_codigo=" + codPresupuesto + " and pa.pv_codigo=" + codProyecto;

            return llenar_ddl(query, "");

        }

        public static DataSet DatosParticipDocente(string codProyecto)
        {
            // Teacher participants for the report, with code and hours converted to text.
            string query = @"select convert (varchar, pp.vpxp_codigo) as vpxp_codigo, dbo.f_NombreDocente(d.doc_codigo) as doc_nombre, convert (varchar, vpxp_horaDedicacion) as vpxp_horaDedicacion 
                            from TB_VINC_ParticipanteXproyecto pp
                            inner join docente d on d.doc_codigo=pp.vpxp_codParticipante where pp.vpxp_tipoParticipante=1 and pp.pv_codigo = " + codProyecto;

            return llenar_ddl(query, "");

        }
        public static DataSet DatosParticipEstudiante(string codProyecto)
        {
            // Student participants for the report, same shape as buscarParticipantesEstudiante
            // with text columns.
            string query = @"select CONVERT(varchar, pp.vpxp_codigo) as vpxp_codigo,  e.est_cedula, dbo.f_NombreEstudiante(e.est_codigo) as est_nombre  , CONVERT(varchar, pp.vpxp_horaDedicacion) as vpxp_horaDedicacion 
                            from TB_VINC_ParticipanteXproyecto pp
                            inner join escuelaxestudiante ee on ee.exest_codigo= pp.vpxp_codParticipante 
                            inner join estudiante e on ee.est_codigo=e.est_codigo where pp.vpxp_tipoParticipante=2 and pp.pv_codigo = " + codProyecto;

            return llenar_ddl(query, "");
        }

        public static DataSet DatosMateria(string codProyecto)
        {

            // Project subjects with school and subject names for the report.
            string query = @"select vmxp_codigo, e.esc_nombre, m.mat_nombre from TB_VINC_MateriasXproyecto mp
							inner join materia m on m.mat_codigo= mp.mat_codigo
							inner join escuela e on e.esc_codigo= mp.esc_codigo
							where mp.pv_codigo=" + codProyecto;
            return llenar_ddl(query, "");
        }
        public static DataSet DatosLineasInv(string codProyecto)
        {
            // Same query as cargarLineasXProyecto, but run here and returned as a DataSet.
            string query = @"select 
                            vlinv_codigo,li.li_descLinea 
                            from 
                            TB_VINC_lineaInvestigacion pli,LineasInvestigacion li
                            where 
                            pli.li_codigo = li.li_codigo and
                            pli.pv_codigo = " + codProyecto + " order by li_descLinea";



            return llenar_ddl(query, "");
        }

        public static string get_urlInfomreAvance(string codProy)
        {
            // Reads the stored path of the progress report file.
            string sql = "select pv_urlInformeAvance from TB_VINC_PROYECTOS  where pv_codigo = " + codProy;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static string get_urlMemoAvance(string codProy)
        {
            string sql = "select pv_urlMemoAvance from TB_VINC_PROYECTOS  where pv_codigo = " + codProy;
            return Conexion.EjecutarConsult(sql, "");
        }
        public static bool insertarUrlArchivosInfomreAvance(string pv_urlInformeAvance, string pv_codigo)
        {
            // The update is built only when the project row exists. The count has no other effect,
            // and the update itself is keyed on the same code.
            string sql = "select count(pv_codigo) from TB_VINC_PROYECTOS where pv_codigo = " + pv_codigo;
            int status = Convert.ToInt16(Conexion.EjecutarConsult(sql, ""));
            string sql1 = "";
            if (status > 0)
            {
                sql1 = "update TB_VINC_PROYECTOS set pv_urlInformeAvance= '" + pv_urlInformeAvance + "'  where pv_codigo = " + pv_codigo;
            }
            return Conexion.EjecutarSqltBool(sql1, "");
        }

        public static bool insertarUrlArchivosMemoAvance(string pv_urlMemoAvance, string pv_codigo)
        {
            // Same existence check and update as insertarUrlArchivosInfomreAvance, for the
            // progress memo path.
            string sql = "select count(pv_codigo) from TB_VINC_PROYECTOS where pv_codigo = " + pv_codigo;
            int status = Convert.ToInt16(Conexion.EjecutarConsult(sql, ""));
            string sql1 = "";
            if (status > 0)
            {
                sql1 = "update TB_VINC_PROYECTOS set pv_urlMemoAvance= '" + pv_urlMemoAvance + "'  where pv_codigo = " + pv_codigo;
            }
            return Conexion.EjecutarSqltBool(sql1, "");
        }

        public static string cargarArchivosAdjuntos(string codProy)
        {
            // Returns SQL text with both progress file paths of the project.
            String query = @"select pv_codigo, pv_urlMemoAvance, pv_urlInformeAvance from TB_VINC_PROYECTOS
						where  pv_codigo= " + codProy;

            return query;
        }




        public static string SqlActividadesEst(string codInforme, string pv_codigo)
        {
            // Returns SQL text that merges student activities (type 2, via escuelaxestudiante) and
            // teacher activities (type 1, via docente) for one report into one list. The teacher's
            // cédula and name reuse the student column aliases. vaxe_estado gets a label (NULL
            // PENDIENTE, 0 NO APROBADO, 1 APROBADO, 2 CON OBSERVACIONES), while vaxe_estado2 keeps
            // the raw value.
            string sql = @"select ac.vaxe_codigo, pp.vpxp_codigo,ac.vaxe_actividad,ac.vaxe_urlEvidencia,  e.est_cedula, dbo.f_NombreEstudiante(e.est_codigo) as est_nombre  , ac.vaxe_numHoras
							, case when ac.vaxe_estado is null then 'PENDIENTE' when ac.vaxe_estado=0 then 'NO APROBADO' when ac.vaxe_estado=1 then 'APROBADO' when ac.vaxe_estado=2 then 'CON OBSERVACIONES' end as vaxe_estado , ac.vaxe_estado as  vaxe_estado2 
                            ,  'ESTUDIANTE'  as tipo , ac.vaxe_observaciones 
                           from TB_VINC_ParticipanteXproyecto pp
						    inner join TB_VINC_Actividades ac on ac.vpxp_codigo=pp.vpxp_codigo
                            inner join escuelaxestudiante ee on ee.exest_codigo= pp.vpxp_codParticipante 
                            inner join estudiante e on ee.est_codigo=e.est_codigo 								
							where ac.vrxs_codigo =" + codInforme + " and pp.vpxp_tipoParticipante=2 and pp.pv_codigo =" + pv_codigo + @" 
                            union all
                            select ac.vaxe_codigo, pp.vpxp_codigo,ac.vaxe_actividad,ac.vaxe_urlEvidencia,  d.doc_cedula as est_cedula , dbo.f_NombreDocente(d.doc_codigo) as est_nombre  , ac.vaxe_numHoras
							, case when ac.vaxe_estado is null then 'PENDIENTE' when ac.vaxe_estado=0 then 'NO APROBADO' when ac.vaxe_estado=1 then 'APROBADO' when ac.vaxe_estado=2 then 'CON OBSERVACIONES' end as vaxe_estado , ac.vaxe_estado as  vaxe_estado2 
                            ,  'DOCENTE'  as tipo , ac.vaxe_observaciones 
                           from TB_VINC_ParticipanteXproyecto pp
						    inner join TB_VINC_Actividades ac on ac.vpxp_codigo=pp.vpxp_codigo
                            inner join docente d on d.doc_codigo= pp.vpxp_codParticipante 								
							where ac.vrxs_codigo =" + codInforme + " and pp.vpxp_tipoParticipante=1 and pp.pv_codigo =" + pv_codigo + @" 
							order by est_nombre asc ";


            return sql;
        }

        public static string SqlActividadesAprobarAlterno(string codInforme, string pv_codigo)
        {
            // Student half of SqlActividadesEst only, with the same columns and labels.
            string sql = @"select ac.vaxe_codigo, pp.vpxp_codigo,ac.vaxe_actividad,ac.vaxe_urlEvidencia,  e.est_cedula, dbo.f_NombreEstudiante(e.est_codigo) as est_nombre  , ac.vaxe_numHoras
							, case when ac.vaxe_estado is null then 'PENDIENTE' when ac.vaxe_estado=0 then 'NO APROBADO' when ac.vaxe_estado=1 then 'APROBADO' when ac.vaxe_estado=2 then 'CON OBSERVACIONES' end as vaxe_estado , ac.vaxe_estado as  vaxe_estado2 
                            ,  'ESTUDIANTE'  as tipo , ac.vaxe_observaciones 
                           from TB_VINC_ParticipanteXproyecto pp
						    inner join TB_VINC_Actividades ac on ac.vpxp_codigo=pp.vpxp_codigo
                            inner join escuelaxestudiante ee on ee.exest_codigo= pp.vpxp_codParticipante 
                            inner join estudiante e on ee.est_codigo=e.est_codigo 								
							where ac.vrxs_codigo =" + codInforme + " and pp.vpxp_tipoParticipante=2 and pp.pv_codigo =" + pv_codigo + @" 
                            order by est_nombre asc ";


            return sql;
        }

        public static decimal consultarHorasIngresadas(string pv_codigo,string vpxp_codigo)
        {
            // Approved hours (vaxe_estado = 1) of one participant across the whole project, or 0
            // when there are none.
            string query = @"select  coalesce( sum(  ac.vaxe_numHoras),0) as horas from TB_VINC_Actividades ac
								inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo=ac.vpxp_codigo								
								where ac.vaxe_estado=1 and  pp.pv_codigo=" + pv_codigo + " and pp.vpxp_codigo="+ vpxp_codigo;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }

        public static decimal consultarHorasIngresadasXsemana(string vsxp_codigo, string vpxp_codigo)
        {
            // Every hour of a participant in one week, whatever its approval state; compare
            // consultarHorasAprobadasXsemana.
            string query = @"select  coalesce( sum(  ac.vaxe_numHoras),0) as horas from TB_VINC_Actividades ac
								inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo=ac.vpxp_codigo
								inner join TB_VINC_ResultadoXsemana rs on rs.vrxs_codigo= ac.vrxs_codigo
								inner join TB_VINC_SemanaXproyecto sp on sp.vsxp_codigo= rs.vsxp_codigo
								where  sp.vsxp_codigo=" + vsxp_codigo + " and pp.vpxp_codigo=" + vpxp_codigo;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }

        public static decimal consultarHorasAprobadasXsemana(string vsxp_codigo, string vpxp_codigo)
        {
            // Same join as consultarHorasIngresadasXsemana, but counts approved activities only.
            string query = @"select  coalesce( sum(  ac.vaxe_numHoras),0) as horas from TB_VINC_Actividades ac
								inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo=ac.vpxp_codigo
								inner join TB_VINC_ResultadoXsemana rs on rs.vrxs_codigo= ac.vrxs_codigo
								inner join TB_VINC_SemanaXproyecto sp on sp.vsxp_codigo= rs.vsxp_codigo
								where ac.vaxe_estado=1 and sp.vsxp_codigo=" + vsxp_codigo + " and pp.vpxp_codigo=" + vpxp_codigo;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }

        public static decimal consultarHorasTotales(string pv_codigo, string vpxp_codigo)
        {
            // Dedication hours of a teacher participant only (type 1 is fixed here);
            // consultarHorasTotales_fl takes the type as a parameter.
            string query=@"select  coalesce( vpxp_horaDedicacion,0)  as horas from TB_VINC_ParticipanteXproyecto where vpxp_tipoParticipante=1 and vpxp_codigo=" + vpxp_codigo + " and pv_codigo=" + pv_codigo;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }


        public static decimal consultarHorasTotales_fl(string pv_codigo, string vpxp_codigo, string vpxp_tipoParticipante)
        {
            // Dedication hours for a participant of the given type, with NULL read as 0.
            string query = @"select  coalesce( vpxp_horaDedicacion,0)  as horas from TB_VINC_ParticipanteXproyecto where vpxp_tipoParticipante=" + vpxp_tipoParticipante + " and vpxp_codigo=" + vpxp_codigo + " and pv_codigo=" + pv_codigo;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }

        public static decimal numHorasXitem(string vrxs_codigo, string vpxp_codigo) {
            // Hours of the participant's activity in one report. If several activities match, only
            // the first cell returned is used.
            string query = @"select coalesce(vaxe_numHoras,0) from TB_VINC_Actividades where vrxs_codigo="+ vrxs_codigo+" and vpxp_codigo="+ vpxp_codigo;
            return Convert.ToDecimal(Conexion.EjecutarConsult(query, ""));
        }


        public static bool modificarEstadoHoras(string vaxe_estado, string vaxe_codigo)
        {
            bool estado = false;
            // Setting a new approval state also clears vaxe_observaciones; updateConObservaciones
            // is the path that keeps a note.
            string sql = "update TB_VINC_Actividades set vaxe_observaciones=NULL, vaxe_estado = " + vaxe_estado + " where vaxe_codigo = " + vaxe_codigo;

            return estado = Conexion.EjecutarSqltBool(sql, "");
        }

        public static DataSet DatosInformeTecnico(string vrxs_codigo)

        {

            // Text and header fields of one technical report: introduction, development, result,
            // submission date (dd/mm/yyyy) and week number.
            string sql = @"select rs.vrxs_introduccion,rs.vrxs_desarrollo,rp.vrxp_descripcion , 
                            CONVERT(VARCHAR(24),rs.vrxs_fechaInforme,103) as vrxs_fechaInforme , CONVERT(varchar, s.vsxp_semana) as semana
                            from TB_VINC_ResultadoXsemana rs 
                         inner join TB_VINC_ResultadosXproyecto rp on rp.vrxp_codigo= rs.vrxp_codigo
						 inner join TB_VINC_SemanaXproyecto s on s.vsxp_codigo=rs.vsxp_codigo
                         where rs.vrxs_codigo=" + vrxs_codigo;

            return llenar_ddl(sql, "");
        }


        public static DataSet DatosActivInforme(string vrxs_codigo)

        {

            // All columns of the report's activity lines, so the report layout depends on the
            // table's column names.
            string sql = @" select * from TB_VINC_ActividadesXinforme where vrxs_codigo=" + vrxs_codigo;

            return llenar_ddl(sql, "");
        }

        public static DataSet DatosGastosInforme(string vrxs_codigo)

        {

            // All columns of the report's expense evidence rows.
            string sql = @"  select *from TB_VINC_GastoEvidencia where vrxs_codigo=" + vrxs_codigo;

            return llenar_ddl(sql, "");
        }

        public static string cargarinfProyectoIngresoActividades(string codDocente, string filtro_estado)
        {

            // Returns SQL text for projects where the given code is a participant, of any type,
            // with pv_finPostulacion so callers can tell finished postulations. filtro_estado is a
            // comma list placed inside NOT IN.
            string query = @"  select  p.pv_codigo,p.pv_tema,case when pv_estado=1 then 'INGRESADO'  when pv_estado=2 then 'CON OBSERVACIONES' when pv_estado=3 then 'APROBADO' when pv_estado=4 then 'RECHAZADO' when pv_estado=5 then 'FINALIZADO' when pv_estado=6 then 'CANCELADO' END AS pv_estado,
                            CONVERT(VARCHAR(24),p.pv_fechaInicio,103) as pv_fechaInicio,p.pv_finPostulacion from TB_VINC_PROYECTOS p
							inner join TB_VINC_ParticipanteXproyecto pp on pp.pv_codigo= p.pv_codigo
                             where pp.vpxp_codParticipante=" + codDocente + "  and p.pv_estado not in (" + filtro_estado + ")  order by p.pv_codigo desc";
            return query;
        }



        public static DataSet DatosActividadesInforme(string vrxs_codigo, string vpxp_codigo)

        {

            // All activity columns of one participant in one report.
            string sql = @"  select *from TB_VINC_Actividades where vrxs_codigo=" + vrxs_codigo + " and vpxp_codigo=" + vpxp_codigo;

            return llenar_ddl(sql, "");
        }

        public static string ingresoActividad(string vrxs_codigo, string vpxp_codigo, string vaxe_actividad, string vaxe_numHoras)
        {
            string estado = "";
            bool status=false;
            // vaxe_numHoras is inserted as a bare number and the date is the server's current
            // date.
            string query = @"insert into TB_VINC_Actividades (vrxs_codigo,vpxp_codigo,vaxe_actividad,vaxe_numHoras,vaxe_fecha) 
                          values (" + vrxs_codigo + "," + vpxp_codigo + ",'" + vaxe_actividad + "'," + vaxe_numHoras + ",GETDATE())";
            status= Conexion.EjecutarSqltBool(query, "");


            // Same read-back as ingresoGastos: after a reported success it returns the highest
            // activity code in the table, otherwise an empty string.
            string querySelect = " select top 1 vaxe_codigo from TB_VINC_Actividades order by vaxe_codigo desc";
            if(status)
              estado = Conexion.EjecutarConsult(querySelect, "");
            return estado;
        }

        public static bool modificarActividad(string vaxe_actividad, string vaxe_numHoras, string vaxe_codigo)
        {
            bool estadomod = false;
            // Editing refreshes vaxe_fecha to the server's current date and leaves the approval
            // state unchanged.
            string queryupdate = @"update TB_VINC_Actividades set vaxe_fecha=GETDATE(), vaxe_actividad = '" + vaxe_actividad + "', vaxe_numHoras = " + vaxe_numHoras + " where vaxe_codigo = " + vaxe_codigo;

            return estadomod = Conexion.EjecutarSqltBool(queryupdate, "");

        }
        public static bool eliminarActividad(string vaxe_codigo)
        {
            // Deletes one activity by code; its evidence path can be read beforehand with
            // getUrlEvidenciaActividad.
            string query = " delete TB_VINC_Actividades where vaxe_codigo = " + vaxe_codigo;

            return Conexion.EjecutarSqltBool(query, "");
        }


        public static String getUrlEvidenciaActividad(String vaxe_codigo)
        {
            // Returns the stored evidence path of one activity.
            String query = @"select vaxe_urlEvidencia from TB_VINC_Actividades where vaxe_codigo =" + vaxe_codigo;
            return Conexion.EjecutarConsult(query, "");
        }

        public static bool actualizarUrlArchivosActividad(string vaxe_urlEvidencia, string vaxe_codigo)
        {
            string query = "";

            // Sets only the evidence path of one activity.
            query = "update TB_VINC_Actividades set vaxe_urlEvidencia='" + vaxe_urlEvidencia + "'  where vaxe_codigo = " + vaxe_codigo;

            return Conexion.EjecutarSqltBool(query, "");
        }

        public static string getvpxp_codParticipante(String vpxp_codParticipante, String pv_codigo)
        {
            // Finds the participant row of a teacher (type 1) in the project; it is empty when the
            // teacher does not take part.
            string sql = "select vpxp_codigo from TB_VINC_ParticipanteXproyecto where vpxp_tipoParticipante=1 and pv_codigo=" + pv_codigo + " and vpxp_codParticipante =" + vpxp_codParticipante;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static String Buscar_vsxp_codigo(String vrxs_codigo)
        {
            // Returns the week code for a report, the argument that the XsemanaXsemana hour
            // queries expect.
            return Conexion.EjecutarConsult(@"select  s.vsxp_codigo
                                            from TB_VINC_ResultadoXsemana rs 
                                            inner join TB_VINC_SemanaXproyecto s on s.vsxp_codigo=rs.vsxp_codigo 
                                            where rs.vrxs_codigo=" + vrxs_codigo, "");
        }

        public static bool actualizarInformeCierre(string pv_codigo, string pv_cIntroAntecedentes, string pv_numBeneficiarios, string pv_cAnalisisImpactSoc, string pv_cAnalisisImpactEc, string pv_cConclusiones, string pv_cRecomend, string pv_cContrDocencia, string pv_cContrLnInvest)
        {
            bool estado = false;
            // Writes every closing-report text field, and pv_numBeneficiarios again, in one
            // statement; the values are quoted as given.
            string sql = @"update TB_VINC_PROYECTOS set pv_cIntroAntecedentes='" + pv_cIntroAntecedentes + "', pv_numBeneficiarios='" + pv_numBeneficiarios + @"',
                            pv_cAnalisisImpactSoc='" + pv_cAnalisisImpactSoc + "',pv_cAnalisisImpactEc='" + pv_cAnalisisImpactEc + "',pv_cConclusiones='" + pv_cConclusiones + "',pv_cRecomend='" + pv_cRecomend + "',pv_cContrDocencia='" + pv_cContrDocencia + "',pv_cContrLnInvest='" + pv_cContrLnInvest + "' where pv_codigo=" + pv_codigo;

            return estado = Conexion.EjecutarSqltBool(sql, "");
        }

        public static DataSet DatosInformeCierre(string pv_codigo)
        {
            // All project columns for the closing-report editor.
            string sql = @"  select *from TB_VINC_PROYECTOS where pv_codigo=" + pv_codigo;

            return llenar_ddl(sql, "");
        }

        public static bool actualizarpv_urlContrDocencia(string pv_urlContrDocencia, string pv_codigo)
        {
            string query = "";

            // Sets the path of the teaching-contribution file for the closing report.
            query = "update TB_VINC_PROYECTOS set pv_urlContrDocencia='" + pv_urlContrDocencia + "'  where pv_codigo = " + pv_codigo;

            return Conexion.EjecutarSqltBool(query, "");
        }

        public static bool actualizarpv_urlInfPresupAutogs(string pv_urlInfPresupAutogs, string pv_codigo)
        {
            string query = "";

            // Sets the path of the self-managed budget report file.
            query = "update TB_VINC_PROYECTOS set pv_urlInfPresupAutogs='" + pv_urlInfPresupAutogs + "'  where pv_codigo = " + pv_codigo;

            return Conexion.EjecutarSqltBool(query, "");
        }
        public static bool actualizarpv_urlAnexosCierre(string pv_urlAnexosCierre, string pv_codigo)
        {
            string query = "";

            // Sets the path of the closing annexes file.
            query = "update TB_VINC_PROYECTOS set pv_urlAnexosCierre='" + pv_urlAnexosCierre + "'  where pv_codigo = " + pv_codigo;

            return Conexion.EjecutarSqltBool(query, "");
        }
        public static DataSet datosInfCierre(string codProyecto)
        {
            // Closing-report fields for the report dataset, with beneficiaries as text under the
            // alias pv_cBeneficiarios and the closing date as dd/mm/yyyy.
            string query = "select pv_cIntroAntecedentes,convert(varchar, pv_numBeneficiarios) as pv_cBeneficiarios,pv_cAnalisisImpactSoc,pv_cAnalisisImpactEc,pv_cConclusiones,pv_cRecomend,CONVERT(VARCHAR(24),pv_fechaCierre,103) as pv_fechaCierre, pv_cContrDocencia,pv_cContrLnInvest from TB_VINC_PROYECTOS where pv_codigo=" + codProyecto;

            return llenar_ddl(query, "");
        }



        public static DataSet datosInfpresupuestEjec(string codProyecto)
        {
            // One row per evidenced expense of the project, each repeating the project header.
            // Amounts become float after comma-to-point replacement, and the concept name comes
            // from catalogue 162. eje_total is the project-wide sum repeated on every row. The
            // inner joins give no rows when the project has no expense evidence.
            string query = @"select p.pv_tema as nombProy,CONVERT(VARCHAR(24),p.pv_fechaInicio,103) as f_inicio ,CONVERT(VARCHAR(24),p.pv_fechaFin,103) as f_fin
                        ,case when p.pv_estado=1 then 'INGRESADO'  when p.pv_estado=2 then 'CON OBSERVACIONES' when p.pv_estado=3 then 'APROBADO' when p.pv_estado=4 then 'RECHAZADO' when p.pv_estado=5 then 'FINALIZADO' END  as estado_proy
                        , convert(varchar, isnull(cast(isnull(replace(p.pv_presupuesto, ',', '.'), 0) as float), 0))  as pre_programado 
                        ,convert(varchar, isnull(cast(isnull(replace(ge.Valor_Gasto, ',', '.'), 0) as float), 0)) as eje_valor 
                        ,(select cd.det_cat_nombre from catalogo_detalle cd where cat_codigo=162 and cd.det_cat_codigo_alterno=ge.Concepto_Gasto) as eje_concepto
                        ,ge.vge_numFactura as eje_documento
                        ,(( select convert(varchar, isnull(sum(cast(isnull(replace(ge1.Valor_Gasto, ',', '.'), 0) as float)), 0)) 
                        from TB_VINC_PROYECTOS p1 
                        inner join TB_VINC_ResultadosXproyecto rp1 on rp1.pv_codigo= p1.pv_codigo
                        inner join TB_VINC_ResultadoXsemana rs1 on rs1.vrxp_codigo= rp1.vrxp_codigo
                        inner join TB_VINC_GastoEvidencia ge1 on rs1.vrxs_codigo= ge1.vrxs_codigo
                        where p1.pv_codigo= p.pv_codigo)) as eje_total
                        ,dbo.f_NombreDocente(p.doc_codigo) as doc_tutor
                        from TB_VINC_PROYECTOS p
                        inner join TB_VINC_ResultadosXproyecto rp on rp.pv_codigo= p.pv_codigo
                        inner join TB_VINC_ResultadoXsemana rs on rs.vrxp_codigo= rp.vrxp_codigo
                        inner join TB_VINC_GastoEvidencia ge on rs.vrxs_codigo= ge.vrxs_codigo 
                        where p.pv_codigo=" + codProyecto;
            return llenar_ddl(query, "");
        }

        public static DataSet DatosParticipDocenteFinal(string codProyecto)
        {
            // Teacher participants with hours completed, counting approved activities only and
            // showing 0 when none.
            string query = @"select convert (varchar, pp.vpxp_codigo) as vpxp_codigo, dbo.f_NombreDocente(d.doc_codigo) as doc_nombre
                         ,convert(varchar, coalesce( (select sum(ac.vaxe_numHoras) from TB_VINC_Actividades ac where ac.vpxp_codigo=pp.vpxp_codigo and ac.vaxe_estado=1),0)) as vpxp_horasCumplidas  
                            from TB_VINC_ParticipanteXproyecto pp
                            inner join docente d on d.doc_codigo=pp.vpxp_codParticipante where pp.vpxp_tipoParticipante=1 and pp.pv_codigo = " + codProyecto;

            return llenar_ddl(query, "");

        }
        public static DataSet DatosParticipEstudianteFinal(string codProyecto)
        {
            // Student participants with dedication and approved hours. Their approved activity
            // texts are joined with ' , ' and trimmed by STUFF(...,2,2,'').
            string query = @"select CONVERT(varchar, pp.vpxp_codigo) as vpxp_codigo,  e.est_cedula, dbo.f_NombreEstudiante(e.est_codigo) as est_nombre  
            , CONVERT(varchar, pp.vpxp_horaDedicacion) as vpxp_horaDedicacion 
            , CONVERT(varchar,coalesce((select sum(a.vaxe_numHoras) from TB_VINC_Actividades a where a.vpxp_codigo=pp.vpxp_codigo and a.vaxe_estado=1),0)) as vpxp_horasCumplidas 
            ,(select 
                         STUFF(
    (SELECT ' , ' + convert(varchar(max),a.vaxe_actividad)   
	                         from TB_VINC_ParticipanteXproyecto p_a 
							inner join TB_VINC_Actividades a on a.vpxp_codigo=p_a.vpxp_codigo 							
							where p_a.vpxp_codigo=pp.vpxp_codigo and a.vaxe_estado=1
    FOR XML PATH(''),type).value('.','nvarchar(max)'),2,2,'')) vaxe_actividad                 
							from TB_VINC_ParticipanteXproyecto pp
                            inner join escuelaxestudiante ee on ee.exest_codigo= pp.vpxp_codParticipante 
                            inner join estudiante e on ee.est_codigo=e.est_codigo where pp.vpxp_tipoParticipante=2 and pp.pv_codigo =" + codProyecto;


            return llenar_ddl(query, "");
        }

        #region ENCUESTA_ESTUDIANTE

        public static string sql_resumenEncuestas(string pv_codigo, string cat_codigo)
        {
            // Returns SQL text with the mean score per question. Only participants whose survey is
            // marked done (vpxp_estadoEncuesta = 1) count, and the rows are ordered by numeric
            // question code. Three answers 4, 5 and 3 give 12 / 3 = 4.00. The sum is divided by
            // the number of joined rows for that question.
            string query = @"select cd.det_cat_codigo_alterno, cd.det_cat_nombre
                        ,convert(varchar,  cast( coalesce( (sum(ee.vencxe_calificacion)/count(pp.vpxp_codigo)),0) as numeric(36,2))) as calificacion
                        from TB_VINC_encuestaXestudiante ee
                        inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo=ee.vpxp_codigo
                        inner join catalogo_detalle cd on ee.vencxe_codPregunta=cd.det_cat_codigo_alterno and cd.cat_codigo=" + cat_codigo + @" 
                        where pp.pv_codigo=" + pv_codigo + @" and pp.vpxp_estadoEncuesta=1
                        group by cd.det_cat_nombre,cd.det_cat_codigo_alterno
                        order by convert(numeric, cd.det_cat_codigo_alterno) asc";
            return query;
        }

        public static string getTotalEncuestas(string pv_codigo, string cat_codigo) {
            // Overall mean over every answer in the project's finished surveys, to two decimals:
            // e.g. 20 answers adding up to 80 give 4.00.
            string query = @"select convert(varchar,  cast( coalesce( (sum(ee.vencxe_calificacion)/(count(ee.vencxe_codigo))),0) as numeric(36,2))) as calificacion
                            from TB_VINC_encuestaXestudiante ee
                            inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo=ee.vpxp_codigo
                            inner join catalogo_detalle cd on ee.vencxe_codPregunta=cd.det_cat_codigo_alterno and cd.cat_codigo=" + cat_codigo + @" 
                            where pp.pv_codigo=" + pv_codigo + @" and pp.vpxp_estadoEncuesta=1";
            return Conexion.EjecutarConsult(query, "");
        }
        #endregion

        #region EVALUACIÓN_POR_COMPETENCIAS

      
           
        public static string SqlEstudiantes(string pv_codigo)
        {
            // Returns SQL text for student participants with their stored competency total, the
            // project state and the approved hours as text.
            string query = @"select pp.vpxp_codigo,pp.vpxp_totalEvalCompet,p.pv_estado, dbo.f_NombreEstudiante(exe.est_codigo) as est_nombre 
                        ,(select convert(varchar,  coalesce( sum(a.vaxe_numHoras),0) )  from tb_vinc_actividades a where a.vaxe_estado=1 and pp.vpxp_codigo=a.vpxp_codigo) as vpxp_totalHoras
                        from TB_VINC_ParticipanteXproyecto pp
                        inner join escuelaxestudiante exe on exe.exest_codigo=pp.vpxp_codParticipante
                        inner join TB_VINC_PROYECTOS p on p.pv_codigo= pp.pv_codigo
                        where pp.vpxp_tipoParticipante=2 and p.pv_codigo= " + pv_codigo;
            return query;
        }

        public static DataSet dataSqlEstudiantesCalific(string pv_codigo)
        {
            // Same as SqlEstudiantes without the project-state column, run as a DataSet.
            string query = @"select pp.vpxp_codigo,pp.vpxp_totalEvalCompet, dbo.f_NombreEstudiante(exe.est_codigo) as est_nombre 
                        ,(select convert(varchar,  coalesce( sum(a.vaxe_numHoras),0) )  from tb_vinc_actividades a where a.vaxe_estado=1 and pp.vpxp_codigo=a.vpxp_codigo) as vpxp_totalHoras
                        from TB_VINC_ParticipanteXproyecto pp
                        inner join escuelaxestudiante exe on exe.exest_codigo=pp.vpxp_codParticipante
                        where pp.vpxp_tipoParticipante=2 and pv_codigo= "+pv_codigo;
            return llenar_ddl(query, "");
        }

        public static String totalEvalCompetenciasXestudiante(string vpxp_codigo, string cat_codigoPregunt)
        {
            // The scores are converted to decimal and summed, then divided by 10, e.g. a sum of 85
            // becomes 8.50.
            string query = @"select convert(varchar,  cast( coalesce( (sum(convert(decimal(16,2), ee.vcmpxe_calificacion))/10),0) as numeric(36,2))) as calificacion
                            from TB_VINC_evalCompetenciasXestudiante ee
                            inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo=ee.vpxp_codigo
                            inner join catalogo_detalle cd on ee.vcmpxe_codPregunta=cd.det_cat_codigo_alterno and cd.cat_codigo="+ cat_codigoPregunt + @" 
                            where pp.vpxp_codigo=" + vpxp_codigo;
            return Conexion.EjecutarConsult(query, "");
        }

        public static DataSet sqlpreguntas(string cat_codigo)
        {
            // Questions of a catalogue ordered by their numeric alternate code, so question 10
            // follows 9.
            string query = "select det_cat_codigo_alterno, det_cat_nombre  from catalogo_detalle where cat_codigo=" + cat_codigo + " order by CONVERT(numeric, det_cat_codigo_alterno) asc ";
            return llenar_ddl(query, "");
        }

        public static String datacalificaciones(string vpxp_codigo, string vcmpxe_codPregunta, string cat_codigo)
        {
            // Returns the stored answer code for one question of one student, or empty when it is
            // still unanswered.
            string query = @"select  exe.vcmpxe_codCalif from TB_VINC_evalCompetenciasXestudiante exe
                            inner join catalogo_detalle cd on cd.det_cat_codigo_alterno= exe.vcmpxe_codPregunta and cd.cat_codigo=" + cat_codigo + @" 
                            inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo= exe.vpxp_codigo
                            where exe.vpxp_codigo=" + vpxp_codigo + @"  and exe.vcmpxe_codPregunta=" + vcmpxe_codPregunta;
            return Conexion.EjecutarConsult(query, "");
        }

        public static string getCodEvalCompetencias(String vpxp_codigo, String vcmpxe_codPregunta)
        {
            // Returns the answer row's code, used to choose between updatePreguntasCompetencias
            // and insertarPreguntasCompetencias.
            string sql = "select vcmpxe_codigo from TB_VINC_evalCompetenciasXestudiante where vpxp_codigo=" + vpxp_codigo + " and vcmpxe_codPregunta=" + vcmpxe_codPregunta;
            return Conexion.EjecutarConsult(sql, "");
        }

        public static string getTotalCalificacionXestudiante(string vpxp_codigo)
        {
            // Reads the total stored by actualizarEstadoEscuesta.
            string sql = "select vpxp_totalEvalCompet from TB_VINC_ParticipanteXproyecto where vpxp_codigo="+ vpxp_codigo;
            return Conexion.EjecutarConsult(sql, "");
        }


        public static bool insertarPreguntasCompetencias(String vcmpxe_calificacion, String vcmpxe_codPregunta, String vcmpxe_codCalif, String vpxp_codigo)
        {
            // The score goes in as a bare number and the answer code as quoted text.
            string query = @"insert into TB_VINC_evalCompetenciasXestudiante (vcmpxe_calificacion,vcmpxe_codPregunta,vcmpxe_codCalif,vpxp_codigo) 
                          values (" + vcmpxe_calificacion + "," + vcmpxe_codPregunta + ",'" + vcmpxe_codCalif + "'," + vpxp_codigo + ")";
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static bool updatePreguntasCompetencias(String vcmpxe_calificacion, String vcmpxe_codCalif, String vcmpxe_codigo)
        {
            string query="";
            // Here the answer code is inserted without quotes, unlike the insert, so it must be
            // numeric text.
            query = @"update TB_VINC_evalCompetenciasXestudiante set vcmpxe_calificacion=" + vcmpxe_calificacion + ",vcmpxe_codCalif=" + vcmpxe_codCalif + @"   where vcmpxe_codigo = " + vcmpxe_codigo;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }
        

        public static DataSet getCalificacion(String cat_codigo)
        {
            // Each option is shown as "code:name" and also carries every catalogue column through
            // the * that follows.
            string query = "select (det_cat_codigo_alterno+':'+det_cat_nombre) as nombre, *from catalogo_detalle where cat_codigo=" + cat_codigo + " order by CONVERT(numeric, det_cat_codigo_alterno) asc ";
            return llenar_ddl(query, "");
        }

        public static DataSet getDatosCabeceraEval(String pv_codigo, String vpxp_codigo)
        {
            // Header of the evaluation sheet: project, laboratory, student, period, school (via
            // dbo.fn_escuela on the student's mesh) and today's date as dd/mm/yyyy.
            string query = @"select pv_tema,lab_nombre,dbo.f_NombreEstudiante(ee.est_codigo) as est_nombre,plec_nombre,dbo.fn_escuela(m.esc_codigo) as escuela,CONVERT(VARCHAR(24),GETDATE(),103)  as fecha from TB_VINC_PROYECTOS p
                            inner join TB_VINC_LABORATORIOS l on l.lab_codigo=p.lab_codigo
                            inner join periodo_lectivo pl on pl.plec_codigo= p.plec_codigo
                            inner join TB_VINC_ParticipanteXproyecto pp on pp.pv_codigo=p.pv_codigo
                            inner join escuelaxestudiante ee on ee.exest_codigo=pp.vpxp_codParticipante
                            inner join malla m on m.mal_codigo= ee.mal_codigo
                            where p.pv_codigo=" + pv_codigo + " and pp.vpxp_codigo= " + vpxp_codigo;

            return llenar_ddl(query, "");
        }

        public static String get_estadoEncuesta(String vpxp_codParticipante, string pv_codigo) {
            // Survey flag for a participant code in the project; as with contarExisteParticip, the
            // participant type is not checked.
            string query = "select vpxp_estadoEncuesta from TB_VINC_ParticipanteXproyecto where pv_codigo="+ pv_codigo+" and vpxp_codParticipante="+ vpxp_codParticipante;
            return Conexion.EjecutarConsult(query, "");
        }

        public static bool actualizarEstadoEscuesta(string vpxp_codigo, string pv_codigo, string vpxp_obsEvalCompet, string vpxp_totalEvalCompet)
        {
            // Comma to point so a total such as "8,5" is written as the number 8.5.
            vpxp_totalEvalCompet = vpxp_totalEvalCompet.Replace(",", ".");
            string query = "";

            // The observation goes in quoted and the total as a bare number.
            query = "update TB_VINC_ParticipanteXproyecto set vpxp_obsEvalCompet='" + vpxp_obsEvalCompet + "', vpxp_totalEvalCompet=" + vpxp_totalEvalCompet + "  where pv_codigo=" + pv_codigo + " and vpxp_codigo=" + vpxp_codigo;

            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static int totalRespuestasXestudiante(String vpxp_codigo) {
            // Number of competency answers stored for a student, which callers can compare with
            // totalPreguntas to see whether the evaluation is complete.
            string query = "select count(vcmpxe_codigo) from TB_VINC_evalCompetenciasXestudiante where vpxp_codigo=" + vpxp_codigo;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static int totalPreguntas(String cat_codigo)
        {
            // Number of questions in a catalogue.
            string query = "select count(det_cat_codigo)  from catalogo_detalle where cat_codigo=" + cat_codigo;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        public static int totalEstuduantesXrespuesta(String pv_codigo, String vencxe_codPregunta, String vencxe_codCalif)
        {
            // How many survey answers of the project chose a given option for a given question.
            string query = @"select count(ee.vencxe_codigo) from TB_VINC_encuestaXestudiante ee
                                inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo=ee.vpxp_codigo
                                where pp.pv_codigo=" + pv_codigo + " and  ee.vencxe_codPregunta=" + vencxe_codPregunta + " and  ee.vencxe_codCalif=" + vencxe_codCalif;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }


        public static int totalEstuduantesXRespuestaGeneral(string pv_codigo, string vencxe_codCalif)
        {
            // How many survey answers of the project chose a given option, across all questions.
            string query = @"select count(ee.vencxe_codigo) from TB_VINC_encuestaXestudiante ee
                                inner join TB_VINC_ParticipanteXproyecto pp on pp.vpxp_codigo=ee.vpxp_codigo
                                where pp.pv_codigo=" + pv_codigo + " and  ee.vencxe_codCalif="+vencxe_codCalif;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }

        #endregion


        /// <summary>
        /// Metodo para consultar un docente por cedula o nombre segun se requiera
        /// </summary>
        /// <param name="txtBuscDoc"></param>
        /// <param name="rbtn_CedulaNom"></param>
        /// <returns></returns>
        public static string ConsultarDocente(String txtBuscDoc, Boolean rbtn_CedulaNom)
        {
            String query = "";
            // When the flag is true the text is searched as a surname (apellido1 + apellido2, with
            // FN_sblanco wildcards); when false, it must equal the cédula exactly. If either
            // surname is NULL, the concatenation is NULL and that teacher never matches the
            // surname search.
            if (rbtn_CedulaNom)
            {
                query = @"select doc_cedula as Cedula , ISNULL(doc_apellido1,' ') +'     '+
                        ISNULL(doc_apellido2,' ') +'      '+ ISNULL(doc_nombre1,' ')+'    '+ISNULL(doc_nombre2,' ') as Nombres 
                        , doc_codigo from docente where doc_apellido1+doc_apellido2 like '%" + FN_sblanco(txtBuscDoc.Trim()) + @"%'  order by doc_apellido1+doc_apellido2 ";
            }
            else
            {
                query = @"select doc_cedula as Cedula , ISNULL(doc_apellido1,' ') +'     '+ISNULL(doc_apellido2,' ') +'      '+ ISNULL(doc_nombre1,' ')+'    '+ISNULL(doc_nombre2,' ') as Nombres 
                        , doc_codigo from docente where doc_cedula = '" + txtBuscDoc.Trim().Replace("'", "''") + @"'   order by doc_apellido1+doc_apellido2 ";
            }
            return query;
        }

        public static String getnombreDocente(String doc_codigo) {
            // Teacher name as formatted by dbo.f_NombreDocente.
            String query = @"select dbo.f_NombreDocente(doc_codigo) from docente where doc_codigo="+ doc_codigo;
            return Conexion.EjecutarConsult(query, "");
        }

        public static String getusuarioPermitido(String doc_codigo) {
            // Looks for an active TB_VINC_CONFIG entry with key doc_codigo whose description,
            // right-trimmed, equals the teacher code; a non-empty answer means the teacher is
            // listed there.
            String query = @"select top 1 vconf_codigo from TB_VINC_CONFIG where vconf_estado = 1 and vconf_clave = 'doc_codigo' and rtrim(vconf_descripcion)='" + doc_codigo + "'";
            return Conexion.EjecutarConsult(query, "");
        }


        /// <summary>
        /// Metodo para contar cuantas materias se tiene en un proyecto
        /// </summary>
        /// <param name="pv_codigo"></param>
        /// <returns></returns>
        public static int NumMateriasXproyecto(String pv_codigo)
        {
            // Same count as consultarExisteEscuelaMateria.
            string query = "select count(*) from TB_VINC_MateriasXproyecto where pv_codigo="+ pv_codigo;
            return Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
        }


        /// <summary>
        /// Metodo para actualizar a un estado corregir algo en un informe
        /// </summary>
        /// <param name="vaxe_codigo"></param>
        /// <param name="observaciones"></param>
        /// <param name="estado"></param>
        /// <returns></returns>
        public static bool updateConObservaciones(String vaxe_codigo, String observaciones, int estado)
        {
            bool correcto = false;
            try
            {
                // Uses the LINQ to SQL context on the connection string from
                // Conexion.ObtenerCadena; the using block disposes the context when done.
                using (lqVinculacionDataContext contexto = new lqVinculacionDataContext(Conexion.ObtenerCadena("")))
                {

                    // SingleOrDefault gives null when no activity has the code and throws when
                    // more than one does. A non-numeric code or a database error also throws, and
                    // the catch below turns any of these into false.
                    TB_VINC_Actividades actividadesFull = contexto.TB_VINC_Actividades.SingleOrDefault(x => x.vaxe_codigo == Convert.ToInt64(vaxe_codigo));
                    if (actividadesFull != null)
                    {
                        actividadesFull.vaxe_estado = estado;
                        actividadesFull.vaxe_observaciones = observaciones;

                        // SubmitChanges writes the new state and observation together; correcto
                        // becomes true only after that call returns.
                        contexto.SubmitChanges();
                        correcto = true;
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return correcto;
        }

        public static String get_sedeProyecto(String pv_codigo)
        {
            // Derives the campus as the uni_codigo of the first faculty with a school in the
            // project's period; the query has no ORDER BY to choose between several matches.
            string sql = @"select top 1 f.uni_codigo from TB_VINC_PROYECTOS p
                            inner join periodo_lectivo pl on pl.plec_codigo= p.plec_codigo
                            inner join escuelaxperiodo_lectivo exe on exe.plec_codigo=pl.plec_codigo
                            inner join escuela e on e.esc_codigo= exe.esc_codigo
                            inner join facultad f on f.fac_codigo= e.fac_codigo
                            where p.pv_codigo=" + pv_codigo;

            return Conexion.EjecutarConsult(sql, "");
        }
        /// <summary>
        /// Metodo para consultar actividades por codigo estudiante
        /// </summary>
        /// <param name="codInforme"></param>
        /// <param name="pv_codigo"></param>
        /// <param name="vpxp_codigo"></param>
        /// <returns></returns>
        public static string SqlActividadesEst_filtro(string codInforme, string pv_codigo, string vpxp_codigo)
        {
            // Same union as SqlActividadesEst, narrowed in both halves to one participant row.
            string sql = @"select ac.vaxe_codigo, pp.vpxp_codigo,ac.vaxe_actividad,ac.vaxe_urlEvidencia,  e.est_cedula, dbo.f_NombreEstudiante(e.est_codigo) as est_nombre  , ac.vaxe_numHoras
							, case when ac.vaxe_estado is null then 'PENDIENTE' when ac.vaxe_estado=0 then 'NO APROBADO' when ac.vaxe_estado=1 then 'APROBADO' when ac.vaxe_estado=2 then 'CON OBSERVACIONES' end as vaxe_estado , ac.vaxe_estado as  vaxe_estado2 
                            ,  'ESTUDIANTE'  as tipo , ac.vaxe_observaciones 
                           from TB_VINC_ParticipanteXproyecto pp
						    inner join TB_VINC_Actividades ac on ac.vpxp_codigo=pp.vpxp_codigo
                            inner join escuelaxestudiante ee on ee.exest_codigo= pp.vpxp_codParticipante 
                            inner join estudiante e on ee.est_codigo=e.est_codigo 								
							where ac.vrxs_codigo =" + codInforme + " and pp.vpxp_tipoParticipante=2 and pp.pv_codigo =" + pv_codigo + " and pp.vpxp_codigo =" + vpxp_codigo + @"
                            union all
                            select ac.vaxe_codigo, pp.vpxp_codigo,ac.vaxe_actividad,ac.vaxe_urlEvidencia,  d.doc_cedula as est_cedula , dbo.f_NombreDocente(d.doc_codigo) as est_nombre  , ac.vaxe_numHoras
							, case when ac.vaxe_estado is null then 'PENDIENTE' when ac.vaxe_estado=0 then 'NO APROBADO' when ac.vaxe_estado=1 then 'APROBADO' when ac.vaxe_estado=2 then 'CON OBSERVACIONES' end as vaxe_estado , ac.vaxe_estado as  vaxe_estado2 
                            ,  'DOCENTE'  as tipo , ac.vaxe_observaciones 
                           from TB_VINC_ParticipanteXproyecto pp
						    inner join TB_VINC_Actividades ac on ac.vpxp_codigo=pp.vpxp_codigo
                            inner join docente d on d.doc_codigo= pp.vpxp_codParticipante 								
							where ac.vrxs_codigo =" + codInforme + " and pp.vpxp_tipoParticipante=1 and pp.pv_codigo =" + pv_codigo + " and pp.vpxp_codigo =" + vpxp_codigo + " " +
                            @"order by est_nombre asc ";


            return sql;
        }

        /// <summary>
        /// Metodo para consultar el total de estudiantes por participante 
        /// </summary>
        /// <param name="pv_codigo"></param>
        /// <param name="vpxp_codigo"></param>
        /// <returns></returns>
        public static string SqlEstudiantes_filtro(string pv_codigo,string vpxp_codigo)
        {
            // Same as SqlEstudiantes narrowed to one participant.
            string query = @"select pp.vpxp_codigo,pp.vpxp_totalEvalCompet,p.pv_estado, dbo.f_NombreEstudiante(exe.est_codigo) as est_nombre 
                        ,(select convert(varchar,  coalesce( sum(a.vaxe_numHoras),0) )  from tb_vinc_actividades a where a.vaxe_estado=1 and pp.vpxp_codigo=a.vpxp_codigo) as vpxp_totalHoras
                        from TB_VINC_ParticipanteXproyecto pp
                        inner join escuelaxestudiante exe on exe.exest_codigo=pp.vpxp_codParticipante
                        inner join TB_VINC_PROYECTOS p on p.pv_codigo= pp.pv_codigo
                        where pp.vpxp_tipoParticipante=2 and p.pv_codigo= " + pv_codigo + " and pp.vpxp_codigo = "+ vpxp_codigo;
            return query;
        }

        /// <summary>
        /// Student-only activity list for one report, narrowed to one participant row.
        /// </summary>
        public static string SqlActividadesAprobarAlterno_filtro(string codInforme, string pv_codigo, string vpxp_codigo)
        {
            string sql = @"select ac.vaxe_codigo, pp.vpxp_codigo,ac.vaxe_actividad,ac.vaxe_urlEvidencia,  e.est_cedula, dbo.f_NombreEstudiante(e.est_codigo) as est_nombre  , ac.vaxe_numHoras
							, case when ac.vaxe_estado is null then 'PENDIENTE' when ac.vaxe_estado=0 then 'NO APROBADO' when ac.vaxe_estado=1 then 'APROBADO' when ac.vaxe_estado=2 then 'CON OBSERVACIONES' end as vaxe_estado , ac.vaxe_estado as  vaxe_estado2 
                            ,  'ESTUDIANTE'  as tipo , ac.vaxe_observaciones 
                           from TB_VINC_ParticipanteXproyecto pp
						    inner join TB_VINC_Actividades ac on ac.vpxp_codigo=pp.vpxp_codigo
                            inner join escuelaxestudiante ee on ee.exest_codigo= pp.vpxp_codParticipante 
                            inner join estudiante e on ee.est_codigo=e.est_codigo 								
							where ac.vrxs_codigo =" + codInforme + " and pp.vpxp_tipoParticipante=2 and pp.pv_codigo =" + pv_codigo + " and pp.vpxp_codigo = "+vpxp_codigo+" "+
                            @"order by est_nombre asc ";


            return sql;
        }


        #region WEBSERVICE
        /// <summary>
        /// Id/Name pair returned to the web-service caller of cargarListaparticipantes.
        /// </summary>
        public class wslistaParticipante
        {
            public String Name { get; set; }
            public String Id { get; set; }
        }

        public static List<wslistaParticipante> cargarListaparticipantes(long pv_codigo, String txt, String tipo)
        {
            try {
                // Type "1" searches participant names with Contains and returns the name. Any
                // other value searches cédulas and returns the cédula. Either way the results are
                // ordered by participant code.
                if (tipo == "1")
                {
                    lqVinculacionDataContext contexto = new lqVinculacionDataContext(Conexion.ObtenerCadena(""));
                    // The query runs against the V_VINC_participantesXproyecto view; ToList
                    // executes it before the method returns.
                    return contexto.V_VINC_participantesXproyecto
                        .Where(lst => lst.pv_codigo == (decimal)pv_codigo && lst.nombre.Contains(txt))
                        .OrderBy(lst=>lst.vpxp_codigo)
                        .Select(lst => new wslistaParticipante() { Id = lst.vpxp_codigo.ToString(), Name = lst.nombre })
                        .ToList();
                }
                else
                {
                    lqVinculacionDataContext contexto = new lqVinculacionDataContext(Conexion.ObtenerCadena(""));
                    return contexto.V_VINC_participantesXproyecto
                        .Where(lst => lst.pv_codigo == (decimal)pv_codigo && lst.cedula.Contains(txt))
                        .OrderBy(lst => lst.vpxp_codigo)
                        .Select(lst => new wslistaParticipante() { Id = lst.vpxp_codigo.ToString(), Name = lst.cedula })
                        .ToList();
                }
            }
            catch (Exception ex)
            {

            }

            // Reached only when an exception was swallowed, so callers receive null on failure and
            // an empty list when nothing matched.
            return null;
        }
        #endregion

        #region ENCRIPTAR URL

        public static String EncryptUrl(String clearText)
        {
            // Encodes the text as UTF-16 little-endian bytes and then as Base64: "A" gives bytes
            // 41 00, which become "QQA=". Only DecryptUrl below reverses it.
            byte[] b = Encoding.Unicode.GetBytes(clearText);
            return Convert.ToBase64String(b);
        }

        public static String DecryptUrl(String cipherText)
        {
            // Reverses EncryptUrl. Input that is not valid Base64 throws FormatException.
            String decryptedString = Encoding.Unicode.GetString(Convert.FromBase64String(cipherText));
            return decryptedString;
        }
        #endregion

        public static DataSet DatosEstudianteHoras(string pv_codigo)
        {

            // Students with their dedication hours and approved hours as text; a student with no
            // approved activity gets NULL in est_horasCumpl.
            string query = @"select dbo.f_NombreEstudiante(e.est_codigo) est_nombre, e.est_cedula,(convert (varchar,pp.vpxp_horaDedicacion)) as est_horasXcumpl
                        ,( convert (varchar, (select sum(a.vaxe_numHoras) 
                        from TB_VINC_Actividades a where pp.vpxp_codigo= a.vpxp_codigo and pp.vpxp_tipoParticipante=2 and a.vaxe_estado=1))) est_horasCumpl
                        from TB_VINC_ParticipanteXproyecto pp
                        inner join escuelaxestudiante ee on ee.exest_codigo= pp.vpxp_codParticipante and pp.vpxp_tipoParticipante=2
                        inner join estudiante e on e.est_codigo= ee.est_codigo
                        where pp.pv_codigo=" + pv_codigo;
            return llenar_ddl(query, "");
        }

        public static DataSet DatosDocenteHoras(string pv_codigo)
        {

            // Teacher counterpart of DatosEstudianteHoras, reading the type-1 participants.
            string query = @"select dbo.f_NombreDocente(d.doc_codigo) doc_nombre, d.doc_cedula,( convert (varchar,pp.vpxp_horaDedicacion)) as doc_horasXsema
                        ,( convert (varchar, (select sum(a.vaxe_numHoras) 
                        from TB_VINC_Actividades a where pp.vpxp_codigo= a.vpxp_codigo and pp.vpxp_tipoParticipante=1 and a.vaxe_estado=1))) doc_horasCumpl
                        from TB_VINC_ParticipanteXproyecto pp
                        inner join docente d on d.doc_codigo= pp.vpxp_codParticipante and pp.vpxp_tipoParticipante=1
                        where pp.pv_codigo=" + pv_codigo;
            return llenar_ddl(query, "");
        }

        #endregion

    }
}
