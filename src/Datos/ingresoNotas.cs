/*
 * Runs SQL Server queries and stored procedures for partial grades, absences and evaluation
 * periods, and returns the results as strings, ints, booleans or DataSets. Most public methods
 * build parameterized SQL text and hand it to one of three helpers: consultarValor returns the
 * first cell as a string, ejecutarComando runs a non-query and returns a bool, and llenar_ddl
 * fills a DataSet. Those helpers build their connection string with ObtenerCadena, which reads
 * encrypted appSettings values through ParametroCrypt and Parametro. A few methods go through
 * saduiDataContext or the Conexion wrapper instead. Errors become sentinel results ("KO -" text,
 * "0", 0, false, null or "") rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using conexion;

namespace Datos
{
    /// <summary>
    /// Has only static members, so each call opens its own connection or data context and shares no
    /// connection between calls.
    /// </summary>
    public class ingresoNotas
    {
        public static string str;

        /// <summary>
        /// Parses the two text values with fixed separators and passes them, with parc, to a stored
        /// procedure. Returns "OK" on success or "KO -" plus the exception message.
        /// </summary>
        public static string updNotaParcial(string nsp, string np, decimal parc)
        {
            try
            {
                // The data context takes its connection string from Conexion.ObtenerCadena, not
                // from this class's own ObtenerCadena below.
                saduiDataContext db = new saduiDataContext(Conexion.ObtenerCadena(""));
                // A new NumberFormatInfo has invariant defaults, so parsing does not depend on the
                // thread culture; only the two separators are set here.
                System.Globalization.NumberFormatInfo formatoProvider = new System.Globalization.NumberFormatInfo();
                formatoProvider.NumberDecimalSeparator = ".";
                formatoProvider.NumberGroupSeparator = ",";
                // A comma is read as a group separator, so "1,234.5" parses to 1234.5. Text that
                // is not a number throws FormatException, which the catch below turns into a "KO
                // -" result.
                decimal pnsp = Convert.ToDecimal(nsp, formatoProvider);
                decimal pnp = Convert.ToDecimal(np, formatoProvider);
                db.sp_NP_actulizarNotasParciales(pnsp,pnp,parc);


                // Reached only if the procedure call did not throw.
                return "OK";
            }
            catch (SystemException ex)
            {
                string mensaje = ex.Message.ToString();
                // Callers can tell a failure by the "KO -" prefix. FormatException,
                // OverflowException and SqlException all derive from SystemException, so each of
                // them lands here.
                return "KO -" + mensaje;
            }
        }

        /// <summary>
        /// Returns the exper_rectificaciones char from the procedure's first row as a one-character
        /// string.
        /// </summary>
        public static string validaHabilitacionRectificacion(decimal mxp)
        {
            try
            {
                saduiDataContext db = new saduiDataContext(Conexion.ObtenerCadena(""));
                // First() throws InvalidOperationException when the procedure returns no rows, so
                // an empty result gives "0", the same as a database error.
                char exp_reg = db.sp_NP_validarHabilitarRectificaciones(mxp).First().exper_rectificaciones;
                return exp_reg.ToString();
            }
            catch(SystemException)
            {
                return "0";
            }
        }

        /// <summary>
        /// Runs the procedure for the two codes and reports the outcome with the same "OK"/"KO -"
        /// convention as updNotaParcial.
        /// </summary>
        public static string habilitarRectificacion(decimal mxp, decimal pev)
        {
            try
            {
                saduiDataContext db = new saduiDataContext(Conexion.ObtenerCadena(""));
                db.sp_NP_habilitarRectificaciones(mxp, pev);
                return "OK";
            }
            catch (SystemException ex)
            {
                string mensaje = ex.Message.ToString();
                return "KO -" + mensaje;
            }
        }

        /// <summary>
        /// Returns the Pase value from the procedure's first row, or 0 otherwise.
        /// </summary>
        public static int validarPaseNotas(decimal doc)
        {
            try
            {
                saduiDataContext db = new saduiDataContext(Conexion.ObtenerCadena(""));
                // Pase is nullable. Calling .Value on null throws InvalidOperationException, and
                // First() throws the same on an empty result. Both are caught, so null, no rows
                // and failure all return 0.
                int? pnsp = db.sp_NP_validarPaseNotas(doc).First().Pase;
                return pnsp.Value;
            }
            catch (SystemException)
            {
                return 0;
            }
        }

        public static string getFechaIniPEval(string plec_codigo, string peva_codigo, string fxpeva_tipo)
        {
            // Style 103 of CONVERT formats the date as dd/mm/yyyy text. Only the first matching
            // row is used, and the result is "" when there is no row or the query fails.
            string sql = @"select CONVERT(VARCHAR(24),fxpeva_fechaInicio,103) fxpeva_fechaInicio  
                    from TB_MAE_FXPERIODOEVALUACION where fxpeva_tipo = @fxpeva_tipo" +
                    " and plec_codigo=@plec_codigo and peva_codigo=@peva_codigo";

            return consultarValor(sql, new SqlParameter("@fxpeva_tipo", fxpeva_tipo), new SqlParameter("@plec_codigo", plec_codigo), new SqlParameter("@peva_codigo", peva_codigo));
        }

        public static string getFechaFinPEval(string plec_codigo, string peva_codigo, string fxpeva_tipo)
        {
            // Same lookup as getFechaIniPEval but for the end date column. It returns the same
            // dd/mm/yyyy text, or "" when nothing matches.
            string sql = @"select CONVERT(VARCHAR(24),fxpeva_fechaFin,103) fxpeva_fechaFin 
                    from TB_MAE_FXPERIODOEVALUACION where fxpeva_tipo=@fxpeva_tipo" +
                    " and plec_codigo=@plec_codigo and peva_codigo=@peva_codigo";

            return consultarValor(sql, new SqlParameter("@fxpeva_tipo", fxpeva_tipo), new SqlParameter("@plec_codigo", plec_codigo), new SqlParameter("@peva_codigo", peva_codigo));

        }
        public static string getMxest_codigo(string fmxest_codigo)
        {
            // Returns "" when the code has no row.
            string sql = "select mxest_codigo from falta_materiaxestudiante where fmxest_codigo=@fmxest_codigo";

            return consultarValor(sql, new SqlParameter("@fmxest_codigo", fmxest_codigo));

        }
        public static Boolean updTotalParcialXestudiante(string fmxest_codigo, string valor, string pev_codigo)
        {

            // The value goes to the procedure as a string parameter, so the procedure or the
            // server converts it to a number.
            string sql = "EXEC sp_TNP_UpserTotalNotaParcial @fmxest_codigo,@valor,@pev_codigo";
         
            // Commas become dots, so "15,5" is sent as "15.5". Replace runs before
            // ejecutarComando's try, so a null valor throws NullReferenceException to the caller
            // instead of returning false.
            return ejecutarComando(sql, new SqlParameter("@fmxest_codigo", fmxest_codigo), new SqlParameter("@valor", valor.Replace(",", ".")), new SqlParameter("@pev_codigo", pev_codigo));

        }
        public static String estadoNotaParcial(string nparc_codigo)
        {
            // Reads the state column of one nota_parcial row through consultarValor. The result is
            // "" when no row matches or the query fails.
            string sql = "select nparc_estado from nota_parcial where nparc_codigo=@nparc_codigo";

            return consultarValor(sql, new SqlParameter("@nparc_codigo", nparc_codigo));

        }
        /// <summary>
        /// Runs the given SQL text as is, without parameters, on the database named by BD through
        /// the Conexion wrapper. Returns true when the reader yields at least one row.
        /// </summary>
        public static bool EjecutarSqltBoolExist(string Consult, string BD)
        {
            bool existe = false;
            try
            {
                Conexion conexion = new Conexion();
                conexion.Conectar(BD);
                conexion.CrearComando(Consult);
                System.Data.Common.DbDataReader myReader = conexion.EjecutarConsulta();

                // Only the first row is read. Its values are never inspected, so any row at all,
                // even one holding nulls, counts as existing.
                if (myReader.Read())
                {
                    existe = true;
                }
                else
                {
                    existe = false;
                }

                conexion.Desconectar();
            }
            catch (Exception error)
            {
                // Any exception, including a failed connection, reports "does not exist". The
                // message is only written to the console.
                existe = false;
                System.Console.Write(error.Message);
            }
            return existe;
        }
        public static DataSet llenar_ddl(string sql, string cadena)
        {
            // Overload with no parameters. cadena is the appSettings key suffix that ObtenerCadena
            // uses to choose the database.
            return llenar_ddl(sql, cadena, new SqlParameter[0]);
        }

        /// <summary>
        /// Fills a DataSet with one table per result set of the SQL, or returns null on any
        /// exception.
        /// </summary>
        private static DataSet llenar_ddl(string sql, string cadena, SqlParameter[] parametros)
        {
            try
            {
                conexion.conexion fndep = new conexion.conexion();
                // ObtenerCadena runs inside the try, so a missing or empty configuration value
                // also produces null rather than an exception.
                SqlConnection cnnxBdd = new SqlConnection(ObtenerCadena(cadena));
                SqlCommand selectCMD = new SqlCommand(sql, cnnxBdd);
                selectCMD.Parameters.AddRange(parametros);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(selectCMD);
                DataSet dataSet = new DataSet();
                // Fill opens the closed connection itself and closes it again when it finishes, so
                // no explicit Open is needed.
                sqlDataAdapter.Fill(dataSet);
                return dataSet;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Agrega un parámetro por cada valor de una lista separada por comas
        /// </summary>
        /// <returns>Nombres de los parámetros separados por comas</returns>
        private static string parametrosLista(string lista, string prefijo, List<SqlParameter> parametros)
        {
            List<string> nombres = new List<string>();
            // A null list is treated as "". "".Split gives one empty element, so an empty list
            // still adds one parameter holding "". A trailing comma, as in "1,2,", adds an extra
            // "" value as well.
            foreach (string valor in (lista ?? "").Split(','))
            {
                // Names come from a running count, so prefix "periodo" gives @periodo0, @periodo1
                // and so on. The prefix must not clash with other parameter names in the same
                // command.
                string nombre = "@" + prefijo + nombres.Count;
                nombres.Add(nombre);
                // Each value is trimmed, so "10, 11" binds "10" and "11".
                parametros.Add(new SqlParameter(nombre, valor.Trim()));
            }
            // For "10, 11" this returns "@periodo0,@periodo1", ready to place inside an IN (...)
            // clause.
            return string.Join(",", nombres);
        }

        /// <summary>
        /// Ejecuta una consulta con parámetros y devuelve el primer valor
        /// </summary>
        private static string consultarValor(string sql, params SqlParameter[] parametros)
        {
            // Always uses the "" configuration suffix. llenar_ddl returns null on failure, which
            // is checked next.
            DataSet ds = llenar_ddl(sql, "", parametros);
            // A failed query, no result table and no rows all return "". Callers cannot tell these
            // cases apart.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return "";
            // Only the first column of the first row is returned. A database NULL converts to "",
            // the same as no row.
            return Convert.ToString(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// Ejecuta una sentencia con parámetros
        /// </summary>
        private static bool ejecutarComando(string sql, params SqlParameter[] parametros)
        {
            try
            {
                // The using blocks dispose the command and connection even when Open or
                // ExecuteNonQuery throws.
                using (SqlConnection cnn = new SqlConnection(ObtenerCadena("")))
                using (SqlCommand cmd = new SqlCommand(sql, cnn))
                {
                    cmd.Parameters.AddRange(parametros);
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    // true means only that no exception occurred. The number of affected rows is
                    // not checked, so a statement that changes nothing still returns true.
                    return true;
                }
            }
            catch (Exception)
            {
                // Connection-string errors, connection failures and SQL errors all collapse to
                // false.
                return false;
            }
        }

        /// <summary>
        /// Obtiene la cadena de la base de datos
        /// </summary>
        /// <returns>Cadena</returns>
        internal static string ObtenerCadena(string nombre)
        {
            // Builds a SqlClient connection string from the appSettings entries Data, Puerto,
            // Base, User and Pwd. Each key is tried first with the name suffix, then without it.
            string port = "";
            try
            {
                port = ParametroCrypt("Puerto", nombre);
                // A missing or empty Puerto makes ParametroCrypt throw, which the catch turns into
                // no port. A present port is appended with a comma, as in "srv,5000".
                if (port != "")
                    port = "," + port;
            }
            catch
            {
                port = "";
            }
            // With port "5000", server "srv" and base "db", this yields "Data
            // Source=srv,5000;Network Library=DBMSSOCN;Initial Catalog=db;". DBMSSOCN selects
            // TCP/IP. Data and Base are not guarded, so if either is missing the exception leaves
            // this method.
            string str = @"Data Source=" + ParametroCrypt("Data", nombre) + port + ";" + (port == "" ? "" : "Network Library=DBMSSOCN;") + "Initial Catalog=" + ParametroCrypt("Base", nombre) + ";";
            string usr;
            try
            {
                usr = ParametroCrypt("User", nombre);
            }
            catch
            {
                usr = "";
            }
            // When User is present, SQL authentication is used and Pwd must also be present, or
            // ParametroCrypt throws. Otherwise Windows integrated security is used.
            if (usr != "")
            {
                str = str + "User ID=" + usr + ";Password=" + ParametroCrypt("Pwd", nombre) + ";";
            }
            else
            {
                str += "Integrated Security=SSPI;";
            }
            return str;
        }
        /// <summary>
        /// Obtiene el parametro encriptado
        /// </summary>
        /// <param name="param">Nombre del parámetro a obtener</param>
        /// <returns>Parámetro desencriptado</returns>
        internal static string ParametroCrypt(string param, string name)
        {
            string c;
            string Crypt;
            try
            {
                // A missing key makes the indexer return null, so ToString throws and the catch
                // falls back to the unsuffixed "Crypt" key. With name "" both lookups read the
                // same key, so a missing key throws from the catch too.
                c = System.Configuration.ConfigurationManager.AppSettings["Crypt" + name].ToString();
            }
            catch
            {
                c = System.Configuration.ConfigurationManager.AppSettings["Crypt"].ToString();
            }
            string info;
            // Parametro applies the same suffix-then-plain lookup for the requested value.
            info = Parametro(param, name);
            // An empty stored value is rejected before decryption. Callers such as ObtenerCadena
            // rely on this exception to treat optional entries as absent.
            if (info == "")
                throw new ArgumentNullException("No existe información a desencriptar");
            // The stored value and the key are passed to RevEnc.Encode.Decriptar, and its result
            // is returned as is.
            Crypt = RevEnc.Encode.Decriptar(info, c);
            return Crypt;

        }
        /// <summary>
        /// Obtiene el parámetro del web.config
        /// </summary>
        /// <param name="param">Parámetro</param>
        /// <returns>Valor del parámetro</returns>
        internal static string Parametro(string param, string name)
        {
            string parametro;
            try
            {
                // Looks up param+name first, for example "Data" with name "X" reads "DataX".
                parametro = System.Configuration.ConfigurationManager.AppSettings[param + name].ToString();
            }
            catch
            {
                // Falls back to the plain key. If that key is also missing, NullReferenceException
                // reaches the caller.
                parametro = System.Configuration.ConfigurationManager.AppSettings[param].ToString();
            }
            return parametro;
        }

        public static Boolean updNotasTotalParcialXestudiante(string nota, string NPARC_CODIGO,string pev_codigo, string mxest_codigo)
        {

            // Four named parameters are passed to the procedure through ejecutarComando, which
            // returns false on any exception.
            string sql = "EXEC sp_NP_actulizarNotasParcialesTotal @nota,@nparc_codigo,@pev_codigo,@mxest_codigo";

            // As in updTotalParcialXestudiante, commas in nota become dots, and a null nota throws
            // before the try in ejecutarComando.
            return ejecutarComando(sql, new SqlParameter("@nota", nota.Replace(",", ".")), new SqlParameter("@nparc_codigo", NPARC_CODIGO), new SqlParameter("@pev_codigo", pev_codigo), new SqlParameter("@mxest_codigo", mxest_codigo));

        }
        public static Boolean updFaltas_FaltaImagoXestudiante(int falta, string fmxest_codigo)
        {

            string sql = "EXEC sp_NP_actualizarFaltasRegistrado @falta,@fmxest_codigo";
            // The cast makes the SqlParameter(string, object) overload explicit. A literal int 0
            // would otherwise bind to the SqlDbType overload.
            return ejecutarComando(sql, new SqlParameter("@falta", (object)falta), new SqlParameter("@fmxest_codigo", fmxest_codigo));

        }
        public static Boolean updFaltasParcialXestudiante(int falta, string fmxest_codigo)
        {
            // Same shape as updFaltas_FaltaImagoXestudiante, but calls a different procedure.
            string sql = "EXEC sp_NP_actulizarFaltasParciales @falta,@fmxest_codigo";

            return ejecutarComando(sql, new SqlParameter("@falta", (object)falta), new SqlParameter("@fmxest_codigo", fmxest_codigo));

        }
        public static String estadofalta_materiaxestudiante(string fmxest_codigo)
        {
            // Returns "" when no falta_materiaxestudiante row has this code.
            string sql = "select fmxest_estado from falta_materiaxestudiante where fmxest_codigo=@fmxest_codigo";

            return consultarValor(sql, new SqlParameter("@fmxest_codigo", fmxest_codigo));

        }
        /// <summary>
        /// Returns one row per student per partial-grade row for the given partial periods,
        /// evaluation period and parallel, sorted by full name.
        /// </summary>
        public static DataSet getESTUDIANTE(String strPeriodos, String peva_codigo, String mxpar_codigo)
        {
            List<SqlParameter> parametros = new List<SqlParameter>();
            // The inner joins drop any student without both a nota_parcial row and a
            // falta_materiaxestudiante row for the period. The left join plus coalesce gives a
            // total of 0 when no total exists. A null fmxest_estado reads as 2, and null name
            // parts become '' in NOMBRE.
            string sql = @"select  mxest_estado,MxE.mxest_codigo,pp.pper_nota_base,NPA.pper_codigo,nparc_codigo,nparc_nota_sp,nparc_nota ,npara_estado,nparc_estado,fmxest_codigo,fmxest_nfalta,isnull(fmxest_estado,2) fmxest_estado,
                        isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') NOMBRE, 0 FAL_FIN , coalesce(tn.tnparc_total,0)  as tnparc_total
                        from materiaxestudiante MxE
                        inner join matricula MTR on MTR.matr_codigo=MxE.matr_codigo
                        inner join escuelaxestudiante ExE on ExE.exest_codigo=MTR.exest_codigo
                        inner join estudiante EST on ExE.est_codigo=EST.est_codigo
                        inner join nota_parcial NPA on MxE.mxest_codigo=NPA.mxest_codigo
                        inner join parcial_periodo pp on pp.pper_codigo=NPA.pper_codigo 
                        inner join falta_materiaxestudiante FME on FME.mxest_codigo=MxE.mxest_codigo and pp.peva_codigo=FME.peva_codigo
                        left join total_nota_parcial tn on MxE.mxest_codigo=tn.mxest_codigo and FME.peva_codigo=tn.peva_codigo
                        where mxest_estado not in(2,3) and matr_pago in(1,3) and NPA.pper_codigo in(" + parametrosLista(strPeriodos, "periodo", parametros) + ") and " +
                        " FME.peva_codigo = @peva_codigo and " +
                        " MxE.mxpar_codigo=@mxpar_codigo" + @" 
                       order by NOMBRE ";
            // These are added after parametrosLista has filled in the period parameters. The order
            // does not matter, because SqlClient binds parameters by name.
            parametros.Add(new SqlParameter("@peva_codigo", peva_codigo));
            parametros.Add(new SqlParameter("@mxpar_codigo", mxpar_codigo));
            return llenar_ddl(sql, "", parametros.ToArray());
        }

        public static DataSet getParcial(String peva_codigo, String mxpar_codigo)
        {
            // Returns each partial of the parallel in the evaluation period once (distinct), with
            // columns aliased periodo, codigo, nombre, base and ponderacion, sorted by name.
            string sql = @"select distinct ";
            sql = sql + "ppe.pper_codigo periodo,par.parc_codigo codigo,parc_nombre nombre,pper_nota_base base, pper_ponderacion ponderacion";
            sql = sql + @" from parcial_periodo ppe,parcial par ";
            sql = sql + @" where mxpar_codigo=@mxpar_codigo";
            sql = sql + @" and peva_codigo=@peva_codigo";
            sql = sql + @" and par.parc_codigo=ppe.parc_codigo";
            sql = sql + @" order by parc_nombre";

            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo), new SqlParameter("@peva_codigo", peva_codigo) });
        }

        public static DataSet getNOTAS(String peva_codigo, String mxpar_codigo)
        {

            // Lists every nota_parcial row of the parallel's students for the evaluation period,
            // excluding mxest_estado 2 and 3. It has no join to student names.
            string sql = @"SELECT NPARC_CODIGO,NPARC_ESTADO,NPARA_ESTADO,NPARC_NOTA,PPE.PPER_CODIGO,MxE.MXEST_CODIGO,MOT_CODIGO,NPARC_DETALLE " +
                        "FROM MATERIAXESTUDIANTE MxE,nota_parcial NPA,PARCIAL_PERIODO PPE " +
                        "WHERE MXEST_ESTADO NOT IN(2,3) ";
            sql = sql + @" AND MxE.MXPAR_CODIGO=@mxpar_codigo";
            sql = sql + @" AND PPE.PEVA_CODIGO=@peva_codigo";
            sql = sql + @" AND MxE.MXEST_CODIGO=NPA.MXEST_CODIGO AND PPE.PPER_CODIGO=NPA.PPER_CODIGO";

            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo), new SqlParameter("@peva_codigo", peva_codigo) });
        }


        public static DataSet getFALTAS(String peva_codigo, String mxpar_codigo)
        {


            // Lists the absence rows of the parallel's students for the evaluation period, with
            // the same mxest_estado filter as getNOTAS.
            string sql = @"SELECT FMXEST_CODIGO,FMXEST_NFALTA,FME.MXEST_CODIGO,FMXEST_ESTADO,MOT_CODIGO,FMXEST_DETALLE " +
                        "FROM MATERIAXESTUDIANTE MxE,falta_materiaxestudiante FME " +
                        "WHERE MXEST_ESTADO NOT IN(2,3) ";
            sql = sql + @" AND MxE.MXPAR_CODIGO=@mxpar_codigo";
            sql = sql + @" AND FME.PEVA_CODIGO=@peva_codigo";
            sql = sql + @" AND FME.MXEST_CODIGO=MxE.MXEST_CODIGO";
            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo), new SqlParameter("@peva_codigo", peva_codigo) });
        }


        public static DataSet getESCUELA(String mxpar_codigo)
        {
            // Follows the parallel through its school-period link to return the names of the
            // school, faculty and lective period, along with EXPER_PASE_NOTAS and PLEC_CODIGO.
            string sql = @"SELECT ESC_NOMBRE,FAC_NOMBRE,PLEC_NOMBRE,EXPER_PASE_NOTAS,PLE.PLEC_CODIGO " +
                        "FROM MATERIAXPARALELO MxP,ESCUELAXPERIODO_LECTIVO EPL,ESCUELA ESC,FACULTAD FAC,PERIODO_LECTIVO PLE ";
            sql = sql + @"WHERE MXPAR_CODIGO=@mxpar_codigo";
            sql = sql + @" AND MxP.EXPER_CODIGO=EPL.EXPER_CODIGO AND ESC.ESC_CODIGO=EPL.ESC_CODIGO AND FAC.FAC_CODIGO=ESC.FAC_CODIGO AND PLE.PLEC_CODIGO=EPL.PLEC_CODIGO";

            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo) });
        }
        public static DataSet getMATERIA(String DOC_CODIGO)
        {
            // MATPAR joins subject and parallel names as "<subject> / Paralelo : <parallel>". The
            // nolock hints read these tables without waiting for locks, which allows uncommitted
            // data.
            string sql = @"SELECT MAT_NOMBRE +' / Paralelo : '+ PAR_NOMBRE MATPAR,MP.MXPAR_CODIGO,EPL.EXPER_PASE_NOTAS " +
                        "FROM MATERIA M,CONTRATO C with (nolock),MATERIAXDOCENTE MD with (nolock),MATERIAXPARALELO MP with (nolock),MATERIAXMALLA MM with (nolock),ESCUELAXPERIODO_LECTIVO EPL with (nolock),PARALELO P, escuela E,facultad F , periodo_lectivo pl  ";
            sql = sql + @"WHERE MD.MXDOC_ESTADO=1 AND EPL.EXPER_ESTADO IN(1,2) ";
            sql = sql + @" AND C.DOC_CODIGO=@doc_codigo";
            sql = sql + @" and c.con_codigo=md.con_codigo and md.mxpar_codigo=mp.mxpar_codigo and mp.par_codigo=p.par_codigo";
            sql = sql + @" and mp.mxmal_codigo=mm.mxmal_codigo and mm.mat_codigo=m.mat_codigo and c.exper_codigo=mp.exper_codigo";
            // uni_codigo<>4 keeps this list apart from getMATERIA_distancia, which keeps only
            // uni_codigo = 4.
            sql = sql + @" and E.esc_codigo = EPL.esc_codigo and E.fac_codigo = F.fac_codigo and  uni_codigo<>4";
            sql = sql + @" and mp.exper_codigo=epl.exper_codigo and pl.plec_codigo = epl.plec_codigo  ";
            sql = sql + @" order by matpar";

            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@doc_codigo", DOC_CODIGO) });
        }
        public static DataSet getPERIODO_EVALUACION(String MXPAR_CODIGO)
        {
            // Lists the evaluation periods that have at least one partial for the parallel,
            // highest code first.
            string sql = @"SELECT DISTINCT PE.PEVA_CODIGO,PEVA_NOMBRE " +
                        "FROM PERIODO_EVALUACION PE,PARCIAL_PERIODO PP ";
            sql = sql + @"WHERE MXPAR_CODIGO=@mxpar_codigo";
            sql = sql + @" AND PE.PEVA_CODIGO=PP.PEVA_CODIGO";
            sql = sql + @" ORDER BY PE.PEVA_CODIGO DESC";
            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", MXPAR_CODIGO) });
        }
        public static DataSet repPARCIAL(String mxpar_codigo, String doc_codigo, String peva_codigo)
        {
            string sql = @"SELECT DISTINCT isnull(mxpar_masdeundocente,0) comp, mxd.mxdoc_codigo, P.parc_codigo, parc_nombre, ";
            // NBASE scales the base by the teacher's weighting percentage. With base 20 and
            // weighting 50 it is 10; a null weighting counts as 100, giving 20.
            sql = sql + @"pper_nota_base*isnull(mxdoc_ponderacion,100)/100 NBASE,pper_ponderacion ponderacion ";
            sql = sql + @"FROM materiaxestudiante ME, nota_parcial NP,parcial_periodo PP, parcial P, materiaxdocente mxd, contrato con,";
            sql = sql + @"materiaxparalelo mxp ";
            sql = sql + @"WHERE mxest_estado not in(2,3)";
            sql = sql + @" and ME.mxpar_codigo=@mxpar_codigo";
            sql = sql + @" and mxd.mxpar_codigo=@mxpar_codigo";
            sql = sql + @" and mxp.mxpar_codigo=@mxpar_codigo";
            sql = sql + @" and doc_codigo=@doc_codigo";
            sql = sql + @" and peva_codigo=@peva_codigo";
            sql = sql + @" and ME.MXEST_CODIGO=NP.MXEST_CODIGO AND NP.PPER_CODIGO=PP.PPER_CODIGO AND PP.PARC_CODIGO=P.PARC_CODIGO ";
            sql = sql + @" and mxd.con_codigo=con.con_codigo ORDER BY PARC_NOMBRE";

            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo), new SqlParameter("@doc_codigo", doc_codigo), new SqlParameter("@peva_codigo", peva_codigo) });
        }
        /// <summary>
        /// Same columns as getESTUDIANTE plus PARC_CODIGO, but without the partial-period list
        /// filter, so it covers every partial of the evaluation period.
        /// </summary>
        public static DataSet repESTUDIANTE(String mxpar_codigo, String peva_codigo)
        {
            string sql = @"select PARC_CODIGO,MxE.mxest_codigo, mxest_estado,pp.pper_nota_base,NPA.pper_codigo,nparc_codigo,nparc_nota_sp,nparc_nota,npara_estado,nparc_estado,fmxest_codigo,fmxest_nfalta,isnull(fmxest_estado,2) fmxest_estado,
                        isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') NOMBRE, 0 FAL_FIN , coalesce(tn.tnparc_total,0)  as tnparc_total
                        from materiaxestudiante MxE
                        inner join matricula MTR on MTR.matr_codigo=MxE.matr_codigo
                        inner join escuelaxestudiante ExE on ExE.exest_codigo=MTR.exest_codigo
                        inner join estudiante EST on ExE.est_codigo=EST.est_codigo
                        inner join nota_parcial NPA on MxE.mxest_codigo=NPA.mxest_codigo
                        inner join parcial_periodo pp on pp.pper_codigo=NPA.pper_codigo 
                        inner join falta_materiaxestudiante FME on FME.mxest_codigo=MxE.mxest_codigo and pp.peva_codigo=FME.peva_codigo
                        left join total_nota_parcial tn on MxE.mxest_codigo=tn.mxest_codigo and FME.peva_codigo=tn.peva_codigo
                        where mxest_estado not in(2,3) and matr_pago in(1,3) and  FME.peva_codigo = @peva_codigo and  MxE.mxpar_codigo=@mxpar_codigo" + @" 
                       order by NOMBRE ";
            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@peva_codigo", peva_codigo), new SqlParameter("@mxpar_codigo", mxpar_codigo) });
        }
        public static DataSet repPERIODO(String peva_codigo)
        {
            // Returns the code and name of a single evaluation period.
            string sql = @"SELECT PEVA_CODIGO,PEVA_NOMBRE FROM PERIODO_EVALUACION WHERE PEVA_CODIGO=@peva_codigo";
            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@peva_codigo", peva_codigo) });
        }

        public static DataSet getMATERIA_distancia(String DOC_CODIGO)
        {
            string sql = @"SELECT MAT_NOMBRE +' / Paralelo : '+ PAR_NOMBRE MATPAR,MP.MXPAR_CODIGO,EPL.EXPER_PASE_NOTAS " +
                           "FROM MATERIA M,CONTRATO C,MATERIAXDOCENTE MD,MATERIAXPARALELO MP,MATERIAXMALLA MM,ESCUELAXPERIODO_LECTIVO EPL,PARALELO P, escuela E,facultad F , periodo_lectivo pl ";
            sql = sql + @"WHERE MD.MXDOC_ESTADO=1 AND EPL.EXPER_ESTADO IN(1,2) ";
            sql = sql + @" AND C.DOC_CODIGO=@doc_codigo";
            sql = sql + @" and c.con_codigo=md.con_codigo and md.mxpar_codigo=mp.mxpar_codigo and mp.par_codigo=p.par_codigo";
            sql = sql + @" and mp.mxmal_codigo=mm.mxmal_codigo and mm.mat_codigo=m.mat_codigo and c.exper_codigo=mp.exper_codigo";
            // Differs from getMATERIA: it keeps only uni_codigo = 4, requires plec_estado 1, and
            // uses no nolock hints.
            sql = sql + @" and E.esc_codigo = EPL.esc_codigo and E.fac_codigo = F.fac_codigo and  uni_codigo= 4";
            sql = sql + @" and mp.exper_codigo=epl.exper_codigo and pl.plec_codigo = epl.plec_codigo and plec_estado in (1) ";
            sql = sql + @" order by matpar";

            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@doc_codigo", DOC_CODIGO) });


        }

        public static DataSet getESTUDIANTE_distancia(String strPeriodos, String peva_codigo, String mxpar_codigo)
        {
            List<SqlParameter> parametros = new List<SqlParameter>();
            // Unlike getESTUDIANTE, the grade is cast to numeric(3,0), which rounds 14.6 to 15.
            // The total is converted to numeric with scale 0, which rounds it the same way.
            // mxest_codigo is not returned.
            string sql = @"select mxest_estado,pp.pper_nota_base,NPA.pper_codigo,nparc_codigo,nparc_nota_sp,cast(nparc_nota as numeric(3,0)) nparc_nota,npara_estado,nparc_estado,fmxest_codigo,fmxest_nfalta,isnull(fmxest_estado,2) fmxest_estado,
                        isnull(est_apellido1,'')+' '+isnull(est_apellido2,'')+' '+isnull(est_nombre1,'')+' '+isnull(est_nombre2,'') NOMBRE, 0 FAL_FIN ,convert(numeric, coalesce(tn.tnparc_total,0) ) as tnparc_total
                        from materiaxestudiante MxE
                        inner join matricula MTR on MTR.matr_codigo=MxE.matr_codigo
                        inner join escuelaxestudiante ExE on ExE.exest_codigo=MTR.exest_codigo
                        inner join estudiante EST on ExE.est_codigo=EST.est_codigo
                        inner join nota_parcial NPA on MxE.mxest_codigo=NPA.mxest_codigo
                        inner join parcial_periodo pp on pp.pper_codigo=NPA.pper_codigo 
                        inner join falta_materiaxestudiante FME on FME.mxest_codigo=MxE.mxest_codigo and pp.peva_codigo=FME.peva_codigo
                        left join total_nota_parcial tn on MxE.mxest_codigo=tn.mxest_codigo and FME.peva_codigo=tn.peva_codigo
                        where mxest_estado not in(2,3) and matr_pago in(1,3) and NPA.pper_codigo in(" + parametrosLista(strPeriodos, "periodo", parametros) + ") and " +
                        " FME.peva_codigo = @peva_codigo and " +
                        " MxE.mxpar_codigo=@mxpar_codigo" + @" 
                       order by NOMBRE ";
            // Name and evaluation parameters are appended after the @periodo parameters from
            // parametrosLista, as in getESTUDIANTE.
            parametros.Add(new SqlParameter("@peva_codigo", peva_codigo));
            parametros.Add(new SqlParameter("@mxpar_codigo", mxpar_codigo));
            return llenar_ddl(sql, "", parametros.ToArray());
        }

        public static int validarPaseNotasDis(string doc_codigo, string mxpar_codigo)
        {
            string sql = "EXEC sp_NP_validarPaseNotas_Dis @doc_codigo,@mxpar_codigo";
              // consultarValor reads the first cell of the procedure's first result set.
              string valor = consultarValor(sql, new SqlParameter("@doc_codigo", doc_codigo), new SqlParameter("@mxpar_codigo", mxpar_codigo));
              // No value maps to 0. Text that is not an integer throws FormatException, and a
              // value outside -32768..32767 throws OverflowException. Neither is caught here.
              return valor == "" ? 0 : Convert.ToInt16(valor);

        }

        public static int validarPaseNotasMLG(string doc_codigo, string mxpar_codigo)
        {
            string sql = "EXEC sp_NP_validarPaseNotas_MLG @doc_codigo,@mxpar_codigo";
            string valor = consultarValor(sql, new SqlParameter("@doc_codigo", doc_codigo), new SqlParameter("@mxpar_codigo", mxpar_codigo));
            // Same conversion as validarPaseNotasDis, applied to a different procedure.
            return valor == "" ? 0 : Convert.ToInt16(valor);

        }

        public static int getCountParcial( string peva_codigo, string mxpar_codigo)
        {
            // count(*) always returns one row, so "" only comes from a failed query, which then
            // reads as 0.
            string sql = @"select  count(*) from parcial_periodo  where mxpar_codigo=@mxpar_codigo  and peva_codigo= @peva_codigo";
            string valor = consultarValor(sql, new SqlParameter("@mxpar_codigo", mxpar_codigo), new SqlParameter("@peva_codigo", peva_codigo));
            return valor == "" ? 0 : Convert.ToInt16(valor);

        }

        public static DataSet repNOTAS_Distancia(String peva_codigo, String mxpar_codigo, String doc_codigo)
        {
            // Same query as repPARCIAL without the ponderacion column. Note that the first
            // argument here is peva_codigo, not mxpar_codigo.
            string sql = @"SELECT DISTINCT isnull(mxpar_masdeundocente,0) comp, mxd.mxdoc_codigo, P.parc_codigo, parc_nombre, ";
            sql = sql + @"pper_nota_base*isnull(mxdoc_ponderacion,100)/100 NBASE ";
            sql = sql + @"FROM materiaxestudiante ME, nota_parcial NP,parcial_periodo PP, parcial P, materiaxdocente mxd, contrato con,";
            sql = sql + @"materiaxparalelo mxp ";
            sql = sql + @"WHERE mxest_estado not in(2,3)";
            sql = sql + @" and ME.mxpar_codigo=@mxpar_codigo";
            sql = sql + @" and mxd.mxpar_codigo=@mxpar_codigo";
            sql = sql + @" and mxp.mxpar_codigo=@mxpar_codigo";
            sql = sql + @" and doc_codigo=@doc_codigo";
            sql = sql + @" and peva_codigo=@peva_codigo";
            sql = sql + @" and ME.MXEST_CODIGO=NP.MXEST_CODIGO AND NP.PPER_CODIGO=PP.PPER_CODIGO AND PP.PARC_CODIGO=P.PARC_CODIGO ";
            sql = sql + @" and mxd.con_codigo=con.con_codigo ORDER BY PARC_NOMBRE";

            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo), new SqlParameter("@doc_codigo", doc_codigo), new SqlParameter("@peva_codigo", peva_codigo) });
        }
        public static DataSet repRectificacion_Distancia(String peva_codigo, String mxpar_codigo)
        {
            // The first branch finds students with rows in NOTA_PARCIAL_TEM for the period. The
            // second finds those with FALTA_MATERIAXESTUDIANTE_TEM rows. UNION removes duplicates,
            // so each student code appears once.
            string sql = @"SELECT DISTINCT MxE.MXEST_CODIGO FROM MATERIAXESTUDIANTE MxE,NOTA_PARCIAL_TEM NPA,PARCIAL_PERIODO PPE ";
            sql = sql + @"WHERE MXEST_ESTADO NOT IN(2,3) AND MxE.MXPAR_CODIGO=@mxpar_codigo";
            sql = sql + @" AND PPE.PEVA_CODIGO=@peva_codigo";
            sql = sql + @" AND MxE.MXEST_CODIGO=NPA.MXEST_CODIGO AND PPE.PPER_CODIGO=NPA.PPER_CODIGO";
            sql = sql + @" UNION ";
            sql = sql + @"SELECT DISTINCT MxE.MXEST_CODIGO FROM MATERIAXESTUDIANTE MxE,NOTA_PARCIAL NPA,PARCIAL_PERIODO PPE,";
            sql = sql + @"FALTA_MATERIAXESTUDIANTE_TEM FME WHERE MXEST_ESTADO NOT IN(2,3)";
            sql = sql + @" AND MxE.MXPAR_CODIGO=@mxpar_codigo";
            sql = sql + @" AND PPE.PEVA_CODIGO=@peva_codigo";
            sql = sql + @" AND MxE.MXEST_CODIGO=NPA.MXEST_CODIGO AND PPE.PPER_CODIGO=NPA.PPER_CODIGO AND FME.MXEST_CODIGO=MxE.MXEST_CODIGO";
            sql = sql + @" AND FME.PEVA_CODIGO=PPE.PEVA_CODIGO";
            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo), new SqlParameter("@peva_codigo", peva_codigo) });
        }

        public static DataSet repEstudiantes_Distancia(String strAux, String peva_codigo, String mxpar_codigo)
        {
            List<SqlParameter> parametros = new List<SqlParameter>();
            string sql = @"SELECT PARC_CODIGO,NPARC_CODIGO,NPARC_NOTA,FMXEST_CODIGO,FMXEST_NFALTA,";
            sql = sql + @"ISNULL(EST_APELLIDO1,'') +' '+ ISNULL(EST_APELLIDO2,'') +' '+ ISNULL(EST_NOMBRE1,'') +' '+ ISNULL(EST_NOMBRE2,'') NOMBRE ";
            sql = sql + @"FROM MATERIAXESTUDIANTE MxE,MATRICULA MTR,ESCUELAXESTUDIANTE ExE,ESTUDIANTE EST,nota_parcial NPA,PARCIAL_PERIODO PPE,falta_materiaxestudiante FME ";
            sql = sql + @"WHERE MXEST_ESTADO NOT IN(2,3) ";
            sql = sql + @" AND MxE.MXPAR_CODIGO=@mxpar_codigo";
            sql = sql + @" AND PPE.PEVA_CODIGO=@peva_codigo";
            // A blank strAux adds no student filter. Otherwise the comma list becomes
            // @estudiante0, @estudiante1, and so on. A null strAux throws NullReferenceException
            // on Trim.
            if (strAux.Trim() != "") sql = sql + @" AND MxE.MXEST_CODIGO IN(" + parametrosLista(strAux.Trim(), "estudiante", parametros) + ")";
            sql = sql + @" AND MTR.MATR_CODIGO=MxE.MATR_CODIGO AND ExE.EXEST_CODIGO=MTR.EXEST_CODIGO AND ExE.EST_CODIGO=EST.EST_CODIGO";
            sql = sql + @" AND MxE.MXEST_CODIGO=NPA.MXEST_CODIGO AND PPE.PPER_CODIGO=NPA.PPER_CODIGO";
            // The comma joins act as inner joins, so a student without an absence row for the
            // period is left out.
            sql = sql + @" AND FME.MXEST_CODIGO=MxE.MXEST_CODIGO AND FME.PEVA_CODIGO=PPE.PEVA_CODIGO";
            sql = sql + @" ORDER BY NOMBRE";
            parametros.Add(new SqlParameter("@mxpar_codigo", mxpar_codigo));
            parametros.Add(new SqlParameter("@peva_codigo", peva_codigo));

            return llenar_ddl(sql, "", parametros.ToArray());
        }

        public static DataSet repPeriodo_Distancia(String peva_codigo)
        {
            // Same query as repPERIODO.
            string sql = @"SELECT PEVA_CODIGO,PEVA_NOMBRE FROM PERIODO_EVALUACION WHERE PEVA_CODIGO=@peva_codigo";
            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@peva_codigo", peva_codigo) });
        } 

        public static DataSet getTotales_periodo(String mxpar_codigo)
        {
            // The left join matches on the student only, not the period, so each student gets one
            // row per stored period total. A student with grades but no totals yields an all-null
            // row, which distinct collapses to one.
            string sql = @"select  distinct t.mxest_codigo, t.peva_codigo,t.tnparc_total  from nota_parcial np 
	                   left join total_nota_parcial t on np.mxest_codigo=t.mxest_codigo 
	                   inner join materiaxestudiante me on me.mxest_codigo= np.mxest_codigo
	                   inner join materiaxparalelo mp on mp.mxpar_codigo= me.mxpar_codigo
	                   where mp.mxpar_codigo= @mxpar_codigo";
            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo) });
        }
        public static DataSet getTotalGeneral_periodo(String mxpar_codigo)
        {
            // Sums each student's totals over all periods. Students with no total_nota_parcial
            // rows do not appear.
            string sql = @"select  t.mxest_codigo, sum(t.tnparc_total) as tnparc_total  from total_nota_parcial t 	   
	                       inner join materiaxestudiante me on me.mxest_codigo= t.mxest_codigo
	                       inner join materiaxparalelo mp on mp.mxpar_codigo= me.mxpar_codigo
	                       where mp.mxpar_codigo= @mxpar_codigo" + " group by t.mxest_codigo " ;

            return llenar_ddl(sql, "", new SqlParameter[] { new SqlParameter("@mxpar_codigo", mxpar_codigo) });
        }
    }
}
