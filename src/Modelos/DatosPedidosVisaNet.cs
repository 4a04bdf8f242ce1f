/*
 * Order record whose fields, amount and date included, are all strings, plus a list of nested
 * product entries that each hold only a description.
 */
namespace Modelos
{
    public class DatosPedidosVisaNet
    {
        public string Despacho { get; set; }
        public string Telefono { get; set; }
        public string Direccion { get; set; }
        public string IdPedido { get; set; }
        public string NumTarjeta { get; set; }
        public string FechaHora { get; set; }
        public string Importe { get; set; }
        public string TarjetaHabiente { get; set; }
        public string CodigoAccion { get; set; }
        /// <summary>
        /// The list is never initialised here, so it stays null until a caller assigns one.
        /// </summary>
        public System.Collections.Generic.List<DatosPedidosVisaNet.ListProductos> Productos { get; set; }

        public class ListProductos
        {
            public string Descripcion { get; set; }
        }
    }
}
