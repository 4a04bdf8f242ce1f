/*
 * Reads and writes per-student class attendance in TB_MAE_ASISTENCIAXESTUDIANTE, and serves the
 * lookups around it: a teacher's current subject-parallels, enrolled students, class days and
 * hours, evaluation periods, report headers, absence totals and comma-joined mail lists. All
 * methods are static and build their SQL text by concatenation, passing numeric codes through
 * Codigo and free text through EscaparTexto before splicing them in. Most readers create a
 * conexion.conexion for a single query, close it on both paths and return null on any exception.
 * The writers look up matching rows and then update them, inserting in several cases, on the same
 * connection, and rethrow failures after closing. llenar_ddl instead builds its own SqlConnection
 * from ObtenerCadena, which assembles the connection string from AppSettings values decrypted by
 * ParametroCrypt and keeps it in the shared static str.
 */
using conexion;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Globalization;
using System.Configuration;
namespace Datos
{
    public class ingresoAsistenciaEstudiantes
    {
        /// <summary>
        /// Holds the connection string most recently built by ObtenerCadena, which assembles its
        /// result in this field and then returns it. Because the field is static, every call from
        /// any caller overwrites the same value.
        /// </summary>
        public static string str = null;


        // funcion para retornar un Dataset  de un recordset sql que se le envie a la funcion
        public static DataSet llenar_ddl(string sql, string cadena)
        {

            conexion.conexion con = new conexion.conexion();


            // Each call builds a new SqlConnection from the string ObtenerCadena assembles for
            // cadena, so cadena selects which suffixed AppSettings keys are read.
            // CargarAsistenciasEstudianteXdocente passes an empty name, which makes the suffixed
            // key and the plain key identical.
            SqlConnection concecccion = new SqlConnection(ingresoAsistenciaEstudiantes.ObtenerCadena(cadena));
            SqlCommand command = new SqlCommand(sql, concecccion);
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            System.Data.DataSet ds = new DataSet();
            // Fill opens the connection when it is closed and closes it again afterwards, so no
            // explicit Open is needed. Because no table name is given, the result lands in the
            // DataSet as a table named "Table".
            adapter.Fill(ds);
            return ds;

        }
        
        //SQL METODOS

        internal static string ObtenerCadena(string nombre)
        {
            // CONEXION SQL

            string puerto = "";
            // The port is optional. ParametroCrypt throws when the Puerto setting is blank or
            // cannot be read, and this catch turns that into an empty port, so the Data Source
            // carries no port suffix.
            try
            {
                puerto = ParametroCrypt("Puerto", nombre);
                if (puerto != "")
                    puerto = "," + puerto;
            }
            catch { puerto = ""; }

            // Example: Data decrypts to server S, Puerto to 1433 and Base to catalog C. Then
            // puerto becomes ",1433" and str becomes "Data Source=S,1433;Network
            // Library=DBMSSOCN;Initial Catalog=C;". With no port, the Network Library part is left
            // out. Data and Base are not wrapped in try, so a failure reading them throws to the
            // caller.
            str = "Data Source=" + ParametroCrypt("Data", nombre) + puerto + ";" + (puerto == "" ? "" : "Network Library=DBMSSOCN;") +
                "Initial Catalog=" + ParametroCrypt("Base", nombre) + ";";
            string username = "";
            // User is optional in the same way as the port. Any failure reading or decrypting it
            // leaves username empty and selects Integrated Security (Windows authentication)
            // below.
            try
            {
                username = ParametroCrypt("User", nombre);//nombre obtenido del archivo fuente.config
            }
            catch { username = ""; }

            if (username != "")
            {
                // When a user name exists, the password is also read through ParametroCrypt.
                // Unlike User, a failure reading Pwd is not caught here and propagates to the
                // caller.
                str = str + "User ID=" + username + ";Password=" + ParametroCrypt("Pwd", nombre) + ";";
            }
            else
            {
                str += "Integrated Security=SSPI;";
            }

            return str;
        }

        /// <summary>
        /// Decrypts one configuration value. The key comes from AppSettings "Crypt"+name (falling
        /// back to plain "Crypt"), and the ciphertext comes from Parametro(param, name). Both are
        /// then handed to RevEnc.Encode.Decriptar.
        /// </summary>
        internal static string ParametroCrypt(string param, string name)
        {
            string CryptO = "";
            string result = "";

            try
            {
                // AppSettings returns null for a missing key, so ToString throws and the catch
                // retries the shared key. If that key is missing too, the exception leaves this
                // method. Example: name "A" reads CryptA first, then Crypt.
                CryptO = ConfigurationManager.AppSettings["Crypt" + name].ToString();
            }
            catch
            {
                CryptO = ConfigurationManager.AppSettings["Crypt"].ToString();
            }

            string valor = "";
            valor = Parametro(param, name);
            // A blank stored value is rejected before decryption. ObtenerCadena catches this
            // exception for Puerto and User and treats those settings as absent; for Data, Base
            // and Pwd it reaches the caller.
            if (valor == "")
                throw new ArgumentNullException("No existe información a desencriptar");

            // The decrypted text is returned as is. Whatever Decriptar throws is not caught here.
            result = RevEnc.Encode.Decriptar(valor, CryptO);

            return result;

        }

        /// <summary>
        /// Reads a raw setting, preferring the key param+name over the plain param key: for param
        /// "Base" and name "A" it tries BaseA, then Base. The plain key's absence is not caught, so
        /// the resulting exception reaches the caller.
        /// </summary>
        internal static string Parametro(string param, string name)
        {
            string valor = "";
            try
            {
                valor = ConfigurationManager.AppSettings[param + name].ToString();
            }
            catch
            {
                valor = ConfigurationManager.AppSettings[param].ToString();
            }

            return valor;
        }

        // duplica las comillas simples de un texto que se inserta en una sentencia SQL
        private static string EscaparTexto(string valor)
        {
            // Doubles every single quote so that text placed between quotes in SQL stays one
            // literal: it's becomes it''s. Null passes through as null, which C# concatenation
            // then writes as an empty string, giving '' in the statement.
            return valor == null ? null : valor.Replace("'", "''");
        }

        // comprueba que un código que se inserta en una sentencia SQL sea un número entero
        private static string Codigo(string valor)
        {
            long numero;
            // Parses with NumberStyles.Integer and the invariant culture, which accepts
            // surrounding whitespace and a leading sign, then re-emits the parsed number: " +42 "
            // becomes "42" and "007" becomes "7". Null, empty, decimal, lettered or out-of-range
            // input fails TryParse and throws FormatException, so the returned text is always a
            // plain integer.
            if (!long.TryParse(valor, NumberStyles.Integer, CultureInfo.InvariantCulture, out numero))
                throw new FormatException("El código no es numérico");
            return numero.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the school, faculty and period details for one subject-parallel in a table named
        /// ESCUELA: names, period start and end dates, EXPER_PASE_NOTAS, and the school, faculty
        /// and period codes. Returns null when the code is not numeric or the query fails.
        /// </summary>
        public static DataSet getMaterias(string Vp_modulo, string MXPAR_CODIGO)
        {
            DataSet tab_materia = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", Vp_modulo);
                string Vp_sql = "SELECT ESC_NOMBRE,FAC_NOMBRE,PLEC_NOMBRE,PLE.plec_fecha_ini,PLE.plec_fecha_fin,EXPER_PASE_NOTAS , ESC.ESC_CODIGO,FAC.FAC_CODIGO,PLE.PLEC_CODIGO ";
                Vp_sql += "FROM MATERIAXPARALELO MxP,ESCUELAXPERIODO_LECTIVO EPL,ESCUELA ESC,FACULTAD FAC,PERIODO_LECTIVO PLE ";
                Vp_sql = Vp_sql + "WHERE MXPAR_CODIGO=" + Codigo(MXPAR_CODIGO);
                // These comma-join conditions chain MATERIAXPARALELO to ESCUELAXPERIODO_LECTIVO
                // through EXPER_CODIGO, then to school, faculty and period. Removing one would
                // multiply the result into a cross product.
                Vp_sql += " AND MxP.EXPER_CODIGO=EPL.EXPER_CODIGO AND ESC.ESC_CODIGO=EPL.ESC_CODIGO AND FAC.FAC_CODIGO=ESC.FAC_CODIGO AND PLE.PLEC_CODIGO=EPL.PLEC_CODIGO";
                tab_materia = con.consultar_ds(Vp_sql, "ESCUELA");

                // The connection is closed both here and in the catch. Every failure, including a
                // FormatException thrown by Codigo inside the try, is reduced to a null result
                // that callers must check. The methods below repeat this pattern.
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tab_materia = null;
            }

            return tab_materia;
        }

        public static DataSet getPeriodoEval(string Vp_modulo)
        {
            DataSet tab_Periodo_Eval = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", Vp_modulo);
                // The three evaluation-period codes are fixed in the SQL rather than taken from a
                // parameter. Rows come back in ascending code order in table PERIODOEVAL.
                string Vp_sql = "select *from periodo_evaluacion where peva_codigo in (15,16,17) order by peva_codigo asc ";
                tab_Periodo_Eval = con.consultar_ds(Vp_sql, "PERIODOEVAL");

                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tab_Periodo_Eval = null;
            }

            return tab_Periodo_Eval;
        }

