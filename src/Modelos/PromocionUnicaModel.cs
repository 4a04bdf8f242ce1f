/*
 * One promotion: an int id and two int counts, a bool Estado, and product ids and start and end
 * dates as strings.
 */
namespace Modelos
{
    public class PromocionUnicaModel
    {
        public int IdPromo { get; set; }
        public bool Estado { get; set; }
        public string ProductoPais { get; set; }
        public int Cantidad { get; set; }
        public string FechaInicio { get; set; }
        public string FechaFin { get; set; }
        public int CantidadActiva { get; set; }
        public string IdProducto { get; set; }
    }
}
