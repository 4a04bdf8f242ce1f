/*
 * Two strings: a code and a name.
 */
namespace Modelos
{
    public class Pais
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
    }
}
