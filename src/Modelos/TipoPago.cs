/*
 * idPago and descripcion strings; the id is text, not a number.
 */
namespace Modelos
{
    public class TipoPago
    {
        public string idPago { get; set; }
        public string descripcion { get; set; }
    }
}
