/*
 * Codigo, _Packete and Descuento strings with an integer Puntos and a double Monto.
 */
namespace Modelos
{
    public class Packete
    {
        public string Codigo { get; set; }
        public string _Packete { get; set; }
        public string Descuento { get; set; }
        public int Puntos { get; set; }
        public double Monto { get; set; }
    }
}
