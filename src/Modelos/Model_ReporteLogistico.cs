/*
 * The outer class has no members; only the nested Estructura holds data, as five strings including
 * Fecha.
 */
namespace Modelos
{
    public class Model_ReporteLogistico
    {
        public class Estructura
        {
            public string ID { get; set; }
            public string Nombre { get; set; }
            public string Fecha { get; set; }
            public string Usuario { get; set; }
            public string Tipo { get; set; }
        }
    }
}