        // retorna la lista de materias qud asignadas al docente 
        public static DataSet CargarMaterias(string Vp_modulo, int Vl_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", Vp_modulo);
                string Vp_sql = "SELECT MAT_NOMBRE +' / Paralelo : '+ PAR_NOMBRE MATPAR,MP.MXPAR_CODIGO,plec.plec_nombre ";
                Vp_sql += "FROM MATERIA M,CONTRATO C with (nolock),MATERIAXDOCENTE MD with (nolock),MATERIAXPARALELO MP with (nolock),MATERIAXMALLA MM with (nolock),ESCUELAXPERIODO_LECTIVO EPL with (nolock),PARALELO P, escuela E,facultad F , periodo_lectivo plec  ";
                // Only active teacher assignments (MXDOC_ESTADO 1) in school-periods with state 1
                // or 2 are included. The with (nolock) hints let these reads run without waiting
                // on locks held by writers.
                Vp_sql += "WHERE MD.MXDOC_ESTADO=1 AND EPL.EXPER_ESTADO IN(1,2) ";
                // Vl_codigo is an int, so it is appended directly without going through Codigo.
                Vp_sql += " AND C.DOC_CODIGO=" + Vl_codigo;
                Vp_sql += " and c.con_codigo=md.con_codigo and md.mxpar_codigo=mp.mxpar_codigo and mp.par_codigo=p.par_codigo";
                Vp_sql += " and mp.mxmal_codigo=mm.mxmal_codigo and mm.mat_codigo=m.mat_codigo and c.exper_codigo=mp.exper_codigo";
                Vp_sql += " and E.esc_codigo = EPL.esc_codigo and E.fac_codigo = F.fac_codigo ";
                // Only periods whose start and end window contains the server's current date
                // (GETDATE) are listed, newest start first, so outside any running period the
                // table is empty. Each row pairs a display text in MATPAR, such as "Math /
                // Paralelo : A", with the MXPAR_CODIGO it stands for.
                Vp_sql += " and mp.exper_codigo=epl.exper_codigo and plec.plec_codigo= epl.plec_codigo and GETDATE () between plec.plec_fecha_ini and plec.plec_fecha_fin ";
                Vp_sql += " order by plec.plec_fecha_ini desc ";
                tabla = con.consultar_ds(Vp_sql, "materia");

                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }


        // retorna los períodos de evaluación qud asignados a una materiax paralelo 
        public static DataSet getPeriodosEvaluacion(string lbs ,string lbc, string Vp_modulo, string MXPAR_CODIGO)
        {
            DataSet tab_materia = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                // lbs and lbc are passed to conectar as its first two arguments, where the other
                // methods here pass empty strings or fixed text.
                con.conectar(lbs, lbc, Vp_modulo);
                // DISTINCT collapses the several PARCIAL_PERIODO rows an evaluation period can
                // have for the same parallel into one row per period. Rows are listed highest
                // PEVA_CODIGO first.
                string Vp_sql = "SELECT DISTINCT PE.PEVA_CODIGO,PEVA_NOMBRE ";
                Vp_sql += "FROM PERIODO_EVALUACION PE,PARCIAL_PERIODO PP ";
                Vp_sql = Vp_sql + "WHERE MXPAR_CODIGO=" + Codigo(MXPAR_CODIGO);
                Vp_sql += " AND PE.PEVA_CODIGO=PP.PEVA_CODIGO";
                Vp_sql += " ORDER BY PE.PEVA_CODIGO DESC";
                tab_materia = con.consultar_ds(Vp_sql, "PERIODO_EVALUACION");

                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tab_materia = null;
            }

