/*
 * One cart line: a code, an integer quantity, double subtotals and price, two more integer
 * quantities, a price string, and double PuntosPromocion and Corazones. Nothing here keeps
 * SubTotal equal to Cantidad times PrecioUnitario.
 */
namespace Modelos
{
    public class ProductoCarrito
    {
        public string Codigo { get; set; }
        public int Cantidad { get; set; }
        public double SubTotal { get; set; }
        public double SubTotalNeto { get; set; }
        public double PrecioUnitario { get; set; }
        public double montoSend { get; set; }
        public int cantidadGartaTia { get; set; }
        public int cantidadPeruShop { get; set; }
        public string precioStr { get; set; }
        public double PuntosPromocion { get; set; }
        public double Corazones { get; set; }
    }
}
