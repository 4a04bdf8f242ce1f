/*
 * Product record with string code, photo, name, line and text fields, and doubles for price,
 * points, promotion points, PVP increment, Corazones and weight.
 */
namespace Modelos
{
    public class Producto
    {
        public string Codigo { get; set; }
        public string Foto { get; set; }
        public string NombreProducto { get; set; }
        /// <summary>
        /// A double here, while ProductoV2 keeps PrecioUnitario as decimal, so copying between them
        /// needs a conversion.
        /// </summary>
        public double PrecioUnitario { get; set; }
        public string Linea { get; set; }
        public string Descripcion { get; set; }
        public double Puntos { get; set; }
        public string IdProdPeruShop { get; set; }
        public string idPaquete { get; set; }
        public double PuntosPromocion { get; set; }
        public double IncrementoPVP { get; set; }
        public double Corazones { get; set; }
        public string beneficios { get; set; }
        public string ingredientes { get; set; }
        public string consumo { get; set; }
        public double Peso { get; set; }
    }
}
