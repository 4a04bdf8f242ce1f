/*
 * Three string fields: its own code, a name and CodigoPais.
 */
namespace Modelos
{
    public class Departamento
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string CodigoPais { get; set; }
    }
}
