/*
 * Builds SQL for teacher weekly-compliance tracking, payroll detail, bonus and parametrization
 * screens, then either returns the text for a caller to run or executes it. Arguments arrive as
 * separate strings or as one pipe-delimited string that is split by position. Numeric parts pass
 * through Num and a column name through Campo; the rest is spliced as given, with apostrophes
 * doubled only in name-like text. DataSet results come from llenar_ddl, which opens a
 * SqlConnection built by ObtenerCadena from encrypted appSettings entries. Scalar reads and writes
 * go through Conexion.EjecutarConsult and Conexion.EjecutarSqltBoolRetornaError.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Configuration;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using conexion;

namespace Datos
{
    /// <summary>
    /// Static-only data access class; every member is static, so the str field is shared by all
    /// callers in the process.
    /// </summary>
    public class ConsultasCumpDocente
    {
        private static DbConnection conexion = null;
        private static DbProviderFactory factory = null;
        /// <summary>
        /// Holds the last connection string built by ObtenerCadena; each call overwrites it.
        /// </summary>
        public static string str;
        #region configurarSemana
            #region cargarSemanas
            /// <summary>
            /// Returns the week list for one period and corte. Both values go through Num, so
            /// non-numeric input throws FormatException before any SQL is built. The Semana label
            /// joins the catalog 90 name with NORMAL or EXAMEN from cxsem_dividirSemana. The ORDER
            /// BY strips 'SEMANA ' from the catalog name and converts the rest to a number, so
            /// "SEMANA 10" sorts after "SEMANA 9" instead of in text order. This needs every
            /// matching catalog 90 name to reduce to digits.
            /// </summary>
            public static string cargarSemanas(string periodoLectivo,string corte)
            {
                string sql = @"select cxsem_codigo,cp.det_cat_codigo_alterno,plec_codigo,convert(varchar(10),cxsem_fechaInicio,103) as FechaInicio,convert(varchar(10),cxsem_fechaFin,103) as FechaFin,cxsem_estado,
                            (select det_cat_nombre from catalogo_detalle where cat_codigo = 90 and det_cat_codigo_alterno = cp.det_cat_codigo_alterno)+' ' +
case cxsem_dividirSemana when '1' then 'NORMAL' when '2' then 'EXAMEN' end  as Semana, 
                            (select det_cat_nombre from catalogo_detalle where cat_codigo = 54 and det_cat_codigo_alterno = cxsem_estado) as Estado,
                            (select det_cat_nombre from catalogo_detalle where cat_codigo = 92 and det_cat_codigo_alterno = cxsem_corte) as Corte,
                            (select plec_nombre from periodo_lectivo pl where pl.plec_codigo = cp.plec_codigo) as PeriodoLectivo,cxsem_dividirSemana
                            from cumplimiento_parametrizacionSemanal cp where plec_codigo = " + Num(periodoLectivo) + " and cxsem_corte = " + Num(corte) + " order by convert(numeric(18,0),replace((select det_cat_nombre from catalogo_detalle cd where cat_codigo = 90 and cd.det_cat_codigo_alterno = cp.det_cat_codigo_alterno),'SEMANA ',''))";

                return sql;
            }
            #endregion
            #region ddl_periodoLectivo
            /// <summary>
            /// Lists the distinct periods in which the teacher has a payroll
            /// (cumplimiento_pagoNomina) row and the school-period state is 1 or 2, newest period
            /// code first.
            /// </summary>
            public static DataSet ddl_periodoLectivo(string doc_codigo)
            {
              // The "--" inside this verbatim string is a SQL line comment that ends at the
              // embedded line break. The exper_estado condition on the next line therefore still
              // applies; joining these lines would comment it out.
              var sql = @"select distinct
                                p.plec_codigo,p.plec_nombre 
                                from escuelaxperiodo_lectivo ep,periodo_lectivo p,escuela esc,facultad f, cumplimiento_pagoNomina cp
                                where 
                                ep.plec_codigo = p.plec_codigo and
                                esc.esc_codigo = ep.esc_codigo and
								cp.plec_codigo=p.plec_codigo and cp.doc_codigo= "+ doc_codigo + @" and --cp.cxpno_codigo=1 and
                               exper_estado in(1,2) and  
                                f.fac_codigo = esc.fac_codigo   
								order by p.plec_codigo desc";
    // An empty connection name makes ObtenerCadena read the unsuffixed appSettings keys, because
    // Parametro looks up the key with the name appended.
    return llenar_ddl(sql, "");
}

/// <summary>
/// Lists the periods in which the teacher has weekly compliance records. It follows docente,
/// contrato, materiaxdocente, the weekly record, the week-activity link, the week and then the
/// period. The GROUP BY returns one row per period; no ORDER BY is applied.
/// </summary>
public static DataSet ddl_periodoLectivoEvalDocente(string doc_codigo)
{
    var sql = @"select pl.plec_codigo , pl.plec_nombre
                            from cumplimiento_docente_Semanal cds , materiaxdocente md,materiaxparalelo mp, materiaxmalla mm,
                            paralelo p,materia m,cumplimiento_semanaXactividad csa, cumplimiento_parametrizacionSemanal cps,
                            contrato c,docente d , periodo_lectivo pl
                            where
                            d.doc_codigo = c.doc_codigo
                            and c.con_codigo = md.con_codigo  
                            and m.mat_codigo = mm.mat_codigo
                            and p.par_codigo = mp.par_codigo
                            and mm.mxmal_codigo = mp.mxmal_codigo
                            and mp.mxpar_codigo = md.mxpar_codigo
                            and md.mxdoc_codigo = cds.mxdoc_codigo
                            and csa.cxsac_codigo= cds.cxsac_codigo
                            and cps.cxsem_codigo = csa.cxsem_codigo
							and pl.plec_codigo= cps.plec_codigo
                            and d.doc_codigo=" + doc_codigo + @"                            
                            group by pl.plec_codigo , pl.plec_nombre";
    return llenar_ddl(sql, "");
}

        /// <summary>
        /// Delegates to Conexion.ObtenerCadena. This is separate from this class's own
        /// ObtenerCadena, which llenar_ddl uses.
        /// </summary>
        public static string cadena(string parametro)
        {
            return Conexion.ObtenerCadena(parametro);
        }
        #endregion
        #region ddl_catalogoDetalle
        /// <summary>
        /// Returns the entries of catalog codCataDet whose alternate code matches a corte of a
        /// closed payroll record (cxpno_cerrado = 1) for this teacher and period. DISTINCT
        /// collapses the duplicates produced when several payroll rows share a corte.
        /// </summary>
        public static DataSet ddl_catalogo_Detalle(string codCataDet,string plec_codigo,string doc_codigo)
        {
            var strSql = @"SELECT distinct cd.det_cat_codigo_alterno, cd.det_cat_nombre  FROM catalogo_detalle cd
								inner join cumplimiento_pagoNomina cp on cp.cxpno_corte= cd.det_cat_codigo_alterno 
								where cd.cat_codigo = " + Num(codCataDet) + " and cp.plec_codigo =" + Num(plec_codigo) + " and cp.doc_codigo= " + Num(doc_codigo) + @" and cp.cxpno_cerrado=1
								order by cd.det_cat_codigo_alterno ";
            return llenar_ddl(strSql, "");
        }

        /// <summary>
        /// Unlike ddl_catalogo_Detalle, this returns every entry of the catalog with no payroll
        /// filter, ordered by alternate code.
        /// </summary>
        public static DataSet ddl_catalogo_DetalleEvalDocente(string codCataDet)
        {
            var strSql = @"SELECT cd.det_cat_codigo_alterno, cd.det_cat_nombre  FROM catalogo_detalle cd								
								where cd.cat_codigo = " + codCataDet + @"
								order by cd.det_cat_codigo_alterno ";
            return llenar_ddl(strSql, "");
        }

        #endregion

            #region cargarBusqueda

            #region cargarDocente
        /// <summary>
        /// paramBusqueda is "period|corte|type|name" and needs at least four segments, or indexing
        /// throws IndexOutOfRangeException. The period is required; the other three only add a
        /// filter when present. The query returns one row per subject assignment and corte for the
        /// given teacher.
        /// </summary>
        public static string cargarDocentesEvaluados(string paramBusqueda,string doc_codigo)
        {
            var corte = "";
            var tipo = "";
            var nombre = "";
            var param = paramBusqueda.Split('|');
            // A corte filter is added only when the value is not blank, not the dropdown
            // placeholder text and not "0". Any of these three means "all cortes". The type filter
            // below follows the same rule.
            if (!string.IsNullOrWhiteSpace(param[1]))
                if (!param[1].Equals("Seleccione un valor de la lista"))
                    if (!param[1].Equals("0"))
                        corte = " and cps.cxsem_corte = " + Num(param[1]);

            if (!string.IsNullOrWhiteSpace(param[2]))
                if (!param[2].Equals("Seleccione un valor de la lista"))
                    if (!param[2].Equals("0"))
                        tipo = " and cps.cxsem_dividirSemana = " + Num(param[2]);

            // The name filter doubles apostrophes and turns spaces into wildcards. For example
            // "PEREZ ANA" becomes LIKE '%PEREZ%ANA%', matched against surnames and names joined
            // with no separator.
            if (!string.IsNullOrWhiteSpace(param[3]))
                nombre = " and doc_apellido1 + doc_apellido2+doc_nombre1 + doc_nombre2 like '%" + param[3].Replace("'", "''").Replace(' ', '%') + "%'";

                // COUNT and SUM skip null notas. porsentaje_cumplimiento is SUM/COUNT × 100
                // rounded to two places. bloqueo is the highest cumplimiento_cierre code for the
                // same assignment and corte, or NULL when none exists. Callers can read a non-null
                // value as "this corte is closed".
                var sql = @"select md.mxdoc_codigo,
                            ISNULL(doc_apellido1,'') +' '+ ISNULL(doc_apellido2,'') +' '+ ISNULL(doc_nombre1,'')+' '+ ISNULL(doc_nombre2,'') as Docente,
                            upper(mat_nombre) +' '+ upper(par_nombre) as Materia,
                            count(cds.cxdse_nota) Total_Cumplimiento,SUM(cds.cxdse_nota) as Cumplimiento, convert(numeric(18,2),((SUM(cds.cxdse_nota)/count(cds.cxdse_nota))*100)) as porsentaje_cumplimiento,cps.cxsem_corte as corte,
                            (select top 1 cc.cxcie_codigo from cumplimiento_cierre cc where cc.mxdoc_codigo = cds.mxdoc_codigo and cc.cxcie_corte = cps.cxsem_corte order by 1 desc) as bloqueo 
                            from cumplimiento_docente_Semanal cds , materiaxdocente md,materiaxparalelo mp, materiaxmalla mm,
                            paralelo p,materia m,cumplimiento_semanaXactividad csa, cumplimiento_parametrizacionSemanal cps,
                            contrato c,docente d
                            where
                            d.doc_codigo = c.doc_codigo
                            and c.con_codigo = md.con_codigo  
                            and m.mat_codigo = mm.mat_codigo
                            and p.par_codigo = mp.par_codigo
                            and mm.mxmal_codigo = mp.mxmal_codigo
                            and mp.mxpar_codigo = md.mxpar_codigo
                            and md.mxdoc_codigo = cds.mxdoc_codigo
                            and csa.cxsac_codigo= cds.cxsac_codigo
                            and cps.cxsem_codigo = csa.cxsem_codigo
                            and d.doc_codigo="+Num(doc_codigo)+" and plec_codigo = " + Num(param[0])+ corte + tipo + nombre+" group by md.mxdoc_codigo,ISNULL(doc_apellido1,'') +' '+ ISNULL(doc_apellido2,'') +' '+ ISNULL(doc_nombre1,'')+' '+ ISNULL(doc_nombre2,''),"+
                            "mat_nombre,par_nombre,cps.cxsem_corte,cds.mxdoc_codigo "+
                            "order by Docente";
            return sql;
        }
        #endregion

        #region obtener evaluacion docente
        /// <summary>
        /// Returns one row per weekly graded item with its week, activity and item names. Each
        /// filter is appended only when its argument is non-blank and is spliced as given, without
        /// Num. With all three blank, rows from every period are returned. A nota of 1 shows
        /// 'Cumple'; any other value, NULL included, falls to the ELSE branch and shows 'NO
        /// cumple'.
        /// </summary>
        public static string cargarEvaluacionDocente(string periodoLectivo, string CodMatXDoc,string corte)
        {
            var filtroPeriodo = "";
            var filtroCodMatxDoc = "";
            var filtroCorte = "";
            
            if (!string.IsNullOrWhiteSpace(periodoLectivo))
            {
                filtroPeriodo=" and plec.plec_codigo = "+periodoLectivo;
            }
            if (!string.IsNullOrWhiteSpace(CodMatXDoc))
            {
                filtroCodMatxDoc = " and cds.mxdoc_codigo = " + CodMatXDoc;
            }
            if (!string.IsNullOrWhiteSpace(corte))
            {
                filtroCorte = " and cps.cxsem_corte = " + corte;
            }

            var sql = @"select cds.cxdse_codigo,
                            (select det_cat_nombre from catalogo_detalle where cat_codigo = 90 and det_cat_codigo_alterno = cps.det_cat_codigo_alterno) as Semana,
                            (select cxact_nombre  from cumplimiento_actividad ca where ca.cxact_codigo = cxait.cxact_codigo) as Actividad,
                            (select cxite_nombre  from cumplimiento_parametrizacion_Item ci where ci.cxite_codigo = cxait.cxite_codigo) as Item,
                            case cds.[cxdse_nota] when 1 then 'Cumple' else 'NO cumple' end as Nota
                            from cumplimiento_docente_Semanal cds, cumplimiento_parametrizacionSemanal cps,materiaxdocente md,contrato c,escuelaxperiodo_lectivo epl,periodo_lectivo plec,
                            cumplimiento_semanaXactividad cxsac,cumplimiento_actividadXitem cxait
                            where
                            cxsac.cxsem_codigo = cps.cxsem_codigo and
                            cds.mxdoc_codigo = md.mxdoc_codigo and
                            md.con_codigo = c.con_codigo and
                            c.exper_codigo = epl.exper_codigo and 
                            epl.plec_codigo = plec.plec_codigo 
                            and cds.cxsac_codigo = cxsac.cxsac_codigo
                            and cxsac.cxait_codigo = cxait.cxait_codigo "+filtroPeriodo+filtroCodMatxDoc+filtroCorte+" order by Semana, Actividad, Item";
            return sql;
        }
        #endregion
        #endregion

        #region insertaSemana
        /// <summary>
        /// paramInsert is "catalog week code|period|start|end|state|split type|corte". Dates are
        /// day/month/year text converted with SQL style 103. The other six values go through Num,
        /// so a bad number throws before the insert. Returns the bool reported by
        /// EjecutarSqltBoolRetornaError.
        /// </summary>
        public static bool insertaSemana(string paramInsert)
        {
            var param = paramInsert.Split('|');
            var insertSql = "insert into cumplimiento_parametrizacionSemanal (det_cat_codigo_alterno,plec_codigo,cxsem_fechaInicio,cxsem_fechaFin,cxsem_estado,cxsem_dividirSemana,cxsem_corte) " +
                            "values(" + Num(param[0]) + "," + Num(param[1]) + ",convert(date,'" + param[2].Replace("'", "''") + "',103),convert(date,'" + param[3].Replace("'", "''") + "',103)," + Num(param[4]) + "," + Num(param[5]) + "," + Num(param[6]) + ")";
            return Conexion.EjecutarSqltBoolRetornaError(insertSql, "");
        }

        /// <summary>
        /// Returns all entries of a catalog ordered by name. ddl_catalogoDetalleSemana below orders
        /// by det_cat_codigo instead, which keeps week entries in their stored sequence.
        /// </summary>
        public static DataSet ddl_catalogoDetalle(string codCatalogo)
        {
            return llenar_ddl("SELECT det_cat_codigo_alterno, det_cat_nombre FROM catalogo_detalle where cat_codigo = " + codCatalogo + " order by det_cat_nombre", "");
        }
            public static DataSet ddl_catalogoDetalleSemana(string codCatalogo)
            {
                return llenar_ddl("SELECT det_cat_codigo_alterno, det_cat_nombre FROM catalogo_detalle where cat_codigo = " + codCatalogo + " order by det_cat_codigo", "");
            }

            /// <summary>
            /// Returns only active weeks (cxsem_estado = 1) of a period and corte for a dropdown.
            /// Labels are built as in cargarSemanas but ordered as text, so "SEMANA 10 ..." comes
            /// before "SEMANA 2 ...".
            /// </summary>
            public static DataSet cargar_ddlSemanaxPeriodoLectivo(string codCatalogo, string periodo,string corte)
            {
                return llenar_ddl(@"select cxsem_codigo,
                                (select det_cat_nombre  from catalogo_detalle cd where cat_codigo = " + codCatalogo + @" and cd.det_cat_codigo_alterno = cp.det_cat_codigo_alterno)+' ' + 
                                case cxsem_dividirSemana when '1' then 'NORMAL' when '2' then 'EXAMEN' end as det_cat_nombre
                                from cumplimiento_parametrizacionSemanal cp where cxsem_estado = 1 and plec_codigo = " + periodo + " and cxsem_corte="+corte+"  order by det_cat_nombre", "");
            }

        #endregion
        #endregion
        #region CalcularNomina
            #region obtenerCumplimintoDocente
            /// <summary>
            /// paramCalculo is "assignment code|corte". The result is the percentage of weekly
            /// notas met for that corte: SUM/COUNT × 100. Rows of activity 8 are excluded;
            /// obtenerNumHorasXExamen queries that activity code separately.
            /// </summary>
            public static double obtenerCumplimintoDocente(string paramCalculo)
            {
                var result = "";
                var valorRetornar = 0.0;
                var param = paramCalculo.Split('|');
                var sql = @"select 
                            convert(numeric(18,2),(sum(cds.cxdse_nota)/count(cds.cxdse_nota))*100) as Porcentaje
                            from cumplimiento_docente_Semanal cds, cumplimiento_semanaXactividad csa,cumplimiento_parametrizacionSemanal cps,cumplimiento_actividadXitem caxi
                            where
                            cds.cxsac_codigo = csa.cxsac_codigo
                            and cps.cxsem_codigo = csa.cxsem_codigo
                            and caxi.cxait_codigo = csa.cxait_codigo
                            and caxi.cxact_codigo not in (8)
                            and mxdoc_codigo = " + param[0] + " and cps.cxsem_corte = "+param[1];
                result = Conexion.EjecutarConsult(sql, "");
                if (string.IsNullOrWhiteSpace(result))
                    result = "0";
                valorRetornar = Convert.ToDouble(result);
                return valorRetornar;
            }
            #endregion

            #region obtenerValorAprovisionar
            /// <summary>
            /// paramCalculo is "assignment code|corte|factor". The factor is multiplied by the
            /// assignment's hourly rate; for example, factor 40 at rate 12.50 gives 500.00. The
            /// GROUP BY collapses the many joined weekly rows to one row per distinct rate. If the
            /// assignment has no weekly rows in that corte, nothing is returned and the method
            /// yields 0.
            /// </summary>
            public static double obtenerValorAprovisionar(string paramCalculo)
            {
                var valorRetornar = 0.0;
                var result = "";
                var param = paramCalculo.Split('|');
                var sql = @"select 
                            convert(numeric(18,2),(" + Num(param[2]) + ") * mxdoc_valor_hora) as Porcentaje" +
                            " from cumplimiento_docente_Semanal cds, cumplimiento_semanaXactividad csa," +
                            "cumplimiento_parametrizacionSemanal cps,materiaxdocente md" +
                            " where" +
                            " md.mxdoc_codigo = cds.mxdoc_codigo" +
                            " and cds.cxsac_codigo = csa.cxsac_codigo" +
                            " and cps.cxsem_codigo = csa.cxsem_codigo" +
                            " and md.mxdoc_codigo = " + Num(param[0]) + " and cps.cxsem_corte = " + Num(param[1])+
                            " group by mxdoc_valor_hora";
                result = Conexion.EjecutarConsult(sql, "");
                if (string.IsNullOrWhiteSpace(result))
                    result = "0";
                valorRetornar = Convert.ToDouble(result);
                return valorRetornar;
            }
            #endregion

            #region obtenerNumHorasXExamen
            /// <summary>
            /// Computes the activity-8 nota times the hourly rate for one assignment, period and
            /// corte, with a null nota counted as 0. The value is returned as text and is "0" when
            /// the query yields nothing.
            /// </summary>
            public static string obtenerNumHorasXExamen(string corte,string periodoLectivo,string codMxdoc)
            {
                var result = "";
                var sql = "select isnull(cxdse_nota,0) * md.mxdoc_valor_hora from materiaxdocente md,cumplimiento_docente_Semanal cump, cumplimiento_semanaXactividad csxa,"+
                    "cumplimiento_parametrizacionSemanal cpse,cumplimiento_actividadXitem caxi where "+
                            "md.mxdoc_codigo = cump.mxdoc_codigo and "+
                            "cump.cxsac_codigo = csxa.cxsac_codigo and "+
                            "cpse.cxsem_codigo = csxa.cxsem_codigo and caxi.cxait_codigo = csxa.cxait_codigo " +
                        "and cpse.cxsem_corte =" + corte + " and cpse.plec_codigo = " + periodoLectivo + " and caxi.cxact_codigo = 8 and cump.mxdoc_codigo = " + codMxdoc;

                result = Conexion.EjecutarConsult(sql,"");
                if (string.IsNullOrWhiteSpace(result))
                    result = "0";
                return result;
            }
            #endregion
            #region validaInsert
        /// <summary>
        /// paramValidacion is "assignment code|corte". Returns true when a payroll detail row
        /// already exists for that pair, and false when the lookup comes back blank.
        /// </summary>
        public static bool cargarCumplimientoIngresado(string paramValidacion)
            {
                var result = "";
                var param = paramValidacion.Split('|');
                var returnValue = false;
                var sql = "select cxdnd_codigo from cumplimiento_detalle_nomina_docente where mxdoc_codigo = " + param[0] + " and cxdnd_corte = " + param[1];
                result = Conexion.EjecutarConsult(sql,"");
                returnValue = !string.IsNullOrWhiteSpace(result);
                return returnValue;
            }
            #endregion

            #region insertaCabeceraDetalle
            /// <summary>
            /// paramInsert is "assignment|corte|activity count|percentage|provision value|partial
            /// value". The existing detail row for assignment and corte is deleted first, so the
            /// insert replaces it instead of adding a duplicate.
            /// </summary>
            public static bool insertarCabeceraDetalle(string paramInsert)
            {
                var param = paramInsert.Split('|');
                // Num runs here, outside the try, so an invalid assignment code or corte throws
                // before anything is deleted.
                var sqlDelete = "delete cumplimiento_detalle_nomina_docente where mxdoc_codigo = " + Num(param[0]) + " and cxdnd_corte = " + Num(param[1]);
                try
                {
                    // Any exception from the delete is swallowed, so the insert still runs
                    // afterwards.
                    Conexion.EjecutarSqltBoolRetornaError(sqlDelete, "");
                }
                catch (Exception) { }
                // Commas become dots before Num, so "85,5" is stored as 85.5. Text that also has
                // thousands separators, such as "1,234.50", becomes "1.234.50" and makes Num throw
                // FormatException.
                var sql = "insert into cumplimiento_detalle_nomina_docente([mxdoc_codigo],[cxdnd_corte],[cxdnd_numActividades],cxdnd_porcentaje,[cxdnd_valorAprovicionar],cxdnd_valorParcial) values (" 
                    + Num(param[0]) + "," + Num(param[1]) + "," + Num(param[2]) + "," + Num(param[3].Replace(",", ".")) + "," + Num(param[4].Replace(",", ".")) + "," + Num(param[5].Replace(",", ".")) + ")";
                return Conexion.EjecutarSqltBoolRetornaError(sql, "");
            }
            #endregion
        #endregion
        #region CargarNominaGrid
            #region recuperaNominaXPeriodo
            /// <summary>
            /// Returns the saved payroll detail rows of one teacher, period and corte with subject
            /// and paralelo names. Examen is the first activity-8 nota found for the assignment, or
            /// 0. VtBono adds the bonus provision for the same corte to the detail provision. When
            /// no bonus row exists, the subquery is NULL and so is VtBono. contrato is joined
            /// twice, as c and con, on the same con_codigo.
            /// </summary>
            public  static string cargarNominaParcialTrabajadoCodDocente(string codDocente,string corte,string periodoLectivo)
        {
            var sql = @"select 
                            m.mat_nombre as Materia, p.par_nombre as Paralelo,md.mxdoc_codigo,c.doc_codigo,
                            cxdnd_porcentaje as Cumplimiento,
                            isnull((select top 1 isnull(cxdse_nota,0) from cumplimiento_docente_Semanal cump, cumplimiento_semanaXactividad csxa,cumplimiento_parametrizacionSemanal cpse,cumplimiento_actividadXitem caxi where cump.cxsac_codigo = csxa.cxsac_codigo and cpse.cxsem_codigo = csxa.cxsem_codigo and caxi.cxait_codigo = csxa.cxait_codigo and cpse.cxsem_corte = "+ corte +" and cpse.plec_codigo = " + periodoLectivo + @" and caxi.cxact_codigo = 8 and cump.mxdoc_codigo = md.mxdoc_codigo),0) as Examen,
                            cxdnd_numActividades as Num_Actividad,
                            cxdnd_valorAprovicionar as Valor_Provicionar,
                            (select top 1 cxdnd_valorAprovicionar + (select cxbdoc_valorAprovisionar from cumplimiento_bono_docente cbd where cxbdoc_corte = cxdnd_corte and cbd.mxdoc_codigo = md.mxdoc_codigo)) as VtBono
                            from 
                            cumplimiento_detalle_nomina_docente cdn, materiaxdocente md,materiaxparalelo mp,materiaxmalla mm,materia m,paralelo p,contrato c,
                            contrato con,docente d,escuelaxperiodo_lectivo epl
                            where 
                            cdn.mxdoc_codigo = md.mxdoc_codigo and
                            c.con_codigo = md.con_codigo and
                            mp.mxpar_codigo = md.mxpar_codigo and
                            mm.mxmal_codigo = mp.mxmal_codigo and
                            mm.mat_codigo = m.mat_codigo and
                            p.par_codigo = mp.par_codigo and
                            con.con_codigo = md.con_codigo and
                            d.doc_codigo = con.doc_codigo and
                            epl.exper_codigo = con.exper_codigo and
                            d.doc_codigo = "+codDocente+" and plec_codigo = "+periodoLectivo+" and cxdnd_corte = "+corte;
            return sql;
        }
            #endregion
        #endregion
        #region cargaAlcance
        /// <summary>
        /// paramBusqueda is "teacher|corte|period|type". Type 1 names the description through
        /// catalog 125 and adds the subject and paralelo of cxdnd_materiaComplexivo before the
        /// observation. Type 2 returns the raw description with an empty Materia. Any other type
        /// returns an empty string, not SQL.
        /// </summary>
        public static string cargarAlcanceXDocente(string paramBusqueda)
        {
            var param = paramBusqueda.Split('|');
            var strSql = "";
            if (param[3].Equals("1"))
                strSql = @"
                       select cxnal_codigo,dbo.FN_NombreCatalogoDetalleAlterno(125,[cxnal_descripcionAlcance]) as cxnal_descripcionAlcance,cxdnd_observacion,[cxnal_valor],
                        (select distinct top 1 mat_nombre + ' '+ p.par_nombre 
                        from materiaxdocente md, materiaxparalelo mp,materiaxmalla mm, materia m,paralelo p 
                        where  mm.mxmal_codigo = mp.mxmal_codigo and m.mat_codigo = mm.mat_codigo and p.par_codigo = mp.par_codigo 
                        and mp.mxpar_codigo = md.mxpar_codigo and cna.cxdnd_materiaComplexivo =md.mxdoc_codigo) +'  '+ cna.cxdnd_observacion as Materia
                        from cumplimiento_nomina_alcance cna
                        where doc_codigo = "+ param[0] + " and cxnal_corte = " + param[1] + " and plec_codigo = " + param[2] + " and cxnal_tipo = "+param[3]+@"";
            else if (param[3].Equals("2"))
                strSql =@"select cxnal_codigo,[cxnal_descripcionAlcance],cxdnd_observacion,[cxnal_valor],'' as Materia from cumplimiento_nomina_alcance where doc_codigo = " + param[0] + " and cxnal_corte = " + param[1] + " and plec_codigo = " + param[2] + " and cxnal_tipo = " + param[3] + @"";
            return strSql;
        }
        #endregion
            #region ObtenerParametro
                #region obtenerCierreXNomnina
                /// <summary>
                /// Returns the cxpno_cerrado value of the teacher's payroll record for that period
                /// and corte as text, exactly as EjecutarConsult gives it.
                /// </summary>
                public static string obtenerParametroCierreXDocenteIngresado(string codDocente,string periodoLectivo, string Corte)
                {
                    var valororetornar = "";
                    var sql = "select cxpno_cerrado from cumplimiento_pagoNomina where doc_codigo = "+codDocente+" and plec_codigo = "+periodoLectivo+" and cxpno_corte = "+Corte;
                    valororetornar = Conexion.EjecutarConsult(sql,"");
                    return valororetornar;
                }
                #endregion

            #region obtenerInformacion
            /// <summary>
            /// Returns the invoice number and pending-invoice flag of the teacher's payroll record
            /// for the period and corte.
            /// </summary>
            public static DataSet obtenerInformacionNomina(string periodoLectivo,string codDocente,string corte)
            {
                var sql = "select cxpno_numFactura,cxpno_facturaPendiente "+
                            "from cumplimiento_pagoNomina where plec_codigo = "+periodoLectivo+" and doc_codigo = "+codDocente+" and cxpno_corte = "+corte;
                return llenar_ddl(sql,"");
            }
            #endregion
            #endregion

        #region CargarConsultaDistributivo
                /// <summary>
                /// Lists each subject assignment of the teacher in the period that has a payroll
                /// detail row for the corte. The list includes contract dedication, subject and
                /// paralelo. numeroEstudiantes counts enrolments in the same paralelo. The hourly
                /// rate is returned as text with commas replaced by dots. Dots are removed from the
                /// second surname and second name in the Docente column.
                /// </summary>
                public static string cargarListaPorDocenteDist(string codDoc, string periodoLectivo,string cxdnd_corte)
                        {
                            // The "--e.fac_codigo" line is a SQL comment ending at its line break,
                            // so the conditions on the following line still apply.
                            var strSql = @"SELECT distinct md.mxdoc_codigo,plec.plec_codigo,d.doc_codigo,d.doc_cedula,
                        ISNULL(doc_apellido1,'') +' '+ replace(ISNULL(doc_apellido2,''),'.','') +' '+ ISNULL(doc_nombre1,'') +' '+ replace(ISNULL(doc_nombre2,''),'.','') as Docente,
                        (select det_cat_nombre from catalogo_detalle where det_cat_codigo = con.con_dedicacion) as Contrato,
                        mat_nombre as Materia,
                        par_nombre as Paralelo,
                        (select count(*)  from materiaxestudiante me,materiaxparalelo mp
                        where me.mxpar_codigo = mp.mxpar_codigo and mp.mxpar_codigo = mxpar. mxpar_codigo) as numeroEstudiantes,
                        replace(md.mxdoc_valor_hora,',','.') as mxdoc_valor_hora,mxdoc_detalle
                        FROM materiaxdocente md,contrato con, escuelaxperiodo_lectivo epl, periodo_lectivo plec,docente d,
                        materiaxparalelo mxpar,materiaxmalla mxmal, materia mat,paralelo p ,cumplimiento_detalle_nomina_docente cdn 
                        where 
                        cdn.mxdoc_codigo = md.mxdoc_codigo  and 
                        md.con_codigo = con.con_codigo and
                        con.exper_codigo = epl.exper_codigo and
                        epl.plec_codigo = plec.plec_codigo and
                        con.doc_codigo = d.doc_codigo and
                        md.mxpar_codigo = mxpar.mxpar_codigo and
                        mxpar.mxmal_codigo = mxmal.mxmal_codigo and
                        mxmal.mat_codigo = mat.mat_codigo and
                        mxpar.par_codigo = p.par_codigo and
                        --e.fac_codigo not in(42) and
                        con.doc_codigo = " + codDoc + @" and plec.plec_codigo = " + periodoLectivo + @" and cxdnd_corte = " + cxdnd_corte + @"  
                        group by ISNULL(doc_apellido1,'') +' '+ replace(ISNULL(doc_apellido2,''),'.','') +' '+ ISNULL(doc_nombre1,'') +' '+ replace(ISNULL(doc_nombre2,''),'.',''),
                        mat_nombre,par_nombre,mat.mat_codigo,md.mxdoc_codigo,plec.plec_codigo,md.mxdoc_valor_hora,d.doc_codigo,doc_cedula,mxpar.mxpar_codigo,con.con_dedicacion,mxdoc_detalle";
        return strSql;
    }
        #endregion

        #region CalcularBonoDocente
            #region obtenerPorsentajePorMesBono
            /// <summary>
            /// Divides the bonus by the number of calendar months the period spans, counted
            /// inclusively. DATEDIFF counts month boundaries, so a period ending four months after
            /// it starts gives 5 months and a bonus of 1000 gives 200. DATEDIFF returns int, so an
            /// integer text such as 1001 is divided as integers and yields 200. A decimal text such
            /// as 1001.00 keeps the fraction.
            /// </summary>
            public static string obtenerPorsentajePorMesBono(string bono, string codMxDoc)
                {
                    var strSql = @"select 
                    (" + bono + @"/(DATEDIFF( MONTH , plec_fecha_ini , plec_fecha_fin)+1)) as porMesBono
                    from materiaxdocente md,contrato c,escuelaxperiodo_lectivo epl,periodo_lectivo plec
                    where md.con_codigo = c.con_codigo and
                    epl.exper_codigo = c.exper_codigo and
                    plec.plec_codigo = epl.plec_codigo and
                    md.mxdoc_codigo = " + codMxDoc;
                    return Conexion.EjecutarConsult(strSql, "");
                }
                #endregion

            #region cargarBono
            /// <summary>
            /// Returns the SQL for the bonus rows of every assignment the teacher holds in the
            /// period, for one corte.
            /// </summary>
            public static string cargarBono(string codDocente,string corte,string periodoLectivo)
            {
                    var strSql = @"select cbd.mxdoc_codigo,cxbdoc_corte,cxbdoc_valorAprovisionar,cxbdoc_TotalValor,cxbdoc_numEstudiante,cxbdoc_pagado,cbd.usu_codigo 
                            from cumplimiento_bono_docente cbd,materiaxdocente md,contrato con,docente d,escuelaxperiodo_lectivo epl
                            where 
                            cbd.mxdoc_codigo = md.mxdoc_codigo and
                            epl.exper_codigo = con.exper_codigo and 
                            con.con_codigo = md.con_codigo and
                            d.doc_codigo = con.doc_codigo and
                            cxbdoc_corte = "+corte+" and d.doc_codigo = "+codDocente+" and epl.plec_codigo =   " + periodoLectivo;
                return strSql;
            }
            #endregion
        #endregion

        #region ObtenerValoresNomina
                /// <summary>
                /// Sums the weekly hours set in cumplimiento_parametrizacion_nomina for the corte
                /// and period, counting nulls as 0. A blank result becomes "0".
                /// </summary>
                public static string obtnerNumeroHorasXSemana(string periodoLectivo,string corte)
                {
                    var result = "";
                    var sql = "select sum(isnull(cxpan_numHoraSemanal,0)) from cumplimiento_parametrizacion_nomina where cxpan_corte = "+corte+" and plec_codigo = "+periodoLectivo;
                    result = Conexion.EjecutarConsult(sql, "");
                    if (string.IsNullOrWhiteSpace(result))
                        result = "0";
                    return result;
                }
        #endregion
               
        #region Metodos usados para la carga de ddl
        /// <summary>
        /// Builds a new SqlConnection from ObtenerCadena for each call. SqlDataAdapter.Fill opens a
        /// closed connection itself and closes it again afterwards. The returned DataSet holds the
        /// query result as its first table.
        /// </summary>
        public static DataSet llenar_ddl(string sql, string cadena)
        {
            global::conexion.conexion con = new global::conexion.conexion();
            SqlConnection cnx = new SqlConnection(ObtenerCadena(cadena));
            SqlCommand cmd = new SqlCommand(sql, cnx);
            SqlDataAdapter adap = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            adap.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Assembles a SQL Server connection string from the encrypted entries Data (server), Base
        /// (database) and the optional Puerto, User and Pwd. For example, with a server "srv" and
        /// port "1433" it begins "Data Source=srv,1433;Network Library=DBMSSOCN;". DBMSSOCN selects
        /// TCP/IP. Data and Base are read outside any try, so a missing or empty entry there throws
        /// to the caller.
        /// </summary>
        internal static string ObtenerCadena(string nombre)
        {
            string port = "";
            try
            {
                // ParametroCrypt throws when the entry is missing or empty; the catch turns that
                // into "no port".
                port = ParametroCrypt("Puerto", nombre);
                if (port != "")
                    port = "," + port;
            }
            catch
            {
                port = "";
            }

            string cad = "Data Source="
                + ParametroCrypt("Data", nombre)
                + port + ";"
                + (port == "" ? "" : "Network Library=DBMSSOCN;")
                + "Initial Catalog="
                + ParametroCrypt("Base", nombre) + ";";
            string u;
            try
            {
                // A missing or empty User entry is caught the same way and falls back to Windows
                // authentication below. Pwd is read only when a user is set.
                u = ParametroCrypt("User", nombre);
            }
            catch
            {
                u = "";
            }
            if (u != "")
            {
                cad += "User ID="
                    + u + ";"
                    + "Password="
                    + ParametroCrypt("Pwd", nombre) + ";";

            }
            else
            {
                cad += "Integrated Security=SSPI;";
            }
            // Stores the result in the shared static str before returning it.
            str = cad;
            return cad;
        }

        /// <summary>
        /// Decrypts one settings value. The key comes from "Crypt" plus the connection name, or
        /// from plain "Crypt" when that entry is absent. Reading an absent appSettings key gives
        /// null, and ToString then throws, which triggers the fallback. If the fallback key is also
        /// absent, the exception propagates. An empty stored value raises ArgumentNullException
        /// before decryption.
        /// </summary>
        internal static string ParametroCrypt(string param, string name)
        {
            string clave = "";
            string valor = "";
            try
            {
                clave = System.Configuration.ConfigurationManager.AppSettings["Crypt" + name].ToString();
            }
            catch
            {
                clave = System.Configuration.ConfigurationManager.AppSettings["Crypt"].ToString();
            }

            string valorEncriptado = "";
            valorEncriptado = Parametro(param, name);
            if (valorEncriptado == "") throw new ArgumentNullException("No existe información a desencriptar");
            valor = RevEnc.Encode.Decriptar(valorEncriptado, clave);

            return valor;
        }

        /// <summary>
        /// Looks up the setting named param + name and falls back to param alone. The fallback
        /// works the same way as ParametroCrypt: a missing key yields null, ToString throws, and
        /// the catch tries the next key. When both keys are missing, the exception reaches the
        /// caller.
        /// </summary>
        internal static string Parametro(string param, string name)
        {
            string valor = "";
            try
            {
                valor = System.Configuration.ConfigurationManager.AppSettings[param + name].ToString();
            }
            catch
            {
                valor = System.Configuration.ConfigurationManager.AppSettings[param].ToString();
            }

            return valor;
        }

        #endregion

        #region parametrizacionActividad
        #region insertarActividad
            /// <summary>
            /// insertParam is "name|state|type". SQL upper-cases the name, and its apostrophes are
            /// doubled. State and type are spliced as given.
            /// </summary>
            public static bool insertaActividad(string insertParam)
            {
                var param = insertParam.Split('|');
                var sql = "insert into cumplimiento_actividad (cxact_nombre,cxact_estado,cxact_tipo) values(upper('"+param[0].Replace("'", "''")+"'),"+param[1]+","+param[2]+")";
                return Conexion.EjecutarSqltBoolRetornaError(sql, "");
            }
        #endregion

        #region cargarGridActividades
            /// <summary>
            /// Returns the SQL for all activities with their state name from catalog 54 and type
            /// name from catalog 69.
            /// </summary>
            public static string cargarActividades()
            {
                var sql = @"select cxact_codigo,
                    cxact_nombre,cxact_estado,cxact_tipo,
                    (select det_cat_nombre from catalogo_detalle where cat_codigo = 54 and det_cat_codigo_alterno = cxact_estado) as Estado,
                    (select det_cat_nombre from catalogo_detalle where cat_codigo = 69 and det_cat_codigo_alterno = cxact_tipo) as Tipo
                    from cumplimiento_actividad ";
                return sql;
            }
        #endregion

        #region modificaActividad
            /// <summary>
            /// paramModif is "name|state|activity code|type". The key is at index 2 and the type at
            /// index 3, which differs from the order insertaActividad uses.
            /// </summary>
            public static bool modificarActividad(string paramModif)
            {
               var param = paramModif.Split('|');
               var sql = "update cumplimiento_actividad set cxact_nombre = upper('"+param[0].Replace("'", "''")+"'),cxact_estado = "+param[1]+",cxact_tipo="+param[3]+" where cxact_codigo = "+param[2];
               return Conexion.EjecutarSqltBoolRetornaError(sql, "");
            }
        #endregion
        #endregion

        #region parametrizacionItem
        #region insertaItems
            /// <summary>
            /// insertParam is "name|state". The item name is upper-cased in SQL and its apostrophes
            /// are doubled.
            /// </summary>
            public static bool insertaItem(string insertParam)
            {
                var param = insertParam.Split('|');
                var sql = "insert into cumplimiento_parametrizacion_Item (cxite_nombre,cxite_estado) values(upper('"+param[0].Replace("'", "''")+"'),"+param[1]+")";
                return Conexion.EjecutarSqltBoolRetornaError(sql, "");
            }
        #endregion

        #region cargarItem
            /// <summary>
            /// Returns the SQL for all items with their state name from catalog 54.
            /// </summary>
            public static string cargarInfItems()
            {
                var sql = @"select 
                    cxite_codigo,cxite_nombre,cxite_estado,
                    (select det_cat_nombre from catalogo_detalle where cat_codigo = 54 and det_cat_codigo_alterno = cxite_estado) as Estado
                    from cumplimiento_parametrizacion_Item  ";
                return sql;
            }
        #endregion

        #region modificarItems
            /// <summary>
            /// paramModif is "name|state|item code". The state is written as a quoted literal,
            /// which SQL Server converts to the column's type.
            /// </summary>
            public static bool modificarItems(string paramModif)
            {
                var param = paramModif.Split('|');
                var sql = "update cumplimiento_parametrizacion_Item set cxite_nombre = upper('"+param[0].Replace("'", "''")+"'),cxite_estado='"+param[1].Replace("'", "''")+"' where cxite_codigo = "+param[2];
                return Conexion.EjecutarSqltBoolRetornaError(sql, "");
            }
        #endregion
        #endregion

        #region EvaluacionDocente
            #region CabeceraDocente
            /// <summary>
            /// Lists the distinct active assignments (mxdoc_estado = 1) of a period in schools
            /// linked to the user through usuarioxescuela. Faculty and school filters are optional
            /// and apply only when non-blank. Assignments are inner-joined to materiaxhorario,
            /// horario, dia and aula. Those without a schedule slot are left out, and DISTINCT
            /// removes the repeats caused by several slots.
            /// </summary>
            public static string cargarListadoDocente(string usuario,string periodoLectivo,string facultad,string escuela)
            {
                var filtroFacultad = "";
                var filtroEscuela = "";
                if (!string.IsNullOrWhiteSpace(facultad))
                    filtroFacultad = " and facultad.fac_codigo = " + facultad;
                if (!string.IsNullOrWhiteSpace(escuela))
                    filtroEscuela = " and escuela.esc_codigo = " + escuela;
                var sql = @"SELECT distinct materiaxdocente.mxdoc_codigo, 
         doc_apellido1 + ' ' + doc_apellido2 + ' ' + doc_nombre1 + ' ' + doc_nombre2 as Docente, 
         materia.mat_nombre,   
         paralelo.par_nombre,   
		 escuela.esc_nombre,   
         periodo_lectivo.plec_nombre   
         
    FROM aula,   
         contrato,   
         dia,   
         docente,   
         escuela,   
         escuelaxperiodo_lectivo,   
         horario,   
         materia,   
         materiaxdocente,   
         materiaxhorario,   
         materiaxmalla,   
         materiaxparalelo,   
         paralelo,   
         periodo_lectivo,   
         usuarioxescuela,facultad
   WHERE (docente.doc_codigo = contrato.doc_codigo) and
         (escuelaxperiodo_lectivo.esc_codigo = escuela.esc_codigo) and
         (escuelaxperiodo_lectivo.exper_codigo = contrato.exper_codigo) and
         (horario.dia_codigo = dia.dia_codigo) and
         (materiaxdocente.con_codigo = contrato.con_codigo) and
         (materiaxhorario.hor_codigo = horario.hor_codigo) and
         (materiaxmalla.mat_codigo = materia.mat_codigo) and
         (materiaxparalelo.mxmal_codigo = materiaxmalla.mxmal_codigo) and
         (materiaxparalelo.mxpar_codigo = materiaxhorario.mxpar_codigo) and
         (materiaxparalelo.mxpar_codigo = materiaxdocente.mxpar_codigo) and
         (materiaxparalelo.exper_codigo = escuelaxperiodo_lectivo.exper_codigo) and
         (materiaxparalelo.aul_codigo = aula.aul_codigo) and
         (paralelo.par_codigo = materiaxparalelo.par_codigo) and
         (periodo_lectivo.plec_codigo = escuelaxperiodo_lectivo.plec_codigo) and
         (materiaxdocente.mxpar_codigo = materiaxhorario.mxpar_codigo) and
         (usuarioxescuela.esc_codigo = escuela.esc_codigo) and
         (materiaxdocente.mxdoc_codigo = materiaxhorario.mxdoc_codigo) and
         ((materiaxdocente.mxdoc_estado = 1) AND
         (escuela.fac_codigo = facultad.fac_codigo) and
         (periodo_lectivo.plec_codigo = " + periodoLectivo + ") AND"+
         "(usuarioxescuela.usu_codigo = "+usuario+") "+ filtroFacultad + filtroEscuela + ") order by doc_apellido1 + ' ' + doc_apellido2 + ' ' + doc_nombre1 + ' ' + doc_nombre2 ";
                return sql;
            }
            #endregion
        #endregion

        #region nominaDocente
        #region obtenerValoresTotales
            /// <summary>
            /// Reads one column, chosen by nomb_campo, from the teacher's payroll record for the
            /// period and corte. Campo limits the column name to identifier characters. COALESCE
            /// and the blank check both turn a missing value into 0.
            /// </summary>
            public static double obtenerValoresTotales(string doc_codigo, string plec_codigo,string nomb_campo, string corte)
            {
                var result = "";
                var retornar = 0.0;
                var sql = "select coalesce("+Campo(nomb_campo)+",0)  from cumplimiento_pagoNomina where doc_codigo="+Num(doc_codigo)+" and plec_codigo="+ Num(plec_codigo)+" and cxpno_corte="+Num(corte);
                result = Conexion.EjecutarConsult(sql, "");
                if (string.IsNullOrWhiteSpace(result))
                    result = "0";
                retornar = Convert.ToDouble(result);
                return retornar;
            }
        #endregion

        /// <summary>
        /// Normalises numeric text before it is spliced. It parses with NumberStyles.Float in the
        /// invariant culture and prints the decimal back out. For example, " 12.50 " gives "12.50"
        /// and "1e2" gives "100". "12,5" and any non-numeric text throw FormatException, and null
        /// throws on Trim.
        /// </summary>
        private static string Num(string valor)
        {
            return decimal.Parse(valor.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts only letters, digits, underscores and square brackets, so "[cxpno_valor]" passes
        /// while "a b" or "x;y" throw ArgumentException. Null or empty names also throw.
        /// char.IsLetterOrDigit accepts any Unicode letter.
        /// </summary>
        private static string Campo(string nombre)
        {
            if (string.IsNullOrEmpty(nombre) || !nombre.All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '[' || ch == ']'))
                throw new ArgumentException("Nombre de campo no valido");
            return nombre;
        }

        #region obtenerFechaInicioXPeriodoXCorte
        /// <summary>
        /// Returns the earliest week start date of the period and corte as dd/mm/yyyy text,
        /// skipping rows whose catalog week code is 0.
        /// </summary>
        public static string obtenerFechaInicio(string per_lec, string corte)
        {
            var sql = "select top 1 convert(varchar(10),cxsem_fechaInicio,103) from cumplimiento_parametrizacionSemanal " +
                           "where plec_codigo = " + per_lec + " and cxsem_corte = " + corte + " and det_cat_codigo_alterno not in (0) order by cxsem_fechaInicio";
            return Conexion.EjecutarConsult(sql,"");
        }
        #endregion

        #region obtenerFechaFinXPeridoXCorte
        /// <summary>
        /// Returns the latest week end date of the period and corte as dd/mm/yyyy text. Unlike
        /// obtenerFechaInicio, rows with catalog week code 0 are included.
        /// </summary>
        public static string obtenerFechaFin(string per_lec, string corte)
        {
            var sql = "select top 1 convert(varchar(10),cxsem_fechaFin,103) from cumplimiento_parametrizacionSemanal " +
                            "where plec_codigo = " + per_lec + "  and cxsem_corte = " + corte + " order by cxsem_fechaFin desc";
            return Conexion.EjecutarConsult(sql,"");
        }
        #endregion
        #endregion
    }

}
