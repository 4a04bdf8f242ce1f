/*
 * Mutable payment record: an int DepositID, a double Monto and thirteen strings covering ticket,
 * client, status, URL, dates and payment method.
 */
namespace Modelos
{
    public class DatosTupay
    {
        public string Ticket { get; set; }
        public string IdCliente { get; set; }
        public int DepositID { get; set; }
        /// <summary>
        /// Dates are strings, unlike the DateTime fields of DatosPagoEfectivo, so nothing here
        /// parses or checks them.
        /// </summary>
        public string FechaCreacion { get; set; }
        public string FechaExpiracion { get; set; }
        public double Monto { get; set; }
        public string Status { get; set; }
        public string Reference { get; set; }
        public string URL { get; set; }
        public string FechaNotificacion { get; set; }
        public string Estado { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentType { get; set; }
        public string IdSolicitud_CDR { get; set; }
        public string DNI_CDR { get; set; }
    }
}
