/*
 * Pairs a client id string with an integer count.
 */
namespace Modelos
{
    public class LineasCalificadasRecalculoStructure
    {
        public string Idcliente { get; set; }
        public int Cantidad { get; set; }
    }
}
