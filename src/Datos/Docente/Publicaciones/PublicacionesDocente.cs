/*
 * Builds T-SQL text for publications, the lecturers linked to them, and the catalog lookups behind
 * the selection lists, and either runs it through Conexion or returns the text for the caller to
 * run. Every value reaches the SQL by concatenation. Parts that sit inside quotes go through
 * escaparComillas first, while numeric or already-quoted parts are inserted as given. Lecturer
 * links for a publication still being built are kept under pub_codigo 999: cargarDocenteXPubInsert
 * lists them and ModificarEscuelaInvestigador edits them. Once insertarPublicacion returns the new
 * code, insertarPublicacionXDocente moves them onto it, and eliminarDefaultDocente discards them
 * instead. The second argument to Conexion is empty for most queries and "Config" or "Login" for a
 * few.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Data;
using System.Data.SqlTypes;

namespace Datos.Docente.Publicaciones
{
    /// <summary>
    /// Every member is static and no state is kept between calls. The only order of calls that
    /// matters is the 999 holding workflow described above.
    /// </summary>
    public class PublicacionesDocente
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal; for example
        /// O'Neil becomes O''Neil. Null passes through as null, and C# concatenation then treats it
        /// as empty, so a quoted null becomes ''.
        /// </summary>
        private static string escaparComillas(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Inserts when codPublicacion is blank and otherwise updates that row. param is a ready
        /// comma list of SQL literals used only by the insert, and actparam is a pipe-delimited
        /// list used only by the update.
        /// </summary>
        public static string insertarPublicacion(string param, string usuario, string codPublicacion,string actparam)
        {
            string query = "";
            string res = "";
            // A blank code means a new row. param must supply one literal per listed column, in
            // the same order, each carrying its own quotes or NULL.
            if (string.IsNullOrWhiteSpace(codPublicacion))
            {
                // The trailing select SCOPE_IDENTITY() makes the batch produce the identity
                // generated by this insert, which comes back in res as the new publication code.
                query = "INSERT INTO [dbo].[Publicaciones](\r\n" +
                       "\t\t               [pub_pais],[pub_tipo],[pub_titulo],[pub_observacion],[pub_num_pag_col],[pub_editorial_seccion] ,[pub_fecha]\r\n" +
                       "\t\t               ,[pub_imp_dig],[pub_isbn],[pub_issn],pub_TipoProduccion,pub_revistaPublicacion,pub_afiliacionZALVIVIA,pub_OpAcredita,pub_numAutoresZALVIVIA,pub_numAutoresExternos,pub_baseDatos,pub_factorSJR,pub_revisionPares,pub_factor,pub_tipoMemoria,\r\n" +
                        "                        pub_nroRevista,pub_codUnesco,pub_estadoRevista,pub_linkPublicacion,pub_linkRevista,pub_nombreEvento,pub_edicionEvento,pub_organizadorEvento,pub_comiteOrganizador,pub_ciudad,pub_idioma,\r\n" +
                        "                        pub_cod_proyecto,pub_linea_investigacion,pub_fecha_ingreso,pub_quartil ,pub_titulo_libro, pub_revision_par_url,pub_estado,pub_editorCompilador,pub_numeracionPagina   \r\n" +
                       "                       ) VALUES (" + param + ") select SCOPE_IDENTITY()";
            }
            else {
                // Fields are read by position. Index 20 is the row key in the where clause.
                // Indices 0-2, 6, 7, 21, 24-27, 29-36 and 40 are placed bare, so they must already
                // be SQL literals or NULL; the rest are escaped and quoted here. Fewer than 41
                // pipe-separated parts throws IndexOutOfRangeException.
                string[] colParametros = actparam.Split('|');
                // The SET list does not follow index order. For example, pub_factorSJR takes index
                // 18 while pub_OpAcredita takes 14, and pub_issn takes 9 while pub_isbn takes 10.
                // Map a field by its index, not by where it appears in the statement.
                query =
                " update Publicaciones set [pub_pais]=" + colParametros[0] +
                         ",[pub_tipo] =" + colParametros[1] +
                         ",[pub_titulo]=" + colParametros[2] +
                         ",[pub_observacion]='" + escaparComillas(colParametros[3]) +
                         "' ,[pub_num_pag_col]='" + escaparComillas(colParametros[4]) +
                         "' ,[pub_editorial_seccion]='" + escaparComillas(colParametros[5]) +
                         "' ,[pub_fecha]= " + colParametros[6] +
                         " ,[pub_imp_dig]= " + colParametros[7] +
                         ",pub_issn = '" + escaparComillas(colParametros[9]) +
                         "',pub_isbn= '" + escaparComillas(colParametros[10]) +
                         "' ,[pub_tipoProduccion]='" + escaparComillas(colParametros[11]) +
                         "' ,[pub_revistaPublicacion]='" + escaparComillas(colParametros[12]) +
                         "' ,[pub_afiliacionZALVIVIA]='" + escaparComillas(colParametros[13]) +
                         "' ,[pub_factorSJR]='" + escaparComillas(colParametros[18]) +
                         "' ,[pub_revisionPares]='" + escaparComillas(colParametros[19]) +
                         "' ,[pub_numAutoresZALVIVIA]='" + escaparComillas(colParametros[15]) +
                         "' ,[pub_numAutoresExternos]='" + escaparComillas(colParametros[16]) +
                         "' ,[pub_baseDatos]='" + escaparComillas(colParametros[17]) +
                         "' ,[pub_OpAcredita]='" + escaparComillas(colParametros[14]) +
                         "',pub_factor=" + colParametros[21] +
                         ",pub_tipoMemoria= '" + escaparComillas(colParametros[22]) +
                         "',pub_nroRevista = '" + escaparComillas(colParametros[23]) +
                         "',pub_codUnesco=" + colParametros[24] +
                         ",pub_estadoRevista=" + colParametros[25] +
                         ",pub_linkPublicacion=" + colParametros[26] +
                         ",pub_linkRevista=" + colParametros[27] +
                         ",pub_nombreEvento=" + colParametros[29] +
                         ", pub_edicionEvento=" + colParametros[30] +
                         ",pub_organizadorEvento=" + colParametros[31] +
                         ",pub_comiteOrganizador=" + colParametros[32] +
                         ",pub_ciudad=" + colParametros[33] +
                         ",pub_idioma= " + colParametros[34] +
                    " \r\n                    ,pub_cod_proyecto = " + colParametros[35] +
                         " ,pub_linea_investigacion=" + colParametros[36] +
                         ",pub_quartil='" + escaparComillas(colParametros[37]) +
                         "' ,pub_titulo_libro = upper('" + escaparComillas(colParametros[38]) +
                         "'),pub_editorCompilador = '" + escaparComillas(colParametros[39]) +
                         "',pub_numeracionPagina=" + colParametros[40] +
                         " where  pub_codigo =" + colParametros[20];
            }

            // The update batch selects nothing, so an empty result is replaced by the code passed
            // in. Either way the caller gets back the publication code.
            try
            {
                res = Conexion.EjecutarConsult(query, "");
                if (string.IsNullOrWhiteSpace(res)) {
                    res = codPublicacion;
                }
            }
            catch (Exception ex)
            {
                // The rethrown message is the original message, a pipe, then the full SQL, so the
                // failing statement is visible. The original exception is not attached as an inner
                // exception.
                throw new Exception(ex.Message+"|"+query);
            }
            return res;
        }

        /// <summary>
        /// Returns, without running it, a query of lecturer codes and full names whose first two
        /// surnames, joined together, contain the search text. FN_sblanco turns spaces into %
        /// wildcards, so "Ruiz Gil" becomes '%Ruiz%Gil%' and matches the joined value "RuizGil".
        /// Under SQL Server's default null handling, a lecturer with a NULL surname never matches.
        /// A null search text throws NullReferenceException.
        /// </summary>
        public static string ConsultarDocente(string txtBuscDoc)
        {
            string sql = "select doc_codigo , ISNULL(doc_apellido1,' ') +' '+ ISNULL(doc_apellido2,' ') +' '+ ISNULL(doc_nombre1,' ')+' '+ISNULL(doc_nombre2,' ') as Nombres  from docente where doc_apellido1+doc_apellido2 like '%" + escaparComillas(FN_sblanco(txtBuscDoc)) + "%'" + "   order by doc_apellido1+doc_apellido2 ";
            return sql;
        }

        /// <summary>
        /// Replaces every space with %, so separate words become a LIKE pattern that allows any
        /// text between them. A null argument throws NullReferenceException.
        /// </summary>
        static private string FN_sblanco(string Vl_texto)
        {
            string Vl_sbl;
            Vl_sbl = Vl_texto.Replace(' ', '%');
            return Vl_sbl;
        }

        /// <summary>
        /// Moves every link row held under pub_codigo 999 onto codPublicacion, one row per loop
        /// pass. Each pass updates one held row and then recounts, stopping when the count reaches
        /// zero. Call it only after insertarPublicacion has produced the new code.
        /// </summary>
        public static void insertarPublicacionXDocente(string codPublicacion)
        {
            string query = "";
            int cantidadDoc = 0;
            string existeParticipanteEnTabla = "0";
            // The count comes back as text and is parsed to a number. A count of 3 means the loop
            // below runs three times.
            existeParticipanteEnTabla = Conexion.EjecutarConsult("select isnull(count(pxdoc_codigo),0) from publicacion_docentes pd where pub_codigo = 999", "");
            cantidadDoc = Convert.ToInt16(existeParticipanteEnTabla);

            while (cantidadDoc > 0)
            {
                try
                {

                    // top 1 picks whichever held row the database returns first. The order does
                    // not matter because every held row is moved before the loop ends.
                    query = "update publicacion_docentes set pub_codigo = '" + escaparComillas(codPublicacion) + "'\r\n" +
                            "                            where pxdoc_codigo in\r\n" +
                            "                            (select top 1 pxdoc_codigo\r\n" +
                            "                            from publicacion_docentes pd where pub_codigo = 999)";

                    Conexion.EjecutarSqltBoolRetornaError(query, "");
                }
                catch (Exception ex)
                {
                    // Only the message is kept here, without the SQL. The loop stops at the first
                    // failure, so rows not yet moved stay under 999.
                    throw new Exception(ex.Message);
                }
                existeParticipanteEnTabla = Conexion.EjecutarConsult("select isnull(count(pxdoc_codigo),0) from publicacion_docentes pd where pub_codigo = 999", "");
                cantidadDoc = Convert.ToInt16(existeParticipanteEnTabla);
            }
        }
        /// <summary>
        /// Returns query text listing publications with each linked lecturer, highest code first.
        /// Both filters are optional and are appended as extra and-conditions, so with both blank
        /// every linked publication is listed. The join goes through publicacion_docentes, so a
        /// publication with no linked lecturer never appears, and one with two lecturers gives two
        /// rows, because distinct merges only identical rows.
        /// </summary>
        public static string cargarPublicaciones(string titulo, string codDocente)
        {
            string queryTitulo = "";
            string queryDocente = "";
            if (!string.IsNullOrWhiteSpace(titulo))
            {
                // Spaces become %, so the words must appear in the title in the same order but may
                // have any text between them.
                queryTitulo = " and pub_titulo like '%"+ escaparComillas(titulo.Replace(' ', '%')) + "%'";
            }
            if(!string.IsNullOrWhiteSpace(codDocente))
            {
                queryDocente = " and d.doc_codigo = '" + escaparComillas(codDocente) + "'";
            }
            // Codes are turned into names with correlated subqueries: catalog 12 matched on
            // det_cat_codigo, catalog 81 and the estado function matched on alternate codes, plus
            // pais and proyectoInvestigacion. The raw code column is also selected next to several
            // of these names. Style 103 formats the date as dd/mm/yyyy.
            string VL_sql = "select distinct p.[pub_codigo]\r\n" +
                            "                            ,[pub_titulo]\r\n" +
                            "                            ,[pub_isbn]\r\n" +
                            "                            ,(select det_cat_nombre from catalogo_detalle where cat_codigo = 12 and det_cat_codigo = [pub_tipo]) as Producto,pub_tipo\r\n" +
                            "                            ,convert(varchar(10),[pub_fecha],103) as Fecha\r\n" +
                            "                            ,(select UPPER(pai_nombre) from pais where pai_codigo = [pub_pais]) as Pais,pub_pais\r\n" +
                            "                            ,[pub_num_pag_col]\r\n" +
                            "                            ,[pub_editorial_seccion]\r\n" +
                            "                            ,[pub_observacion]\r\n" +
                            "                            ,[pub_issn]\r\n" +
                            "                            ,[pub_imp_dig]\r\n" +
                            "                            ,(select det_cat_nombre from catalogo_detalle where cat_codigo = 81 and det_cat_codigo_alterno = pub_tipoProduccion) as Produccion,pub_tipoProduccion\r\n" +
                            "                            ,[pub_revistaPublicacion]\r\n" +
                            "                            ,[pub_afiliacionZALVIVIA]\r\n" +
                            "                            ,[pub_NombreCapitulo]\r\n" +
                            "                            ,[pub_factor] \r\n" +
                            "                            ,[pub_factorSJR]\r\n" +
                            "                            ,[pub_revisionPares]\r\n" +
                            "                            ,[pub_numAutoresZALVIVIA]\r\n" +
                            "                            ,[pub_numAutoresExternos]\r\n" +
                            "                            ,[pub_baseDatos],pub_obs_seguimiento\r\n" +
                            ",dbo.FN_NombreCatalogoDetalleAlterno(147,pub_estado) Estado\r\n" +
                            "                            ,[pub_OpAcredita],pub_tipoMemoria,\r\n" +
                            "isnull(d.doc_apellido1,'') +' '+ isnull(d.doc_apellido2,'')+' '+ ISNULL(d.doc_nombre1,'')+' '+ ISNULL(d.doc_nombre2,'') as Docente,\r\n" +
                            "                            pub_nroRevista,pub_codUnesco,pub_estadoRevista,pub_linkPublicacion,pub_linkRevista,pub_nombreEvento,pub_edicionEvento,pub_organizadorEvento,pub_comiteOrganizador,pub_ciudad,pub_idioma\r\n" +
                            ",pub_linea_investigacion,pub_cod_proyecto,(select top 1 pi_tema from proyectoInvestigacion where pi_codigo = pub_cod_proyecto) as tema,pub_titulo_libro,pub_revision_par_url,pub_quartil,pxdoc_escuela,pub_editorCompilador,pub_numeracionPagina\r\n" +
                            "                            from Publicaciones p,publicacion_docentes dp,docente d \r\n" +
                            "                            where\r\n" +
                            "                            p.pub_codigo = dp.pub_codigo and\r\n" +
                            "                            dp.doc_codigo = d.doc_codigo  " + queryTitulo + queryDocente + " order by pub_codigo desc";
            
            return VL_sql;
        }

        /// <summary>
        /// Adds the name, upper-cased by SQL, to catalog 83 and returns the helper's boolean. No
        /// existence check is made here; validarRevistaExistente performs that lookup separately.
        /// </summary>
        public static bool guardarRevistaPublicacion(string revista)
        {
            string query = "insert into catalogo_detalle (cat_codigo,det_cat_nombre) values ('83',upper('"+escaparComillas(revista)+"'))";
            bool guardo = false;
            try
            {
                guardo = Conexion.EjecutarSqltBoolRetornaError(query, "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return guardo;
        }

        /// <summary>
        /// Runs a contains-style match within catalog 83, with spaces turned into wildcards, and
        /// returns the helper's single string result. This checks catalogo_detalle, which is a
        /// different source from the TB_MP_REVISTAS table read by ddl_revistaPublicacion. A null
        /// name throws before any query runs.
        /// </summary>
        public static string validarRevistaExistente(string revista)
        {
            revista = revista.Replace(" ", "%");
            string query = "select det_cat_nombre from catalogo_detalle where cat_codigo =  83 and det_cat_nombre like '%" + escaparComillas(revista) + "%'";
            return Conexion.EjecutarConsult(query, "");
        }
        /// <summary>
        /// Loads the journals with rev_estado 1 from TB_MP_REVISTAS, upper-cased and sorted by
        /// name.
        /// </summary>
        public static DataSet ddl_revistaPublicacion(string revistas)
        {
            string query = "select rev_codigo,upper(rev_nombre) as rev_nombre from [TB_MP_REVISTAS] where rev_estado = 1  order by rev_nombre";
            return Conexion.DScargarDatos(query, "");
        }

        /// <summary>
        /// Uses the same pipe positions as the update in insertarPublicacion, with three
        /// differences. Index 2, the title, is escaped and quoted here, the editor and
        /// page-numbering columns are not set, and pub_estado is forced to 5. The highest index
        /// read is 38, so at least 39 parts are needed. Returns the helper's boolean.
        /// </summary>
        public static bool ActualizarPublicidad(string param, string usuario)
        {
            bool update = false;
            string[] colParametros = param.Split('|');
            string query = " update Publicaciones set [pub_pais]=" + colParametros[0] +
                            ",[pub_tipo] =" + colParametros[1] +
                            ",[pub_titulo]='" + escaparComillas(colParametros[2]) +
                            "',[pub_observacion]='" + escaparComillas(colParametros[3]) + "'";
            
            query = query + " ,[pub_num_pag_col]='" + escaparComillas(colParametros[4]) +
                        "' ,[pub_editorial_seccion]='" + escaparComillas(colParametros[5]) +
                        "' ,[pub_fecha]= " + colParametros[6] +
                        " ,[pub_imp_dig]= " + colParametros[7] +
                        ",pub_issn = '" + escaparComillas(colParametros[9]) +
                        "',pub_isbn= '" + escaparComillas(colParametros[10]) +
                        "' ,[pub_tipoProduccion]='" + escaparComillas(colParametros[11]) +
                        "' ,[pub_revistaPublicacion]='" + escaparComillas(colParametros[12]) +
                        "' ,[pub_afiliacionZALVIVIA]='" + escaparComillas(colParametros[13]) +
                        "' ,[pub_factorSJR]='" + escaparComillas(colParametros[18]) +
                        "' ,[pub_revisionPares]='" + escaparComillas(colParametros[19]) +
                        "' ,[pub_numAutoresZALVIVIA]='" + escaparComillas(colParametros[15]) +
                        "' ,[pub_numAutoresExternos]='" + escaparComillas(colParametros[16]) +
                        "' ,[pub_baseDatos]='" + escaparComillas(colParametros[17]) +
                        "' ,[pub_OpAcredita]='" + escaparComillas(colParametros[14]) +
                        "',pub_factor=" + colParametros[21] +
                        ",pub_tipoMemoria= '" + escaparComillas(colParametros[22]) +
                        "',pub_nroRevista = '" + escaparComillas(colParametros[23]) +
                        "',pub_codUnesco=" + colParametros[24] +
                        ",pub_estadoRevista=" + colParametros[25] +
                        ",pub_linkPublicacion=" + colParametros[26] +
                        ",pub_linkRevista=" + colParametros[27] +
                        ",pub_nombreEvento=" + colParametros[29] +
                        ", pub_edicionEvento=" + colParametros[30] +
                        ",pub_organizadorEvento=" + colParametros[31] +
                        ",pub_comiteOrganizador=" + colParametros[32] +
                        ",pub_ciudad=" + colParametros[33] +
                        ",pub_idioma= " + colParametros[34] +
                    " \r\n,pub_cod_proyecto = " + colParametros[35] +
                        " ,pub_linea_investigacion=" + colParametros[36] +
                        ",pub_quartil='" + escaparComillas(colParametros[37]) +
                        "' ,pub_titulo_libro = upper('" + escaparComillas(colParametros[38]) +
                        "'),pub_estado = 5 where  pub_codigo =" + colParametros[20];
            
            try
            {
                update = Conexion.EjecutarSqltBoolRetornaError(query, "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return update;
        }

        /// <summary>
        /// Links one lecturer to a publication. All four values go in bare, so each must already be
        /// a valid SQL literal. Passing 999 as codPub adds the row to the held set that
        /// insertarPublicacionXDocente later reassigns.
        /// </summary>
        public static bool insertarDocenteTablaDocXPub(string codDoc, string codPub, string codEscuela, string tipoParticipacion)
        {
            bool guardo = false;
            string query = "insert into publicacion_docentes (doc_codigo,pub_codigo,pxdoc_escuela,pxdoc_participacion) values(" + codDoc + "," + codPub + "," + codEscuela + "," + tipoParticipacion + ")";
            try
            {
                guardo = Conexion.EjecutarSqltBoolRetornaError(query, "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return guardo;
        }

        /// <summary>
        /// Deletes every row held under 999, discarding a pending lecturer list. Errors are caught
        /// and ignored, so the method returns normally whether or not the delete ran.
        /// </summary>
        public static void eliminarDefaultDocente()
        {
            string query = "delete publicacion_docentes where pub_codigo = 999";
            try {
                Conexion.EjecutarSqltBoolRetornaError(query,"");
            }
            catch(Exception ex)
            { 
            }
            
        }
        /// <summary>
        /// Returns query text for the lecturers currently held under 999, with the participation
        /// name from catalog 120 and the school name. The inner join to escuela leaves out a held
        /// row whose pxdoc_escuela is null.
        /// </summary>
        public static string cargarDocenteXPubInsert()
        {
            string query = "select pd.doc_codigo,\r\n" +
                            "                            pd.pxdoc_codigo,\r\n" +
                            "                            d.doc_cedula, \r\n" +
                            "                            ISNULL(doc_apellido1,'')+' '+ISNULL(doc_apellido2,'')+' '+ISNULL(doc_nombre1,'')+' '+ISNULL(doc_nombre2,'') as docente,\r\n" +
                            "                            (select det_cat_nombre from catalogo_detalle where cat_codigo = 120 and det_cat_codigo_alterno = pd.pxdoc_participacion) as tipoPart,pxdoc_participacion,\r\n" +
                            "                            esc_nombre as Escuela                            \r\n" +
                            "                            from publicacion_docentes pd,docente d,escuela e \r\n" +
                            "                            where \r\n" +
                            "                            pd.pxdoc_escuela = e.esc_codigo\r\n" +
                            "                            and pd.doc_codigo = d.doc_codigo and\r\n" +
                            "                            pub_codigo =999";
            return query;
        }

        /// <summary>
        /// Lists the schools a lecturer is tied to through contracts, going from contrato to
        /// escuelaxperiodo_lectivo to escuela. distinct makes a school worked in over several
        /// periods appear once. codDocente goes in bare.
        /// </summary>
        public static DataSet cargarEscuelaXDocente(string codDocente)
        {
            string query = "select distinct\r\n" +
                            "                            esc_nombre,\r\n" +
                            "                            epl.esc_codigo\r\n" +
                            "                            from contrato c, docente d,escuelaxperiodo_lectivo epl,escuela esc\r\n" +
                            "                            where \r\n" +
                            "                            d.doc_codigo = c.doc_codigo\r\n" +
                            "                            and epl.exper_codigo = c.exper_codigo\r\n" +
                            "                            and esc.esc_codigo = epl.esc_codigo\r\n" +
                            "                            and d.doc_codigo = " + codDocente;
            return Conexion.DScargarDatos(query, "");

        }

        /// <summary>
        /// Removes one link row by its own key, pxdoc_codigo, rather than by lecturer. It therefore
        /// works the same for held 999 rows and saved ones. The helper's result is discarded.
        /// </summary>
        public static void EliminarDocenteSeleccionada(string docXPub)
        {
            string query = "delete publicacion_docentes where pxdoc_codigo = " + docXPub;
            Conexion.EjecutarSqltBoolRetornaError(query, "");
        }
        /// <summary>
        /// Returns query text for a saved publication's lecturers in two parts. The first has rows
        /// with a school, found through an inner join to escuela. The second has rows whose
        /// pxdoc_escuela is null, shown with an empty Escuela. union also removes rows that are
        /// identical across both parts.
        /// </summary>
        public static string cargarDocentesActualizar(string codPublicacion)
        {
            string query = "select pd.doc_codigo,\r\n" +
                            "                            pd.pxdoc_codigo,\r\n" +
                            "                            d.doc_cedula, \r\n" +
                            "                            ISNULL(doc_apellido1,'')+' '+ISNULL(doc_apellido2,'')+' '+ISNULL(doc_nombre1,'')+' '+ISNULL(doc_nombre2,'') as docente,\r\n" +
                            "                            (select det_cat_nombre from catalogo_detalle where cat_codigo = 120 and det_cat_codigo_alterno = pd.pxdoc_participacion) as tipoPart,pxdoc_participacion,\r\n" +
                            "                            esc_nombre as Escuela                            \r\n" +
                            "                            from publicacion_docentes pd,docente d,escuela e \r\n" +
                            "                            where \r\n" +
                            "                            pd.pxdoc_escuela = e.esc_codigo\r\n" +
                            "                            and pd.doc_codigo = d.doc_codigo and\r\n" +
                            "                            pub_codigo =" + codPublicacion + " union\r\n" +
                            "select pd.doc_codigo,\r\n" +
                            "pd.pxdoc_codigo,\r\n" +
                            "d.doc_cedula, \r\n" +
                            "ISNULL(doc_apellido1,'')+' '+ISNULL(doc_apellido2,'')+' '+ISNULL(doc_nombre1,'')+' '+ISNULL(doc_nombre2,'') as docente,\r\n" +
                            "(select det_cat_nombre from catalogo_detalle where cat_codigo = 120 and det_cat_codigo_alterno = pd.pxdoc_participacion) as tipoPart,pxdoc_participacion,\r\n" +
                            "'' as Escuela                            \r\n" +
                            "from publicacion_docentes pd,docente d \r\n" +
                            "where \r\n" +
                            "pd.doc_codigo = d.doc_codigo and pd.pxdoc_escuela is null and\r\n" +
                            "pub_codigo = " + codPublicacion;
            return query;
        }

        /// <summary>
        /// Counts the link rows for a publication, so zero means no lecturer has been added yet.
        /// The text result is parsed with Convert.ToInt16 and widened to int.
        /// </summary>
        public static int validarIngresoDocente(string codPub)
        {
            int cantidadDoc = 0;
            string query = "select count(pxdoc_codigo) from publicacion_docentes where pub_codigo = " + codPub;
            cantidadDoc = Convert.ToInt16(Conexion.EjecutarConsult(query, ""));
            return cantidadDoc;
        }

        /// <summary>
        /// Returns the link key when this lecturer is already on the publication; otherwise it
        /// returns what the helper gives for no rows. This allows a duplicate check before calling
        /// insertarDocenteTablaDocXPub.
        /// </summary>
        public static string validarIngresoDocente(string codDoc, string codPub)
        {
            string existeDoc = "";
            string query = "select pxdoc_codigo from publicacion_docentes where pub_codigo = " + codPub + " and doc_codigo = " + codDoc;
            existeDoc = Conexion.EjecutarConsult(query, "");
            return existeDoc;
        }

        /// <summary>
        /// Returns query text for entries with cat_unesco_Nodo = 1 whose description contains the
        /// words in order. For example, "ciencias sociales" becomes the pattern
        /// '%ciencias%sociales%'.
        /// </summary>
        public static string buscarCodigoUnesco(string nombreUnesco)
        {
            nombreUnesco = nombreUnesco.Replace(' ', '%');
            string query = "select cat_unesco_descripcion,cat_unesco_cod_caracter from catalogo_unesco where cat_unesco_Nodo = 1 and cat_unesco_descripcion like '%" + escaparComillas(nombreUnesco) + "%'";
            return query;
        }
        /// <summary>
        /// Returns query text for type-1 projects whose theme matches the words, taken from two
        /// sources: projects the lecturer owns through doc_codigo, and projects where the lecturer
        /// is a type-1 participant. union all keeps duplicates, so a lecturer who is both owner and
        /// participant sees such a project twice. The order by sorts the combined result.
        /// </summary>
        public static string buscarCodigoProyectoInvestigacion(string nombreProyecto, string codDocente)
        {
            nombreProyecto = nombreProyecto.Replace(' ', '%');
            string query = "select pi_tema,pi_codigo from proyectoInvestigacion \r\n" +
                            "                            where \r\n" +
                            "                            pi_tipoProy = 1 and pi_tema like '%" + escaparComillas(nombreProyecto) + "%' and doc_codigo = " + codDocente + "\r\n" +
                            "                            and pi_tema is not null \r\n" +
                            "                            union all\r\n" +
                            "                            select pi_tema,pr.pi_codigo from proyectoInvestigacion pr,Participante_Proyecto pp \r\n" +
                            "                            where \r\n" +
                            "                            pr.pi_codigo = pp.pi_codigo and\r\n" +
                            "                            pi_tipoProy = 1 and pi_tema like '%" + escaparComillas(nombreProyecto) + "%' and  pp.pp_cod_participante = " + codDocente + " \r\n" +
                            "                            and pp.pp_tipo_participante = 1\r\n" +
                            "                            and pi_tema is not null order by pi_tema";
            return query;
        }

        /// <summary>
        /// Looks up the upper-cased description for a character code, the same value that
        /// buscarCodigoUnesco returns in cat_unesco_cod_caracter.
        /// </summary>
        public static string obtenerDescripcionUnesco(string CodigoUnesco)
        {
            string query = "select upper(cat_unesco_descripcion) from catalogo_unesco where  cat_unesco_cod_caracter = '"+escaparComillas(CodigoUnesco)+"'";
            return Conexion.EjecutarConsult(query,"");
        }

        /// <summary>
        /// Changes the participation type of one link row. tipoPart is escaped and quoted, while
        /// the key goes in bare.
        /// </summary>
        public static bool ModificarDocenteSeleccionada(string codDocXPub,string tipoPart)
        {
            string q = "update publicacion_docentes set pxdoc_participacion = '"+escaparComillas(tipoPart)+"' where pxdoc_codigo = "+codDocXPub;
            return Conexion.EjecutarSqltBoolRetornaError(q, "");
        }

        /// <summary>
        /// Sets the school only on this lecturer's rows held under 999. It therefore affects a
        /// publication still being built, never a saved one.
        /// </summary>
        public static void ModificarEscuelaInvestigador(string codEscuela, string codDocente)
        {
            string q = "update publicacion_docentes set pxdoc_escuela = "+codEscuela+" where doc_codigo = "+codDocente+" and pub_codigo = 999";
            Conexion.EjecutarSqltBoolRetornaError(q, "");
        }

        /// <summary>
        /// Returns catalog 136 as name plus alternate code. There is no order by, so rows come in
        /// whatever order the database returns them.
        /// </summary>
        public static DataSet obtenerQuartil()
        {
            string query = "select det_cat_nombre,det_cat_codigo_alterno from catalogo_detalle where cat_codigo = 136";
            return Conexion.DScargarDatos(query,"");
        }

        /// <summary>
        /// Returns det_cat_codigo with the name cut to its first 100 characters and upper-cased.
        /// The alias reuses det_cat_nombre, so the order by sorts on that shortened upper-case
        /// value.
        /// </summary>
        public static DataSet cargaCatalogoDetalle(string Catalogo)
        {
            string query = "SELECT det_cat_codigo, Upper(SUBSTRING(det_cat_nombre, 1, 100)) as det_cat_nombre FROM catalogo_detalle ";
            query = query + " where cat_codigo = '" + escaparComillas(Catalogo) + "' ";
            query += " order by det_cat_nombre";
            return Conexion.DScargarDatos(query, "");
        }

        /// <summary>
        /// Same as cargaCatalogoDetalle, except that det_cat_codigo 540 is left out.
        /// </summary>
        public static DataSet cargaCatalogoDetallePublicacion(string Catalogo)
        {
            string query = "SELECT det_cat_codigo, Upper(SUBSTRING(det_cat_nombre, 1, 100)) as det_cat_nombre FROM catalogo_detalle ";
            query = query + " where cat_codigo = '" + escaparComillas(Catalogo) + "' and det_cat_codigo not in (540) ";
            query += " order by det_cat_nombre";
            return Conexion.DScargarDatos(query, "");
        }
        /// <summary>
        /// Returns any catalog, chosen by a bare number, as name plus alternate code, leaving out
        /// alternate codes 4 and 5.
        /// </summary>
        public static DataSet cargarCatalogoDetalleDataSet(string tipoCert)
        {
            string query = "select det_cat_nombre ,det_cat_codigo_alterno from catalogo_detalle where cat_codigo = " + tipoCert + " and det_cat_codigo_alterno not in (4,5)";
            return Conexion.DScargarDatos(query, "");
        }

        /// <summary>
        /// Same shape as cargarCatalogoDetalleDataSet, but only alternate code 2 is left out.
        /// </summary>
        public static DataSet cargarCatalogoDetalleEstadoRevista(string tipoCert)
        {
            string query = "select det_cat_nombre ,det_cat_codigo_alterno from catalogo_detalle where cat_codigo = " + tipoCert + " and det_cat_codigo_alterno not in (2)";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet ddlPais()
        {
            string query = "select pai_codigo,upper(pai_nombre) as pai_nombre from pais order by pai_nombre";
            return Conexion.DScargarDatos(query, "");
        }

        public static DataSet ddl_LineasInvestigacion()
        {
            string query = "select li_codigo,li_descLinea from LineasInvestigacion order by li_descLinea asc";
            return Conexion.DScargarDatos(query, "");
        }

        /// <summary>
        /// The inline markers give array positions (pub_titulo 2, pub_num_pag_col 4, pub_fecha 6,
        /// pub_issn 8). The query selects 24 columns, ending with pub_idioma, pub_editorCompilador
        /// and pub_numeracionPagina. This order differs from the pipe list the update methods read,
        /// where pub_issn is index 9. The five-element array is replaced by whatever
        /// EjecutarArrString21 returns.
        /// </summary>
        public static string[] CargarPublicacionXDoc(string CodPub)
        {
            string[] arr = new string[5];
            string query = "select [pub_pais]\r\n" +
                            "\t\t                   ,[pub_tipo]\r\n" +
                            "                           ,[pub_titulo]\r\n" +//2
                            "                           ,[pub_observacion]\r\n" +
                            "                           ,[pub_num_pag_col]\r\n" +//4
                            "\t\t                   ,[pub_editorial_seccion]\r\n" +
                            "                           ,[pub_fecha]\r\n" +//6
                            "\t\t                   ,[pub_imp_dig] \r\n" +
                            "                           ,pub_issn\r\n" +//8
                            "                           ,pub_isbn,pub_TipoProduccion,pub_revistaPublicacion,pub_afiliacionZALVIVIA,pub_OpAcredita,pub_numAutoresZALVIVIA,pub_numAutoresExternos,pub_baseDatos,pub_factorSJR,pub_revisionPares,pub_factor,pub_tipoMemoria,pub_idioma,pub_editorCompilador,pub_numeracionPagina\r\n" +
                            "                           from publicaciones\r\n" +
                            "\t\t                   where pub_codigo = " + CodPub;

            arr = Conexion.EjecutarArrString21(query, "");

            return arr;
        }

        /// <summary>
        /// Unlike cargaCatalogoDetalle, this returns the alternate code rather than det_cat_codigo,
        /// takes the catalog number bare, and keeps the full-length names.
        /// </summary>
        public static DataSet cargarCatalogoDetalle(string tipoCert)
        {
            string query = "select det_cat_nombre ,det_cat_codigo_alterno from catalogo_detalle where cat_codigo = " + tipoCert + " order by det_cat_nombre";
            return Conexion.DScargarDatos(query, "");
        }
        /// <summary>
        /// Filters a catalog by alternate code and returns the primary det_cat_codigo, the reverse
        /// of the pairing in cargarCatalogoDetalle.
        /// </summary>
        public static DataSet cargarCatalogoDetalleBDD(string tipoProd, string BDD)
        {
            string query = "select det_cat_nombre ,det_cat_codigo from catalogo_detalle where cat_codigo = " + tipoProd + " and det_cat_codigo_alterno = " + BDD + "  order by det_cat_nombre";
            return Conexion.DScargarDatos(query, "");
        }

        /// <summary>
        /// Returns the same columns as cargarCatalogoDetalle with the code first, sorted by name.
        /// </summary>
        public static DataSet ddl_catalogo_Detalle(string codCataDet)
        {
            string query = "SELECT det_cat_codigo_alterno, det_cat_nombre FROM catalogo_detalle where cat_codigo = " + codCataDet + " order by det_cat_nombre";
            return Conexion.DScargarDatos(query, "");
        }


        /// <summary>
        /// Looks up Country.code for a pais_sadui value through the "Config" argument. The value
        /// goes in bare.
        /// </summary>
        public static string codePais(string codPaisSADUI)
        {
            string query = "select code from [dbo].[Country] where pais_sadui = " + codPaisSADUI;
            return Conexion.EjecutarConsult(query, "Config");
        }

        /// <summary>
        /// Returns the cities whose CountryCode equals the given text, with upper-cased names
        /// sorted alphabetically and ID as the second column.
        /// </summary>
        public static DataSet cargarCiudad(string codPaisSADUI)
        {
            string query = "select upper(Name) as Name,ID from [dbo].[City] where CountryCode = '"+ escaparComillas(codPaisSADUI) + "' order by Name";
            return Conexion.DScargarDatos(query,"Config");
        }
        /// <summary>
        /// Sends both deletes as one batch: the link rows first, then the publication. This removes
        /// every trace of the code in these two tables and returns the helper's boolean.
        /// </summary>
        public static bool EliminarPublicacion(string codPublicacion, string usuario)
        {
            bool elimino = false;

            string query = " delete from [publicacion_docentes]  where  pub_codigo =" + codPublicacion +
                           "; delete from Publicaciones  where  pub_codigo = " + codPublicacion;
            elimino = Conexion.EjecutarSqltBool(query, "");
            return elimino;
        }

        /// <summary>
        /// Builds one comma-separated list of addresses for active users (usu_estado 1) in role 49
        /// whose address is longer than 5 characters. FOR XML PATH joins the ',address' pieces,
        /// .value turns them back into plain text, and STUFF drops the leading comma, giving "a,b"
        /// rather than ",a,b". With no matching user the query yields NULL.
        /// </summary>
        public static string obtenerEmailAdministrativo()
        {
            string query = " SELECT STUFF(\r\n" +
                "                            (SELECT ',' + convert(varchar(50), usu_mail)\r\n" +
                            "                            FROM usuario WHERE(id_Rol IN(49)) and usu_estado in (1) and len(usu_mail) > 5\r\n" +
                            "                            FOR XML PATH(''), type).value('.', 'nvarchar(max)'),1,1,'') AS mail ";
            string mail = Conexion.EjecutarConsult(query, "Login");
            return mail;
        }

        /// <summary>
        /// Creates a minimal publication with the upper-cased title and fixed starting values: type
        /// 0, the current date, country 593 and estado 1. Like the insert branch of
        /// insertarPublicacion, it returns the new identity through SCOPE_IDENTITY.
        /// </summary>
        public static string insertarTituloPublicacion(string Titulo)
        {
            string query = "";
            query = "insert into Publicaciones (pub_titulo,pub_tipo,pub_fecha,pub_pais,pub_estado) values (UPPER('" + escaparComillas(Titulo) + "'),0,getdate(),593,1) select SCOPE_IDENTITY() ";
            return Conexion.EjecutarConsult(query, "");
        }

        /// <summary>
        /// Returns query text for one publication's stored review file name, the column that
        /// insertarNombreArchivoRevisionPar writes.
        /// </summary>
        public static string cargarArchivosPublicaciones(string codPublicaciones)
        {
            string query = "";
            query = "select pub_revision_par_url,pub_codigo from Publicaciones where pub_codigo = " + codPublicaciones;
            return query;
        }

        public static void insertarNombreArchivoRevisionPar(string nombreArchivo, string codPublicacion)
        {
            string query = "update Publicaciones set pub_revision_par_url = '" + escaparComillas(nombreArchivo) + "' where pub_codigo = " + codPublicacion;
            Conexion.EjecutarSqltBoolRetornaError(query, "");
        }

        /// <summary>
        /// Looks for a publication of the same type whose title matches with LIKE. No wildcards are
        /// added, so the whole title must match, but any % or _ inside the title still acts as a
        /// wildcard. Case sensitivity follows the column collation. Any non-blank result counts as
        /// a duplicate.
        /// </summary>
        public static bool validarTituloDuplicado(string titulo, string Produccion)
        {
            bool existe = false;

            string titulopublicacion = "";
            string query = "select pub_codigo from Publicaciones where pub_tipo = "+Produccion+" and pub_titulo like '" + escaparComillas(titulo) + "'";
            titulopublicacion = Conexion.EjecutarConsult(query, "");

            if (!string.IsNullOrWhiteSpace(titulopublicacion)) existe = true;

            return existe;
        }

        /// <summary>
        /// Uses the same STUFF and FOR XML PATH joining as obtenerEmailAdministrativo, over the
        /// institutional addresses of every lecturer linked to the publication. A lecturer with a
        /// NULL address adds nothing, because ',' plus NULL is NULL.
        /// </summary>
        public static string obtenerEmailDocentes(string codPublicacion)
        {
            string sql = "SELECT STUFF(\r\n" +
                "                            (SELECT ',' + convert(varchar(100),d.doc_mail_institucion)\r\n" +
                "                            FROM publicacion_docentes pd, docente d where pd.doc_codigo = d.doc_codigo and pd.pub_codigo = "+codPublicacion+"\r\n" +
                "                            FOR XML PATH(''),type).value('.','nvarchar(max)'),1,1,'') AS [mail_Institucional]";
            return Conexion.EjecutarConsult(sql, "");
        }

        /// <summary>
        /// Returns the estado only when it is 2 or 3, so a non-empty answer marks a publication in
        /// one of those states. Any other estado, or a missing publication, gives no row.
        /// </summary>
        public static string validacionModificarPublicacion(string codPublicacion)
        {
            string q = "select pub_estado from Publicaciones where pub_estado in (2,3) and pub_codigo = "+codPublicacion;
            return Conexion.EjecutarConsult(q,"");
        }
    }
}
