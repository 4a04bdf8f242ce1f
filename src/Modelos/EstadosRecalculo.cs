/*
 * Four strings: user, process, message and a date kept as text.
 */
namespace Modelos
{
    public class EstadosRecalculo
    {
        public string Usuario { get; set; }
        public string Proceso { get; set; }
        public string Mensaje { get; set; }
        public string Fecha { get; set; }
    }
}
