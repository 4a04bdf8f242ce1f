namespace Modelos
{
    public class Periodo
    {
        public int idPeriodo { get; set; }
        public string fechaInicio { get; set; }
        public string fechaFin { get; set; }
        public string nombre { get; set; }
        public bool estado { get; set; }
        public int cantidad { get; set; }
        public int idPeriodoComision { get; set; }
        public bool visualizar { get; set; }
    }
}
