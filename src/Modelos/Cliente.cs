/*
 * Holds client data and a family of related record shapes as auto-implemented get/set properties
 * with no methods, validation or computed values. Each value is exactly what the caller assigned,
 * and unset ones read as null, 0, false or DateTime.MinValue depending on type. Cliente itself is
 * flat, with its text fields first and its numbers last. The nested classes only use Cliente, and
 * within it Compresion, CDR and StockCDR, as a name scope. No Cliente property has a nested type,
 * no nested type inherits from its container, and creating a Cliente creates none of them.
 */
namespace Modelos
{
    /// <summary>
    /// Every property is an independent auto-property, so setting one never updates another. Pairs
    /// such as pais and idpais, tipoCliente and idtipoCliente, or departamento and iddepartamento
    /// stay consistent only if the caller sets both.
    /// </summary>
    public class Cliente
    {
        public string IdGartaTia { get; set; }
        public string apodo { get; set; }
        public string numeroDoc { get; set; }
        public string direccion { get; set; }
        public string celular { get; set; }
        public string idCliente { get; set; }
        /// <summary>
        /// idClienteUpline, idupline and idpatrocinador are separate string properties. Nothing
        /// here keeps idClienteUpline equal to idupline, so the two can hold different values.
        /// </summary>
        public string idClienteUpline { get; set; }
        public string upline { get; set; }
        public string tipoCliente { get; set; }
        public string patrocinador { get; set; }
        public string usuario { get; set; }
        public string clave { get; set; }
        public string nombre { get; set; }
        public string apellidoPat { get; set; }
        public string apellidoMat { get; set; }
        /// <summary>
        /// fechaNac is a string, so no date format or range is checked. Comparing two values orders
        /// them as text, where "10/01/1990" sorts before "9/01/1990".
        /// </summary>
        public string fechaNac { get; set; }
        public string sexo { get; set; }
        public string tipoDoc { get; set; }
        public string idtipoCliente { get; set; }
        public string idpatrocinador { get; set; }
        public string idupline { get; set; }
        public string correo { get; set; }
        public string telefono { get; set; }
        public string pais { get; set; }
        public string idpais { get; set; }
        public string departamento { get; set; }
        public string iddepartamento { get; set; }
        public string provincia { get; set; }
        public string idprovincia { get; set; }
        public string ditrito { get; set; }
        public string idditrito { get; set; }
        public string referencia { get; set; }
        public string nroCtaDeposito { get; set; }
        public string nroCtaDetraccion { get; set; }
        public string nroCtaInterbancaria { get; set; }
        public string ruc { get; set; }
        public string nombreBanco { get; set; }
        public string tipoEstablecimiento { get; set; }
        public string idtipoEstablecimiento { get; set; }
        public string idtipoEstablecimientoPremio { get; set; }
        public string imagen { get; set; }
        public string Ubigeo { get; set; }
        public string archivo_DNI { get; set; }
        public string archivo_Direccion { get; set; }
        public string correo_encrip { get; set; }
        public string celular_encrip { get; set; }
        public string Pregunta { get; set; }
        public string Respuesta { get; set; }
        /// <summary>
        /// rango is text while idRango further down is an int. Nothing converts one into the other,
        /// so they agree only if both are assigned together.
        /// </summary>
        public string rango { get; set; }
        public string rangoProximo { get; set; }
        public string FechaRegistro { get; set; }
        public string CDRPremio { get; set; }
        public string regalo { get; set; }
        public string IdPeruShop { get; set; }
        public string Packete { get; set; }
        public string Establecimiento { get; set; }
        public string paisTienda { get; set; }
        /// <summary>
        /// The six double properties from here default to 0 and use binary floating point. For
        /// example, 0.1 + 0.2 gives 0.30000000000000004, so totals built from them may need
        /// rounding before an equality test or display.
        /// </summary>
        public double VQ { get; set; }
        public double PP { get; set; }
        public double VP { get; set; }
        public double VG { get; set; }
        public double VIP { get; set; }
        public double VQProximo { get; set; }
        /// <summary>
        /// These ints default to 0, so an unset idRango or IdPackete cannot be told apart from an
        /// assigned 0 by the value alone.
        /// </summary>
        public int idRango { get; set; }
        public int EvalTibuFec { get; set; }
        public int cantRegalo { get; set; }
        public int IdPackete { get; set; }

