/*
 * Holds an int count that is 0 until set and a string TipoConsulta.
 */
namespace Modelos
{
    public class CountDepositID
    {
        public int Cantidad { get; set; }
        public string TipoConsulta { get; set; }
    }
}
