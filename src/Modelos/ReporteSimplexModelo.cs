/*
 * Report row with DNICliente, DNIPatrocinador, idPaquete and TipoCompra strings, an integer
 * PuntosTotal, a double montoComision and a date kept as text.
 */
namespace Modelos
{
    public class ReporteSimplexModelo
    {
        public string DNICliente { get; set; }
        public string DNIPatrocinador { get; set; }
        public string idPaquete { get; set; }
        public string TipoCompra { get; set; }
        public int PuntosTotal { get; set; }
        public double montoComision { get; set; }
        public string IdopGartaTia { get; set; }
        public string fechaSimplex { get; set; }
        public string NombreCliente { get; set; }
    }
}
