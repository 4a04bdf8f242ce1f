/*
 * Strings for documento, tipoCliente and rango, plus a double PP.
 */
namespace Modelos
{
    public class PatrocinadorUnilivel
    {
        public string documento { get; set; }
        public string tipoCliente { get; set; }
        public string rango { get; set; }
        public double PP { get; set; }
    }
}
