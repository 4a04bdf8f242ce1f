/*
 * Code, name and CodigoDepartamento strings, shaped like Distrito and Departamento.
 */
namespace Modelos
{
    public class Provincia
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string CodigoDepartamento { get; set; }
    }
}