        /// <summary>
        /// Compresion and its nested Directos each declare their own IdCliente, Documento and
        /// TipoCliente. Nesting is not inheritance, so a Directos cannot be used where a Compresion
        /// is expected, and values must be copied field by field.
        /// </summary>
        public class Compresion
        {
            public string IdCliente { get; set; }
            public string Documento { get; set; }
            public string TipoCliente { get; set; }

            public class Directos
            {
                public string IdCliente { get; set; }
                public string Documento { get; set; }
                public string TipoCliente { get; set; }
            }

            /// <summary>
            /// Upline, Patrocinador and FactorComision each have a matching Id string. Both sides
            /// of each pair are filled independently, and nothing checks that they match.
            /// </summary>
            public class DocumentoUP
            {
                public string Upline { get; set; }
                public string Patrocinador { get; set; }
                public string FactorComision { get; set; }
                public string IdUpline { get; set; }
                public string IdPatrocinador { get; set; }
                public string IdFactorComision { get; set; }
            }
        }

        /// <summary>
        /// Numero is a string, so leading zeros and a plus sign are kept. Parsed into an int, "007"
        /// would become 7.
        /// </summary>
        public class MensajeMasivo
        {
            public string Numero { get; set; }
            public string Mensaje { get; set; }
        }

        /// <summary>
        /// CDR is a record type of its own and also the scope for the many types nested below it.
        /// Those inner types do not inherit CDRPS, Apodo or Porcentaje.
        /// </summary>
        public class CDR
        {
            public string CDRPS { get; set; }
            public string Apodo { get; set; }
            public string NombreLinea { get; set; }
            /// <summary>
            /// Porcentaje is a plain double with no range check, so negative values or values above
            /// 100 are accepted as they are.
            /// </summary>
            public double Porcentaje { get; set; }
            public int IdLineaCDR { get; set; }
            public int IdLinea { get; set; }

            /// <summary>
            /// FechaInicio and FechaFin are strings. Nothing checks that either one parses as a
            /// date or that the start is not after the end.
            /// </summary>
            public class PERIODOCDR
            {
                public int IdPeriodo { get; set; }
                public string FechaInicio { get; set; }
                public string FechaFin { get; set; }
                public string Descripcion { get; set; }
            }

            public class SerieCDR
            {
                public int IdSerie { get; set; }
                public string Serie { get; set; }
                public string dniCDR { get; set; }
                public string apodoCDR { get; set; }
            }

            /// <summary>
            /// Monto and MontoActual are decimal, unlike the double amounts elsewhere in Cliente.
            /// Moving a value between the two kinds needs an explicit cast, and a cast from double
            /// to decimal throws OverflowException for NaN, infinity or values beyond the range of
            /// decimal.
            /// </summary>
            public class InversionCDR
            {
                public int IdInversion { get; set; }
                public decimal Monto { get; set; }
                public decimal MontoActual { get; set; }
                public string DNICDR { get; set; }
                public string ApodoCDR { get; set; }
                public string PSCDR { get; set; }
                /// <summary>
                /// Fecha is a DateTime value type, so it is never null, and an unset one reads as
                /// DateTime.MinValue.
                /// </summary>
                public System.DateTime Fecha { get; set; }
                public int IdInicial { get; set; }
                /// <summary>
                /// TipoCompra is an int here but a string in StockCDR and
                /// DatosProcesamientoComprasCDR, so copying it between these types needs a
                /// conversion.
                /// </summary>
                public int TipoCompra { get; set; }
            }

            /// <summary>
            /// The two Abstencion amounts are separate doubles beside Comision and LineaCredito. No
            /// net figure is computed from them here.
            /// </summary>
            public class ComisionLineaCDR
            {
                public double Comision { get; set; }
                public double LineaCredito { get; set; }
                public double AbstencionComision { get; set; }
                public double AbstencionLineaCredito { get; set; }
                public int IDPeriodoCDR { get; set; }
                public string DniCDR { get; set; }
            }

            public class DiasPedidosLineaCreditoCDR
            {
                public int IDDias { get; set; }
                public string Nombre { get; set; }
                /// <summary>
                /// Estado is a bool and reads false until it is set.
                /// </summary>
                public bool Estado { get; set; }
            }

            public class LimiteSD
            {
                public int ID_limite { get; set; }
                public string DNI_CDR { get; set; }
                public string Apodo { get; set; }
                public bool Estado { get; set; }
                public double Limite { get; set; }
            }

