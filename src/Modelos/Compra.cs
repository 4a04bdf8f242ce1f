/*
 * Holds one purchase record as a wide set of auto-implemented properties, plus nested record
 * shapes that use Compra only as a name scope. No property is computed or checked: totals, points
 * and deposits are stored exactly as given. Some dates are free text and others are DateTime, with
 * no link between the two forms. Amounts are double in Compra itself but decimal in some nested
 * types, so values that cross between them need explicit casts.
 */
namespace Modelos
{
    public class Compra
    {
        public string Ticket { get; set; }
        public string Despacho { get; set; }
        public string TipoPago { get; set; }
        public string TipoCompra { get; set; }
        /// <summary>
        /// idTipoCompra and TipoCompra are both strings and are set independently, so nothing
        /// guarantees that they describe the same purchase type.
        /// </summary>
        public string idTipoCompra { get; set; }
        public string IdopGartaTia { get; set; }
        public string IdopPeruShop { get; set; }
        public string CodCliente { get; set; }
        public string NombreCliente { get; set; }
        public string Nombres { get; set; }
        public string ApellidoPat { get; set; }
        public string ApellidoMat { get; set; }
        public string DNICliente { get; set; }
        public string DNIDespacho { get; set; }
        public string DNIPatrocinador { get; set; }
        public string DNIFactorComision { get; set; }
        public string IdCliente { get; set; }
        public string tipoCliente { get; set; }
        public string NotaDelivery { get; set; }
        public string NotaPS { get; set; }
        public string Comprobante { get; set; }
        public string Ruc { get; set; }
        public string DireccionRUC { get; set; }
        public string DireccionCliente { get; set; }
        public string FotoVaucher { get; set; }
        public string DespachoVoucher { get; set; }
        public string ApodoYW { get; set; }
        public string IdMove { get; set; }
        public string IdPromo { get; set; }
        public string idProductoPS { get; set; }
        public string IdProductoPais { get; set; }
        public string PaqueteSocio { get; set; }
        public string PaquetePosterior { get; set; }
        public string Pais { get; set; }
        public string Ruta { get; set; }
        public string Usuario { get; set; }
        public string BRAND { get; set; }
        public string CIP { get; set; }
        public string URL { get; set; }
        public string Codigo_Tupay { get; set; }
        public string NumOperacion { get; set; }
        /// <summary>
        /// descuento is a string, so it must be parsed before it can be used in arithmetic with
        /// MontoAPagar or MontoTotal.
        /// </summary>
        public string descuento { get; set; }
        /// <summary>
        /// FechaPago2, FechaPagoReporte, FechaPagada, FechaCreacion and FechaExpiracion are text,
        /// while FechaPago and the dates further down are DateTime. None of them is derived from
        /// another.
        /// </summary>
        public string FechaPago2 { get; set; }
        public string FechaPagoReporte { get; set; }
        public string FechaPagada { get; set; }
        public string FechaCreacion { get; set; }
        public string FechaExpiracion { get; set; }
        /// <summary>
        /// These ints default to 0. Estado and EstadoRecojo accept any int, since no set of allowed
        /// values is declared here.
        /// </summary>
        public int Cantidad { get; set; }
        public int Estado { get; set; }
        public int IDP { get; set; }
        public int IdVoucher { get; set; }
        public int EstadoRecojo { get; set; }
        public int cantPromo { get; set; }
        public int cantRegalo { get; set; }
        /// <summary>
        /// MontoAPagar is a double, while NuevoCIP.MontoAPagar is decimal. Assigning across needs a
        /// (decimal) cast, which throws OverflowException on NaN or infinity.
        /// </summary>
        public double MontoAPagar { get; set; }
        public double PuntosTotal { get; set; }
        public double PuntosTotalPromo { get; set; }
        public double montoComision { get; set; }
        public double montoComisionCI { get; set; }
        public double Corazones { get; set; }
        /// <summary>
        /// MontoTotal and DepositoTotal are plain stored doubles. DepositoTotal is not summed from
        /// DepositoFraccionado, so each keeps whatever value was assigned.
        /// </summary>
        public double MontoTotal { get; set; }
        public double puntosGastados { get; set; }
        public double AMOUNT { get; set; }
        public double DepositoTotal { get; set; }
        public double DepositoFraccionado { get; set; }
        /// <summary>
        /// These DateTime values cannot be null, and an unset one reads as DateTime.MinValue rather
        /// than as missing.
        /// </summary>
        public System.DateTime FechaPago { get; set; }
        public System.DateTime FechaExpiracionRecaudo { get; set; }
        public System.DateTime FechaPeriodo { get; set; }
        public System.DateTime FechaStock { get; set; }
        public System.DateTime Transaction_Date { get; set; }
        public System.DateTime FechaDeposito { get; set; }
        /// <summary>
        /// HasDelivery defaults to false and is not linked to Despacho or to any other delivery
        /// field.
        /// </summary>
        public bool HasDelivery { get; set; }
        public string IdPago { get; set; }
        public string Merchant { get; set; }
        public string Id_Unico { get; set; }
        public string Transaction_ID { get; set; }
        public string CardS { get; set; }
        public string Aauthorization_Code { get; set; }
        public string CURRENCY { get; set; }
        public string STATUSS { get; set; }
        public string ACTION_DESCRIPTION { get; set; }

