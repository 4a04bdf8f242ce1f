/*
 * Product model that mixes numeric types: Puntos, PuntosPromocion, PrecioUnitario, Corazones and
 * precioCDR are decimal, while IncrementoPVP is double. Around them sit string ids and text fields
 * and three bools. Eight nested flat classes hold product rules and one-off promotions; most refer
 * to a product through a string IdProductoXPais, and the last pairs a maximum with a message.
 */
namespace Modelos
{
    public class ProductoV2
    {
        public string IdProducto { get; set; }
        public string ProductoPais { get; set; }
        public string Linea { get; set; }
        public string NombreLinea { get; set; }
        public string NombreProducto { get; set; }
        public string Foto { get; set; }
        public string UnidadMedida { get; set; }
        public string Contenido { get; set; }
        public int UnidadPresentacion { get; set; }
        public string Descripcion { get; set; }
        public string IdPresentacion { get; set; }
        public string NombrePresen { get; set; }
        /// <summary>
        /// A double among decimal price and point fields; C# needs an explicit cast for arithmetic
        /// that mixes the two.
        /// </summary>
        public double IncrementoPVP { get; set; }
        public decimal Puntos { get; set; }
        public string LineaCDR { get; set; }
        public decimal PuntosPromocion { get; set; }
        public decimal PrecioUnitario { get; set; }
        public bool Estado { get; set; }
        public bool Promocion { get; set; }
        public bool Prod_Promocion { get; set; }
        public string IdProductoPeruShop { get; set; }
        public string Paquete { get; set; }
        public decimal Corazones { get; set; }
        public decimal precioCDR { get; set; }
        public string Beneficios { get; set; }
        public string Ingredientes { get; set; }
        public string Consumo { get; set; }
        public string Canal { get; set; }
        public string Pais { get; set; }
        public string Name_Pais { get; set; }

        /// <summary>
        /// Names its product only through NombreProducto, and keeps Fecha as a string.
        /// </summary>
        public class Regla_X_Producto
        {
            public int IdRegla { get; set; }
            public string NombreProducto { get; set; }
            public string Fecha { get; set; }
            public string Pais { get; set; }
        }

        /// <summary>
        /// Holds the same four settings twice, once with a _Consultor suffix and once with
        /// _Patrocinador: an Estado flag and integer Maximo_uni, Periodo_Comi and Antiguedad
        /// values.
        /// </summary>
        public class ReglasProductoVD
        {
            public string IdProductoXPais { get; set; }
            public string Pais { get; set; }
            public bool Estado_Consultor { get; set; }
            public int Maximo_uni_Consultor { get; set; }
            public int Periodo_Comi_Consultor { get; set; }
            public int Antiguedad_Consultor { get; set; }
            public bool Estado_Patrocinador { get; set; }
            public int Maximo_uni_Patrocinador { get; set; }
            public int Periodo_Comi_Patrocinador { get; set; }
            public int Antiguedad_Patrocinador { get; set; }
        }

        public class PromoUnica_TC_X_Producto
        {
            public int IdPromo { get; set; }
            public string IdProductoXPais { get; set; }
            public string NombreProducto { get; set; }
            public string TipoCompra { get; set; }
            public string Fecha { get; set; }
            public string Pais { get; set; }
            public bool Estado { get; set; }
            public int Maximo_uni { get; set; }
        }

        /// <summary>
        /// Keeps the Estado and Maximo_uni of PromoUnica_TC_X_Producto but drops its IdPromo, name
        /// and date, and spells the purchase type Tipo_Compra instead of TipoCompra.
        /// </summary>
        public class PromoUnica_TC
        {
            public string IdProductoXPais { get; set; }
            public string Pais { get; set; }
            public bool Estado { get; set; }
            public int Maximo_uni { get; set; }
            public string Tipo_Compra { get; set; }
        }

        /// <summary>
        /// CadenaTCliente and CadenaTCompra are single strings here, whereas the two classes below
        /// hold one IdPromoU with one TipoCliente or TipoCompra per instance.
        /// </summary>
        public class PromoUnica_Paquete
        {
            public int IdPromoU { get; set; }
            public string IdProductoXPais { get; set; }
            public string NombreProducto { get; set; }
            public string Fecha { get; set; }
            public string Pais { get; set; }
            public bool Estado { get; set; }
            public int Maximo_uni { get; set; }
            public bool Obligatorio { get; set; }
            public string CadenaTCliente { get; set; }
            public string CadenaTCompra { get; set; }
        }

        public class PromoUnica_by_TCliente
        {
            /// <summary>
            /// IdPromoU is a string here but an int in PromoUnica_Paquete, so joining the two needs
            /// a conversion.
            /// </summary>
            public string IdPromoU { get; set; }
            public string TipoCliente { get; set; }
        }

        public class PromoUnica_by_TCompra
        {
            public string IdPromoU { get; set; }
            public string TipoCompra { get; set; }
        }

        /// <summary>
        /// Pairs an integer limit with a message string; nothing here checks a quantity against it.
        /// </summary>
        public class ValidacionMaximoUni_PromoUnica_Paquete
        {
            public int CantMaxima { get; set; }
            public string Mensaje { get; set; }
        }
    }
}
