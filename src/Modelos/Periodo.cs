/*
 * Period record that keeps its start and end dates as strings. It also holds bools estado and
 * visualizar, a run of integer evaluation and requirement fields, and doubles puntos and sumaPP.
 * The nested MaximoRango pairs a name with an id.
 */
namespace Modelos
{
    public class Periodo
    {
        public int idPeriodo { get; set; }
        public string fechaInicio { get; set; }
        public string fechaFin { get; set; }
        public string nombre { get; set; }
        public bool estado { get; set; }
        public int cantidad { get; set; }
        public bool visualizar { get; set; }
        public int evaluacionMercadeo { get; set; }
        public int evaluacionBronce { get; set; }
        public int requerimientoBronce { get; set; }
        public int evaluacionTiburon { get; set; }
        public int evaluacionEscolaridad { get; set; }
        public int requerimientoEscolaridad { get; set; }
        public int idPeriodoComision { get; set; }
        public int idRango { get; set; }
        public int evaluacionMatrocial4x4 { get; set; }
        public int evaluacionMatrocial5x5 { get; set; }
        public int evaluacionMatrocial6x6 { get; set; }
        public double puntos { get; set; }
        public double sumaPP { get; set; }

        /// <summary>
        /// Carries only a rango name and an idRango, separate from the outer class's own idRango.
        /// </summary>
        public class MaximoRango
        {
            public string rango { get; set; }
            public int idRango { get; set; }
        }
    }
}
