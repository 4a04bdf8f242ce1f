/*
 * Reads and writes a teacher's periods, subjects, sections and syllabus topics in SQL Server, and
 * returns each result as a DataSet for the caller to bind or inspect. Nearly every method builds a
 * SQL string with named placeholders, wraps its arguments through Parametro and passes both to the
 * private llenar_ddl overload, which fills a new DataSet. The combo loaders form a cascade:
 * periods for a teacher, then subjects for the chosen period, then sections for the chosen
 * subject. Several operations hand off to stored procedures and scalar functions, while
 * ingresoSilaboxTema runs its INSERT through the conexion.conexion helper instead. No state is
 * kept between calls, and each call creates its own connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using conexion;

namespace Datos
{
    public class ConsultaDocente
    {
        /// <summary>
        /// Llena el combo de periodos
        /// </summary>
        public static DataSet CargarddlPeriodo(string docCodigo)
        {
            // The view can hold several rows per period, so DISTINCT keeps one row per period, and
            // the descending plec_codigo puts the highest code first.
            string sql = "SELECT DISTINCT plec_codigo, PERIODO FROM v_ControlDocenteWeb WHERE doc_codigo="
                + "@docCodigo order by plec_codigo desc";

            return llenar_ddl(sql, Parametro("@docCodigo", docCodigo));
        }


        /// <summary>
        /// Llena el combo de materias
        /// </summary>
        public static DataSet CargarddlMaterias(string docCodigo, string periodo)
        {
            // A null argument reaches SQL as NULL through Parametro, and the equality test then
            // matches no rows, so both earlier selections must be present.
            string sql = "SELECT DISTINCT mat_codigo, mat_nombre FROM v_ControlDocenteWeb WHERE doc_codigo ="
                + "@docCodigo"
                + " and plec_codigo="
                + "@periodo";

            return llenar_ddl(sql, Parametro("@docCodigo", docCodigo), Parametro("@periodo", periodo));
        }


        /// <summary>
        /// Llena el combo de paralelos
        /// </summary>
        public static DataSet CargarddlParalelo(string docCodigo, string periodo, string materia)
        {
            // As the last step of the cascade, sections are sorted by their name, not by their
            // code.
            string sql = "SELECT DISTINCT par_codigo, par_nombre FROM v_ControlDocenteWeb WHERE doc_codigo ="
                + "@docCodigo"
                + " and plec_codigo="
                + "@periodo"
                + " and mat_codigo="
                + "@materia"
                + "  order by par_nombre asc";

            return llenar_ddl(sql, Parametro("@docCodigo", docCodigo), Parametro("@periodo", periodo),
                Parametro("@materia", materia));
        }


        /// <summary>
        /// Llena los combos de la página 
        /// </summary>
        public static DataSet llenar_ddl(string sql)
        {
            // Fill opens a closed connection and closes it again afterwards, so no explicit Open
            // is needed. Within this class every call passes at least one parameter, so each one
            // reaches the overload below instead.
            SqlConnection conn = new SqlConnection(Conexion.ObtenerCadena());

            SqlCommand cmd = new SqlCommand(sql, conn);
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataSet ds = new DataSet();
            da.Fill(ds);
            return ds;
        }

        private static DataSet llenar_ddl(string sql, params SqlParameter[] parametros)
        {
            SqlConnection conn = new SqlConnection(Conexion.ObtenerCadena());

            SqlCommand cmd = new SqlCommand(sql, conn);
            // SqlClient matches parameters to placeholders by name, so the order of the array does
            // not matter.
            cmd.Parameters.AddRange(parametros);
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataSet ds = new DataSet();
            // Fill adds one table for each result set returned, so a statement that returns no
            // result set leaves the DataSet with no tables.
            da.Fill(ds);
            return ds;
        }

        private static SqlParameter Parametro(string nombre, object valor)
        {
            // A parameter whose Value is null is treated as not supplied, so null becomes
            // DBNull.Value to send SQL NULL. The SQL type is inferred from the value, so an int
            // estado is sent as int and strings are sent as nvarchar.
            return new SqlParameter(nombre, valor ?? DBNull.Value);
        }

        /// <summary>
        /// Función que carga los periodos lectivos del docente en sesión
        /// </summary>
        /// <param name="doc"> código del usuario logeado en sesión </param>
        /// <returns> DataSet </returns>
        public static DataSet cargarPeriodo(string doc)
        {
            // The joins go from teacher to contracts, to school-by-period rows, to periods.
            // Several contracts can lead to the same period, and DISTINCT collapses those
            // duplicates. The newest start date comes first.
            string sql = "select distinct " +
                          "p.plec_codigo, plec_nombre," +
                          "plec_fecha_ini,plec_fecha_fin ";//manejar las fechas 

            sql += "from " +
                    "docente d, " + //DOCENTES																					  
                    "contrato c," +//codigos de contrato que tienen los docentes												
                    "escuelaxperiodo_lectivo epl," +//escuela x periodo  lectivo					
                    "periodo_lectivo p " +//periodo lectivo de la universidad 
                    "where d.doc_codigo = c.doc_codigo " +
                    "and c.exper_codigo = epl.exper_codigo " +
                    "and epl.plec_codigo = p.plec_codigo " +
                    "and d.doc_codigo = @doc" +
                    " order by plec_fecha_ini desc";

            return llenar_ddl(sql, Parametro("@doc", doc));
        }

        public static DataSet materiasSilabo(string docCod, string pleCod)
        {
            // A missing or '0' state shows 'Sin Cargar' and '1' shows 'Cargado'. Any other value
            // gives a NULL estado. The raw state and syllabus code default to '0' so the caller
            // can tell that no syllabus exists.
            string sql = "select distinct  materia = mat_nombre,paralelo=par_nombre," +
                         "case isnull(sm.silxmat_estado,'0') when '0' then 'Sin Cargar'" +
                         "when '1' then'Cargado' end estado, " +
                         "escuela= esc_nombre,plec_nombre,isnull(sm.silxmat_estado,'0') silxmat_estado,mxd.mxdoc_codigo ,isnull(sm.silxmat_codigo,'0') silxmat_codigo";

            sql += " from periodo_lectivo ple, escuelaxperiodo_lectivo epl, escuela esc, facultad fac," +
"materiaxparalelo mxp , materiaxmalla mxm, materia mat, paralelo par, contrato con, docente doc ," +
"universidad u,materiaxdocente mxd left join silaboxmateria sm on mxd.mxdoc_codigo = sm.mxdoc_codigo ";

            sql += " where ple.plec_codigo = epl.plec_codigo and epl.plec_codigo = ple.plec_codigo and esc.esc_codigo=epl.esc_codigo " +
                                  " and fac.fac_codigo=esc.fac_codigo " +
                                  " and mxp.exper_codigo=epl.exper_codigo " +
                                  " and u.uni_codigo = fac.uni_codigo ";


            sql += " and mxm.mxmal_codigo=mxp.mxmal_codigo " +
                                 "and mat.mat_codigo=mxm.mat_codigo " +
                                 "and par.par_codigo=mxp.par_codigo " +
                                 "and mxdoc_estado=1 " +
                                 "and mxd.mxpar_codigo=mxp.mxpar_codigo " +
                                 "and con.con_codigo=mxd.con_codigo " +
                                 "and doc.doc_codigo=con.doc_codigo " +
                                 "and doc.doc_codigo =" + "@docCod" +
                                 " and ple.plec_codigo = " + "@pleCod";

            return llenar_ddl(sql, Parametro("@docCod", docCod), Parametro("@pleCod", pleCod));


        }


        public static DataSet ingresoSilabo(string mxdoCod)
        {
                      
            // The batch starts with the procedure name, so SQL Server runs it as a procedure call
            // and passes @mxdoCod as its first argument. Any result set it returns ends up in the
            // DataSet.
            string sql = "sp_ingresarSilabo @mxdoCod";
             
            
            try
            {
              return llenar_ddl(sql, Parametro("@mxdoCod", mxdoCod));               
            }
            catch (SystemException e)
            {
                throw e;
            }

        }

        public static bool ingresoSilaboxTema(string silCod, string tema, string nroClases)
        {
            bool retorno = true;

            conexion.conexion conn= new conexion.conexion();

            // silCod and nroClases are parsed before the try, so non-numeric text throws
            // FormatException before any connection is opened. The topic is upper-cased and
            // trimmed, and its single quotes are doubled so it stays one literal: " o'brien "
            // becomes 'O''BRIEN'. Each new topic starts with state '1', which temasSilabo shows as
            // ABIERTO.
            string sql = "INSERT INTO [temaxsilabo]([silxmat_codigo],[temxsil_nombre],[temxsil_estado],[temxsil_clases])" +
                        " VALUES("+long.Parse(silCod.Trim())+",'"+tema.ToUpper().Trim().Replace("'", "''")+"','1',"+long.Parse(nroClases.Trim())+")";

            try
            {
                conn.conectar("docente", "", "");
                conn.EjecutaSQL(sql);
              

            }
            catch (SystemException e)
            {
                // Every caught exception is rethrown, so the method returns only after the insert
                // succeeds, and then it returns true.
                retorno = false;
                throw e;
            }
            finally {
                // The helper's connection is closed on both success and failure.
                conn.cerrar();
            }

                return retorno;
            

        }

        public static DataSet eliminarSilaboCargado(string mxdoCod) {

            // This uses the same procedure-call pattern as ingresoSilabo, with the same parameter
            // name.
            string sql = "sp_eliminarSilabo @mxdoCod";
            
            try
            {
                return llenar_ddl(sql, Parametro("@mxdoCod", mxdoCod));
            }
            catch (SystemException e)
            {
                throw e;
            }
        }

        public static DataSet temasSilabo(string mxdoCod) {
            // State 1 maps to ABIERTO and 0 maps to CERRADO, while any other value gives NULL. The
            // join limits the topics to syllabi that belong to the given mxdoCod.
            string sql = "select temxsil_codigo,temxsil_nombre tema,case temxsil_estado when 1 then 'ABIERTO' when 0 then 'CERRADO' end estado , temxsil_clases  " +
                            " from temaxsilabo tem ,silaboxmateria sil " +
                            " where sil.silxmat_codigo = tem.silxmat_codigo and mxdoc_codigo = @mxdoCod";

            return llenar_ddl(sql, Parametro("@mxdoCod", mxdoCod));
        }

        public static DataSet temasSilaboDetalle(string temsilCod)
        {
            // Grouping by date leaves one row per distinct date, so rank has no ties and counts 1,
            // 2, 3. For example, detail rows on two dates, one of which holds three rows, give
            // "Clase 1" and "Clase 2".
            string sql = " select 'Clase '+cast(rank as varchar) clase,temxsil_fecha from " +
                            " (SELECT    rank() over (ORDER BY temxsil_fecha) as rank ,temxsil_fecha " +
                            " FROM temaxsilabo_detalle " +
                            " WHERE temxsil_codigo = @temsilCod" +
                            " group by temxsil_fecha) enum  order by rank";
                           

            return llenar_ddl(sql, Parametro("@temsilCod", temsilCod));
        }

        public static DataSet verificaNroClasesDictadas(string temsilCod, int newNroClases)
        {
            // The scalar function result comes back as a single row with one column named
            // resultado, and newNroClases is sent as int.
            string sql = " select dbo.[fnVerificaClasesDictadas](@temsilCod,@newNroClases) resultado";
            
            return llenar_ddl(sql, Parametro("@temsilCod", temsilCod), Parametro("@newNroClases", newNroClases));
        }

        public static DataSet actualizarTema(string temsilCod, string temAnterior, string temNuevo, int estado , int nroHorasNuevo)
        {
            // The bracketed procedure name starts the batch, so the five placeholders become its
            // arguments in this order.
            string sql = "[sp_actualizaTemaClases] @temsilCod,@temAnterior,@temNuevo,@estado,@nroHorasNuevo";
            
            return llenar_ddl(sql, Parametro("@temsilCod", temsilCod), Parametro("@temAnterior", temAnterior),
                Parametro("@temNuevo", temNuevo), Parametro("@estado", estado),
                Parametro("@nroHorasNuevo", nroHorasNuevo));
            
        }

        public static DataSet obtenerTema(string temsilCod) {

            // The function result comes back as one row with a column named tema.
            string sql = " select [dbo].[fnTemaxsilaboNombre](@temsilCod) tema";

           return llenar_ddl(sql, Parametro("@temsilCod", temsilCod));
        }

        public static DataSet verificarClasesDictadas(string mxdoCod, string fechaClaseNew, string temxsilCod) {

            // The dates travel as strings, so their text must be in a form the procedure's
            // parameters can convert.
            string sql = "[sp_verificarClasesADW] @mxdoCod,@fechaClaseNew,@temxsilCod";
             
             
             return llenar_ddl(sql, Parametro("@mxdoCod", mxdoCod), Parametro("@fechaClaseNew", fechaClaseNew),
                 Parametro("@temxsilCod", temxsilCod));
        }

        public static DataSet actualizarClaseDictadas(string mxdocCod, string fchClaseNew, string temxsilCod ,string fchClaseAnt,  int estado) { 

            // As in verificarClasesDictadas, both dates are sent as strings, and estado is sent as
            // int.
            string sql = "[sp_actualizaClasesDictadasxFecha] @mxdocCod,@fchClaseNew,@temxsilCod,@fchClaseAnt,@estado";
   

            return llenar_ddl(sql, Parametro("@mxdocCod", mxdocCod), Parametro("@fchClaseNew", fchClaseNew),
                Parametro("@temxsilCod", temxsilCod), Parametro("@fchClaseAnt", fchClaseAnt),
                Parametro("@estado", estado)); 

            
        }
    }
}