            public class SustraccionInversion
            {
                public int ID_sustraccion { get; set; }
                public string Apodo { get; set; }
                public string Fecha { get; set; }
                public string Observacion { get; set; }
                /// <summary>
                /// Sustraccion is a double while InversionCDR.Monto is decimal, so subtracting one
                /// from the other requires an explicit cast first.
                /// </summary>
                public double Sustraccion { get; set; }
                public string DNI_CDR { get; set; }
            }

            public class ComboTipoCompraCDR
            {
                public int IDTipoCompra { get; set; }
                public string Descripcion { get; set; }
            }

            public class FechaPedidoComisionCDR
            {
                public int ID_Pedido { get; set; }
                public string FechaInicio { get; set; }
                public string FechaFin { get; set; }
            }

            public class SustraccionComisionesLC
            {
                /// <summary>
                /// Monto_General is stored, not derived. Setting Monto_Comision to 30 and Monto_LC
                /// to 20 leaves it at 0 until it is assigned, rather than making it 50.
                /// </summary>
                public double Monto_Comision { get; set; }
                public double Monto_LC { get; set; }
                public int IdPeriodo { get; set; }
                public int IdPedido { get; set; }
                public string DniCDR { get; set; }
                public System.DateTime Fecha { get; set; }
                public double Monto_General { get; set; }
                public string Concepto { get; set; }
                public string Descripcion { get; set; }
            }

            public class DatosPersonalesCDR
            {
                public int IdDatos { get; set; }
                public string DniCDR { get; set; }
                public string Nombres { get; set; }
                public string ApellidoPat { get; set; }
                public string ApellidoMat { get; set; }
                public string Documento { get; set; }
                public string DocExtorno { get; set; }
                public string RazonExtorno { get; set; }
                public string DirExtorno { get; set; }
                public string Apodo { get; set; }
                public string Direccion { get; set; }
                public string IdPS { get; set; }
            }

            /// <summary>
            /// Each date is held twice, as text in the Str properties and as DateTime in the
            /// others. The two forms are independent, so updating one leaves the other unchanged
            /// and both must be set to stay in step.
            /// </summary>
            public class DatosPagoEfectivoCDR
            {
                public int IdDatos { get; set; }
                public string DniCDR { get; set; }
                public string CIP { get; set; }
                public double Monto { get; set; }
                public string FechaCreacionStr { get; set; }
                public string FechaExpiracionStr { get; set; }
                public string EstadoPedido { get; set; }
                public System.DateTime FechaCreacion { get; set; }
                public System.DateTime FechaExpiracion { get; set; }
                public string CodeStatus { get; set; }
            }

            /// <summary>
            /// Unlike DatosPagoEfectivoCDR, this type keeps its dates only as strings and has no
            /// DateTime forms.
            /// </summary>
            public class DatosTupayCDR
            {
                public int IdSolicitud { get; set; }
                public string FechaCreacionStr { get; set; }
                public string FechaExpiracionStr { get; set; }
                public string Reference { get; set; }
                public string EstadoPedido { get; set; }
                public string URL { get; set; }
                public double Monto { get; set; }
            }

            public class DatosProcesamientoComprasCDR
            {
                public int IdPedido { get; set; }
                public string DniCDR { get; set; }
                public string TipoCompra { get; set; }
                public string CIP { get; set; }
                public string Reference { get; set; }
                public double Monto { get; set; }
                public System.DateTime Fecha { get; set; }
            }

            public class DatosCompraPE_IDOP
            {
                public string FechaPedido { get; set; }
                public string IdGartaTia { get; set; }
                public string Direccion { get; set; }
                public string DocExtorno { get; set; }
                public string RazonExtorno { get; set; }
                public string DirExtorno { get; set; }
            }

            /// <summary>
            /// cantidad is a string, unlike the int Cantidad in StockCDR, so it must be parsed
            /// before any arithmetic. Values such as "3.5" or "" make int.Parse throw.
            /// </summary>
            public class StockProductosRegistro
            {
                public string cantidad { get; set; }
                public string UP { get; set; }
                public string codigo { get; set; }
            }

            /// <summary>
            /// Every field is a string, counts and amounts included. Sorting by Total_Monto
            /// therefore compares text, and "900" orders after "1200".
            /// </summary>
            public class ProdMasVendidos_YW
            {
                public string Nombre { get; set; }
                public string Linea { get; set; }
                public string Uni_Real { get; set; }
                public string Monto_Real { get; set; }
                public string Uni_Promo { get; set; }
                public string Monto_Promo { get; set; }
                public string Total_Uni { get; set; }
                public string Total_Monto { get; set; }
            }

