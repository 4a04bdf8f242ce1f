namespace Modelos
{
    public class PeriodoComision
    {
        public string Documento { get; set; }
        public double COMMERCA { get; set; }
    }
}
