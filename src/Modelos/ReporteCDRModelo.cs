/*
 * Report line with string id, place, date and product name, an integer quantity, and doubles for
 * price, points and totals; the totals are stored, not computed.
 */
namespace Modelos
{
    public class ReporteCDRModelo
    {
        public string Idop { get; set; }
        public string Establecimiento { get; set; }
        public string Fecha { get; set; }
        public string NombreProducto { get; set; }
        public int CantidadProducto { get; set; }
        public double PrecioCDR { get; set; }
        public double PuntosCDR { get; set; }
        public double PuntosTotal { get; set; }
        public double MontoTotal { get; set; }
    }
}
