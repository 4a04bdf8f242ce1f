/*
 * Row with a nombre and an inactivacion string followed by twelve doubles, monto1 to monto12, kept
 * as separate properties rather than an array, so each column must be read by name.
 */
namespace Modelos
{
    public class ReporteTop1
    {
        public string nombre { get; set; }
        public string inactivacion { get; set; }
        public double monto1 { get; set; }
        public double monto2 { get; set; }
        public double monto3 { get; set; }
        public double monto4 { get; set; }
        public double monto5 { get; set; }
        public double monto6 { get; set; }
        public double monto7 { get; set; }
        public double monto8 { get; set; }
        public double monto9 { get; set; }
        public double monto10 { get; set; }
        public double monto11 { get; set; }
        public double monto12 { get; set; }
    }
}
