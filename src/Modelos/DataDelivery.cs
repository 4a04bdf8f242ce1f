/*
 * Holds one delivery address and its recipient as ten strings. The location ids, the document and
 * the phone number stay as text and are not parsed or validated here.
 */
namespace Modelos
{
    public class DataDelivery
    {
        public string Ticket { get; set; }
        public string PaisId { get; set; }
        public string DepartamentoId { get; set; }
        public string ProvinciaId { get; set; }
        public string DistritoId { get; set; }
        public string Direccion { get; set; }
        public string Refererencia { get; set; }
        public string Nombres_ApellidosDestinatario { get; set; }
        public string DocumentoDestinatario { get; set; }
        public string CelularDestinatario { get; set; }
    }
}
