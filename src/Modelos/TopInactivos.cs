/*
 * Eight string fields, with names, phones and Rango_Maximo among them; even Periodo_Inactivo is
 * text.
 */
namespace Modelos
{
    public class TopInactivos
    {
        public string Periodo_Inactivo { get; set; }
        public string Nombres_Apellidos { get; set; }
        public string Celular { get; set; }
        public string Rango_Maximo { get; set; }
        public string Patrocinador { get; set; }
        public string Celular_Patrocinador { get; set; }
        public string Diamante_Ascendente { get; set; }
        public string Celular_Ascendente { get; set; }
    }
}
