/*
 * Same shape as Novedad: six strings, with the id and date among them, plus a bool estado.
 */
namespace Modelos
{
    public class Publicacion
    {
        public string idPublicacion { get; set; }
        public string titulo { get; set; }
        public string mensaje { get; set; }
        public string enlace { get; set; }
        public string imagen { get; set; }
        public bool estado { get; set; }
        public string fecha { get; set; }
    }
}
