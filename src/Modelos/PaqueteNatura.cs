/*
 * Only two strings: idPaquete and nombre.
 */
namespace Modelos
{
    public class PaqueteNatura
    {
        public string idPaquete { get; set; }
        public string nombre { get; set; }
    }
}
