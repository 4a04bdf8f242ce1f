/*
 * IdTipo and tipo strings; the id is text, not a number.
 */
namespace Modelos
{
    public class TipoCliente
    {
        public string IdTipo { get; set; }
        public string tipo { get; set; }
    }
}
