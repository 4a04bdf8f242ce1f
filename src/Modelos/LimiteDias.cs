/*
 * Integer id, integer day count and a text description.
 */
namespace Modelos
{
    public class LimiteDias
    {
        public int idLimite { get; set; }
        public int numeroDias { get; set; }
        public string descripcion { get; set; }
    }
}
