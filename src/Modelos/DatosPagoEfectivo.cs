/*
 * Mutable record with ticket, client, CIP and status strings, creation and expiration DateTimes,
 * and a double amount.
 */
namespace Modelos
{
    public class DatosPagoEfectivo
    {
        public string Ticket { get; set; }
        public string IdCliente { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaExpiracion { get; set; }
        public string CIP { get; set; }
        public double Monto { get; set; }
        public string CodeStatus { get; set; }
    }
}