            return tab_materia;
        }


        // lista los estudiantes de una materiax paralelo 
        public static DataSet CargarEstudiantesMateria(string Vp_modulo, string mxpar_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();

            try
            {
                con.conectar("", "", Vp_modulo);
                string Vp_sql = "select MxE.mxest_codigo, mxest_estado,";
                // NOMBRE joins both surnames and both given names with spaces, replacing null
                // parts with empty text. A student with no second name therefore gets a doubled
                // space rather than a null name, and rows are sorted by this text.
                Vp_sql += "isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') NOMBRE";
                Vp_sql += " from materiaxestudiante MxE,matricula MTR,escuelaxestudiante ExE,estudiante EST ";
                // Students whose mxest_estado is 2, 3, 5 or 9, or whose matr_pago is not 1, 3 or
                // 0, are left out. The same pair of filters recurs in several other student lists
                // in this class.
                Vp_sql += "where mxest_estado not in(2,3,5,9)";
                Vp_sql = Vp_sql + " and MxE.mxpar_codigo=" + Codigo(mxpar_codigo);
                Vp_sql += " and MTR.matr_codigo=MxE.matr_codigo and ExE.exest_codigo=MTR.exest_codigo and ExE.est_codigo=EST.est_codigo";
                Vp_sql += " and matr_pago in(1,3,0)";
                Vp_sql += " order by NOMBRE";
                // The result is merged into a fresh DataSet, so the caller receives a table named
                // ESTUDIANTE inside a DataSet created by this method.
                tabla.Merge(con.consultar_ds(Vp_sql, "ESTUDIANTE"));
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        /// <summary>
        /// Returns the same student list as CargarEstudiantesMateria, narrowed to students with a
        /// materiaxestudiante_log entry for the same matricula whose sts_proceso is 'I' and whose
        /// fec_proceso falls no later than one day after the start of period plec_codigo. Here
        /// conectar receives three empty strings.
        /// </summary>
        public static DataSet CargarEstudiantesFiltroFecha(string mxpar_codigo, string plec_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();

            try
            {
                con.conectar("", "", "");
                string Vp_sql = "select MxE.mxest_codigo, MxE.mxest_estado,";
                Vp_sql += "isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') NOMBRE";
                Vp_sql += " from materiaxestudiante MxE,matricula MTR,escuelaxestudiante ExE,estudiante EST , materiaxestudiante_log lg, periodo_lectivo ple ";
                Vp_sql += "where MxE.mxest_estado not in(2,3,5,9)";
                Vp_sql = Vp_sql + " and MxE.mxpar_codigo=" + Codigo(mxpar_codigo);
                Vp_sql += " and MTR.matr_codigo=MxE.matr_codigo and ExE.exest_codigo=MTR.exest_codigo and ExE.est_codigo=EST.est_codigo";
                Vp_sql += " and matr_pago in(1,3,0)";
                Vp_sql += " and lg.mxest_codigo=MxE.mxest_codigo ";
                // In SQL Server, adding 1 to a datetime adds one day. A log entry dated on the
                // period's start day, or the day after it at the same or an earlier time, passes
                // this condition.
                Vp_sql = Vp_sql + " and lg.matr_codigo=MTR.matr_codigo and lg.sts_proceso='I' and lg.fec_proceso<=(ple.plec_fecha_ini+1) and ple.plec_codigo=" + Codigo(plec_codigo);
                Vp_sql += " order by NOMBRE";
                tabla.Merge(con.consultar_ds(Vp_sql, "ESTUDIANTE"));
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }
        /// <summary>
        /// Lists the attendance rows recorded on one date for one subject-parallel, with the
        /// student's name and display-ready columns, in table ASISTENCIAXESTUDIANTE. It connects
        /// with "DOCENTES" as the third conectar argument and returns null on failure.
        /// </summary>
        public static DataSet ConsultarReporteAsistenciaEstudiantes(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, DateTime astxest_fecha
          , string mxpar_codigo)
        {

            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();

            try
            {
                con.conectar("", "", "DOCENTES");
                // Derived columns work as follows. justificacion is SI when astxest_motivo is
                // neither null nor empty. estado_Asistencia is PRESENTE for astxest_estado 1 and
                // FALTA for anything else, including null. astxest_horaIni becomes an hour range,
                // so 07:15 gives "7 - 8". rechazo maps astxest_preActivado 0, 1 and 2 to APROBADO,
                // PENDIENTE and RECHAZADO, and any other value to null.
                string Vp_sql = @" select ast.mxest_codigo, isnull(est_apellido1, '') + ' ' + isnull(est_apellido2, '') + ' ' + isnull(est_nombre1, '') + ' ' + isnull(est_nombre2, '') nomb_est
                        ,case when ast.astxest_motivo is null or ast.astxest_motivo ='' then 'NO' else 'SI' end as justificacion,  case when ast.astxest_estado=1 then 'PRESENTE' else 'FALTA' end as estado_Asistencia , convert(varchar, DATEPART(HOUR, ast.astxest_horaIni))+' - ' +convert(varchar,DATEPART(HOUR,DATEADD(HOUR,1,ast.astxest_horaIni))) as astxest_horaIni , ast.astxest_fecha , ast.astxest_motivo 
                        ,case when ast.astxest_preActivado =0 then 'APROBADO' else case when ast.astxest_preActivado =1 then 'PENDIENTE' ELSE case when ast.astxest_preActivado =2 then 'RECHAZADO'  end END END as rechazo, ast.astxest_motivoRechazo
                        from materiaxestudiante MxE,matricula MTR, escuelaxestudiante ExE,estudiante EST, TB_MAE_ASISTENCIAXESTUDIANTE ast
                        where mxest_estado not in(2,3)  
                        and MTR.matr_codigo = MxE.matr_codigo
                        and ExE.exest_codigo = MTR.exest_codigo
                        and ExE.est_codigo = EST.est_codigo
                        and matr_pago in(1,3,0) 
                        and ast.mxest_codigo = MxE.mxest_codigo
                        and MxE.mxpar_codigo =" + Codigo(mxpar_codigo) + " and ast.astxest_fecha ='" + astxest_fecha.ToString("dd/MM/yyyy") + "' order by nomb_est,astxest_horaIni";

                tabla = con.consultar_ds(Vp_sql, "ASISTENCIAXESTUDIANTE");

                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                tabla = null;
                if (con != null)
                    con.cerrar();

            }

            return tabla;
        }

        /// <summary>
        /// Returns each student's stored absence count fmxest_nfalta for evaluation period
        /// peva_codigo. The joins keep only students with at least one attendance row in a period
        /// linked to that evaluation period through TB_MAE_FXPERIODOEVALUACION. GROUP BY then folds
        /// the many attendance rows per student back into one row per student and count.
        /// </summary>
        public static DataSet CargarTotalFaltasEstudiantesMateria(string Vp_modulo, string mxpar_codigo, string peva_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();

            try
            {
                con.conectar("", "", Vp_modulo);
                // Both codes are normalised before the verbatim SQL string is built, so a
                // non-numeric value lands in the catch and yields null.
                mxpar_codigo = Codigo(mxpar_codigo);
                peva_codigo = Codigo(peva_codigo);
                string Vp_sql = @"select MxE.mxest_codigo, 
                            isnull(est_apellido1, '') + ' ' + isnull(est_apellido2, '') + ' ' + isnull(est_nombre1, '') + ' ' + isnull(est_nombre2, '') NOMBRE , fl.fmxest_nfalta 
                            from materiaxestudiante MxE, matricula MTR,escuelaxestudiante ExE, estudiante EST, TB_MAE_ASISTENCIAXESTUDIANTE ast, falta_materiaxestudiante fl ,TB_MAE_FXPERIODOEVALUACION fpeva 
                            where mxest_estado not in(2,3)           
							and MxE.mxpar_codigo = " + mxpar_codigo + @" and MTR.matr_codigo = MxE.matr_codigo and ExE.exest_codigo = MTR.exest_codigo and ExE.est_codigo = EST.est_codigo 
                            and matr_pago in(1,3,0) 
                            and fl.mxest_codigo = ast.mxest_codigo and MxE.mxest_codigo = ast.mxest_codigo 
                            and fpeva.peva_codigo=fl.peva_codigo and ast.plec_codigo=fpeva.plec_codigo 
                            and fl.peva_codigo = " + peva_codigo + @" group by MxE.mxest_codigo, isnull(est_apellido1, '') + ' ' + isnull(est_apellido2, '') + ' ' + isnull(est_nombre1, '') + ' ' + isnull(est_nombre2, '') ,fl.fmxest_nfalta
                            order by NOMBRE";

                tabla.Merge(con.consultar_ds(Vp_sql, "ESTUDIANTE"));
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
               
                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }


        /// <summary>
        /// Returns every row of the dia table, ordered by dia_codigo, in table dias_materia. The
        /// query has no filter.
        /// </summary>
        public static DataSet CargarHorario(string lbs, string lbc, string Vp_modulo, string mxpar_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();

            try
            {

                con.conectar(lbs, lbc, Vp_modulo);


                string Vp_sql = " select  dia.dia_codigo, dia.dia_nombre ";
                Vp_sql += " from dia  ";
                Vp_sql += " order by dia.dia_codigo asc ";



                tabla.Merge(con.consultar_ds(Vp_sql, "dias_materia"));
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        /// <summary>
        /// Finds the distinct weekdays on which mxpar_codigo has a schedule, by joining its
        /// materiaxhorario rows to horario and dia. Ordering is alphabetical by dia_nombre, not by
        /// day code.
        /// </summary>
        public static DataSet CargarDias(string Vp_modulo, string mxpar_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();

            try
            {
                con.conectar("", "", Vp_modulo);


                string Vp_sql = " select  distinct hor.dia_codigo, dia.dia_nombre ";
                Vp_sql += " from materiaxhorario mxhor inner join horario hor on hor.hor_codigo= mxhor.hor_codigo  inner join dia on dia.dia_codigo= hor.dia_codigo ";
                Vp_sql = Vp_sql + " where mxhor.mxpar_codigo= " + Codigo(mxpar_codigo);
                Vp_sql += " order by dia_nombre asc ";


                tabla.Merge(con.consultar_ds(Vp_sql, "dias_semana"));
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        /// <summary>
        /// Lists the asistencia_materia rows with axmat_estado 2 for the parallel's schedule slots,
        /// oldest axmat_fecha_ini first, in table dias_validos.
        /// </summary>
        public static DataSet ConsultarHorarios(string Vp_modulo, string mxpar_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();

            try
            {
                con.conectar("", "", Vp_modulo);


                string Vp_sql = " select distinct  mxhor.mxhor_codigo , axmat.axmat_fecha_ini, axmat.axmat_estado,axmat.axmat_observacion";
                Vp_sql += " from materiaxhorario mxhor inner join horario hor on hor.hor_codigo= mxhor.hor_codigo  inner join dia on dia.dia_codigo= hor.dia_codigo inner join  asistencia_materia axmat on axmat.mxhor_codigo= mxhor.mxhor_codigo ";
                Vp_sql = Vp_sql + " where mxhor.mxpar_codigo= " + Codigo(mxpar_codigo);
                Vp_sql += " and axmat.axmat_estado=2";
                Vp_sql += " order by axmat.axmat_fecha_ini asc ";


                tabla.Merge(con.consultar_ds(Vp_sql, "dias_validos"));
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        /// <summary>
        /// Returns the same rows as ConsultarHorarios, without DISTINCT, and with axmat_fecha_ini
        /// converted by CONVERT style 103 into dd/mm/yyyy text. Rows are sorted by weekday name in
        /// table dias_feriados, and the date column comes back as a string, not a date.
        /// </summary>
        public static DataSet ConsultarFechasFeriado(string Vp_modulo, string mxpar_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();

            try
            {
                con.conectar("", "", Vp_modulo);


                string Vp_sql = " select  mxhor.mxhor_codigo , CONVERT(VARCHAR(24),axmat.axmat_fecha_ini,103) as axmat_fecha_ini, axmat.axmat_estado,axmat.axmat_observacion";
                Vp_sql += " from materiaxhorario mxhor inner join horario hor on hor.hor_codigo= mxhor.hor_codigo  inner join dia on dia.dia_codigo= hor.dia_codigo inner join  asistencia_materia axmat on axmat.mxhor_codigo= mxhor.mxhor_codigo ";
                Vp_sql = Vp_sql + " where mxhor.mxpar_codigo= " + Codigo(mxpar_codigo);
                Vp_sql += " and axmat.axmat_estado=2";
                Vp_sql += " order by dia_nombre asc ";


                tabla.Merge(con.consultar_ds(Vp_sql, "dias_feriados"));
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }


        /// <summary>
        /// Returns the parallel's schedule slots with start and end times as decimal hours and
        /// their difference. For example, 07:30 to 09:00 gives calcHoraIni 7.5, calcHoraFin 9.0 and
        /// diff_horas 1.5. Minutes are divided by 60.0 so the SQL uses decimal rather than integer
        /// division, and seconds are ignored.
        /// </summary>
        public static DataSet getHorarioxDia(string Vp_modulo, string mxpar_codigo, string dia_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", Vp_modulo);
                string Vp_sql = " select   hor_hora_ini , hor_hora_fin ,mxhor.mxhor_codigo, hor.dia_codigo, dia.dia_nombre ";
                Vp_sql += " ,(DATEPART(HOUR, hor_hora_fin)  + (DATEPART(MINUTE, hor_hora_fin)/60.0))-(DATEPART(HOUR, hor_hora_ini) +(DATEPART(MINUTE, hor_hora_ini)/60.0) )  as diff_horas ";
                Vp_sql += " , (DATEPART(HOUR, hor_hora_ini) + (DATEPART(MINUTE, hor_hora_ini) / 60.0)) as calcHoraIni, (DATEPART(HOUR, hor_hora_fin) + (DATEPART(MINUTE, hor_hora_fin) / 60.0)) as calcHoraFin ";
                Vp_sql += " from materiaxhorario mxhor inner join horario hor on hor.hor_codigo= mxhor.hor_codigo  inner join dia on dia.dia_codigo= hor.dia_codigo ";
                Vp_sql = Vp_sql + " where mxhor.mxpar_codigo= " + Codigo(mxpar_codigo);
                // A blank dia_codigo returns every day's slots. Otherwise the value must be
                // numeric, and a non-numeric one makes the method return null.
                if (!string.IsNullOrWhiteSpace(dia_codigo))
                    Vp_sql = Vp_sql + " and  hor.dia_codigo= " + Codigo(dia_codigo);
                Vp_sql += " order by hor_hora_ini asc ";
                tabla.Merge(con.consultar_ds(Vp_sql, "horas_materia"));
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }



        /// <summary>
        /// Writes one attendance row keyed by teacher, school, faculty, period, subject-parallel,
        /// evaluation period, schedule code, student code and date. Every code passes through
        /// Codigo before the try, so a non-numeric one throws FormatException to the caller before
        /// any connection is made.
        /// </summary>
        public static bool registroAsistenciaEst(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxpar_codigo, string peva_codigo, string hor_codigo, string est_codigo, string astxest_motivo, DateTime astxest_fecha, string astxest_estado, string usu_codigo)
        {
            bool exito = true;
            conexion.conexion con = new conexion.conexion();
            DataSet tabla = new DataSet();
            // The reason is quote-escaped because it sits inside '...' in sql2 and sql3. A null
            // reason is written as an empty string.
            astxest_motivo = EscaparTexto(astxest_motivo);
            doc_codigo = Codigo(doc_codigo);
            esc_codigo = Codigo(esc_codigo);
            fac_codigo = Codigo(fac_codigo);
            plec_codigo = Codigo(plec_codigo);
            mxpar_codigo = Codigo(mxpar_codigo);
            peva_codigo = Codigo(peva_codigo);
            hor_codigo = Codigo(hor_codigo);
            est_codigo = Codigo(est_codigo);
            astxest_estado = Codigo(astxest_estado);
            // sql1, sql2 and sql3 share the same key columns and the same dd/MM/yyyy date text, so
            // the existence check and the write refer to the same rows. Changing a key in one
            // statement requires the same change in the other two.
            string sql1 = "select *from TB_MAE_ASISTENCIAXESTUDIANTE  where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxpar_codigo =" + mxpar_codigo + " and peva_codigo =" + peva_codigo + " and hor_codigo =" + hor_codigo + " and est_codigo =" + est_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "'";
            string sql2 = "update TB_MAE_ASISTENCIAXESTUDIANTE set astxest_estado= " + astxest_estado + " , astxest_motivo='" + astxest_motivo + "' where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxpar_codigo =" + mxpar_codigo + " and peva_codigo =" + peva_codigo + " and hor_codigo =" + hor_codigo + " and est_codigo =" + est_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "'";
            string sql3 = "INSERT INTO [TB_MAE_ASISTENCIAXESTUDIANTE] ([doc_codigo],[esc_codigo],[fac_codigo],[plec_codigo],[mxpar_codigo],[peva_codigo],[hor_codigo],[est_codigo],[astxest_fecha],[astxest_estado],[astxest_motivo]) VALUES(" + doc_codigo + "," + esc_codigo + "," + fac_codigo + "," + plec_codigo + "," + mxpar_codigo + "," + peva_codigo + "," + hor_codigo + "," + est_codigo + ",'" + astxest_fecha.ToString("dd/MM/yyyy") + "'," + astxest_estado + ",'" + astxest_motivo + "')";


            try
            {
                con.conectar("estudiante", "", "");
                tabla = con.consultar_ds(sql1, "verificaRegistroAsistencia");
                // If any matching row exists, the update sets estado and motivo on every matching
                // row; otherwise one new row is inserted. The lookup and the write run as separate
                // statements on the same connection.
                if (tabla.Tables["verificaRegistroAsistencia"].Rows.Count > 0)
                {
                    con.EjecutaSQL(sql2);
                }
                else
                {
                    con.EjecutaSQL(sql3);
                }
                if (con != null)
                    con.cerrar();
            }
            catch (SystemException e)
            {
                // SystemException also covers the data-access errors. The connection is closed and
                // the exception rethrown, so the method returns true whenever it returns normally.
                if (con != null)
                    con.cerrar();
                exito = false;
                throw e;
            }

            return exito;
        }

        //Actualiza la asistencia
        public static bool UpdateAsistenciaEstListaCompleta(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxhor_codigo, string mxpar_codigo
            , string astxest_motivo, DateTime astxest_fecha, string astxest_estado, string usu_codigo, DateTime astxest_horaIni)
        {
            // Updates, for a whole class list at once, every attendance row with the given
            // teacher, school, faculty, period and schedule slot on one date and start time whose
            // student belongs to mxpar_codigo. It never inserts: with no matching rows, nothing
            // changes and it still returns true.
            bool exito = true;
            conexion.conexion con = new conexion.conexion();
            DataSet tabla = new DataSet();
            astxest_motivo = EscaparTexto(astxest_motivo);
            doc_codigo = Codigo(doc_codigo);
            esc_codigo = Codigo(esc_codigo);
            fac_codigo = Codigo(fac_codigo);
            plec_codigo = Codigo(plec_codigo);
            mxhor_codigo = Codigo(mxhor_codigo);
            mxpar_codigo = Codigo(mxpar_codigo);
            astxest_estado = Codigo(astxest_estado);
            // The joins through materiaxestudiante to materiaxparalelo restrict rows to students
            // of mxpar_codigo. astxest_horaIni is appended with DateTime's default ToString, so
            // that literal follows the current culture's date and time format.
            string sql1 = "select TB_MAE_ASISTENCIAXESTUDIANTE.astxest_codigo from TB_MAE_ASISTENCIAXESTUDIANTE "
                + " inner join "
                + " materiaxestudiante "
                + "  mxest on mxest.mxest_codigo= TB_MAE_ASISTENCIAXESTUDIANTE.mxest_codigo "
                + " inner join "
                + " materiaxparalelo mxpar on mxpar.mxpar_codigo = mxest.mxpar_codigo "
                + "  where TB_MAE_ASISTENCIAXESTUDIANTE.doc_codigo=" + doc_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.esc_codigo =" + esc_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.fac_codigo =" + fac_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.plec_codigo =" + plec_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.mxhor_codigo =" + mxhor_codigo + " and mxpar.mxpar_codigo =" + mxpar_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.astxest_fecha = '" + astxest_fecha.ToString("dd/MM/yyyy") + "' and TB_MAE_ASISTENCIAXESTUDIANTE.astxest_horaIni='" + astxest_horaIni + "'";

            // UPDATE ... FROM applies the same joins and conditions as sql1 and sets estado and
            // motivo on every matched row in one statement.
            string sql2 = "update TB_MAE_ASISTENCIAXESTUDIANTE set TB_MAE_ASISTENCIAXESTUDIANTE.astxest_estado= " + astxest_estado + " , TB_MAE_ASISTENCIAXESTUDIANTE.astxest_motivo='" + astxest_motivo + "'";
            // astxest_fechaModif receives only today's date, as dd/MM/yyyy text, with no time of
            // day.
            sql2 += ", TB_MAE_ASISTENCIAXESTUDIANTE.astxest_fechaModif='" + DateTime.Now.ToString("dd/MM/yyyy") + "'";
            sql2 += " from TB_MAE_ASISTENCIAXESTUDIANTE inner join "
                + " materiaxestudiante "
                + "  mxest on mxest.mxest_codigo= TB_MAE_ASISTENCIAXESTUDIANTE.mxest_codigo "
                + " inner join "
                + " materiaxparalelo mxpar on mxpar.mxpar_codigo = mxest.mxpar_codigo "
                + "  where TB_MAE_ASISTENCIAXESTUDIANTE.doc_codigo=" + doc_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.esc_codigo =" + esc_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.fac_codigo =" + fac_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.plec_codigo =" + plec_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.mxhor_codigo =" + mxhor_codigo + " and mxpar.mxpar_codigo =" + mxpar_codigo + " and TB_MAE_ASISTENCIAXESTUDIANTE.astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' and TB_MAE_ASISTENCIAXESTUDIANTE.astxest_horaIni='" + astxest_horaIni + "'";



            try
            {
                con.conectar("estudiante", "", "");
                tabla = con.consultar_ds(sql1, "verificaRegistroAsistencia");
                if (tabla.Tables["verificaRegistroAsistencia"].Rows.Count > 0)
                {
                    con.EjecutaSQL(sql2);
                }
                if (con != null)
                    con.cerrar();
            }
            catch (SystemException e)
            {
                if (con != null)
                    con.cerrar();
                exito = false;
                throw e;
            }

            return exito;
        }

        //Update Activar el registro de Ausencias por Estudiante
        public static bool UpdatePreactivadoEst(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxhor_codigo, string mxest_codigo, DateTime astxest_fecha, DateTime astxest_horaIni
            , string astxest_preActivado, string astxest_motivo)
        {
            bool exito = true;
            conexion.conexion con = new conexion.conexion();
            DataSet tabla = new DataSet();
            // Records a student's request state (astxest_preActivado) and reason for one slot,
            // date and start hour. Codes are checked before the try, so a non-numeric one throws
            // to the caller.
            astxest_motivo = EscaparTexto(astxest_motivo);
            doc_codigo = Codigo(doc_codigo);
            esc_codigo = Codigo(esc_codigo);
            fac_codigo = Codigo(fac_codigo);
            plec_codigo = Codigo(plec_codigo);
            mxhor_codigo = Codigo(mxhor_codigo);
            mxest_codigo = Codigo(mxest_codigo);
            astxest_preActivado = Codigo(astxest_preActivado);
            string sql1 = "select *from TB_MAE_ASISTENCIAXESTUDIANTE  where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxhor_codigo =" + mxhor_codigo + " and mxest_codigo =" + mxest_codigo + " and astxest_fecha = '" + astxest_fecha.ToString("dd/MM/yyyy") + "' and astxest_horaIni='" + astxest_horaIni + "'";
            // An existing row gets its reason replaced, its rejection reason cleared and its
            // preActivado set, so a later request drops the earlier rejection text.
            // ConsultarReporteAsistenciaEstudiantes reads preActivado 0, 1 and 2 as APROBADO,
            // PENDIENTE and RECHAZADO.
            string sql2 = "update TB_MAE_ASISTENCIAXESTUDIANTE set astxest_motivoRechazo='', astxest_motivo='" + astxest_motivo + "', astxest_preActivado= " + astxest_preActivado + " where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxhor_codigo =" + mxhor_codigo + " and mxest_codigo =" + mxest_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' and astxest_horaIni='" + astxest_horaIni + "'";
            // When no row exists, one is inserted with astxest_activado 2 and the given
            // preActivado and reason. No astxest_estado value is supplied.
            string sql3 = @"insert into TB_MAE_ASISTENCIAXESTUDIANTE (doc_codigo,esc_codigo,fac_codigo,plec_codigo,mxhor_codigo,mxest_codigo,astxest_fecha,astxest_horaIni,astxest_preActivado,astxest_activado, astxest_motivo)
                                                        values(" + doc_codigo + "," + esc_codigo + "," + fac_codigo + "," + plec_codigo + "," + mxhor_codigo + "," + mxest_codigo + ",'" + astxest_fecha.ToString("dd/MM/yyyy") + "','" + astxest_horaIni + "'," + astxest_preActivado + ",2,'" + astxest_motivo + "')";


            try
            {
                con.conectar("estudiante", "", "");
                tabla = con.consultar_ds(sql1, "verificaPreactivadoAsistencia");
                // The branch depends only on whether the lookup returned rows: update when one or
                // more rows exist, insert otherwise.
                if (tabla.Tables["verificaPreactivadoAsistencia"].Rows.Count > 0)
                {
                    con.EjecutaSQL(sql2);
                }
                else
                {
                    con.EjecutaSQL(sql3);
                }
                if (con != null)
                    con.cerrar();
            }
            catch (SystemException e)
            {
                if (con != null)
                    con.cerrar();
                exito = false;
                throw e;
            }

            return exito;
        }


        //  UPDATE paraque el docente pueda actualizar la asistencia 

        public static bool UpdateAsistenciaEst(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxhor_codigo, string mxest_codigo
            , string astxest_motivo, DateTime astxest_fecha, string astxest_estado, string usu_codigo, DateTime astxest_horaIni)
        {
            // Lets the teacher set a student's attendance state for one slot, date and start hour,
            // updating the existing row or inserting a new one. Both paths set astxest_activado to
            // 2.
            bool exito = true;
            conexion.conexion con = new conexion.conexion();
            DataSet tabla = new DataSet();
            astxest_motivo = EscaparTexto(astxest_motivo);
            doc_codigo = Codigo(doc_codigo);
            esc_codigo = Codigo(esc_codigo);
            fac_codigo = Codigo(fac_codigo);
            plec_codigo = Codigo(plec_codigo);
            mxhor_codigo = Codigo(mxhor_codigo);
            mxest_codigo = Codigo(mxest_codigo);
            astxest_estado = Codigo(astxest_estado);
            string sql1 = "select *from TB_MAE_ASISTENCIAXESTUDIANTE  where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxhor_codigo =" + mxhor_codigo + " and mxest_codigo =" + mxest_codigo + " and astxest_fecha = '" + astxest_fecha.ToString("dd/MM/yyyy") + "' and astxest_horaIni='" + astxest_horaIni + "'";
            string sql2 = "update TB_MAE_ASISTENCIAXESTUDIANTE set astxest_estado= " + astxest_estado;
            string fecbd = DateTime.Now.ToString("dd/MM/yyyy");
            string fecfil = astxest_fecha.ToString("dd/MM/yyyy");
            // A blank reason leaves the stored astxest_motivo unchanged; a non-blank reason
            // replaces it.
            if (!string.IsNullOrWhiteSpace(astxest_motivo))
                sql2 = sql2 + " , astxest_motivo='" + astxest_motivo + "'";
            sql2 += @",astxest_activado = '2'";

            // The update also stamps astxest_fechaModif with today's date as dd/MM/yyyy text,
            // using the same key conditions as sql1.
            sql2 = sql2 + ", astxest_fechaModif='" + DateTime.Now.ToString("dd/MM/yyyy") + "' where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxhor_codigo =" + mxhor_codigo + " and mxest_codigo =" + mxest_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' and astxest_horaIni='" + astxest_horaIni + "'";
            // The insert formats astxest_horaIni explicitly as dd/MM/yyyy HH:mm:ss and supplies no
            // reason column.
            string sql3 = @"INSERT INTO [TB_MAE_ASISTENCIAXESTUDIANTE] ([doc_codigo],[esc_codigo],[fac_codigo],[plec_codigo],[mxhor_codigo],[mxest_codigo],[astxest_fecha],[astxest_estado],[astxest_activado],[astxest_horaIni]) VALUES(" + doc_codigo + "," + esc_codigo + "," + fac_codigo + "," + plec_codigo + "," + mxhor_codigo + "," + mxest_codigo + ",'" + astxest_fecha.ToString("dd/MM/yyyy") + "'," + astxest_estado + ",'2','" + astxest_horaIni.ToString("dd/MM/yyyy HH:mm:ss") + "' )";


            try
            {
                con.conectar("estudiante", "", "");
                tabla = con.consultar_ds(sql1, "verificaRegistroAsistencia");
                if (tabla.Tables["verificaRegistroAsistencia"].Rows.Count > 0)
                {
                    con.EjecutaSQL(sql2);
                }
                else
                {
                    con.EjecutaSQL(sql3);
                }
                if (con != null)
                    con.cerrar();
            }
            catch (SystemException e)
            {
                if (con != null)
                    con.cerrar();
                exito = false;
                throw e;
            }

            return exito;
        }

        //  UPDATE LA COLUMNA DE ESTADO PARA QUE YA NO SE PUEDA EDITAR
        public static bool UpdateEstadoEst(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxest_codigo
            , string usu_codigo, string activado, DateTime astxest_fecha)
        {
            // Sets astxest_activado to the given numeric value on every attendance row of one
            // student for one teacher, school, faculty, period and date, across all slots and
            // hours of that day.
            bool exito = true;
            conexion.conexion con = new conexion.conexion();
            DataSet tabla = new DataSet();
            doc_codigo = Codigo(doc_codigo);
            esc_codigo = Codigo(esc_codigo);
            fac_codigo = Codigo(fac_codigo);
            plec_codigo = Codigo(plec_codigo);
            mxest_codigo = Codigo(mxest_codigo);
            activado = Codigo(activado);
            string sql1 = "select *from TB_MAE_ASISTENCIAXESTUDIANTE  where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo +"  and mxest_codigo =" + mxest_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "'";
            string sql2 = "update TB_MAE_ASISTENCIAXESTUDIANTE set  astxest_activado=" + activado + " where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + "  and mxest_codigo =" + mxest_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "'";


            try
            {
                con.conectar("estudiante", "", "");
                tabla = con.consultar_ds(sql1, "RegistroEsatoAsistencia");
                // When no such row exists, nothing is written and the method still returns true.
                if (tabla.Tables["RegistroEsatoAsistencia"].Rows.Count > 0)
                {
                    con.EjecutaSQL(sql2);
                }
                else
                {

                }
                if (con != null)
                    con.cerrar();
            }
            catch (SystemException e)
            {
                if (con != null)
                    con.cerrar();
                exito = false;
                throw e;
            }

            return exito;
        }

        /// <summary>
        /// Returns the attendance row for one student, slot, date and start hour in table
        /// verificaRegistroAsistencia. With insert false, a missing row yields an empty table. Any
        /// failure, including a non-numeric code, returns null.
        /// </summary>
        public static DataSet getAsistenciasxEst(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxhor_codigo, string mxest_codigo, DateTime astxest_fecha, bool insert
            , DateTime hora_Clase, string motivo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            motivo = EscaparTexto(motivo);
            try
            {
                con.conectar("estudiante", "", "");
                doc_codigo = Codigo(doc_codigo);
                esc_codigo = Codigo(esc_codigo);
                fac_codigo = Codigo(fac_codigo);
                plec_codigo = Codigo(plec_codigo);
                mxhor_codigo = Codigo(mxhor_codigo);
                mxest_codigo = Codigo(mxest_codigo);
                string Vp_sql = "select *from TB_MAE_ASISTENCIAXESTUDIANTE  where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxhor_codigo =" + mxhor_codigo + " and mxest_codigo =" + mxest_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' and astxest_horaIni='" + hora_Clase + "'";
                tabla = con.consultar_ds(Vp_sql, "verificaRegistroAsistencia");
                string act = "2";
                string Vp_sql_ingreso = @"INSERT INTO [TB_MAE_ASISTENCIAXESTUDIANTE] ([doc_codigo],[esc_codigo],[fac_codigo],[plec_codigo],[mxhor_codigo],[mxest_codigo],[astxest_fecha],[astxest_estado],[astxest_horaIni],[astxest_activado],[astxest_motivo]) VALUES(" + doc_codigo + "," + esc_codigo + "," + fac_codigo + "," + plec_codigo + "," + mxhor_codigo + "," + mxest_codigo + ",'" + astxest_fecha.ToString("dd/MM/yyyy") + "','1' ,'" + hora_Clase + "','" + act + "','" + motivo + "')";

                // When insert is true and the lookup found no row, a default row with
                // astxest_estado 1, astxest_activado 2 and the given reason is inserted, and the
                // select is run again so the returned table contains the new row. A null lookup
                // result counts as no row.
                if (insert && (tabla == null || !(tabla.Tables["verificaRegistroAsistencia"].Rows.Count > 0)))
                {
                    con.EjecutaSQL(Vp_sql_ingreso);
                    tabla = con.consultar_ds(Vp_sql, "verificaRegistroAsistencia");

                }
                if (con != null)
                    con.cerrar();
            }
            catch (Exception e)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        //Consulta el estado del preactivado
        public static DataSet getPreactivarAsistenciasxEst(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxhor_codigo, string mxest_codigo, DateTime astxest_fecha, DateTime hora_Clase)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("estudiante", "", "");
                doc_codigo = Codigo(doc_codigo);
                esc_codigo = Codigo(esc_codigo);
                fac_codigo = Codigo(fac_codigo);
                plec_codigo = Codigo(plec_codigo);
                mxhor_codigo = Codigo(mxhor_codigo);
                mxest_codigo = Codigo(mxest_codigo);
                // coalesce turns a null astxest_preActivado into 0, so a row with no recorded
                // request reads as 0. When no row exists at all, the table is empty rather than
                // holding a 0.
                string Vp_sql = "select coalesce(astxest_preActivado,0) as astxest_preActivado from TB_MAE_ASISTENCIAXESTUDIANTE  where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxhor_codigo =" + mxhor_codigo + " and mxest_codigo =" + mxest_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' and astxest_horaIni='" + hora_Clase + "'";
                tabla = con.consultar_ds(Vp_sql, "verificaRegistroPreactivadoAsistencia");
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }


        public static DataSet getAsistenciasxEstTotales(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxhor_codigo
            , DateTime astxest_fecha, string astxest_estado, DateTime hora_Clase)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("estudiante", "", "");
                doc_codigo = Codigo(doc_codigo);
                esc_codigo = Codigo(esc_codigo);
                fac_codigo = Codigo(fac_codigo);
                plec_codigo = Codigo(plec_codigo);
                mxhor_codigo = Codigo(mxhor_codigo);
                astxest_estado = Codigo(astxest_estado);
                // Counts rows of one slot, date and start hour whose astxest_estado equals the
                // given value, returned as column suma in a single row; count(*) gives 0 rather
                // than an empty table. Example: three students stored with 0 and one with 1,
                // queried with "0", give suma 3.
                string Vp_sql = "select count(*) as suma from TB_MAE_ASISTENCIAXESTUDIANTE  where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxhor_codigo =" + mxhor_codigo + " and astxest_estado =" + astxest_estado + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' and astxest_horaIni='" + hora_Clase + "'";
                tabla = con.consultar_ds(Vp_sql, "RegistroAsistenciaTotales");
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        //Consultar que la lista exista en la base de datos
        public static DataSet ConsultaExisteListaEstudiantesAsist(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxpar_codigo
            , DateTime astxest_fecha, DateTime horaIni)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("estudiante", "", "");
                doc_codigo = Codigo(doc_codigo);
                esc_codigo = Codigo(esc_codigo);
                fac_codigo = Codigo(fac_codigo);
                plec_codigo = Codigo(plec_codigo);
                mxpar_codigo = Codigo(mxpar_codigo);
                // GROUP BY mxest_codigo returns each student once even when several rows match.
                // The row count therefore equals the number of students already recorded for that
                // parallel, date and start hour, and zero rows means no list exists yet.
                string Vp_sql = "select ast.mxest_codigo from TB_MAE_ASISTENCIAXESTUDIANTE ast inner join "
                    + " materiaxestudiante "
                    + "  mxest on mxest.mxest_codigo= ast.mxest_codigo "
                    + " inner join "
                    + " materiaxparalelo mxpar on mxpar.mxpar_codigo = mxest.mxpar_codigo "
                    + " where ast.doc_codigo=" + doc_codigo + " and ast.esc_codigo =" + esc_codigo + " and ast.fac_codigo =" + fac_codigo + " and ast.plec_codigo =" + plec_codigo + " and mxest.mxpar_codigo=" + mxpar_codigo + " and ast.astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' and ast.astxest_horaIni='" + horaIni + "' group by ast.mxest_codigo";

                tabla = con.consultar_ds(Vp_sql, "ExisteAsistenciaxEst");
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        //Consultar que la lista exista en la base de datos
        public static DataSet ConsultaExisteAsistenciasxEst(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxpar_codigo
            , DateTime astxest_fecha)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("estudiante", "", "");
                doc_codigo = Codigo(doc_codigo);
                esc_codigo = Codigo(esc_codigo);
                fac_codigo = Codigo(fac_codigo);
                plec_codigo = Codigo(plec_codigo);
                mxpar_codigo = Codigo(mxpar_codigo);
                // Works like ConsultaExisteListaEstudiantesAsist but without the start-hour
                // condition, so it lists students with any attendance row on that date.
                string Vp_sql = "select ast.mxest_codigo from TB_MAE_ASISTENCIAXESTUDIANTE ast inner join "
                    + " materiaxestudiante "
                    + "  mxest on mxest.mxest_codigo= ast.mxest_codigo "
                    + " inner join "
                    + " materiaxparalelo mxpar on mxpar.mxpar_codigo = mxest.mxpar_codigo "
                    + " where ast.doc_codigo=" + doc_codigo + " and ast.esc_codigo =" + esc_codigo + " and ast.fac_codigo =" + fac_codigo + " and ast.plec_codigo =" + plec_codigo + " and mxest.mxpar_codigo=" + mxpar_codigo + " and ast.astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' group by ast.mxest_codigo";

                tabla = con.consultar_ds(Vp_sql, "ExisteAsistenciaxEst");
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }


        public static DataSet getAsistenciasxEstFechas(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo,string mxpar_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("estudiante", "", "");
                doc_codigo = Codigo(doc_codigo);
                esc_codigo = Codigo(esc_codigo);
                fac_codigo = Codigo(fac_codigo);
                plec_codigo = Codigo(plec_codigo);
                mxpar_codigo = Codigo(mxpar_codigo);
                // Lists each distinct date on which this teacher has attendance rows for the
                // parallel, newest first, as dd/mm/yyyy text. Grouping and ordering use the stored
                // date column, so the order follows the dates even though the output is text.
                string Vp_sql = "select CONVERT(VARCHAR(24),ast.astxest_fecha,103) as astxest_fecha from TB_MAE_ASISTENCIAXESTUDIANTE  ast "
                    +" inner join "
                    + " materiaxestudiante "
                    + "  mxest on mxest.mxest_codigo= ast.mxest_codigo "
                    + " inner join "
                    + " materiaxparalelo mxpar on mxpar.mxpar_codigo = mxest.mxpar_codigo  where ast.doc_codigo=" + doc_codigo + " and ast.esc_codigo =" + esc_codigo + " and ast.fac_codigo =" + fac_codigo + " and ast.plec_codigo =" + plec_codigo + " and mxpar.mxpar_codigo= "+mxpar_codigo +" group by ast.astxest_fecha order by ast.astxest_fecha desc  ";

                tabla = con.consultar_ds(Vp_sql, "RegistroAsistenciaFechas");
                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        /// <summary>
        /// Maps a student code and subject-parallel to the mxest_codigo that attendance rows use,
        /// through matricula and escuelaxestudiante. A student with more than one matching
        /// enrolment yields several rows.
        /// </summary>
        public static DataSet getCodMateriaxestudiante(string Vp_modulo, string mxpar_codigo, string est_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", Vp_modulo);

                string Vp_sql = " select mxest.mxest_codigo from materiaxestudiante mxest ";
                Vp_sql += " inner join matricula matr on matr.matr_codigo= mxest.matr_codigo ";
                Vp_sql += " inner join escuelaxestudiante exest on exest.exest_codigo= matr.exest_codigo ";
                Vp_sql = Vp_sql + " where mxest.mxpar_codigo = " + Codigo(mxpar_codigo);
                Vp_sql = Vp_sql + " and exest.est_codigo= " + Codigo(est_codigo);
                tabla.Merge(con.consultar_ds(Vp_sql, "CodMateriaxestudiante"));

                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        /// <summary>
        /// Maps a subject-parallel and horario code to the mxhor_codigo key that attendance rows
        /// use, in table CodMateriaxHorario. An empty table means the horario is not assigned to
        /// that parallel.
        /// </summary>
        public static DataSet getCodMateriaxHorario(string Vp_modulo, string mxpar_codigo, string hor_codigo)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", Vp_modulo);

                string Vp_sql = " select mxhor_codigo from materiaxhorario ";
                Vp_sql = Vp_sql + " where mxpar_codigo= " + Codigo(mxpar_codigo);
                Vp_sql = Vp_sql + " and hor_codigo= " + Codigo(hor_codigo);
                tabla.Merge(con.consultar_ds(Vp_sql, "CodMateriaxHorario"));

                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        /// <summary>
        /// Returns the period dates and the school, faculty, period and doc_codigo codes for a
        /// subject-parallel, in table VALIDAR_MATERIAS.
        /// </summary>
        public static DataSet getValidarMateria(string Vp_modulo, string MXPAR_CODIGO)
        {
            DataSet tab_materia = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", Vp_modulo);

                string Vp_sql = "SELECT PLE.plec_fecha_ini,PLE.plec_fecha_fin , ESC.ESC_CODIGO,FAC.FAC_CODIGO,PLE.PLEC_CODIGO , c.doc_codigo ";
                Vp_sql += "FROM MATERIAXPARALELO MxP,ESCUELAXPERIODO_LECTIVO EPL,ESCUELA ESC,FACULTAD FAC,PERIODO_LECTIVO PLE,CONTRATO C with (nolock),MATERIAXDOCENTE MD with (nolock) ";
                Vp_sql = Vp_sql + "WHERE MxP.MXPAR_CODIGO=" + Codigo(MXPAR_CODIGO);
                // There is one row per active teacher assignment (MXDOC_ESTADO 1) in a
                // school-period with state 1 or 2, so an empty table means no such assignment
                // exists.
                Vp_sql += " and  MD.MXDOC_ESTADO=1 AND EPL.EXPER_ESTADO IN(1,2) AND MxP.EXPER_CODIGO=EPL.EXPER_CODIGO AND ESC.ESC_CODIGO=EPL.ESC_CODIGO AND FAC.FAC_CODIGO=ESC.FAC_CODIGO AND PLE.PLEC_CODIGO=EPL.PLEC_CODIGO and md.mxpar_codigo=MxP.mxpar_codigo and c.con_codigo=md.con_codigo ";



                tab_materia = con.consultar_ds(Vp_sql, "VALIDAR_MATERIAS");

                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tab_materia = null;
            }

            return tab_materia;
        }

        //consulta los correos a enviar de la BD
        public static DataSet mailConfig()
        {
            DataSet tab_email = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", "");
                // The inner select yields ",A,B" for recipient mails A and B under configuration
                // code envPeticionActivAsist with email_estado 1. FOR XML PATH('') concatenates
                // the values, and STUFF removes the first character, leaving "A,B" in one row,
                // column email.
                string Vp_sql = @" select stuff( (select ',' + cast(u.usu_mail as varchar(max) )  from TB_MAE_EMAILCONFIG email inner join usuario u on u.usu_codigo= email.usu_codigo where email.email_estado=1 and email.email_confcodigo='envPeticionActivAsist'  ";

                Vp_sql += " for xml path ('') ), 1, 1, '' ) as email ";

                tab_email.Merge(con.consultar_ds(Vp_sql, "tab_email"));

                if (con != null)
                    con.cerrar();
            }
            catch (Exception)
            {
                if (con != null)
                    con.cerrar();
                tab_email = null;
            }

            return tab_email;
        }

        //ejecuta procedimiento almacenado de bloqueo
        public static bool ejecutarProcedimientoBloquear()
        {

            // Runs the stored procedure SP_MAE_BloquearRegistrosEst without arguments through
            // Conexion.EjecutarSqltBool and returns that call's bool result.
            string Vp_sql = "exec SP_MAE_BloquearRegistrosEst ";



            return Conexion.EjecutarSqltBool(Vp_sql, "");
            
        }

        //Lista de Estudiantes con Ausencias

        public static DataSet getListaCompletaAsistenciasxEst(string doc_codigo, string esc_codigo, string fac_codigo, string plec_codigo, string mxhor_codigo
           , DateTime astxest_fecha, DateTime hora_Clase)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("estudiante", "", "");
                doc_codigo = Codigo(doc_codigo);
                esc_codigo = Codigo(esc_codigo);
                fac_codigo = Codigo(fac_codigo);
                plec_codigo = Codigo(plec_codigo);
                mxhor_codigo = Codigo(mxhor_codigo);
                // Returns mxest_codigo, astxest_estado and astxest_activado for every student
                // recorded in one slot on one date and start hour, in table AsistenciasLista. A
                // failure or a non-numeric code returns null.
                string Vp_sql = "select mxest_codigo,astxest_estado,astxest_activado from TB_MAE_ASISTENCIAXESTUDIANTE  where doc_codigo=" + doc_codigo + " and esc_codigo =" + esc_codigo + " and fac_codigo =" + fac_codigo + " and plec_codigo =" + plec_codigo + " and mxhor_codigo =" + mxhor_codigo + " and astxest_fecha='" + astxest_fecha.ToString("dd/MM/yyyy") + "' and astxest_horaIni='" + hora_Clase + "'";
                tabla = con.consultar_ds(Vp_sql, "AsistenciasLista");
                if (con != null)
                    con.cerrar();
            }
            catch (Exception ex)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        public static DataSet getListaPreActivados(string mxpar_codigo, string astxest_fecha)
        {
            DataSet tabla = new DataSet();
            // CONEXION SQL
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", "");
                mxpar_codigo = Codigo(mxpar_codigo);
                // astxest_fecha arrives as text and is only quote-escaped before being compared to
                // the date column as given. Its format must therefore be one the server reads as a
                // date.
                astxest_fecha = EscaparTexto(astxest_fecha);
                // Lists students of the parallel whose astxest_preActivado is 1 on that date, with
                // their reason and an hour range such as "7 - 8" derived from the start hour,
                // ordered by name.
                string Vp_sql = @" select MxE.mxest_codigo, isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') estPreactivados , ast.astxest_motivo
                    , convert (varchar, DATEPART(HOUR, ast.astxest_horaIni))+' - '+convert (varchar, DATEPART(HOUR, ast.astxest_horaIni)+1) as hora 
					from materiaxestudiante MxE
					inner join matricula MTR on MTR.matr_codigo=MxE.matr_codigo
					inner join escuelaxestudiante ExE on ExE.exest_codigo=MTR.exest_codigo
					inner join estudiante EST on ExE.est_codigo=EST.est_codigo
					inner join TB_MAE_ASISTENCIAXESTUDIANTE ast on ast.mxest_codigo=MxE.mxest_codigo  
					where mxest_estado not in(2,3,5,9) and MxE.mxpar_codigo=" + mxpar_codigo + " and matr_pago in(1,3,0) and ast.astxest_fecha='" + astxest_fecha + "' and astxest_preActivado = 1" +
    @"					order by estPreactivados ";
                tabla.Merge(con.consultar_ds(Vp_sql, "tab_ListaPreactivos"));

                if (con != null)
                    con.cerrar();
            }
            catch (Exception ex)
            {

                if (con != null)
                    con.cerrar();
                tabla = null;
            }

            return tabla;
        }

        //Función para me retorne el correo de el docente por escuela
        public static string mailPorEscuela(string doc_codigo, string esc_codigo)
        {
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", "");
                doc_codigo = Codigo(doc_codigo);
                esc_codigo = Codigo(esc_codigo);
                // Starting from the teacher's own cargo rows (matched by cedula through usuario
                // and docente), each row's ejdoc_codigoS points to another cargo row. The mails of
                // users on those rows with a cargo_escuela entry for esc_codigo are collected,
                // deduplicated and comma-joined. TYPE with value('.','nvarchar(max)') returns
                // plain text without XML escaping, and STUFF drops the leading comma.
                string Vp_sql = @" select (select 
                         STUFF(
                            (SELECT distinct ',' +  convert(varchar(200),usup.usu_mail)   
	                        from tb_ej_docente_cargo dc					 
						inner join usuario u on u.usu_codigo= dc.usu_codigo
						inner join docente d on d.doc_cedula=u.usu_cedula
						inner join tb_ej_docente_cargo sup on sup.ejdoc_codigo=dc.ejdoc_codigoS
						inner join tb_ej_cargo_escuela ce on ce.ejdoc_codigo=sup.ejdoc_codigo
						inner join usuario usup on usup.usu_codigo= sup.usu_codigo 
						where d.doc_codigo=" + doc_codigo + " and ce.esc_codigo=" + esc_codigo + @"
                                FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'')) as usu_mail ";


                // The query runs through Conexion.EjecutarConsult, which returns its result as a
                // string. con is closed on both paths, and any exception, including a
                // FormatException from Codigo, returns null.
                string resultado = Conexion.EjecutarConsult(Vp_sql, "");
                if (con != null)
                    con.cerrar();
                return resultado;
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();

                return null;
            }
        }
        //Función para me retorne el correo de el docente por Facultad
        public static string mailPorFacultad(string doc_codigo, string fac_codigo)
        {
            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", "");
                doc_codigo = Codigo(doc_codigo);
                fac_codigo = Codigo(fac_codigo);
                // Uses the same superior lookup as mailPorEscuela, but the school link is widened
                // to any school of faculty fac_codigo through the escuela join.
                string Vp_sql = @" select (select 
                         STUFF(
                            (SELECT distinct ',' +  convert(varchar(200),usup.usu_mail)   
	                        from tb_ej_docente_cargo dc					 
						inner join usuario u on u.usu_codigo= dc.usu_codigo
						inner join docente d on d.doc_cedula=u.usu_cedula
						inner join tb_ej_docente_cargo sup on sup.ejdoc_codigo=dc.ejdoc_codigoS
						inner join tb_ej_cargo_escuela ce on ce.ejdoc_codigo=sup.ejdoc_codigo
						inner join escuela e on e.esc_codigo= ce.esc_codigo			
						inner join usuario usup on usup.usu_codigo= sup.usu_codigo 
						where d.doc_codigo=" + doc_codigo + " and e.fac_codigo=" + fac_codigo + @" 
                                FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'')) as usu_mail";


                string resultado = Conexion.EjecutarConsult(Vp_sql, "");
                if (con != null)
                    con.cerrar();
                return resultado;
            }
            catch (Exception)
            {

                if (con != null)
                    con.cerrar();

                return null;
            }
        }

        //Función para traerme las facultades desde la configuración de permisos
        public static string getFacultadAcceso(string pconf_clave)
        {
            // There is no try here, so a non-numeric pconf_clave or a failing query throws to the
            // caller. The result comma-joins the distinct fac_codigo values matching
            // pconf_relacion of the permission rows with that key, for example "3,7".
            pconf_clave = Codigo(pconf_clave);
            string Vp_sql = @"select (select 
                         STUFF(
                            (SELECT distinct ',' +  convert(varchar(200),fac_codigo)   
	                        from TB_MAE_PermisosConfig p
							inner join facultad f on f.fac_codigo=p.pconf_relacion 
							where pconf_clave=" + pconf_clave + @" 
                                FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'')) as codigos";

            return Conexion.EjecutarConsult(Vp_sql, "");
        }
        //Función para traerme la facultad de una Materia
        public static string getFacultadMateria(string esc_codigo)
        {
            // Returns the faculty code of school esc_codigo as a string. A non-numeric code throws
            // FormatException to the caller.
            string Vp_sql = "select fac_codigo from escuela where esc_codigo=" + Codigo(esc_codigo);
            return Conexion.EjecutarConsult(Vp_sql, "");
        }

        /// <summary>
        /// Finds the usuario code of a teacher by matching usu_cedula to the teacher's doc_cedula.
        /// A non-numeric doc_codigo throws to the caller.
        /// </summary>
        public static string getUsuDocCodigo(string doc_codigo)
        {
            doc_codigo = Codigo(doc_codigo);

            string Vp_sql = @"select u.usu_codigo from docente d
							inner join usuario u on u.usu_cedula=d.doc_cedula
							where d.doc_codigo=" + doc_codigo;
            return Conexion.EjecutarConsult(Vp_sql, "");
        }

        public static string activDesactivRegAsistencia(string clave_configuracion)
        {

            conexion.conexion con = new conexion.conexion();
            try
            {
                con.conectar("", "", "");
                // Returns pconf_estado of the permission entry with the given numeric key as text.
                // A non-numeric key or any failure returns null.
                string Vp_sql = @" select pconf_estado from TB_MAE_PermisosConfig where pconf_clave= " + Codigo(clave_configuracion);

                string resultado = Conexion.EjecutarConsult(Vp_sql, "");
                if (con != null)
                    con.cerrar();
                return resultado;

            }
            catch (Exception ex)
            {

                if (con != null)
                    con.cerrar();

                return null;
            }
        }

        //METODOS PARA EL REPORTE DE HORARIO POR NIVEL
        public static DataSet cargarEncabezadoHorarioReportRep(string nomb_tabla, string MXPAR_CODIGO)
        {
            // Uses the Conexion class with Conectar, TraerDataSetConsulta and Desconectar, and the
            // caller supplies the table name. Only periods with plec_estado 1 are included.
            Conexion con = new Conexion();
            System.Data.DataSet tab_encbzo = new DataSet();
            try
            {

                string Vp_Sql = @"SELECT ESC_NOMBRE AS ESCUELA,FAC_NOMBRE AS FACULTAD,PLEC_NOMBRE AS PERIODO_LEC,PLE.plec_fecha_ini,PLE.plec_fecha_fin,EXPER_PASE_NOTAS , ESC.ESC_CODIGO,FAC.FAC_CODIGO,PLE.PLEC_CODIGO 
                                        FROM MATERIAXPARALELO MxP,ESCUELAXPERIODO_LECTIVO EPL,ESCUELA ESC,FACULTAD FAC,PERIODO_LECTIVO PLE 
                                        WHERE MXPAR_CODIGO=" + Codigo(MXPAR_CODIGO) + " AND  MxP.EXPER_CODIGO=EPL.EXPER_CODIGO " +
                                        @"AND ESC.ESC_CODIGO=EPL.ESC_CODIGO 
                                        AND FAC.FAC_CODIGO=ESC.FAC_CODIGO 
                                        AND PLE.PLEC_CODIGO=EPL.PLEC_CODIGO
                                        and ple.plec_estado=1 ";

                con.Conectar("");
                tab_encbzo = con.TraerDataSetConsulta(Vp_Sql, nomb_tabla);

                if (con != null)
                    con.Desconectar();

            }
            catch (Exception ex)
            {

                if (con != null)
                    con.Desconectar();
            }

            // Exceptions are swallowed, so on failure this returns the empty DataSet created above
            // rather than null.
            return tab_encbzo;
        }

        public static DataSet cargarListaEstudiantesRep(string nomb_tabla, string mxpar_codigo)
        {
            Conexion con = new Conexion();

            System.Data.DataSet tab_lt_Estd = new DataSet();

            try
            {
                // Excludes only mxest_estado 2 and 3, so students in states 5 or 9, which
                // CargarEstudiantesMateria leaves out, appear here. Rows are ordered by
                // NOMBRE_EST.
                string Vp_Sql = @" select MxE.mxest_codigo, mxest_estado, isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') NOMBRE_EST " +
                @"  from materiaxestudiante MxE,matricula MTR,escuelaxestudiante ExE,estudiante EST " +
                @"  where mxest_estado not in(2,3) and MxE.mxpar_codigo=" + Codigo(mxpar_codigo) + " and MTR.matr_codigo=MxE.matr_codigo and ExE.exest_codigo=MTR.exest_codigo and ExE.est_codigo=EST.est_codigo  " +
                @" and matr_pago in(1,3,0) order by NOMBRE_EST";


                con.Conectar("");
                tab_lt_Estd = con.TraerDataSetConsulta(Vp_Sql, nomb_tabla);

                if (con != null)
                    con.Desconectar();

            }
            catch (Exception ex)
            {
                if (con != null)
                    con.Desconectar();
            }

            // As in cargarEncabezadoHorarioReportRep, a failure returns the empty DataSet instead
            // of null.
            return tab_lt_Estd;
        }



        /// <summary>
        ///     /*Este método obtiene un dataset de materias del docente 
        ///       elegido, con el paralelo, el nombre, 
        ///       código,nombre del período,
        ///       código del período de la materia correspondiente al docente */
        /// </summary>
        public static DataSet getMateriasRep(string doc_codigo)
        {
            DataSet Vl_materiasDoc = new DataSet();

            try
            {

                string sql = " select distinct mat_nombre+' '+par_nombre materia,mxd.mxdoc_codigo ,mxd.mxpar_codigo ,pl.plec_codigo,plec_nombre ";
                sql += "from docente d , contrato c ,materiaxdocente mxd, materiaxparalelo mxp ";
                sql += ", materiaxmalla mxm , materia m , paralelo p , escuelaxperiodo_lectivo expl, periodo_lectivo pl, ";
                sql += " materiaxhorario mxh where d.doc_codigo = c.doc_codigo  and mxd.con_codigo = c.con_codigo ";
                sql += " and mxp.mxpar_codigo  = mxd.mxpar_codigo and mxm.mxmal_codigo = mxp.mxmal_codigo ";
                sql += " and m.mat_codigo = mxm.mat_codigo and p.par_codigo = mxp.par_codigo ";
                sql += " and expl.exper_codigo = c.exper_codigo and pl.plec_codigo = expl.plec_codigo ";
                // The join to materiaxhorario keeps only parallels with at least one schedule row,
                // repeating each for every row; the DISTINCT above collapses those repeats.
                sql += "  and mxh.mxpar_codigo =mxp.mxpar_codigo";
                sql += " and mxd.mxdoc_estado = 1 and expl.exper_estado in(1,2)";
                sql = sql + " and d.doc_codigo =" + Codigo(doc_codigo);
                // Keeps only periods with plec_estado 1 whose date window contains the current
                // server date, ordered by period code descending, then by subject text.
                sql += " and plec_estado = 1 and GETDATE () between pl.plec_fecha_ini and pl.plec_fecha_fin ";
                sql += "order by pl.plec_codigo desc ,materia ";



                // Only the materias table is merged in, so the returned DataSet holds that one
                // table. Any exception, including a non-numeric doc_codigo, returns null.
                Vl_materiasDoc.Merge(Autentificacion.consultar_ds(sql, "materias").Tables["materias"]);


            }
            catch (Exception ex)
            {
                Vl_materiasDoc = null;
            }
            return Vl_materiasDoc;
        }

        public static string obtenerSedeDocente(string codDocente)
        {
            // Collects the distinct uni_codigo values reachable from the teacher's contracts
            // through school-period, school and faculty, excluding code 4. EjecutarConsult returns
            // the result as a string.
            string sql = @"select distinct u.uni_codigo from contrato c, escuelaxperiodo_lectivo epl,escuela esc,
                            facultad f,universidad u,periodo_lectivo pl
                            where 
                            epl.exper_codigo = c.exper_codigo
                            and esc.esc_codigo = epl.esc_codigo
                            and f.fac_codigo = esc.fac_codigo
                            and u.uni_codigo = f.uni_codigo
                            and pl.plec_codigo =epl.plec_codigo
                            and c.doc_codigo = " + Codigo(codDocente) + " and u.uni_codigo !=4";
            return Conexion.EjecutarConsult(sql, "");
        }

        //EXCEL

        public static DataSet CargarAsistenciasEstudianteXdocente(string mxpar_codigo, string doc_codigo, string fechaIni, string fechaFin)
        {
            DataSet tabla = new DataSet();
            try
            {
                mxpar_codigo = Codigo(mxpar_codigo);
                doc_codigo = Codigo(doc_codigo);
                fechaIni = EscaparTexto(fechaIni);
                fechaFin = EscaparTexto(fechaFin);
                string sqlFecha = "";
                string sqlFechaFalta = "";

                // The date filters apply only when both bounds are non-blank. The bounds are
                // quote-escaped text used in BETWEEN as given, inclusive at both ends.
                if (!string.IsNullOrWhiteSpace(fechaIni) && !string.IsNullOrWhiteSpace(fechaFin))
                {
                    sqlFecha = " and astF.astxest_fecha between '" + fechaIni + "' and  '" + fechaFin + "'";
                    sqlFechaFalta = " and axmat.axmat_fecha_ini between '" + fechaIni + "' and '" + fechaFin + "' ";
                }

                // Per student, asistencias counts rows with astxest_estado 1, faltas counts rows
                // with 0, and totalRegis counts rows with a non-null state, each limited to this
                // teacher and the optional range. total_calc_horas is not tied to the student: it
                // sums whole slot hours, with a minimum of 1, over distinct slot-and-date rows
                // with axmat_estado 1. For example, 07:00–08:30 counts 1, 07:00–07:45 counts
                // Floor(0.75)=0 raised to 1, and 07:00–09:00 counts 2.
                string Vp_sql = @"select  isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') NOMBRE 
                            ,(select count(astF.astxest_estado) from TB_MAE_ASISTENCIAXESTUDIANTE astF 
                            where MxE.mxest_codigo= astF.mxest_codigo and astF.astxest_estado=1 and astF.doc_codigo=" + doc_codigo + sqlFecha + @" )    as asistencias
                            ,(select count(astF.astxest_estado) from TB_MAE_ASISTENCIAXESTUDIANTE astF 
                             where MxE.mxest_codigo= astF.mxest_codigo and astF.astxest_estado=0 and astF.doc_codigo=" + doc_codigo + sqlFecha + @" )    as faltas
                            ,(select count(astF.astxest_estado) from TB_MAE_ASISTENCIAXESTUDIANTE astF 
                            where MxE.mxest_codigo= astF.mxest_codigo  and astF.doc_codigo=" + doc_codigo + sqlFecha + @" )    as totalRegis  ,
                            (select convert(varchar,coalesce( sum(tbAux.calc_horas),0) ) as calc_horas   from (
select distinct axmat.mxhor_codigo,axmat.axmat_fecha_ini  
,case when ( Floor((DATEPART(HOUR, hor.hor_hora_fin)  + (DATEPART(MINUTE, hor.hor_hora_fin)/60.0))-(DATEPART(HOUR, hor.hor_hora_ini) +(DATEPART(MINUTE, hor.hor_hora_ini)/60.0) ) )=0 ) then 1
else Floor((DATEPART(HOUR, hor.hor_hora_fin)  + (DATEPART(MINUTE, hor.hor_hora_fin)/60.0))-(DATEPART(HOUR, hor.hor_hora_ini) +(DATEPART(MINUTE, hor.hor_hora_ini)/60.0) ) ) end 
as calc_horas
from materiaxhorario mxhor 
inner join horario hor on hor.hor_codigo= mxhor.hor_codigo  
inner join dia on dia.dia_codigo= hor.dia_codigo 
inner join  asistencia_materia axmat on axmat.mxhor_codigo= mxhor.mxhor_codigo
where axmat.axmat_estado=1 and  mxhor.mxpar_codigo= " + mxpar_codigo + sqlFechaFalta + @"
) as tbAux) as total_calc_horas                           
                            from materiaxestudiante MxE
                            inner join matricula MTR on MTR.matr_codigo=MxE.matr_codigo 
                            inner join escuelaxestudiante ExE on ExE.exest_codigo=MTR.exest_codigo
                            inner join estudiante EST on ExE.est_codigo=EST.est_codigo
                            where mxest_estado not in(2,3,5,9)  and matr_pago in(1,3,0) 
                            and MxE.mxpar_codigo=" + mxpar_codigo + " order by NOMBRE";

                // The query runs through llenar_ddl with an empty name, so the result comes back
                // in a table named Table. A FormatException from Codigo or a query failure returns
                // null.
                return llenar_ddl(Vp_sql, "");
            }
            catch (Exception)
            {
                tabla = null;
            }
            return tabla;
        }

        private static System.Data.Common.DbConnection conexion = null;
        private static System.Data.Common.DbProviderFactory factory = null;
    }
}
