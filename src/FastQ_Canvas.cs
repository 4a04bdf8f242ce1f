/*
 * Static read helpers for course and grade data. Each query builds its own LINQ to SQL context
 * from the connection string named "Can" and turns its results into arrays. Grade datasets are
 * passed on to ccCanvas.
 */
using conexion;
using System.Linq;
using System.Data;

namespace Datos
{
    public static class FastQ_Canvas
    {
        private static lqCanvasDataContext lqCanvas()
        {
            string conexion = Conexion.ObtenerCadena("Can");
            lqCanvasDataContext dc = new lqCanvasDataContext(conexion);
            return dc;
        }

        public static p_PeriodosLectivosDocenteResult[] PeriodosLectivosDocentes(string cedula)
        {
            lqCanvasDataContext dc2 = lqCanvas();
            // ToArray runs the stored procedure before returning, so callers get rows that are
            // already loaded.
            p_PeriodosLectivosDocenteResult[] db2 = dc2.p_PeriodosLectivosDocente(cedula).ToArray();
            return db2;
        }

        public static v_Docentes_Curso_Min[] CursosDocente(string cedula, string periodo)
        {
            lqCanvasDataContext dc = lqCanvas();
            // Rows must match both the cedula and the period exactly, and come back sorted by
            // Curso.
            v_Docentes_Curso_Min[] db = dc.v_Docentes_Curso_Mins.Where(p => p.Cedula == cedula && p.Plec_Codigo == periodo).OrderBy(p => p.Curso).ToArray();

            return db;
        }

        public static dsCanvas ObtenerNotasParciales(string mxpar)
        {
            var canvasDt = new ccCanvas();
            return canvasDt.ObtenerNotasParciales(mxpar);
        }

        public static dsCanvas.v_NotasParcialesDataTable Esquema_v_NotasParciales()
        {
            // A new dataset is created only to return its empty v_NotasParciales table as a
            // schema.
            dsCanvas db = new dsCanvas();
            dsCanvas.v_NotasParcialesDataTable esquema_v_NotasParciales = db.v_NotasParciales;
            return esquema_v_NotasParciales;
        }

        public static dsCanvas ObtenerDetalleNotas(string mxpar)
        {
            var canvasDt = new ccCanvas();
            return canvasDt.ObtenerDetalleNotas(mxpar);
        }
    }
}
