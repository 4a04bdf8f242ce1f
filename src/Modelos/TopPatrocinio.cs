/*
 * Report row whose only number is the int Ranking. Counts and averages such as Nro_Afiliados,
 * Edad_Promedio and Puntos_Personales are strings, so sorting them as text puts "10" before "9".
 */
namespace Modelos
{
    public class TopPatrocinio
    {
        public int Ranking { get; set; }
        public string NombresApelllidos { get; set; }
        public string Celular { get; set; }
        public string RangoMaximo { get; set; }
        public string Nro_Afiliados { get; set; }
        public string Edad_Promedio { get; set; }
        public string Puntos_Personales { get; set; }
        public string Puntos_Patrocinados { get; set; }
        public string Departamento { get; set; }
        public string Provincia { get; set; }
        public string Distrito { get; set; }
        public string Patrocinador { get; set; }
        public string Celular_Patrocinador { get; set; }
        public string Diamante_Ascendente { get; set; }
        public string Celular_Ascendente { get; set; }
    }
}
