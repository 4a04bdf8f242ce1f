/*
 * Builds T-SQL text for a teacher's syllabus workflow by joining caller values straight into
 * statements, then either runs it through the static Conexion helpers or returns the text for the
 * caller to execute. The syllabus header row in SD_informacionSyllabusDocente, keyed by
 * sxdoc_codigo, ties together linked subjects, learning results, content units, activities and
 * bibliography entries. Many write methods take one pipe-delimited string, split it and read
 * fields by position, so callers must keep the field order. Report building has a set order:
 * insertarDatosReporteContenidoAsig rebuilds the report rows, and InsertarActContenidoAsig then
 * fills the activity columns of one content row.
 */
using conexion;
using System;
using System.Data;
using System.Linq;

namespace Datos.Docente.Syllabus
{
    public class Syllabus
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a T-SQL string literal; for
        /// example "O'Brien" becomes "O''Brien". Only callers that wrap its result in quotes rely
        /// on it, and numeric fields are never passed through it.
        /// </summary>
        private static string escaparTexto(string valor)
        {
            // Returns null unchanged because Replace on a null reference would throw; when joined
            // into a query, a null adds no text, so the literal becomes ''.
            if (valor == null)
                return valor;
            return valor.Replace("'", "''");
        }

        /**************************************************
         *DESCRIPCION: Metodo que sirve para insertar un nuevo syllabus y todo el proceso
         *PARAMENTROS: codigo del docente
         ***************************************************/
        public static Boolean ingresarNuevoSyllabus(string codDocente) {
            // The teacher code is joined unquoted, so it must be numeric text. Only the teacher
            // and the server's current date are set; every other header column is filled later by
            // the update methods, using the code that cargarCodSyllabus reads back.
            String query = "INSERT INTO [dbo].[SD_informacionSyllabusDocente] " +
                        " ([doc_codigo],sxdoc_fechaIngreso)" +
                            " VALUES " +
                        " ("+codDocente+",getdate())";

            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static String cargarCodSyllabus(String codDocente)
        {
            // "order by 1 desc" sorts on the first selected column, so top 1 gives the teacher's
            // highest header code. Called right after ingresarNuevoSyllabus, this is the new row
            // only if codes grow with each insert.
            String query = "select top 1 sxdoc_codigo from  [dbo].[SD_informacionSyllabusDocente] where [doc_codigo] = "+ codDocente+" order by 1 desc";

            return Conexion.EjecutarConsult(query, "");
        }

        public static DataSet cargarPeriodoLectivo(string codDocente)
        {
            // A teacher has one contract row per school and period, so the same period can show up
            // several times; distinct removes repeats. Top 10 ordered by period code descending
            // keeps at most ten periods with the highest codes, and fn_periodo_lectivo supplies
            // the display name.
            String query = "select distinct top 10 pl.plec_codigo as codPeriodo, dbo.fn_periodo_lectivo(pl.plec_codigo) as NombrePeriodo" +
                            " from contrato c,docente d,escuelaxperiodo_lectivo pl" +
                            " where " +
                            " d.doc_codigo = c.doc_codigo and c.exper_codigo = pl.exper_codigo" +
                            " and d.doc_codigo = "+ codDocente +" order by 1 desc";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarMateria(String codDocente,String codPeriodo,String codEscuela)
        {
            // Each row pairs a display label, the FN_Materia text plus a space plus the parallel
            // name, with mxdoc_codigo. That mxdoc_codigo is the value later passed as the second
            // pipe field of insertarMateria and checked by validarMateriaDuplicada.
            String query = "select distinct dbo.FN_Materia(mm.mat_codigo) +' '+ par_nombre as Materia," +
                            "mxdoc_codigo " +
                            " from materiaxdocente md,contrato c,escuelaxperiodo_lectivo ep,materiaxparalelo mp," +
                            " materiaxmalla mm,paralelo p" +
                            " where " +
                            " md.mxpar_codigo = mp.mxpar_codigo" +
                            " and c.con_codigo = md.con_codigo" +
                            " and mm.mxmal_codigo = mp.mxmal_codigo" +
                            " and p.par_codigo = mp.par_codigo" +
                            " and ep.exper_codigo = c.exper_codigo" +
                            " and c.doc_codigo = " + codDocente + " and ep.plec_codigo = "+ codPeriodo +" and ep.esc_codigo = "+codEscuela+" order by Materia";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarDatosInformativos(String codSyllabus) {
            // Columns come back in the same order as fields 0 to 5 of insertarDatosInformativos:
            // component hours, practice hours, learning hours, total sessions, curricular unit,
            // then formation field, so a form can load and save them by the same positions.
            String query = "select " +
"sxdoc_numHoraCompo,sxdoc_numHoraPracticaAE,sxdoc_numHoraAprendizaje,sxdoc_totalNumSesion,sxdoc_unidadOrgCurri,sxdoc_formacionCurriculo " +
"from SD_informacionSyllabusDocente where sxdoc_codigo = "+ codSyllabus;

            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarEscuela(String codDocente,String codPeriodo)
        {
            // Schools whose name contains "complex" are left out; whether the LIKE ignores letter
            // case depends on the database collation. The result feeds the school choice that
            // cargarMateria needs as its third argument.
            String query = "select esc_nombre as Escuela,esc.esc_codigo from contrato c,escuelaxperiodo_lectivo ep,escuela esc" +
                            " where " +
                            " ep.exper_codigo = c.exper_codigo and esc.esc_codigo = ep.esc_codigo and esc.esc_nombre not like '%complex%'" +
                            " and c.doc_codigo = " + codDocente + " and ep.plec_codigo = "+codPeriodo+" order by Escuela";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarHoras()
        {
            // Loads every parameter row with no filter, so the caller receives the full list of
            // configured hour values.
            String query = "select sxphs_codigo,sxphs_horas from SD_parametrizacionHoraSyllabus";
            return Conexion.DScargarDatos(query, "");
        }

        public static Boolean insertarMateria(String paramInsert) {
            // Expects "syllabusCode|mxdocCode"; for "15|230" the statement inserts (15,230). A
            // string with no pipe makes param[1] throw IndexOutOfRangeException before any SQL
            // runs.
            string[] param = paramInsert.Split('|');
            String query = "insert into SD_SyllabusMateria (sxdoc_codigo, mxdoc_codigo) values("+param[0]+","+param[1]+")";
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static String cargarMateriaXDocente(String codDocente, String CodSyllabus)
        {
            // Returns the text only. The joins through materiaxhorario, horario and dia drop any
            // linked subject that has no schedule rows, and distinct folds the
            // one-row-per-time-slot result back to one row per subject.
            String query = "select distinct ssm.mxdoc_codigo," +
                            "dbo.FN_Materia(mm.mat_codigo) +' '+ par_nombre as Materia" +
                            " from SD_SyllabusMateria ssm,materiaxdocente md,contrato c,materiaxparalelo mp,materiaxhorario mh,horario h,dia d," +
                            " materiaxmalla mm,paralelo p" +
                            " where " +
                            " md.mxdoc_codigo = ssm.mxdoc_codigo" +
                            " and c.con_codigo = md.con_codigo" +
                            " and mp.mxpar_codigo = md.mxpar_codigo" +
                            " and mh.mxpar_codigo = mp.mxpar_codigo" +
                            " and h.hor_codigo = mh.hor_codigo" +
                            " and d.dia_codigo = h.dia_codigo" +
                            " and mp.mxpar_codigo = md.mxpar_codigo" +
                            " and mm.mxmal_codigo = mp.mxmal_codigo" +
                            " and p.par_codigo = mp.par_codigo" +
                            " and c.doc_codigo = " + codDocente + " and ssm.sxdoc_codigo = "+CodSyllabus;
            return query;
        }

        public static String cargarMateriaXDocenteSeleccion(String codDocente, String CodSyllabus)
        {
            // Like cargarMateriaXDocente, but also returns the school level and the header's
            // signed-file URL through a correlated top 1 subquery. The school is reached from the
            // parallel's own exper_codigo rather than from the contract.
            String query = "select distinct ssm.sxdoc_codigo,ssm.mxdoc_codigo,esc_nivel,"+
"(select top 1 sxdoc_urlArchivoFirmado from SD_informacionSyllabusDocente sdi where sdi.sxdoc_codigo = ssm.sxdoc_codigo) as sxdoc_urlArchivoFirmado,"
+
                            "dbo.FN_Materia(mm.mat_codigo) +' '+ par_nombre as Materia " +
                            "from SD_SyllabusMateria ssm,materiaxdocente md,contrato c,materiaxparalelo mp,materiaxhorario mh,horario h,dia d," +
                            "materiaxmalla mm,paralelo p,escuelaxperiodo_lectivo epl,escuela e" +
                            " where " +
                            " md.mxdoc_codigo = ssm.mxdoc_codigo" +
                            " and c.con_codigo = md.con_codigo" +
                            " and mp.mxpar_codigo = md.mxpar_codigo" +
                            " and mh.mxpar_codigo = mp.mxpar_codigo" +
                            " and h.hor_codigo = mh.hor_codigo" +
                            " and d.dia_codigo = h.dia_codigo" +
                            " and mp.mxpar_codigo = md.mxpar_codigo" +
                            " and mm.mxmal_codigo = mp.mxmal_codigo" +
" and epl.exper_codigo = mp.exper_codigo" +
" and e.esc_codigo = epl.esc_codigo" +
                            " and p.par_codigo = mp.par_codigo" +
                            " and c.doc_codigo = " + codDocente + " and ssm.sxdoc_codigo = " + CodSyllabus;
            return query;
        }

        public static String cargarInfSyllabus(String codDocente)
        {
            // Returns a UNION ALL of two selects. The first gives one row per subject linked to
            // each of the teacher's headers; the second gives headers with no link row, with blank
            // text and 0 in the subject columns so both halves share nine columns in the same
            // order. The state name comes from FN_NombreCatalogoDetalleAlterno with catalog 148.
            // By SQL rules, NOT IN matches nothing if the subquery returns a NULL code.
            String query = "select distinct sdi.sxdoc_codigo," +
                            "e.esc_nombre as Escuela," +
                            "m.mat_nombre +' '+ p.par_nombre  as Materia," +
                            "pl.plec_nombre," +
                            "dbo.FN_NombreCatalogoDetalleAlterno(148,sxdoc_estado) as Estado,sdm.mxdoc_codigo,e.esc_nivel,sxdoc_urlArchivoFirmado," +
"sdi.sxdoc_resenaActividadAca "+
                            "from SD_informacionSyllabusDocente sdi,SD_SyllabusMateria sdm,materiaxparalelo mp,materiaxmalla mm," +
                            "materiaxdocente md,contrato c,escuelaxperiodo_lectivo ep,escuela e,facultad f,materia m,paralelo p,periodo_lectivo pl,docente d" +
                            " where " +
                            " md.con_codigo = c.con_codigo" +
                            " and ep.exper_codigo = c.exper_codigo" +
                            " and e.esc_codigo = ep.esc_codigo" +
                            " and f.fac_codigo = e.fac_codigo" +
                            " and sdm.sxdoc_codigo = sdi.sxdoc_codigo" +
                            " and md.mxdoc_codigo = sdm.mxdoc_codigo" +
                            " and mp.mxpar_codigo = md.mxpar_codigo" +
                            " and mp.mxmal_codigo = mm.mxmal_codigo" +
                            " and m.mat_codigo = mm.mat_codigo" +
                            " and p.par_codigo = mp.par_codigo " +
                            " and d.doc_codigo = c.doc_codigo" +
                            " and ep.plec_codigo = pl.plec_codigo" +
                            " and d.doc_codigo = " + codDocente+" union all "+
                            "select distinct sdi.sxdoc_codigo," +
                            "'' as Escuela," +
                            "'' as Materia," +
                            "'' as plec_nombre,dbo.FN_NombreCatalogoDetalleAlterno(148,sxdoc_estado) as Estado,0 as mxdoc_codigo,0 as esc_nivel,sxdoc_urlArchivoFirmado," +
"sdi.sxdoc_resenaActividadAca "+
                            "from SD_informacionSyllabusDocente sdi where doc_codigo = "+codDocente+" and sdi.sxdoc_codigo not in (select sxdoc_codigo from SD_SyllabusMateria)";
            return query;
        }

        public static Boolean insertarDatosInformativos(String paramInsert) {
            // Expects seven fields:
            // "compo|practica|aprendizaje|totalSesiones|unidadOrg|formacion|sxdoc". For
            // "64|32|96|16|1|2|15", header 15 gets 64, 32 and 96 hours, unit 1, formation 2, and
            // 16 sessions; field 3 is written last in the SET list yet still goes to
            // sxdoc_totalNumSesion.
            string[] param = paramInsert.Split('|');
            // No space separates the table name from SET, which still parses because the closing
            // bracket ends the identifier. Every value is joined unquoted, so each field must be
            // numeric text.
            String query = "UPDATE [dbo].[SD_informacionSyllabusDocente]" +
                            "SET " +
                            "[sxdoc_numHoraCompo] = "+ param[0] +"" +
                            ",[sxdoc_numHoraPracticaAE] = "+param[1]+"" +
                            ",[sxdoc_numHoraAprendizaje] = "+param[2]+"" +
                            ",[sxdoc_unidadOrgCurri] = "+ param[4] + "" +
                            ",[sxdoc_formacionCurriculo] = " + param[5] + "" +
                            ",[sxdoc_totalNumSesion] = " + param[3] + "" +
                            " WHERE sxdoc_codigo = "+param[6];
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static DataSet cargarInfGeneDocente(String codDocente)
        {
            // A teacher can hold several professions; top 1 ordered by cat_peso descending keeps
            // the one whose category weighs most. cat_nivel 1 to 5 turns into an ordinal; any
            // other value leaves the CASE NULL, and under SQL Server's default NULL concatenation
            // rule Nivel is then NULL.
            String query = "select top 1" +
                            " dbo.f_NombreDocente(d.doc_codigo) as Docente, " +
                            " f.prof_nombre as Profesion," +
                            " c.cat_nombre as Categoria," +
                            " (case c.cat_nivel when 1 then '1er' when 2 then '2do' when 3 then '3ro' when 4 then '4to' when 5 then '5to' end) +' NIVEL'  as Nivel," +
                            " d.doc_mail_institucion as Mail" +
                            " from docente d,docentexprofesion df,profesion f,categoria c " +
                            " where d.doc_codigo = df.doc_codigo " +
                            " and f.prof_codigo = df.prof_codigo" +
                            " and c.cat_codigo = f.cat_codigo" +
                            " and d.doc_codigo = " + codDocente+ " order by c.cat_peso desc";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarInfUniversidad(String codDocente)
        {
            // Only subjects already linked to a syllabus take part, and the one with the highest
            // sxmat_codigo decides the university; a teacher with no linked subject gets an empty
            // DataSet.
            String query = "select top 1 uni_nombre as universidad," +
                        "u.direccion as direccion,uni_telefono as Telefono,u.uni_codigo " +
                        "from materiaxdocente md,contrato c,SD_SyllabusMateria sm,escuelaxperiodo_lectivo ep,escuela esc,facultad f,universidad u" +
                        " where " +
                        " c.con_codigo = md.con_codigo" +
                        " and sm.mxdoc_codigo = md.mxdoc_codigo" +
                        " and ep.exper_codigo = c.exper_codigo" +
                        " and esc.esc_codigo = ep.esc_codigo" +
                        " and f.fac_codigo = esc.fac_codigo" +
                        " and u.uni_codigo = f.uni_codigo" +
                        " and c.doc_codigo = " + codDocente + " order by sm.sxmat_codigo desc";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarAprobadorSyllabus(String sede)
        {
            // cxres_responsablesSyllabus = 1 marks the approvers; cargarAprobadorSy uses the same
            // flag when it resolves the code saved in sxdoc_aprobador. The sede value is joined
            // unquoted.
            String query = "SELECT  cxres_codigo, cxres_descTitulo"+
                            " FROM            certificado_responsable"+
                            " WHERE        (cxres_responsablesSyllabus = 1) and cxres_sede = "+ sede;
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarCoordinadorSyllabus(String sede)
        {
            // Flag 2 marks coordinators; cargarCoordinador uses the same flag to resolve
            // sxdoc_coordinador for the report.
            String query = "SELECT  cxres_codigo, cxres_descTitulo" +
                            " FROM            certificado_responsable" +
                            " WHERE        (cxres_responsablesSyllabus = 2) and cxres_sede = " + sede;
            return Conexion.DScargarDatos(query, "");
        }

        public static Boolean insertarDatosGeneSyllabusDoc(String paramInsert) {
            // Expects "resena|aprobador|coordinador|sxdoc". Only the review text is quoted and
            // escaped; the other three are numeric codes. Because the split is on '|', the review
            // text must not contain a pipe, or every later field shifts by one.
            string[] param = paramInsert.Split('|');
            String query = "update SD_informacionSyllabusDocente set sxdoc_resenaActividadAca = '"+escaparTexto(param[0])+"', sxdoc_aprobador = "+param[1]+",sxdoc_coordinador="+param[2]+" where sxdoc_codigo = "+param[3];
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static Boolean insertarDatosAsignatura(String paramInsert) {
            // Expects "descripcion|objetivo|contribucion|sxdoc"; the three texts are escaped and
            // quoted, and none of them may hold a '|' or the syllabus code moves out of field 3.
            string[] param = paramInsert.Split('|');
            String query = "UPDATE [dbo].[SD_informacionSyllabusDocente]"+
                            "SET sxdoc_descripcionAsig = '"+ escaparTexto(param[0]) +"',sxdoc_objetivoAsig = '"+escaparTexto(param[1])+"',sxdoc_ContribucionAsig= '"+escaparTexto(param[2])+"' "+
                            "  WHERE sxdoc_codigo = "+param[3];
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static DataSet cargaCatalogoAlterno(String codCatalogo)
        {
            // det_cat_codigo_alterno is the stored value that other queries turn back into a name
            // with FN_NombreCatalogoDetalleAlterno; rows sort by name for display.
            String query = "SELECT det_cat_nombre,det_cat_codigo_alterno FROM catalogo_detalle where  cat_codigo = "+ codCatalogo +" order by det_cat_nombre";
            return Conexion.DScargarDatos(query, "");
        }

        public static string obtenerEstadoSyllabus(String codSyllabus)
        {
            // Reads the single state column of one header; cargarBotonIngreso runs the same query.
            String query = "select sxdoc_estado from SD_informacionSyllabusDocente where sxdoc_codigo = "+ codSyllabus;
            return Conexion.EjecutarConsult(query,"");
        }

        public static Boolean cambiarEstadoSyllabus(String codSyllabus,String estado)
        {
            // Two statements in one batch, split by the semicolon, give the header and all of its
            // subject link rows the same state. The state is written as a quoted literal, while
            // the syllabus code is joined unquoted.
            String query = "update SD_informacionSyllabusDocente set sxdoc_estado = '"+estado+"' where sxdoc_codigo = "+codSyllabus+";" +
                "update SD_SyllabusMateria set sxmat_estado = '" + estado + "' where sxdoc_codigo = " + codSyllabus;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static Boolean insertarResultadosAprendizaje(string paramInsert, String codResultApre) {
            // A blank codResultApre inserts a new row from all five fields
            // "sxdoc|capacidad|descripcion|nivel|tipo". Any other value updates capacity,
            // description and level of that row; fields 0 and 4 are read only on insert, so an
            // update never moves a result to another syllabus or type.
            string[] param = paramInsert.Split('|');
            String query = "";
            if (string.IsNullOrWhiteSpace(codResultApre))
                query = "INSERT INTO [dbo].[SD_resultadoAsignaturaSyllabus]" +
                        "([sxdoc_codigo]" +
                        ",[rxsyl_capacidad]" +
                        ",[rxsyl_descripcion]" +
                        ",[rxsyl_nivel]" +
                        ",[rxsyl_tipo])" +
                        " VALUES" +
                        "(" + param[0] + "," + param[1] + ",'" + escaparTexto(param[2]) + "'," + param[3] + "," + param[4] + ")";
            else
                query = "update SD_resultadoAsignaturaSyllabus set [rxsyl_capacidad] = " + param[1] + ",[rxsyl_descripcion]='" + escaparTexto(param[2]) + "',[rxsyl_nivel] = " + param[3] + " where rxsyl_codigo = " + codResultApre;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }
        public static String consultaResultadoAprendizaje(String codSyllabus,String tipoAprendizaje) {
            // Returns the text only. The stored rxsyl_nivel is resolved twice, through catalogs
            // 139 and 140, to give the Nivel and Grado columns, and the raw capacity and level
            // codes are also returned so an edit form can preselect them.
            String query = "select rxsyl_codigo,"+
                            "dbo.FN_NombreCatalogoDetalleAlterno(138,rxsyl_capacidad) as Capacidad,rxsyl_descripcion,"+
                            "dbo.FN_NombreCatalogoDetalleAlterno(139, rxsyl_nivel) as Nivel,"+
                            "dbo.FN_NombreCatalogoDetalleAlterno(140, rxsyl_nivel) as Grado ,sxdoc_codigo,rxsyl_capacidad, rxsyl_nivel" +
                            " from SD_resultadoAsignaturaSyllabus where sxdoc_codigo = "+ codSyllabus+" and rxsyl_tipo = "+tipoAprendizaje;
            return query;
        }

        public static string consultaContenidoAsignatura(String codSyllabus)
        {
            // Returns the text only; the join to the header just requires that the header exists,
            // and distinct removes exact duplicate content rows.
            String query = "select distinct sdc.cxasi_codigo," +
                            "sdc.cxasi_unidad,sdc.cxasi_descUnidad,sdc.cxasi_tema,sdc.cxasi_semana,sdc.cxasi_numHoraTeorica," +
                            "sdc.cxasi_numHoraPractica,sdc.cxasi_num_HoraAutonoma " +
                            "from SD_informacionSyllabusDocente sdi,SD_contenidoAsignaturaSyllabus sdc" +
                            " where" +
                            " sdi.sxdoc_codigo = sdc.sxdoc_codigo" +
                            " and sdi.sxdoc_codigo = "+codSyllabus;
            return query;
        }

        public static Boolean insertarDatosReporteContenidoAsig(String codSyllabus)
        {
            // The delete clears earlier report rows so repeated calls do not pile up copies. Its
            // result is ignored, so the insert runs either way, and the method reports only the
            // outcome of the insert.
            String query = "delete SD_reporteContenidoAsignatura where sxdoc_codigo = " + codSyllabus;
            Conexion.EjecutarSqltBoolRetornaError(query, "");
            // Copies each content row into the report table, joining unit number and unit
            // description into sxrca_unidad. The activity, result and evidence columns stay empty
            // here; InsertarActContenidoAsig fills them per content row afterwards.
            String query2 = "insert into  SD_reporteContenidoAsignatura (sxdoc_codigo,cxasi_codigo,sxrca_unidad,sxrca_tema,sxrca_semana,sxrca_nhTeorica,sxrca_nhPractica,sxrca_nhAutonoma)" +
                            "select distinct " +
                            "sdi.sxdoc_codigo," +
                            "sdc.cxasi_codigo," +
                            "sdc.cxasi_unidad +' '+ sdc.cxasi_descUnidad," +
                            "sdc.cxasi_tema,sdc.cxasi_semana," +
                            "sdc.cxasi_numHoraTeorica,sdc.cxasi_numHoraPractica,sdc.cxasi_num_HoraAutonoma " +
                            "from SD_informacionSyllabusDocente sdi,SD_contenidoAsignaturaSyllabus sdc" +
                            " where" +
                            " sdi.sxdoc_codigo = sdc.sxdoc_codigo" +
                            " and sdi.sxdoc_codigo = " + codSyllabus;
            return Conexion.EjecutarSqltBoolRetornaError(query2, "");
        }

        public static DataSet cargarCodigoContenidoAsig(String codSyllabus) {
            // Lists the content codes present in the report table, the values a caller can pass
            // one by one to InsertarActContenidoAsig after insertarDatosReporteContenidoAsig.
            String query = "select cxasi_codigo from SD_reporteContenidoAsignatura where sxdoc_codigo = " + codSyllabus;
            return Conexion.DScargarDatos(query, "");
        }

        public static string cargarInfReporteAsig(String codSyllabus) {
            // Returns the text only; the missing space before FROM still parses because the
            // closing bracket ends the last column name.
            string query = "SELECT [sxrca_codigo]"+
                            ",[sxdoc_codigo]"+
                            ",[cxasi_codigo]"+
                            ",[sxrca_unidad]"+
                            ",[sxrca_tema]"+
                            ",[sxrca_semana]"+
                            ",[sxrca_nhTeorica]"+
                            ",[sxrca_nhPractica]"+
                            ",[sxrca_nhAutonoma]"+
                            ",[sxrca_actCompoDocencia]"+
                            ",[sxrca_actCompoPractica]"+
                            ",[sxrca_actCompoAprAutonomo]"+
                            ",[sxrca_ResultadoAprendizaje]"+
                            ",[sxrca_Evidencia]"+
                        "FROM [dbo].[SD_reporteContenidoAsignatura] "+
                            "where [sxdoc_codigo] = "+ codSyllabus;
            return query;
        }

       public static Boolean InsertarActContenidoAsig(String codSyllabus,string codContenido) {
            // For each activity type 1 to 5 the batch joins matching descriptions into one
            // variable with FOR XML PATH, then writes the five variables into one report row. Each
            // description is cut to 100 characters, and each joined value to 250 on assignment.
            // STUFF removes only the first character, the CR, so values start with a line feed. A
            // type with no activities stays NULL, and with no report row the update changes
            // nothing.
            String query = "\r\n" +
"declare @descActDocencia varchar(250),@descActPractica varchar(250),@descActAprenAuto varchar(250),@ResultadoAprend varchar(250),@EvidenciaTecnica varchar(250)\r\n" +
"declare @codSyllabus numeric(18,0),@CodContenido numeric(18,0)\r\n" +
"set @codSyllabus = " + codSyllabus + "\r\n" +
"set @CodContenido =  " + codContenido + "\r\n" +
"\r\n" +
"select @descActDocencia = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.sxdoc_codigo =@codSyllabus and  sdc.cxasi_codigo=@CodContenido  and sda.axcas_tipoActividad = 1\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"\t\tselect @descActPractica = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.sxdoc_codigo = @codSyllabus and  sdc.cxasi_codigo=@CodContenido and sda.axcas_tipoActividad = 2\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"\t\tselect @descActAprenAuto = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.sxdoc_codigo = @codSyllabus and  sdc.cxasi_codigo=@CodContenido and sda.axcas_tipoActividad = 3\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"\tselect @ResultadoAprend = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.sxdoc_codigo = @codSyllabus and  sdc.cxasi_codigo=@CodContenido and sda.axcas_tipoActividad = 4\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"\t\tselect @EvidenciaTecnica = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.sxdoc_codigo = @codSyllabus and  sdc.cxasi_codigo=@CodContenido and sda.axcas_tipoActividad = 5\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"update SD_reporteContenidoAsignatura set sxrca_actCompoDocencia = @descActDocencia,\r\n" +
"sxrca_actCompoPractica =@descActPractica,sxrca_actCompoAprAutonomo= @descActAprenAuto,\r\n" +
"sxrca_ResultadoAprendizaje = @ResultadoAprend,sxrca_Evidencia = @EvidenciaTecnica\r\n" +
"where sxdoc_codigo = " + codSyllabus + " and cxasi_codigo = " + codContenido;
            // The report row must already exist from insertarDatosReporteContenidoAsig, since this
            // batch only updates and never inserts.
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static String consultaActividadContenidoAsignatura(String codSyllabus)
        {
            // Returns the text only. Each activity row fills only the column named for its type
            // and leaves the other four NULL, so a grid shows a staggered layout; types are
            // compared to the text '1' to '5', relying on implicit conversion.
            String query = "select sda.axcas_codigo,sda.cxasi_codigo," +
                            "case sda.axcas_tipoActividad when '1' then sda.axcas_descripcionAct end as [DOCENCIA]," +
                            "case sda.axcas_tipoActividad when '2' then sda.axcas_descripcionAct end as [PRACTICAS DE APLICACION Y EXPERIMENTACION DE LOS APRENDIZAJES]," +
                            "case sda.axcas_tipoActividad when '3' then sda.axcas_descripcionAct end as [APRENDIZAJE AUTONOMO]," +
                            "case sda.axcas_tipoActividad when '4' then sda.axcas_descripcionAct end as [Resultado de aprendizaje]," +
                            "case sda.axcas_tipoActividad when '5' then sda.axcas_descripcionAct end as [Evidencia para la evaluación y técnica utilizada]," +
                            "sda.axcas_tipoActividad" +
                            " from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda" +
                            " where" +
                            " sdc.cxasi_codigo = sda.cxasi_codigo" +
                            " and sdc.sxdoc_codigo = "+ codSyllabus;
            return query;
        }

        public static String consultaActividadContenidoAsig(String codSyllabus)
        {
            // The same five joins as InsertarActContenidoAsig, but filtered only by content code
            // and ending in a select that returns one row of five columns. The argument named
            // codSyllabus is stored in @codActividad and compared with cxasi_codigo, so callers
            // must pass a content code.
            String query = "\r\n" +
"declare @descActDocencia varchar(250),@descActPractica varchar(250),@descActAprenAuto varchar(250),@ResultadoAprend varchar(250),@EvidenciaTecnica varchar(250)\r\n" +
"declare @codActividad numeric(18,0),@tipoActividad numeric(18,0)\r\n" +
"set @codActividad = " + codSyllabus + "\r\n" +
"\r\n" +
"select @descActDocencia = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.cxasi_codigo =@codActividad and sda.axcas_tipoActividad = 1\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"\t\tselect @descActPractica = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.cxasi_codigo = @codActividad and sda.axcas_tipoActividad = 2\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"\t\tselect @descActAprenAuto = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.cxasi_codigo = @codActividad and sda.axcas_tipoActividad = 3\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"select @ResultadoAprend = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.cxasi_codigo = @codActividad and sda.axcas_tipoActividad = 4\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"\t\tselect @EvidenciaTecnica = (SELECT STUFF(\r\n" +
"    (SELECT + CHAR(13) + CHAR(10) + convert(varchar(100),sda.axcas_descripcionAct )\r\n" +
"       from SD_contenidoAsignaturaSyllabus sdc,SD_ActividadXContenidoAsignatura sda \r\n" +
"\t   where sdc.cxasi_codigo = sda.cxasi_codigo and sdc.cxasi_codigo = @codActividad and sda.axcas_tipoActividad = 5\r\n" +
"        FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,''))\r\n" +
"\r\n" +
"select @descActDocencia as Act_Docencia,@descActPractica as Actividad_Practica,@descActAprenAuto as Aprendizaje_Autonomo,@ResultadoAprend as ResultadoAprendizaje,\r\n" +
"@EvidenciaTecnica as EvidenciaTecnica"
;
            return query;
        }

        public static Boolean eliminarResultadoAprendizaje(String codAprendizaje) {
            // Deletes one learning result by its own key.
            String query = "delete SD_resultadoAsignaturaSyllabus where rxsyl_codigo=" + codAprendizaje;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }
        public static Boolean eliminarSyllabus(String codSyllabus) {
            // Deletes the header row by key; no link, content, result or bibliography rows are
            // touched by this statement.
            String query = "delete SD_informacionSyllabusDocente where sxdoc_codigo=" + codSyllabus;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static Boolean eliminarContenidoAsignatura(String codContenidoAsig) {
            // Deletes one content unit by its own code.
            String query = "delete  SD_contenidoAsignaturaSyllabus where cxasi_codigo =" + codContenidoAsig;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static Boolean eliminarAsignaturaSyllabus(String codContenidoAsig)
        {
            // The argument is compared with mxdoc_codigo, so every link row for that
            // subject-teacher code is deleted, in whichever syllabus it sits.
            String query = "delete  SD_SyllabusMateria where mxdoc_codigo =" + codContenidoAsig;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static Boolean eliminarContenidoAsignaturaActividad(String codContenidoAsigAct){
            // Deletes one activity by its own code.
            String query = "delete SD_ActividadXContenidoAsignatura where axcas_codigo = "+ codContenidoAsigAct;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static DataSet cargarUnidadAsignatura() {
            // Sorting on the converted number puts "10" after "9" instead of after "1"; every
            // det_cat_codigo_alterno in catalog 90 must be numeric text or the convert fails.
            string query = "select det_cat_codigo_alterno from catalogo_detalle where cat_codigo = 90 order by convert(numeric(18,0), det_cat_codigo_alterno)";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarNumHoras()
        {
            // Same numeric ordering as cargarUnidadAsignatura, applied to catalog 144.
            string query = "select det_cat_codigo_alterno from catalogo_detalle where cat_codigo = 144 order by convert(numeric(18,0), det_cat_codigo_alterno)";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarSemanaAsignatura() {
            // Catalog 90 again, with the value 0 left out and the names included, giving week
            // choices in numeric order.
            string query = "select det_cat_codigo_alterno,det_cat_nombre from catalogo_detalle where cat_codigo = 90 and det_cat_codigo_alterno not in (0) order by convert(numeric(18,0), det_cat_codigo_alterno)";
            return Conexion.DScargarDatos(query, "");
        }

        public static Boolean insertarContenidoAsignatura(string paramInsert)
        {
            // Expects nine fields:
            // "sxdoc|unidad|semana|hPractica|hTeorica|hAutonoma|tema|cxasi_codigo|descUnidad".
            // Practice hours come before theory hours. A blank field 7 inserts a row, for example
            // "15|2|5|2|3|4|Intro| |Base"; any other value updates that content code and ignores
            // field 0.
            string[] param = paramInsert.Split('|');
            Boolean respuesta = false;
            String query = "";
            if (string.IsNullOrWhiteSpace(param[7]))
            {
                query = "INSERT INTO [dbo].[SD_contenidoAsignaturaSyllabus]" +
            "([sxdoc_codigo]" +
            ",[cxasi_unidad]" +
            ",[cxasi_semana]" +
            ",[cxasi_numHoraPractica]" +
            ",[cxasi_numHoraTeorica]" +
            ",[cxasi_num_HoraAutonoma],cxasi_tema,cxasi_descUnidad)" +
             "VALUES" +
            "(" + param[0] + "," + param[1] + "," + param[2] + "," + param[3] + "," + param[4] + "," + param[5] + ",'" + escaparTexto(param[6]) + "','" + escaparTexto(param[8]) + "')";
            }
            else
            {
                query = "update SD_contenidoAsignaturaSyllabus set cxasi_unidad= " + param[1] + ",cxasi_semana= " + param[2] + ",cxasi_numHoraPractica= " + param[3] + ", cxasi_numHoraTeorica = " + param[4] + ", cxasi_num_HoraAutonoma =" + param[5] + " ,cxasi_tema = '" + escaparTexto(param[6]) + "',cxasi_descUnidad = '" + escaparTexto(param[8]) + "' where cxasi_codigo = " + param[7];
            }
            try
            {
                respuesta = Conexion.EjecutarSqltBoolRetornaError(query, "");
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception that carries only the message; the original
                // exception type, inner exception and stack trace are not kept.
                throw new Exception (e.Message);
            }

            return respuesta;
            
        }

        public static String obtenerCodigoContenidoAsig(String codSyllabus){
            // Sorting descending puts the highest content code first, so right after an insert it
            // points at the new row if codes grow and the helper reads the first value.
            String query = "select cxasi_codigo from SD_contenidoAsignaturaSyllabus where sxdoc_codigo = "+ codSyllabus+" order by 1 desc";
            return Conexion.EjecutarConsult(query, "");
        }

        public static Boolean insertarActiviadContenidoAsignatura(String paramInsert) {
            // Expects "cxasi|tipo|descripcion|axcas_codigo". A blank field 3 inserts; otherwise
            // type and description of that activity are updated and field 0 is ignored.
            string[] param = paramInsert.Split('|');
            Boolean respuesta = false;
            String query = "";
            if (string.IsNullOrWhiteSpace(param[3]))
                query = "insert into SD_ActividadXContenidoAsignatura (cxasi_codigo,axcas_tipoActividad,axcas_descripcionAct) values (" + param[0] + "," + param[1] + ",'" + escaparTexto(param[2]) + "')";
            else
                query = "update SD_ActividadXContenidoAsignatura set axcas_tipoActividad=" + param[1] + ",axcas_descripcionAct= '" + escaparTexto(param[2]) + "' where axcas_codigo = " + param[3];

            try
            {
                respuesta = Conexion.EjecutarSqltBoolRetornaError(query, "");
            }
            catch (Exception)
            {

                // A bare throw rethrows the same exception with its stack trace, unlike the
                // wrapping done in insertarContenidoAsignatura.
                throw;
            }

            return respuesta;
        }

        public static String cargarTipoActividadContenidoAsig(String codContenido,String tipoAct) {
            String subquery = "";
            // The exact placeholder text of the drop-down means "no filter"; the check is
            // case-sensitive, and any other value is joined unquoted as an activity type.
            if (!tipoAct.Equals("Seleccione un valor de la lista"))
            {
                subquery = " and axcas_tipoActividad = "+tipoAct; 
            }
            // Returns the text only; the type name comes from catalog 142, and the raw type code
            // is also returned for editing.
            String query = "select axcas_codigo,"+
                            "dbo.FN_NombreCatalogoDetalleAlterno(142,axcas_tipoActividad) as TipoAct,axcas_tipoActividad,"+
                            "axcas_descripcionAct as DescripcionAct"+
                            " from SD_ActividadXContenidoAsignatura where cxasi_codigo = "+codContenido+subquery+" order by cxasi_codigo desc";
            return query;
        }

        public static String cargarContenidoAsignatura(String codSyllabus) {
            // Returns the text only; lists every content unit of the syllabus with its hours and
            // unit description.
            String query = "select " +
                            "cxasi_codigo,cxasi_tema,cxasi_unidad,cxasi_semana,cxasi_numHoraTeorica,cxasi_numHoraPractica,cxasi_num_HoraAutonoma,cxasi_descUnidad " +
                            "from SD_contenidoAsignaturaSyllabus where sxdoc_codigo = " + codSyllabus;
            return query;
        }

        private static DataSet cargarCoordinador(String codSyllabus) {
            // Resolves the coordinator chosen in the header, flag 2, and joins universidad on the
            // coordinator's sede to supply address and phone; the position name comes from catalog
            // 63.
            String query = "select " +
"cxres_descTitulo,"+
"dbo.FN_NombreCatalogoDetalleAlterno(63,cxres_cargo) as cargo,"+
"direccion,uni_telefono,cxres_sede" +
" from certificado_responsable, universidad u,SD_informacionSyllabusDocente sdi" +
" where " +
"u.uni_codigo = cxres_sede and sdi.sxdoc_coordinador = cxres_codigo and "+
"cxres_responsablesSyllabus = 2 and sdi.sxdoc_codigo =" + codSyllabus;
            return Conexion.DScargarDatos(query, "");
        }

        private static DataSet cargarAprobadorSy(String codSyllabus)
        {
            // Resolves the approver chosen in the header, flag 1. The universidad join adds no
            // columns but still keeps out any approver whose sede has no matching university row.
            String query = "select " +
"cxres_descTitulo,"+
"dbo.FN_NombreCatalogoDetalleAlterno(63,cxres_cargo) as cargo "+
"from certificado_responsable, universidad u,SD_informacionSyllabusDocente sdi "+
"where "+
"u.uni_codigo = cxres_sede and sdi.sxdoc_aprobador = cxres_codigo and "+
"cxres_responsablesSyllabus = 1 and sdi.sxdoc_codigo ="+ codSyllabus;
            return Conexion.DScargarDatos(query, "");
        }

        /// <summary>
        /// Gathers coordinator, university, approver and bibliography values in C# first, then
        /// embeds them as quoted literals in the returned report query. In each loop the last row
        /// wins, and when there are no rows the value stays an empty string.
        /// </summary>
        public static string cargarInfoReporteSyllabus(String codSyllabus, String codMxdoc, string tipoEscuela)
        {
            String tituloCo = ""; String cargoCo = ""; String dirCo = ""; String telfCo = "";
            String tituloAp = ""; String cargoAp = ""; string Basico = ""; string Complementaria = "";

            DataSet datos = new DataSet();
            datos = cargarCoordinador(codSyllabus);
            foreach (DataRow fila in datos.Tables[0].Rows) {
                tituloCo = fila.ItemArray[0].ToString();
                cargoCo = fila.ItemArray[1].ToString();
                dirCo = fila.ItemArray[2].ToString();
                telfCo = fila.ItemArray[3].ToString();
            }

            DataSet datos2 = new DataSet();
            // The university's address and phone overwrite those read from the coordinator. Any
            // failure here is swallowed, and the coordinator's values then remain.
            try {datos2 = cargarDatosUniversidad(codSyllabus);
                foreach (DataRow fila in datos2.Tables[0].Rows)
                {
                    dirCo = fila.ItemArray[0].ToString();
                    telfCo = fila.ItemArray[1].ToString();
                }
            }
            catch(Exception) { }
            

            DataSet datos3 = new DataSet();
            datos3 = cargarAprobadorSy(codSyllabus);
            foreach (DataRow fila in datos3.Tables[0].Rows)
            {
                tituloAp = fila.ItemArray[0].ToString();
                cargoAp = fila.ItemArray[1].ToString();
            }

            // Type "1" and type "2" are the two bibliography kinds placed in the Basico and
            // Complementaria columns.
            Basico = cargarBibliografia(codSyllabus,"1");
            Complementaria = cargarBibliografia(codSyllabus,"2");
            
            // Subject text is name, " - ", parallel and alternate mesh code. Each unit and
            // formation value lights one 'X' column. Prerequisites, schedules and professions are
            // comma-joined by STUFF with FOR XML PATH; style 108 gives hh:mi:ss and varchar(5)
            // keeps hh:mi, so a slot reads like "day   08:00 - 10:00". tipoEscuela is joined
            // unquoted into convert, so it must be a valid SQL expression such as 1.
            String query = "select  sdi.sxdoc_codigo,"+
"e.esc_nombre as Escuela,"+
"m.mat_nombre +' - '+p.par_nombre +' '+ isnull(mm.mxmal_codigoAlterno,'') as Materia,"+
"sxdoc_nomenclatura_Syllabus as Nomenclatura,"+
"convert(varchar(5),sxdoc_numHoraCompo) as sxdoc_numHoraCompo,"+
"convert(varchar(5),sxdoc_numHoraPracticaAE) as sxdoc_numHoraPracticaAE,"+
"convert(varchar(5),sxdoc_numHoraAprendizaje) as sxdoc_numHoraAprendizaje,"+
"pl.plec_nombre,"+
"case sxdoc_unidadOrgCurri when 1 then 'X' end as UnidadBasica,"+
"case sxdoc_unidadOrgCurri when 2 then 'X' end as UnidadProfesional,"+
"case sxdoc_unidadOrgCurri when 3 then 'X' end as UnidadTitulacion,"+
"case sxdoc_formacionCurriculo when 1 then 'X' end as fundamentosTeoricos,"+
"case sxdoc_formacionCurriculo when 2 then 'X' end as PraxisProfesional,"+
"case sxdoc_formacionCurriculo when 3 then 'X' end as Epistemologia,"+
"case sxdoc_formacionCurriculo when 4 then 'X' end as IntegracionSaberes,"+
"case sxdoc_formacionCurriculo when 5 then 'X' end as Comunicacion,"+
"(SELECT STUFF("+
    "(SELECT ',' + convert(varchar(150),(select mat_nombre from materia mat where mat.mat_codigo = pre.pre_requisito))"+
      " FROM prerequisito pre where pre.mat_codigo = mm.mat_codigo and pre.mal_codigo = mm.mal_codigo "+
       "FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'')) as prerequisito, sxdoc_totalNumSesion as sxdoc_totalNumSesion  ,mp.mxpar_codigo,"+
		"("+
		"SELECT STUFF("+
"(SELECT ',' + convert(varchar(150),(select d.dia_nombre +'   '+ convert(varchar(5),h.hor_hora_ini,108) +' - ' +   convert(varchar(5),h.hor_hora_fin,108) "+
"from horario h,dia d where h.hor_codigo = mh.hor_codigo and d.dia_codigo = h.dia_codigo))"+
"FROM materiaxhorario mh where mh.mxpar_codigo = mp.mxpar_codigo "+
 "FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'')"+
		") AS [Horario],"+
		"dbo.f_NombreDocente(c.doc_codigo) as Nombredocente,c.doc_codigo," +
		"("+
		"SELECT STUFF("+
    "(SELECT ',' + convert(varchar(150),(prof_nombre))"+
      " FROM docentexprofesion dp,profesion pro where dp.prof_codigo = pro.prof_codigo and dp.doc_codigo = c.doc_codigo"+
        " FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'') "+
		")AS Profesion,"+
		"("+
				"select top 1 cat.cat_nombre +' ( '+convert(varchar(10),cat_nivel)+'º NIVEL) '"+
		"from profesion p, docentexprofesion pd,categoria cat "+
		"where "+
		"pd.prof_codigo = p.prof_codigo "+
		"and cat.cat_codigo = p.cat_codigo "+
		"and pd.doc_codigo = c.doc_codigo order by cat_peso desc" +
		")as Categoria,sdi.sxdoc_resenaActividadAca,d.doc_mail_institucion,'"+escaparTexto(tituloCo)+"' as descTitulo,'"+escaparTexto(cargoCo)+"' as cargo,'"+escaparTexto(dirCo)+"' as direccion,'"+escaparTexto(telfCo)+"' as telefono,"+
"'"+escaparTexto(tituloAp)+"' as descTituloAp,'"+escaparTexto(cargoAp)+"' as cargoAp,sdi.sxdoc_descripcionAsig,sdi.sxdoc_objetivoAsig,sdi.sxdoc_ContribucionAsig,"+
"'biblioBasico' as biblioBasico1,  'biblioComplementaria' as biblioComplementaria1,e.esc_nivel,'"+escaparTexto(Basico)+"' as Basico,'"+escaparTexto(Complementaria)+"' as Complementaria,convert(varchar(10),"+tipoEscuela+") as TipoEscuela"+
" from SD_informacionSyllabusDocente sdi,SD_SyllabusMateria sdm,materiaxparalelo mp,materiaxmalla mm,"+
"materiaxdocente md,contrato c,escuelaxperiodo_lectivo ep,escuela e,facultad f,materia m,paralelo p,periodo_lectivo pl,docente d "+
"where "+
"md.con_codigo = c.con_codigo "+
"and ep.exper_codigo = c.exper_codigo "+
"and e.esc_codigo = ep.esc_codigo "+
"and f.fac_codigo = e.fac_codigo "+
"and sdm.sxdoc_codigo = sdi.sxdoc_codigo "+
"and md.mxdoc_codigo = sdm.mxdoc_codigo "+
"and mp.mxpar_codigo = md.mxpar_codigo "+
"and mp.mxmal_codigo = mm.mxmal_codigo "+
"and m.mat_codigo = mm.mat_codigo "+
"and p.par_codigo = mp.par_codigo "+
"and d.doc_codigo = c.doc_codigo "+
"and ep.plec_codigo = pl.plec_codigo "+
                        "and sdi.sxdoc_codigo = "+codSyllabus+" and md.mxdoc_codigo = "+codMxdoc;
            return query;
        }

        /// <summary>
        /// Walks from each linked subject's parallel to its university, so a syllabus with several
        /// subjects gives several rows, and cargarInfoReporteSyllabus keeps the last one.
        /// </summary>
        private static DataSet cargarDatosUniversidad(String codSyllabus)
        {
            String query = "select "+
                            "u.direccion,u.uni_telefono"+
                            " from SD_informacionSyllabusDocente sds, SD_SyllabusMateria sdm,materiaxdocente md,materiaxparalelo mp,"+
                            "escuelaxperiodo_lectivo epl,escuela e,facultad f,universidad u"+
                            " where"+
                            " sds.sxdoc_codigo = sdm.sxdoc_codigo"+
                            " and md.mxdoc_codigo = sdm.mxdoc_codigo"+
                            " and mp.mxpar_codigo = md.mxpar_codigo"+
                            " and epl.exper_codigo = mp.exper_codigo"+
                            " and e.esc_codigo = epl.esc_codigo"+
                            " and f.fac_codigo = e.fac_codigo"+
                            " and u.uni_codigo = f.uni_codigo"+
                            " and sds.sxdoc_codigo = "+codSyllabus;
            return Conexion.DScargarDatos(query, "");
        }

        public static String cargarInfMateriaSyllabus(String codSyllabus, String codMxdoc)
        {
            String query = "";

            return query;
        }

        public static string cargarSede(String codMxdoc){
            // Finds the university of the given subject-teacher row by going through contract,
            // school-period, school and faculty.
            String query = "select uni_codigo from materiaxdocente md,contrato c,escuelaxperiodo_lectivo ep,escuela e,facultad f"+
                            " where "+
                            " md.con_codigo = c.con_codigo"+
                            " and ep.exper_codigo = c.exper_codigo"+
                            " and e.esc_codigo = ep.esc_codigo"+
                            " and f.fac_codigo = e.fac_codigo"+
                            " and md.mxdoc_codigo = "+codMxdoc;
            return Conexion.EjecutarConsult(query, "");
        }

        /// <summary>
        /// A number is issued only when the header has none yet; otherwise nothing changes and the
        /// method returns an empty string, not the stored value. Failures in either step are
        /// swallowed, so an empty return is the only sign of trouble.
        /// </summary>
        public static string obtenerNomenclatura(String sede,String codSyllabus) {
            String codigoNom = "";
            String nomenclatura = "";
            String respuesta = validarNomenclaturaExistente(codSyllabus);
            if (string.IsNullOrWhiteSpace(respuesta))
            {
                // "2394" is passed as the document type code together with the sede to find the
                // numbering row.
                codigoNom = cargarCodigoNomenclatura("2394",sede);

                // The select builds prefix-BBB-ccc-ddd-YY-counter, where YY is the last two digits
                // of the current year. The counter is padded from its value before the increment:
                // 41 gives REPLICATE('0', 4 - 2) = "00" plus "42", so "0042". The update in the
                // same batch then raises the stored counter by one.
                String query = "select 'ZALVIVIA-'+rtrim(ltrim(sgcn_BBB))+'-'+rtrim(ltrim(sgcn_ccc))+'-'+rtrim(ltrim(sgcn_ddd))+'-'+ Right(Cast(Year(GETDATE()) As Char(4)),2)+'-'+ REPLICATE('0', (4 - LEN(sgcn_ffff))) +''+ convert(varchar(10),(sgcn_ffff+1)) as Nomenclatura from SGC_Numeracion where SGCN_codigo = " + codigoNom + ";" +
                                "update SGC_Numeracion set sgcn_ffff = (sgcn_ffff + 1) where SGCN_codigo = " + codigoNom;

                try{nomenclatura = Conexion.EjecutarConsult(query, "");   }catch(Exception){}

                try{actualizarNomenclatura(nomenclatura, codSyllabus);   } catch (Exception) { }

            }
            

            return nomenclatura;
        }

        private static string cargarCodigoNomenclatura(String codTipoCert, String sede) {
            // Only active documents, SGCD_estado = 1, for the given sede and document type decide
            // which numbering row is used.
            String query2 = "select n.SGCN_codigo from SGC_Documento d,SGC_Numeracion n" +
                        " where d.SGCN_codigo = n.SGCN_codigo" +
                        " and uni_codigo = " + sede +
                        " and SGCD_estado= 1" +
                        " and det_cat_codigo = " + codTipoCert;
            return Conexion.EjecutarConsult(query2, "");
        }

        private static string actualizarNomenclatura(String nomenclatura,String codSyllabus){
            // Writes the generated code into the header; the value is quoted without escaparTexto
            // and run through EjecutarConsult even though it is an update.
            String query = "update SD_informacionSyllabusDocente set sxdoc_nomenclatura_Syllabus = '"+nomenclatura+"' where sxdoc_codigo = "+codSyllabus;
            return Conexion.EjecutarConsult(query, "");
        }

        private static string validarNomenclaturaExistente(String codSyllabus) {
            // A blank or whitespace result is what obtenerNomenclatura reads as "not yet
            // numbered".
            String query = "select sxdoc_nomenclatura_Syllabus from SD_informacionSyllabusDocente where sxdoc_codigo = "+ codSyllabus;
            return Conexion.EjecutarConsult(query, "");
        }

        public static bool validarMateriaDuplicada(String codMxdoc)
        {
            // Returns true when any link row exists for this subject-teacher code, in any
            // syllabus, so the same subject can be kept from being added twice.
            String prueba = "";
            bool valor = false;
            String query = "select sxmat_codigo from SD_SyllabusMateria where mxdoc_codigo = "+codMxdoc;
            prueba = Conexion.EjecutarConsult(query, "");
            if (!string.IsNullOrWhiteSpace(prueba))
                valor = true;

            return valor;
        }

        public static DataSet cargarDatosGeneralesSyllabus(String codSyllabus)
        {
            // Reads the three fields that insertarDatosGeneSyllabusDoc writes, in the same order.
            String query = "select " +
                            "sxdoc_resenaActividadAca,sxdoc_aprobador,sxdoc_coordinador" +
                            " from SD_informacionSyllabusDocente where sxdoc_codigo = "+codSyllabus;
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarDescripcionAsignatura(String codSyllabus)
        {
            // Reads the three fields that insertarDatosAsignatura writes, in the same order.
            String query = "select " +
                            "sxdoc_descripcionAsig,sxdoc_objetivoAsig,sxdoc_ContribucionAsig" +
                            " from SD_informacionSyllabusDocente where sxdoc_codigo = "+codSyllabus;
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet cargarDescUnidad(String unidad,String codSyllabus) {
            // Several content rows can share a unit; top 1 without ORDER BY returns one of them
            // with no defined choice, so the hours shown are those of whichever row the database
            // picks.
            String query = "select top 1 "+
                            "sdc.cxasi_descUnidad, cxasi_numHoraTeorica,cxasi_numHoraPractica,cxasi_num_HoraAutonoma "+
                            " from SD_informacionSyllabusDocente sdi,SD_contenidoAsignaturaSyllabus sdc"+
                            " where "+
                            " sdi.sxdoc_codigo = sdc.sxdoc_codigo"+
                            " and cxasi_unidad = "+unidad+" and sdi.sxdoc_codigo = "+codSyllabus;
            return Conexion.DScargarDatos(query, "");
        }

        public static Boolean insertaBibliografiaSyllabus(String paramInsert) {
            // Expects "tipo|texto|sxdoc|sxbib_codigo"; a blank field 3 inserts, otherwise type and
            // text of that entry are updated and field 2 is ignored.
            string[] param = paramInsert.Split('|');
            String query = "";
            if (string.IsNullOrWhiteSpace(param[3])){
                query = "insert into SD_bibliografiaSyllabus (sxbib_tipoBibliografia,sxbib_bibliografia,sxdoc_codigo) values ("+param[0]+",'"+escaparTexto(param[1])+"',"+param[2]+")";
            }
            else{
                query = "update SD_bibliografiaSyllabus set sxbib_tipoBibliografia = "+param[0]+",sxbib_bibliografia = '"+escaparTexto(param[1])+"' where sxbib_codigo = "+param[3];
            }
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static string cargarBibliografiaSyllabus(String codSyllabus,String tipo) {
            string subquery = "";
            // A blank tipo leaves out the type filter and lists every bibliography entry of the
            // syllabus, newest code first.
            if (!string.IsNullOrWhiteSpace(tipo))
                subquery = " and sxbib_tipoBibliografia = "+tipo;
                
            String query = "select " +
                            "sxdoc_codigo,sxbib_codigo,"+
                            "sxbib_tipoBibliografia,"+
                            "dbo.FN_NombreCatalogoDetalleAlterno(145,sxbib_tipoBibliografia) as Tipo,"+
                            "sxbib_bibliografia"+
                            " from SD_bibliografiaSyllabus"+
                            " where "+
                            "sxdoc_codigo = "+ codSyllabus+subquery+" order by sxbib_codigo desc";
            return query;
        }

        public static string cargarBibliografia(String codSyllabus,String tipo)
        {
            // Each entry becomes CR LF "- " text; STUFF removes only the first character, the CR.
            // For entries A and B the result is LF "- A" CR LF "- B". With no entries the variable
            // stays NULL. The .value('.') step turns XML-escaped characters such as &amp; back
            // into plain text.
            string query = "declare @biblioBasica varchar(max)" +
                            " SELECT @biblioBasica = STUFF(( SELECT CHAR(13) + CHAR(10) + '- ' + convert(varchar(max),sxbib_bibliografia)" +
                                    " FROM SD_bibliografiaSyllabus where sxdoc_codigo = "+ codSyllabus +" and sxbib_tipoBibliografia = "+tipo+" FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'') select @biblioBasica";
            return Conexion.EjecutarConsult(query, "");
        }

        public static string cargarBibliografia1(String codSyllabus, String tipo)
        {
            // Without a line break each entry starts with "- ", and STUFF removes that first dash:
            // entries A and B give " A- B".
            string query = "declare @biblioBasica varchar(max)" +
                            " SELECT @biblioBasica = STUFF(( SELECT '- ' + convert(varchar(max),sxbib_bibliografia)" +
                                    " FROM SD_bibliografiaSyllabus where sxdoc_codigo = " + codSyllabus + " and sxbib_tipoBibliografia = " + tipo + " FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'') select @biblioBasica";
            return Conexion.EjecutarConsult(query, "");
        }

        public static Boolean eliminarBibliografia(String codBilio)
        {
            String query = "delete SD_bibliografiaSyllabus where sxbib_codigo = "+codBilio;
            return Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        public static Boolean validacionDuplicidadResultadoAprendizaje(String paramValid) {
            // Expects "sxdoc|capacidad|descripcion|nivel" and always checks type 1. LIKE '%text%'
            // matches when a stored description contains the new text, so "analysis" also hits
            // "data analysis"; any % or _ in the text act as wildcards.
            string[] param = paramValid.Split('|');
            String respuesta = "";
            bool valor = false;
            String query = "select " +
                            "rxsyl_codigo " +
                            "from SD_resultadoAsignaturaSyllabus " +
                            "where sxdoc_codigo = "+param[0]+" and rxsyl_capacidad = "+param[1]+" and rxsyl_descripcion like '%"+escaparTexto(param[2])+"%' and rxsyl_nivel = "+param[3]+" and rxsyl_tipo = 1";
             respuesta = Conexion.EjecutarConsult(query, "");

             if (!string.IsNullOrWhiteSpace(respuesta))
                 valor = true;
             
            return valor;
        }

        public static Boolean validacionDuplicidadContextualizacion(String paramValid)
        {
            // Same check as validacionDuplicidadResultadoAprendizaje, but for rows of type 2, with
            // the same "contains" matching on the description.
            string[] param = paramValid.Split('|');
            String respuesta = "";
            bool valor = false;
            String query = "select " +
                            "rxsyl_codigo " +
                            "from SD_resultadoAsignaturaSyllabus " +
                            "where sxdoc_codigo = " + param[0] + " and rxsyl_capacidad = " + param[1] + " and rxsyl_descripcion like '%" + param[2] + "%' and rxsyl_nivel = " + param[3] + " and rxsyl_tipo = 2";
            respuesta = Conexion.EjecutarConsult(query, "");

            if (!string.IsNullOrWhiteSpace(respuesta))
                valor = true;

            return valor;
        }

        public static Boolean validacionDuplicidadContenidoAsignatura(String paramValida) {
            string[] param = paramValida.Split('|');
            String respuesta = "";
            bool valor = false;
            // Expects "cxasi|tipo|descripcion"; true when an activity of that type under the
            // content already contains the given text.
            String query = "select axcas_codigo from SD_ActividadXContenidoAsignatura " +
                            "where cxasi_codigo = "+param[0]+" and axcas_tipoActividad = "+param[1]+" and axcas_descripcionAct like '%"+param[2]+"%'";
            respuesta = Conexion.EjecutarConsult(query, "");

            if (!string.IsNullOrWhiteSpace(respuesta))
                valor = true;

            return valor;
        }

        public static Boolean validacionDuplicidadSemanaXContenido(String paramValida) {
            string[] param = paramValida.Split('|');
            String respuesta = "";
            bool valor = false;
            // Expects "sxdoc|unidad|semana"; true when the syllabus already has content for that
            // exact unit and week, all compared as unquoted numbers.
            String query = "select cxasi_codigo from SD_contenidoAsignaturaSyllabus " +
                            "where sxdoc_codigo =" + param[0] + " and cxasi_unidad = " + param[1] + " and cxasi_semana =  " + param[2];
            respuesta = Conexion.EjecutarConsult(query, "");

            if (!string.IsNullOrWhiteSpace(respuesta))
                valor = true;

            return valor;
        }

        public static String obtenerTipoMalla(String codMaxDoc) {
            // Reads mal_rediseño of the mesh behind the subject-teacher row; top 1 covers the case
            // of several matching rows.
            String query = "select top 1 "+
"m.mal_rediseño "+
"from materiaxdocente me,materiaxparalelo mp,materiaxmalla mm,malla m " +
"where "+
"me.mxpar_codigo = mp.mxpar_codigo and "+
"mm.mxmal_codigo = mp.mxmal_codigo and "+
"m.mal_codigo = mm.mal_codigo and "+
"me.mxdoc_codigo = "+codMaxDoc;
            return Conexion.EjecutarConsult(query, "");
        }

        public static String obtenerSedeDocente(String codDocente) {
            // The filter u.uni_codigo = 4 means the result is either that one code or nothing,
            // depending on whether the teacher holds a contract under that university.
            string query = "select distinct u.uni_codigo from contrato c, escuelaxperiodo_lectivo epl,escuela esc,"+
                            "facultad f,universidad u,periodo_lectivo pl"+
                            " where "+
                            " epl.exper_codigo = c.exper_codigo"+
                            " and esc.esc_codigo = epl.esc_codigo"+
                            " and f.fac_codigo = esc.fac_codigo"+
                            " and u.uni_codigo = f.uni_codigo"+
                            " and pl.plec_codigo =epl.plec_codigo"+
                            " and c.doc_codigo = " +codDocente+" and u.uni_codigo = 4";
            return Conexion.EjecutarConsult(query, "");
        }

        public static DataSet obtenerHorasDistributivoDocente(String codMaxDoc) {
            // Returns the three hour columns of the mesh subject behind the subject-teacher row,
            // for comparison with the hours entered in the syllabus.
            String query = "select mxmal_horasDO,mxmal_horasPR,mxmal_horasTA "+
                            "from materiaxdocente md,materiaxparalelo mp, materiaxmalla mm"+
                            " where "+
    "mp.mxpar_codigo = md.mxpar_codigo" +
" and md.mxpar_codigo = mp.mxpar_codigo" +
" and mm.mxmal_codigo = mp.mxmal_codigo" +
" and md.mxdoc_codigo =  "+codMaxDoc;
            return Conexion.DScargarDatos(query, "");
        }

        public static string obtenerTipoEscuelaXnivel(String codMxDoc)
        {
            // The school level is reached through the mesh's own school, not through the
            // contract's school-period.
            string query = "select top 1 "+
                            "esc.esc_nivel"+
                            " from materiaxdocente me,materiaxparalelo mp,materiaxmalla mm,malla m,escuela esc "+
                            "where "+
                            "me.mxpar_codigo = mp.mxpar_codigo and"+
                            " mm.mxmal_codigo = mp.mxmal_codigo and"+
                            " m.mal_codigo = mm.mal_codigo and"+
                            " esc.esc_codigo = m.esc_codigo and "+
                            "me.mxdoc_codigo = "+codMxDoc;
            return Conexion.EjecutarConsult(query, "");
        }

        public static String cargarMateriaSelecionada(String codMxDoc) {
            // The argument is compared with sxdoc_codigo, so a syllabus code must be passed; top 1
            // without ORDER BY returns one linked mxdoc_codigo with no defined choice.
            string query = "select top 1 mxdoc_codigo from SD_SyllabusMateria where sxdoc_codigo = " + codMxDoc;
            return Conexion.EjecutarConsult(query, "");
        }

        public static String validarExistenciaArchivoFirmado(String codSyllabus)
        {
            // The argument is compared with sxmat_codigo, the link row's own key, and the
            // signed-file path is read from that link row.
            string query = "select top 1 sxmat_urlFirmados from SD_SyllabusMateria where sxmat_codigo = " + codSyllabus;
            return Conexion.EjecutarConsult(query,"");
        }

        public static DataSet cargarInfoSyllabus(String codSyllabus) {
            // Returns one row per linked subject with subject label, school code and teacher name;
            // a header with no link rows gives an empty table.
            string query = "select " +
                            "m.mat_nombre +' - '+ p.par_nombre as Materia,e.esc_codigo,dbo.f_NombreDocente(ssd.doc_codigo) as Docente" +
                            " from SD_informacionSyllabusDocente ssd, SD_SyllabusMateria ssm,materiaxdocente md,materiaxparalelo mp," +
                            "materiaxmalla mm,materia m ,paralelo p,escuelaxperiodo_lectivo epl,escuela e,facultad f" +
                            " where " +
                            "ssm.sxdoc_codigo = ssd.sxdoc_codigo" +
                            " and md.mxdoc_codigo = ssm.mxdoc_codigo" +
                            " and mp.mxpar_codigo = md.mxpar_codigo" +
                            " and mm.mxmal_codigo = mp.mxmal_codigo" +
                            " and m.mat_codigo = mm.mat_codigo" +
                            " and p.par_codigo = mp.par_codigo" +
                            " and epl.exper_codigo = mp.exper_codigo" +
                            " and e.esc_codigo = epl.esc_codigo" +
                            " and f.fac_codigo = e.fac_codigo" +
                            " and ssd.sxdoc_codigo = "+codSyllabus;
            return Conexion.DScargarDatos(query, "");
        }

        public static string cargarBotonIngreso(String codSyllabus){
            String query = "select sxdoc_estado from SD_informacionSyllabusDocente where sxdoc_codigo = "+codSyllabus;
            return Conexion.EjecutarConsult(query, "");
        }

        public static void ingresarClaveFirma(String codSyllabus,String firmaDocente) {
            // Stores the escaped text through EjecutarConsult and discards its result, so the
            // caller gets no success flag.
            String query = "update SD_informacionSyllabusDocente set sxdoc_firmaDocente = '"+escaparTexto(firmaDocente)+"' where sxdoc_codigo = "+ codSyllabus;
            Conexion.EjecutarConsult(query, "");
        }

        public static bool validarFirmaDocente(String codSyllabus) {
            // Any non-blank stored value counts as signed.
            Boolean resultado = false;
            String query = "select sxdoc_firmaDocente from SD_informacionSyllabusDocente where sxdoc_codigo = "+codSyllabus;
            string respuesta = Conexion.EjecutarConsult(query, "");
            if (!string.IsNullOrWhiteSpace(respuesta))
                resultado = true;

            return resultado;
        }

        public static int cargarNumCaracteresTema(String parametro) {
            // LEN ignores trailing spaces. Convert.ToInt32 returns 0 for a null string and throws
            // FormatException for empty or non-numeric text, so the result depends on what
            // EjecutarConsult returns when a syllabus has no content rows.
            int caracteresTema = 0;
            String query = "select len(cxasi_tema) from SD_contenidoAsignaturaSyllabus where sxdoc_codigo = " + parametro;

            caracteresTema = Convert.ToInt32(Conexion.EjecutarConsult(query, ""));
            return caracteresTema;
        }
    }
}
