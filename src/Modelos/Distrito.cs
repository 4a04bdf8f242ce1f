/*
 * Code, name and CodigoProvincia strings, shaped like Provincia and Departamento.
 */
namespace Modelos
{
    public class Distrito
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string CodigoProvincia { get; set; }
    }
}
