namespace Datos
{
    // Fila de la plantilla de carga del sílabo (columnas "tema" y "nroClases")
    public class Silabo
    {
        public string tema { get; set; }
        public int nroClases { get; set; }
    }
}
