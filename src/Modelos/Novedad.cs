/*
 * Six string fields, with the id and date among them, plus a bool estado; only the id name differs
 * from Publicacion.
 */
namespace Modelos
{
    public class Novedad
    {
        public string idNovedades { get; set; }
        public string titulo { get; set; }
        public string mensaje { get; set; }
        public string enlace { get; set; }
        public string imagen { get; set; }
        public bool estado { get; set; }
        public string fecha { get; set; }
    }
}
