/*
 * Reads and writes database rows for evaluations, keyed by codes that callers pass as strings.
 * Most methods open their own saduiDataContext on Datos.Conexion.Cadena and query views, functions
 * or stored procedures through LINQ to SQL. obtenerPreguntas and the three
 * getEvaluacionPendienteAutEva methods instead build SQL text and run it through
 * conexion.conexion, returning a DataSet. Codes are parsed with Convert.ToDecimal, which follows
 * the current culture and turns a null string into 0. Saving goes through a header code:
 * guardarCabeceraEvaluacion inserts the header, getCabeceraEvaluacion reads back its pxcab_codigo,
 * and guardarDetalleEvaluacion and actualizarTotalCabecera both take that code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;

namespace Datos
{
    public class ConsultaEvaluacion
    {
        /// <summary>
        /// Returns every v_listaDocentesInvestigadores row whose doc_codigo equals the parsed doc.
        /// ToList always yields a list, so no match gives an empty list, never null.
        /// </summary>
        public static List<v_listaDocentesInvestigadore> cargaInformacion(string doc)
        {
            try
            {
                // Each method builds its own context, so nothing is shared between calls and
                // entities loaded in one call are not tracked by another.
                saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
                var c1 = dt.v_listaDocentesInvestigadores.Where(info => info.doc_codigo == Convert.ToDecimal(doc)).ToList();
                
                return c1;
            }
            catch (SystemException ex)
            {
                throw ex;
            }

          
        }

        /// <summary>
        /// Same lookup as cargaInformacion, run against v_listaDocentesVinculadores.
        /// </summary>
        public static List<v_listaDocentesVinculadore> cargaInformacionV(string doc)
        {
            try
            {
                saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
                var c1 = dt.v_listaDocentesVinculadores.Where(info => info.doc_codigo == Convert.ToDecimal(doc)).ToList();

                return c1;
            }
            catch (SystemException ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// Same lookup as cargaInformacion, run against v_listaDocentesGestions.
        /// </summary>
        public static List<v_listaDocentesGestion> cargaInformacionG(string doc)
        {
            try
            {
                saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
                var c1 = dt.v_listaDocentesGestions.Where(info => info.doc_codigo == Convert.ToDecimal(doc)).ToList();

                return c1;
            }
            catch (SystemException ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// Filters v_listaAsignacionPares by the parsed evaluator code together with asipar_tipo.
        /// tipo is compared as a string and is not parsed.
        /// </summary>
        public static List<v_listaAsignacionPare> cargaInformacionPares(string evaluador, string tipo)
        {
            try
            {
                saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
                var c1 = dt.v_listaAsignacionPares.Where(info => (info.asipar_evaluador == Convert.ToDecimal(evaluador) && info.asipar_tipo == tipo)).ToList();

                return c1;
            }
            catch (SystemException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Overload that selects by asipar_codigo instead. It still returns a list, so callers can
        /// receive zero, one or several rows for the code.
        /// </summary>
        public static List<v_listaAsignacionPare> cargaInformacionPares(string asigC)
        {
            try
            {
                saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
                var c1 = dt.v_listaAsignacionPares.Where(info => info.asipar_codigo == Convert.ToDecimal(asigC)).ToList();

                return c1;
            }
            catch (SystemException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills a DataSet table named Cuestioneario with the distinct eva_nombre and eva_codigo
        /// pairs whose codes appear in the enc_seleccion of this enc_codigo and whose eva_estado is
        /// 1.
        /// </summary>
        public static DataSet obtenerPreguntas(string encc)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
            var c1 = from encuesta in dt.Pregunta_encuestaCreadas
                     where encuesta.enc_codigo == Convert.ToDecimal(encc)
                     select new { encuesta.enc_seleccion };
            // First throws InvalidOperationException when no Pregunta_encuestaCreadas row has this
            // enc_codigo. The call sits outside the try, so that exception goes straight to the
            // caller.
            var c2 = c1.First();
            // enc_seleccion is placed as written inside IN (...), so it must hold a
            // comma-separated list of eva_codigo values such as 4,7,9 for the statement to parse.
            String enc_sel = c2.enc_seleccion;

            // The two tables are listed with no join predicate, so each question row repeats once
            // per matching Pregunta_encuestaCreada row, and distinct collapses these to one row
            // per question. encc is parsed and rewritten with InvariantCulture, so "12" becomes 12
            // with no culture-specific separator.
            String sqlCad = @"select distinct eva_nombre,eva_codigo from Pregunta_encuestaCreada pc,pregunta_evaluacion pe
                                    where pe.eva_codigo in (" + enc_sel + @") and eva_estado = 1 and enc_codigo = " + Convert.ToDecimal(encc).ToString(CultureInfo.InvariantCulture);

            DataSet ds = new DataSet();

            conexion.conexion con = new conexion.conexion();

            try
            {
                // The connection is opened inside the try, so the finally block calls cerrar
                // whether the query succeeds or throws.
                con.conectar("docente", "", "");
                ds = con.consultar_ds(sqlCad, "Cuestioneario");
            }
            catch (SystemException ex)
            {
                throw ex;
            }
            finally
            {
                con.cerrar();
                ds.Dispose();
            }

            return ds;
        }

        /// <summary>
        /// Passes the three parsed codes to the database function fnValidaEncuestaDocente and
        /// returns its integer. If any argument is null, empty or whitespace, the SystemException
        /// below is thrown instead of querying the database.
        /// </summary>
        public static int validaEncuesta(string encc, string docc, string plecc)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);

            int res;

            try
            {
                if (!string.IsNullOrWhiteSpace(encc) && !string.IsNullOrWhiteSpace(docc) && !string.IsNullOrWhiteSpace(plecc))
                {
                    // .Value throws InvalidOperationException if the function yields NULL. That
                    // exception is a SystemException, so the catch rethrows it like the others.
                    res = dt.fnValidaEncuestaDocente(Convert.ToDecimal(encc), Convert.ToDecimal(docc), Convert.ToDecimal(plecc)).Value;
                }
                else{
                    throw new SystemException("ERROR: Ha existido problemas al validar la evaluación.");
                }
            }
            catch(SystemException ex)
            {
                throw ex;
            }

            return res;
        }

        /// <summary>
        /// Returns "por_evaluar,evaluadas" for the v_numAutEvaInvestigacions row with this
        /// doc_codigo; for example, 3 and 1 give "3,1". First throws when the view has no row for
        /// the code.
        /// </summary>
        public static string getNumeroEncuestasInvestigacion(string docc)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
            var tab = dt.v_numAutEvaInvestigacions.Where(info => info.doc_codigo == Convert.ToDecimal(docc)).First();

            return (tab.por_evaluar.ToString() + "," + tab.evaluadas.ToString());
        }

        /// <summary>
        /// Same two counts, read from v_numAutEvaVinculacions.
        /// </summary>
        public static string getNumeroEncuestasVinculacion(string docc)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
            var tab = dt.v_numAutEvaVinculacions.Where(info => info.doc_codigo == Convert.ToDecimal(docc)).First();

            return (tab.por_evaluar.ToString() + "," + tab.evaluadas.ToString());
        }

        /// <summary>
        /// Same two counts, read from v_numAutEvaGestions.
        /// </summary>
        public static string getNumeroEncuestasGestion(string docc)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
            var tab = dt.v_numAutEvaGestions.Where(info => info.doc_codigo == Convert.ToDecimal(docc)).First();

            return (tab.por_evaluar.ToString() + "," + tab.evaluadas.ToString());
        }

        /// <summary>
        /// Builds the same "por_evaluar,evaluadas" string from the first row that
        /// sp_detalleEvaluacionParAsignada returns. Blank arguments are rejected before the
        /// procedure runs.
        /// </summary>
        public static string getNumeroEncuestasPares(string evaluador, string tipo, string encuesta)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);

            try
            {
                if (!string.IsNullOrWhiteSpace(evaluador) && !string.IsNullOrWhiteSpace(tipo) && !string.IsNullOrWhiteSpace(encuesta))
                {
                    var tab = dt.sp_detalleEvaluacionParAsignada(Convert.ToDecimal(evaluador), tipo, Convert.ToDecimal(encuesta)).First(); 
                    return (tab.por_evaluar.ToString() + "," + tab.evaluadas.ToString());
                }
                else
                    throw new SystemException("ERROR: Ha existido problemas al validar la evaluación.");                

            }
            catch (SystemException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the v_resEvaIntDocPorEncuestas rows matching all three codes, or an empty list
        /// when there are none. Every code must be non-blank.
        /// </summary>
        public static List<v_resEvaIntDocPorEncuesta> getEvaluacionRealizada(string encc,string docc,string plecc)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);

            try
            {
                if (!string.IsNullOrWhiteSpace(encc) && !string.IsNullOrWhiteSpace(docc) && !string.IsNullOrWhiteSpace(plecc))
                {
                    var resRep = dt.v_resEvaIntDocPorEncuestas.Where(resEnc => resEnc.doc_codigo == Convert.ToDecimal(docc)
                                                                                && resEnc.enc_codigo == Convert.ToDecimal(encc)
                                                                                && resEnc.plec_codigo == Convert.ToDecimal(plecc)).ToList();
 
                    return resRep;
                }
                else
                {
                    throw new SystemException("ERROR: Ha existido problemas al validar la evaluación.");
                }
            }
            catch(SystemException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts one pregunta_CabeceraCalifica row stamped with the server's local DateTime.Now.
        /// getCabeceraEvaluacion later finds this row again by the same enc, doc and plec codes.
        /// </summary>
        public static void guardarCabeceraEvaluacion(string encc, string docc, string usuc, string plec)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);

            pregunta_CabeceraCalifica evaluacion = new pregunta_CabeceraCalifica();

            // These conversions run before the blank check and outside the try. A null code
            // becomes 0, while empty or whitespace text throws FormatException right here. As a
            // result, the check below only catches null values, and usuc is not checked at all.
            evaluacion.enc_codigo = Convert.ToDecimal(encc);
            evaluacion.doc_codigo = Convert.ToDecimal(docc);
            evaluacion.pxcab_fechaIngreso = DateTime.Now;
            evaluacion.usu_codigo = Convert.ToDecimal(usuc);
            evaluacion.plec_codigo = Convert.ToDecimal(plec);

            try
            {
                if (!string.IsNullOrWhiteSpace(encc) && !string.IsNullOrWhiteSpace(docc) && !string.IsNullOrWhiteSpace(plec))
                {
                    dt.pregunta_CabeceraCalificas.InsertOnSubmit(evaluacion);
                    // SubmitChanges writes the header immediately in this context. Detail rows are
                    // written later through separate contexts and are not part of this submit.
                    dt.SubmitChanges();
                }
                else
                {
                    throw new SystemException("ERROR: Ha existido problemas al grabar la cabecera de la evaluación.");
                }
            }
            catch (SystemException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the pxcab_codigo of the header for encuesta, doc and plec. If no header exists,
        /// First throws. If several match, the query has no ordering, so the database decides which
        /// one comes back.
        /// </summary>
        public static decimal getCabeceraEvaluacion(string encc,string docc,string plec)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
            var c1 = dt.pregunta_CabeceraCalificas.Where(evaCab => evaCab.enc_codigo == Convert.ToDecimal(encc)
                                                    && evaCab.doc_codigo == Convert.ToDecimal(docc)
                                                    && evaCab.plec_codigo == Convert.ToDecimal(plec))
                                                  .Select(evaCab => new { evaCab.pxcab_codigo }).ToList();
            var c2 = c1.First();
            decimal pxCab = c2.pxcab_codigo;

            return pxCab;

        }

        /// <summary>
        /// Inserts one pregunta_calificacion row that links question pregc and score valor to the
        /// header code cabc.
        /// </summary>
        public static void guardarDetalleEvaluacion(string pregc,string valor,decimal cabc)
        {

            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);

            pregunta_calificacion evalDet = new pregunta_calificacion();

            evalDet.eva_codigo = Convert.ToDecimal(pregc);
            // valor is parsed with the current culture. Under a culture whose decimal separator is
            // a comma and whose group separator is a dot, "4,5" becomes 4.5 while "4.5" becomes
            // 45.
            evalDet.pxcal_calificacion = Convert.ToDecimal(valor);
            evalDet.pxcab_codigo = cabc;

            try
            {
                // cabc.ToString() is never blank, so only pregc or valor can trigger the error. As
                // with the header, a null already became 0 above, and empty or whitespace text has
                // already thrown FormatException.
                if (!string.IsNullOrWhiteSpace(pregc) && !string.IsNullOrWhiteSpace(valor) && !string.IsNullOrWhiteSpace(cabc.ToString()))
                {
                    dt.pregunta_calificacions.InsertOnSubmit(evalDet);
                    dt.SubmitChanges();
                }
                else
                {
                    throw new SystemException("ERROR: Ha existido problemas al grabar el detalle de la evaluación.");
                }
            }
            catch (SystemException ex)
            {
                throw ex;
            }
        }

        public static void actualizarTotalCabecera(decimal cabc)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);
            try
            {
                // Runs sp_actualizaNotaEvaluacion for the header. Convert.ToDecimal leaves cabc
                // unchanged because it is already a decimal.
                dt.sp_actualizaNotaEvaluacion(Convert.ToDecimal(cabc));
            }
            catch (SystemException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns, in a DataSet table named Cuestioneario, the v_listaDocentesInvestigadores rows
        /// for this DOC_CODIGO whose plec_codigo has no pregunta_CabeceraCalifica header yet for
        /// the same encuesta and doc.
        /// </summary>
        public static DataSet getEvaluacionPendienteAutEvaInvestigacion(string docc,string encc)
        {

            String consulta;

            DataSet ds = new DataSet();

            conexion.conexion con = new conexion.conexion();

            try
            {
                if (!string.IsNullOrWhiteSpace(encc) && !string.IsNullOrWhiteSpace(docc))
                {
                    // Parsing and reformatting with InvariantCulture puts a plain number into the
                    // SQL. For example, docc "15" and encc "3" give DOC_CODIGO = 15 and enc_codigo
                    // = 3 and doc_codigo = 15. Non-numeric text throws FormatException before any
                    // SQL is built.
                    string docN = Convert.ToDecimal(docc).ToString(CultureInfo.InvariantCulture);
                    string encN = Convert.ToDecimal(encc).ToString(CultureInfo.InvariantCulture);
                    consulta = @"select * from v_listaDocentesInvestigadores WHERE DOC_CODIGO = " + docN + @" and plec_codigo not in (
                                               SELECT plec_codigo FROM pregunta_CabeceraCalifica WHERE enc_codigo = " + encN + @" and doc_codigo = " + docN + ") ";
                    // conectar and the query run only on the valid path, but the finally block
                    // still calls cerrar when the blank-argument exception is thrown.
                    con.conectar("docente", "", "");
                    ds = con.consultar_ds(consulta, "Cuestioneario");
                }
                else
                    throw new SystemException("ERROR: Ha existido problemas al obtener las evaluaciones pendientes.");

            }
            catch (SystemException ex)
            {
                throw ex;
            }
            finally
            {
                con.cerrar();
                ds.Dispose();
            }

            return ds;
        }

        /// <summary>
        /// Same pending-row query as getEvaluacionPendienteAutEvaInvestigacion, run over
        /// v_listaDocentesVinculadores.
        /// </summary>
        public static DataSet getEvaluacionPendienteAutEvaVinculacion(string docc, string encc)
        {

            String consulta;

            DataSet ds = new DataSet();

            conexion.conexion con = new conexion.conexion();

            try
            {
                if (!string.IsNullOrWhiteSpace(encc) && !string.IsNullOrWhiteSpace(docc))
                {
                    string docN = Convert.ToDecimal(docc).ToString(CultureInfo.InvariantCulture);
                    string encN = Convert.ToDecimal(encc).ToString(CultureInfo.InvariantCulture);
                    consulta = @"select * from v_listaDocentesVinculadores WHERE DOC_CODIGO = " + docN + @" and plec_codigo not in (
                                               SELECT plec_codigo FROM pregunta_CabeceraCalifica WHERE enc_codigo = " + encN + @" and doc_codigo = " + docN + ") ";
                    con.conectar("docente", "", "");
                    ds = con.consultar_ds(consulta, "Cuestioneario");
                }
                else
                    throw new SystemException("ERROR: Ha existido problemas al obtener las evaluaciones pendientes.");

            }
            catch (SystemException ex)
            {
                throw ex;
            }
            finally
            {
                con.cerrar();
                ds.Dispose();
            }

            return ds;
        }

        /// <summary>
        /// Same pending-row query as getEvaluacionPendienteAutEvaInvestigacion, run over
        /// v_listaDocentesGestion.
        /// </summary>
        public static DataSet getEvaluacionPendienteAutEvaGestion(string docc, string encc)
        {

            String consulta;

            DataSet ds = new DataSet();

            conexion.conexion con = new conexion.conexion();

            try
            {
                if (!string.IsNullOrWhiteSpace(encc) && !string.IsNullOrWhiteSpace(docc))
                {
                    string docN = Convert.ToDecimal(docc).ToString(CultureInfo.InvariantCulture);
                    string encN = Convert.ToDecimal(encc).ToString(CultureInfo.InvariantCulture);
                    consulta = @"select * from v_listaDocentesGestion WHERE DOC_CODIGO = " + docN + @" and plec_codigo not in (
                                               SELECT plec_codigo FROM pregunta_CabeceraCalifica WHERE enc_codigo = " + encN + @" and doc_codigo = " + docN + ") ";
                    con.conectar("docente", "", "");
                    ds = con.consultar_ds(consulta, "Cuestioneario");
                }
                else
                    throw new SystemException("ERROR: Ha existido problemas al obtener las evaluaciones pendientes.");

            }
            catch (SystemException ex)
            {
                throw ex;
            }
            finally
            {
                con.cerrar();
                ds.Dispose();
            }

            return ds;
        }

        /// <summary>
        /// Returns the rows of sp_evaluacionesParesPendientes for the evaluator, tipo and encuesta.
        /// Unlike getNumeroEncuestasPares there is no blank check, so a null evaluador or encuesta
        /// reaches the procedure as 0.
        /// </summary>
        public static List<sp_evaluacionesParesPendientesResult> getEvaluacionPendientePar(string evaluador, string tipo, string encuesta)
        {
            saduiDataContext dt = new saduiDataContext(Datos.Conexion.Cadena);

            try
            {
                var c1 = dt.sp_evaluacionesParesPendientes(Convert.ToDecimal(evaluador), tipo, Convert.ToDecimal(encuesta)).ToList();

                return c1;
            }
            catch (SystemException ex)
            {
                throw ex;
            }
        }
    }
}