            /// <summary>
            /// Each instance is one row of string fields, and nothing in the type limits how many
            /// rows a list of them holds.
            /// </summary>
            public class Top50Clientes
            {
                public string Nombres { get; set; }
                public string Paquete { get; set; }
                public string NumPedidos { get; set; }
                public string MontoFacturado { get; set; }
                public string PuntajeAcumulado { get; set; }
            }

            public class MontosValidacion
            {
                public int Id { get; set; }
                public double Monto { get; set; }
                public string Descripcion { get; set; }
            }

            public class Horas_Limite_YW
            {
                public int Id { get; set; }
                public int Horas { get; set; }
                public string NombreYW { get; set; }
                public string Msg { get; set; }
                public string DocumentoYW { get; set; }
            }

            /// <summary>
            /// idGartaTia differs only in case from the IdGartaTia properties in Cliente and
            /// DatosCompraPE_IDOP. C# treats these as different names.
            /// </summary>
            public class YW_Automatic_Download
            {
                public string idGartaTia { get; set; }
            }

            /// <summary>
            /// StockCDR mixes text fields such as FechaSolicitud, FechaHora and Fila with ints,
            /// flags and doubles. Cantidad, CantidadReal and StockInicial are separate ints with no
            /// rule relating them.
            /// </summary>
            public class StockCDR
            {
                public string DNICDR { get; set; }
                public string IDProducto { get; set; }
                public string IDProductoXPais { get; set; }
                public string IDPS { get; set; }
                public string Imagen { get; set; }
                public string CDRPS { get; set; }
                public string Apodo { get; set; }
                public string Fila { get; set; }
                public string NombreProducto { get; set; }
                public string TipoCompra { get; set; }
                public string FechaSolicitud { get; set; }
                public string PDF { get; set; }
                public string Estado { get; set; }
                public string Voucher { get; set; }
                public string IDOP1 { get; set; }
                public string IDOP2 { get; set; }
                public string FechaHora { get; set; }
                public string Pais { get; set; }
                public int Cantidad { get; set; }
                public int IdSolicitud { get; set; }
                public int CantidadReal { get; set; }
                public int StockInicial { get; set; }
                public int UnidadesXPrese { get; set; }
                public bool ControlStock { get; set; }
                public bool ProdPromo { get; set; }
                /// <summary>
                /// MontoTotal is stored, not computed. With PrecioCDR 12.5 and Cantidad 4 it stays
                /// 0 until assigned, instead of becoming 50.
                /// </summary>
                public double PrecioCDR { get; set; }
                public double MontoTotal { get; set; }
                /// <summary>
                /// Reposicion sits inside StockCDR only by name, written
                /// Cliente.CDR.StockCDR.Reposicion. Its lowercase cantidad and precioCDR are
                /// separate from the Cantidad and PrecioCDR of StockCDR.
                /// </summary>
                public class Reposicion
                {
                    public string IdProducto { get; set; }
                    public string IdProductoXPais { get; set; }
                    public string IDPS { get; set; }
                    public int cantidad { get; set; }
                    public double precioCDR { get; set; }
                }
            }
        }

        /// <summary>
        /// The four address parts are free-text strings, and peso is a double that reads 0 until
        /// set.
        /// </summary>
        public class Data_For_Delivery_Calculation
        {
            public string departamento { get; set; }
            public string provincia { get; set; }
            public string distrito { get; set; }
            public string direccion { get; set; }
            public double peso { get; set; }
        }

        /// <summary>
        /// Latitud and Longitud are strings, so reading them as numbers depends on the parsing
        /// culture. Under a culture whose decimal separator is a comma, double.Parse can read
        /// "-12.05" as -1205.
        /// </summary>
        public class DatosDeliveryCall
        {
            public string Ticket { get; set; }
            public string Nombres { get; set; }
            public string Apellidos { get; set; }
            public string Celular { get; set; }
            public string Correo { get; set; }
            public string Tipo_Documento { get; set; }
            public string Documento { get; set; }
            public string Direccion { get; set; }
            public string Referencia { get; set; }
            public string Latitud { get; set; }
            public string Longitud { get; set; }
            public string Doc_Comprobante { get; set; }
            public string Comprobante { get; set; }
            public string Tipo_Comprobante { get; set; }
            public string Tipo_Pago { get; set; }
            public double MontoCompra { get; set; }
        }
    }
}
