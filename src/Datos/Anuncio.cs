/*
 * Reads and sets a teacher's survey flag through the project's conexion wrapper, keyed by
 * doc_cedula. cargaEstadoEncuestadoSede joins docente to contrato, escuelaxperiodo_lectivo,
 * escuela and facultad and returns doc_encuestado with uni_codigo as strings. actualizarEncuestado
 * sets doc_encuestado to 1. Both methods open the "docente" connection and close it in a finally
 * block.
 */
using conexion;
using System;
using System.Data;
using System.Linq;

namespace Datos
{
    public class Anuncio
    {

        public static string[] cargaEstadoEncuestadoSede(string ccDocente)
        {
            string _sqlStr;
            _sqlStr = "select distinct top 1  doc_encuestado, uni_codigo from docente d, contrato c, escuelaxperiodo_lectivo ep, escuela e,facultad f where d.doc_codigo = c.doc_codigo and c.exper_codigo = ep.exper_codigo and ep.esc_codigo = e.esc_codigo ";
            // Null becomes empty and single quotes are doubled so the value fits inside the SQL
            // literal; "top 1" with "order by 2" keeps the row with the lowest uni_codigo.
            _sqlStr = _sqlStr + " and e.fac_codigo = f.fac_codigo and doc_cedula = '" + (ccDocente ?? "").Replace("'", "''") + "' order by 2 ";

            // When the query returns no row, the caller receives this 10-element array of nulls;
            // otherwise it is replaced by an array sized to the row's two columns.
            string[] String_consulta = new string[10];
            conexion.conexion _conect = new conexion.conexion();
            DataSet _dtSetResult = new DataSet();
            try
            {
                _conect.conectar("docente", "", "");
                _dtSetResult = _conect.consultar_ds(_sqlStr, "estadoEncuestado");
            }
            catch (SystemException asd)
            {
                throw asd;
            }
            finally
            {
                _conect.cerrar();
                _dtSetResult.Dispose();
            }
            // With top 1 this loop runs at most once; a database null converts to an empty string.
            foreach (DataRow dr in _dtSetResult.Tables[0].Rows)
            {
                String_consulta = new string[dr.ItemArray.Count()];
                for (int i = 0; i < dr.ItemArray.Count(); i++)
                {
                    String_consulta[i] = dr.ItemArray[i].ToString();
                }
            }
            return String_consulta;
        }


        public static bool actualizarEncuestado(string ccDocente)
        {
            bool _retorno = true;
            string _sqlStr;
            // Quoting is the same as in the select; every docente row with this doc_cedula is
            // updated.
            _sqlStr = "update docente set doc_encuestado = 1 where doc_cedula = '" + (ccDocente ?? "").Replace("'", "''") + "'";

            conexion.conexion _conect = new conexion.conexion();

            try
            {
                _conect.conectar("docente", "", "");
                _conect.EjecutaSQL(_sqlStr);
            }
            catch (SystemException asd)
            {
                _retorno = false;
                throw asd;
            }
            finally
            {
                _conect.cerrar();

            }
            // Reached only when the update did not throw, so the value returned here is true.
            return _retorno;
        }
    }
}
