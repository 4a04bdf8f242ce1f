/*
 * Pairs a product line with a presentation, each kept as a string id and a name.
 */
namespace Modelos
{
    public class CombosProducto
    {
        public string idLinea { get; set; }
        public string nombreLinea { get; set; }
        public string idPresentacion { get; set; }
        public string nombrePresentacion { get; set; }
    }
}
