/*
 * Holds a client document, an IdPackete string and a DateTime.
 */
namespace Modelos
{
    public class Descuento
    {
        public string NumDocumentoCliente { get; set; }
        public string IdPackete { get; set; }
        public System.DateTime FechaObtencionPackete { get; set; }
    }
}