        public class NuevoCIP
        {
            public string Documento { get; set; }
            public string Correo { get; set; }
            public string IdCliente { get; set; }
            public string Nombres { get; set; }
            public string Apellidos { get; set; }
            public decimal MontoAPagar { get; set; }
        }

        /// <summary>
        /// Facturacion mixes decimal amounts, a text date in FechaS and a DateTime in
        /// FechaRegistro. Sellado is a bool that reads false until set.
        /// </summary>
        public class Facturacion
        {
            public string DniCliente { get; set; }
            public string Nombres { get; set; }
            public string FechaS { get; set; }
            public string TipoCliente { get; set; }
            public string RUC { get; set; }
            public string Archivo { get; set; }
            public string Observacion { get; set; }
            public string NombrePeriodo { get; set; }
            public string EstadoCanje { get; set; }
            public string EstadoSaldoDisponible { get; set; }
            public string Correcion { get; set; }
            public string IdCliente { get; set; }
            public string SolicitudCanjeCombo { get; set; }
            public string Tickets { get; set; }
            public string SolicitudCanje { get; set; }
            public decimal Comision { get; set; }
            public decimal MontoCanje { get; set; }
            public decimal SaldoDisponible { get; set; }
            public int Id_Datos { get; set; }
            public int IdPeriodo { get; set; }
            public bool Sellado { get; set; }
            public System.DateTime FechaRegistro { get; set; }
        }

        public class PendienteFacturacion
        {
            public string IdCliente { get; set; }
            public string DniCliente { get; set; }
            public string Nombres { get; set; }
            public string Celular { get; set; }
            public string Correo { get; set; }
            public int IdPeriodo { get; set; }
        }

        public class ConsultaCompraBBVA
        {
            public string codigo { get; set; }
            public string descripcion { get; set; }
        }

        public class Recaudo
        {
            public string ticket { get; set; }
            public string nombres { get; set; }
        }

        /// <summary>
        /// monto and puntaje are two doubles with no comparison or rule attached to them here.
        /// </summary>
        public class MinimoCompra
        {
            public double monto { get; set; }
            public double puntaje { get; set; }
        }

        public class Data_Delivery_VD_For_Note
        {
            public string aditionalNote { get; set; }
        }

        public class DirectionDelivery
        {
            public string ticket { get; set; }
            public string direccion { get; set; }
            public string ubigeo { get; set; }
        }

        /// <summary>
        /// precioStr is a text price beside the double PrecioPS, and neither is filled from the
        /// other. Puntos is an int while PuntosTotalCOM is a double, so assigning the double to the
        /// int needs a cast that truncates, turning 12.9 into 12.
        /// </summary>
        public class DetalleCompra
        {
            public string Nombre { get; set; }
            public string Foto { get; set; }
            public string IdProductoPeruShop { get; set; }
            public string LineaSend { get; set; }
            public string precioStr { get; set; }
            public string idPaquete { get; set; }
            public string CodigoProductoDC { get; set; }
            public string FotoVoucher { get; set; }
            public string CodigoDC { get; set; }
            public string TipoPagoCOM { get; set; }
            public string IdopCOM { get; set; }
            public string TicketCOM { get; set; }
            public string FechaCOM { get; set; }
            public string TipoCompraCOM { get; set; }
            public string descDespacho { get; set; }
            public string idTipoCompra { get; set; }
            public string nombreTipoCom { get; set; }
            public string idTipoPago { get; set; }
            public string nombreTipoPago { get; set; }
            public string idDespacho { get; set; }
            public string descEstado { get; set; }
            public int Cantidad { get; set; }
            public int CantiPS { get; set; }
            public int Puntos { get; set; }
            public int EstadoCOM { get; set; }
            public int CantidadCOM { get; set; }
            public int idEstado { get; set; }
            public double MontoTotalNeto { get; set; }
            public double PrecioPS { get; set; }
            public double SubTotalDC { get; set; }
            public double PrecioUnitarioDC { get; set; }
            public double MontoTotalCOM { get; set; }
            public double PuntosTotalCOM { get; set; }
            public double MontoPagarCOM { get; set; }
            public double MontoComisionCOM { get; set; }
        }

        /// <summary>
        /// All five fields are strings, with the delivery address and billing address kept
        /// separately.
        /// </summary>
        public class DetalleQR
        {
            public string ticket { get; set; }
            public string comprobante { get; set; }
            public string doc_comprobante { get; set; }
            public string direccion_facturacion { get; set; }
            public string direccion_delivery { get; set; }
        }
    }
}
