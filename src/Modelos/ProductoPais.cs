/*
 * Per-country product settings: strings for ids, name, photo and text blocks, a double
 * IncrementoPVP and bools Estado and Prod_Promo. The nested Linea_PrecioCDR pairs a line id with a
 * double PrecioCDR.
 */
namespace Modelos
{
    public class ProductoPais
    {
        public string Pais { get; set; }
        public double IncrementoPVP { get; set; }
        public string Foto { get; set; }
        public string Nombre { get; set; }
        public bool Estado { get; set; }
        public string IdProductoPeruShop { get; set; }
        public string IdProductoxPais { get; set; }
        public bool Prod_Promo { get; set; }
        public string IdProducto { get; set; }
        public string Beneficios { get; set; }
        public string Ingredientes { get; set; }
        public string Consumo { get; set; }

        public class Linea_PrecioCDR
        {
            public string idLinea { get; set; }
            public double PrecioCDR { get; set; }
        }
    }
}
