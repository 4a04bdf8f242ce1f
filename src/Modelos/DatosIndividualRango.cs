/*
 * Plain carrier pairing a Documento string with an integer IdPeriodo.
 */
namespace Modelos
{
    public class DatosIndividualRango
    {
        public string Documento { get; set; }
        public int IdPeriodo { get; set; }
    }
}
