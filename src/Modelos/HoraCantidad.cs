/*
 * Both the date and the quantity are kept as strings.
 */
namespace Modelos
{
    public class HoraCantidad
    {
        public string fecha { get; set; }
        public string cantidad { get; set; }
    }
}
